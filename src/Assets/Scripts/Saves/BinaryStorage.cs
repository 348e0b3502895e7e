using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class BinaryStorage : Singleton<BinaryStorage>
{
	public Dictionary<string, int> m_keyInt;

	public Dictionary<string, float> m_keyFloat;

	public Dictionary<string, string> m_keyString;

	public BinaryStorage()
	{
		this.m_keyInt = new Dictionary<string, int>();
		this.m_keyFloat = new Dictionary<string, float>();
		this.m_keyString = new Dictionary<string, string>();
		this.Load();
	}

	[Conditional("STORAGE_DEBUG")]
	private void Log(string message)
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"[",
			Time.time,
			"] BinaryStorage: ",
			message
		}));
	}

	public void DeleteAll()
	{
		this.m_keyInt.Clear();
		this.m_keyFloat.Clear();
		this.m_keyString.Clear();
	}

	public void DeleteKey(string keyString)
	{
		if (this.m_keyInt.ContainsKey(keyString))
		{
			this.m_keyInt.Remove(keyString);
		}
		else if (this.m_keyFloat.ContainsKey(keyString))
		{
			this.m_keyFloat.Remove(keyString);
		}
		else if (this.m_keyString.ContainsKey(keyString))
		{
			this.m_keyString.Remove(keyString);
		}
	}

	public float GetFloat(string keyString)
	{
		return this.GetFloat(keyString, 0f);
	}

	public float GetFloat(string keyString, float defaultValue)
	{
		if (this.m_keyFloat.ContainsKey(keyString))
		{
			return this.m_keyFloat[keyString];
		}
		return defaultValue;
	}

	public int GetInt(string keyString)
	{
		return this.GetInt(keyString, 0);
	}

	public int GetInt(string keyString, int defaultValue)
	{
		if (this.m_keyInt.ContainsKey(keyString))
		{
			return this.m_keyInt[keyString];
		}
		return defaultValue;
	}

	public string GetString(string keyString)
	{
		return this.GetString(keyString, string.Empty);
	}

	public string GetString(string keyString, string defaultValue)
	{
		if (this.m_keyString.ContainsKey(keyString))
		{
			return this.m_keyString[keyString];
		}
		return defaultValue;
	}

	public bool IsAvailable()
	{
		return File.Exists(this.GetSavePath());
	}

	public bool HasKey(string keyString)
	{
		return this.m_keyInt.ContainsKey(keyString) || this.m_keyFloat.ContainsKey(keyString) || this.m_keyString.ContainsKey(keyString);
	}

	public void SetFloat(string keyString, float value)
	{
		if (this.m_keyFloat.ContainsKey(keyString))
		{
			this.m_keyFloat[keyString] = value;
		}
		else
		{
			this.m_keyFloat.Add(keyString, value);
		}
	}

	public void SetInt(string keyString, int value)
	{
		if (this.m_keyInt.ContainsKey(keyString))
		{
			this.m_keyInt[keyString] = value;
		}
		else
		{
			this.m_keyInt.Add(keyString, value);
		}
	}

	public void SetString(string keyString, string value)
	{
		if (this.m_keyString.ContainsKey(keyString))
		{
			this.m_keyString[keyString] = value;
		}
		else
		{
			this.m_keyString.Add(keyString, value);
		}
	}

	private byte[] GetAsByteArray()
	{
		List<byte> list = new List<byte>();
		list.AddRange(this.GetBytes(this.m_keyInt.Count));
		foreach (KeyValuePair<string, int> current in this.m_keyInt)
		{
			list.AddRange(this.GetBytes(current.Key.Length * 2));
			list.AddRange(this.GetBytes(current.Key));
			list.AddRange(this.GetBytes(current.Value));
		}
		list.AddRange(this.GetBytes(this.m_keyFloat.Count));
		foreach (KeyValuePair<string, float> current2 in this.m_keyFloat)
		{
			list.AddRange(this.GetBytes(current2.Key.Length * 2));
			list.AddRange(this.GetBytes(current2.Key));
			list.AddRange(this.GetBytes(current2.Value));
		}
		list.AddRange(this.GetBytes(this.m_keyString.Count));
		foreach (KeyValuePair<string, string> current3 in this.m_keyString)
		{
			list.AddRange(this.GetBytes(current3.Key.Length * 2));
			list.AddRange(this.GetBytes(current3.Key));
			list.AddRange(this.GetBytes(current3.Value.Length * 2));
			list.AddRange(this.GetBytes(current3.Value));
		}
		return list.ToArray();
	}

	public bool Save()
	{
		byte[] asByteArray = this.GetAsByteArray();
		using (FileStream fileStream = File.Create(this.GetSavePath()))
		{
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			byte[] data = this.EncryptData(asByteArray);
			binaryWriter.Write(data);
			fileStream.Close();
		}
		return true;
	}

	public bool Load()
	{
		if (!File.Exists(this.GetSavePath()))
		{
			return false;
		}
		this.DeleteAll();
		try
		{
			using (FileStream fileStream = File.OpenRead(this.GetSavePath()))
			{
				byte[] array = new byte[fileStream.Length];
				fileStream.Read(array, 0, Convert.ToInt32(fileStream.Length));
				array = this.DecryptData(array);
				using (MemoryStream memoryStream = new MemoryStream(array))
				{
					BinaryReader binaryReader = new BinaryReader(memoryStream);
					int intCount = binaryReader.ReadInt32();
					for (int i = 0; i < intCount; i++)
					{
						int count = binaryReader.ReadInt32();
						byte[] bytes = binaryReader.ReadBytes(count);
						string intKey = this.GetString(bytes);
						int value = binaryReader.ReadInt32();
						this.m_keyInt.Add(intKey, value);
					}
					int floatCount = binaryReader.ReadInt32();
					for (int j = 0; j < floatCount; j++)
					{
						int count2 = binaryReader.ReadInt32();
						byte[] bytes2 = binaryReader.ReadBytes(count2);
						string floatKey = this.GetString(bytes2);
						byte[] bytes3 = binaryReader.ReadBytes(4);
						float value2 = BitConverter.ToSingle(bytes3, 0);
						this.m_keyFloat.Add(floatKey, value2);
					}
					int stringCount = binaryReader.ReadInt32();
					for (int k = 0; k < stringCount; k++)
					{
						int count3 = binaryReader.ReadInt32();
						byte[] bytes4 = binaryReader.ReadBytes(count3);
						string stringKey = this.GetString(bytes4);
						int count4 = binaryReader.ReadInt32();
						byte[] bytes5 = binaryReader.ReadBytes(count4);
						string stringValue = this.GetString(bytes5);
						this.m_keyString.Add(stringKey, stringValue);
					}
				}
				fileStream.Close();
			}
		}
		catch
		{
			UnityEngine.Debug.LogError("Error while loading progress!");
			this.DeleteAll();
		}
		return true;
	}

	private byte[] GetBytes(int intValue)
	{
		return BitConverter.GetBytes(intValue);
	}

	private byte[] GetBytes(float floatValue)
	{
		return BitConverter.GetBytes(floatValue);
	}

	private byte[] GetBytes(string stringValue)
	{
		byte[] array = new byte[stringValue.Length * 2];
		Buffer.BlockCopy(stringValue.ToCharArray(), 0, array, 0, array.Length);
		return array;
	}

	private string GetString(byte[] bytes)
	{
		char[] array = new char[bytes.Length / 2];
		Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
		return new string(array);
	}

	private byte[] EncryptData(byte[] data)
	{
		SymmetricAlgorithm symmetricAlgorithm = new RijndaelManaged();
		string s = "SAVE_ENCRYPTION_PASSWORD_PLACEHOLDER";
		byte[] array = new byte[8];
		byte[] bytes = Encoding.ASCII.GetBytes(s);
		int num = Math.Min(bytes.Length, array.Length);
		for (int i = 0; i < num; i++)
		{
			array[i] = bytes[i];
		}
		Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(s, array);
		symmetricAlgorithm.Key = rfc2898DeriveBytes.GetBytes(symmetricAlgorithm.KeySize / 8);
		symmetricAlgorithm.IV = rfc2898DeriveBytes.GetBytes(symmetricAlgorithm.BlockSize / 8);
		ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor();
		byte[] result = cryptoTransform.TransformFinalBlock(data, 0, data.Length);
		return result;
	}

	private byte[] DecryptData(byte[] cryptoData)
	{
		SymmetricAlgorithm symmetricAlgorithm = new RijndaelManaged();
		string s = "SAVE_ENCRYPTION_PASSWORD_PLACEHOLDER";
		byte[] array = new byte[8];
		byte[] bytes = Encoding.ASCII.GetBytes(s);
		int num = Math.Min(bytes.Length, array.Length);
		for (int i = 0; i < num; i++)
		{
			array[i] = bytes[i];
		}
		Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(s, array);
		symmetricAlgorithm.Key = rfc2898DeriveBytes.GetBytes(symmetricAlgorithm.KeySize / 8);
		symmetricAlgorithm.IV = rfc2898DeriveBytes.GetBytes(symmetricAlgorithm.BlockSize / 8);
		ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateDecryptor();
		byte[] result = cryptoTransform.TransformFinalBlock(cryptoData, 0, cryptoData.Length);
		return result;
	}

	private string GetSavePath()
	{
		string text = string.Empty;
		text = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		text += "/Dortarex/Happy Chef 2";
		if (!Directory.Exists(text))
		{
			Directory.CreateDirectory(text);
		}
		return text + "/hc2_save.dat";
	}
}
