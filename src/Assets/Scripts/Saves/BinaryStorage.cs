/*
 * Stores int, float and string values by string key in three separate dictionaries and saves them
 * to one encrypted binary file. The constructor loads the file at once, so the values are ready
 * when the singleton is first fetched. Set and Delete methods change memory only, and nothing
 * reaches disk until Save. The file is the three sections written in order: int, float, string.
 * Each is a 4-byte count followed by length-prefixed UTF-16 keys and values, and the whole block
 * is encrypted with Rijndael.
 */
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

	/// <summary>
	/// Calls to this method are removed by the compiler unless the STORAGE_DEBUG symbol is defined.
	/// </summary>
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

	/// <summary>
	/// Removes the key from only the first dictionary that has it, checked in the order int, float,
	/// string. The same key can exist under several types, since each Set method only looks at its
	/// own dictionary.
	/// </summary>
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

	/// <summary>
	/// A missing key returns 0, or the given default; a key stored under another type also counts
	/// as missing.
	/// </summary>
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

	/// <summary>
	/// Layout per entry: 4-byte byte-length of the key (characters × 2), the key's UTF-16 bytes,
	/// then a 4-byte value. String values get their own byte-length prefix. Example: key "ab" with
	/// int 7 gives 4, then 4 key bytes, then 7, which is 12 bytes. Load must read the sections in
	/// exactly this order.
	/// </summary>
	private byte[] GetAsByteArray()
	{
		List<byte> list = new List<byte>();
		list.AddRange(this.GetBytes(this.m_keyInt.Count));
		foreach (KeyValuePair<string, int> entry in this.m_keyInt)
		{
			list.AddRange(this.GetBytes(entry.Key.Length * 2));
			list.AddRange(this.GetBytes(entry.Key));
			list.AddRange(this.GetBytes(entry.Value));
		}
		list.AddRange(this.GetBytes(this.m_keyFloat.Count));
		foreach (KeyValuePair<string, float> entry in this.m_keyFloat)
		{
			list.AddRange(this.GetBytes(entry.Key.Length * 2));
			list.AddRange(this.GetBytes(entry.Key));
			list.AddRange(this.GetBytes(entry.Value));
		}
		list.AddRange(this.GetBytes(this.m_keyString.Count));
		foreach (KeyValuePair<string, string> entry in this.m_keyString)
		{
			list.AddRange(this.GetBytes(entry.Key.Length * 2));
			list.AddRange(this.GetBytes(entry.Key));
			list.AddRange(this.GetBytes(entry.Value.Length * 2));
			list.AddRange(this.GetBytes(entry.Value));
		}
		return list.ToArray();
	}

	/// <summary>
	/// File.Create overwrites any existing save. Any I/O or crypto exception reaches the caller;
	/// otherwise it returns true.
	/// </summary>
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

	/// <summary>
	/// Returns false only when there is no file. If reading, decrypting or parsing fails, including
	/// a duplicate key that makes Add throw, the error is logged, storage is left empty, and it
	/// still returns true.
	/// </summary>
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
				byte[] data = new byte[fileStream.Length];
				fileStream.Read(data, 0, Convert.ToInt32(fileStream.Length));
				data = this.DecryptData(data);
				using (MemoryStream memoryStream = new MemoryStream(data))
				{
					BinaryReader binaryReader = new BinaryReader(memoryStream);
					int intCount = binaryReader.ReadInt32();
					for (int i = 0; i < intCount; i++)
					{
						int keyLength = binaryReader.ReadInt32();
						byte[] keyBytes = binaryReader.ReadBytes(keyLength);
						string intKey = this.GetString(keyBytes);
						int value = binaryReader.ReadInt32();
						this.m_keyInt.Add(intKey, value);
					}
					int floatCount = binaryReader.ReadInt32();
					for (int j = 0; j < floatCount; j++)
					{
						int keyLength = binaryReader.ReadInt32();
						byte[] keyBytes = binaryReader.ReadBytes(keyLength);
						string floatKey = this.GetString(keyBytes);
						// Floats are read as raw 4 bytes and turned back with BitConverter,
						// matching GetBytes(float) in the writer.
						byte[] valueBytes = binaryReader.ReadBytes(4);
						float value = BitConverter.ToSingle(valueBytes, 0);
						this.m_keyFloat.Add(floatKey, value);
					}
					int stringCount = binaryReader.ReadInt32();
					for (int k = 0; k < stringCount; k++)
					{
						int keyLength = binaryReader.ReadInt32();
						byte[] keyBytes = binaryReader.ReadBytes(keyLength);
						string stringKey = this.GetString(keyBytes);
						int valueLength = binaryReader.ReadInt32();
						byte[] valueBytes = binaryReader.ReadBytes(valueLength);
						string stringValue = this.GetString(valueBytes);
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

	/// <summary>
	/// Copies the string's UTF-16 code units byte for byte, so the result is 2 bytes per character
	/// in the machine's byte order.
	/// </summary>
	private byte[] GetBytes(string stringValue)
	{
		byte[] bytes = new byte[stringValue.Length * 2];
		Buffer.BlockCopy(stringValue.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	private string GetString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length / 2];
		Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	/// <summary>
	/// Key and IV are both derived with PBKDF2 from one fixed passphrase, using its first 8 ASCII
	/// bytes as salt. The key is taken before the IV from the same derive-bytes stream, and
	/// DecryptData must repeat exactly these steps in this order to get the same key and IV.
	/// </summary>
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

	/// <summary>
	/// Finding the path also creates the folder if needed, so even IsAvailable can create a
	/// directory.
	/// </summary>
	private string GetSavePath()
	{
		string directory = string.Empty;
		directory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		directory += "/Dortarex/Happy Chef 2";
		if (!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		return directory + "/hc2_save.dat";
	}
}
