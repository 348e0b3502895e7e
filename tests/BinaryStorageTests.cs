/*
 * Checks the save store's round trip and how it handles a damaged file. XDG_CONFIG_HOME is pointed
 * at a fresh temporary folder, so each test writes its own save file. The environment variable is
 * process-wide, so the assembly attribute turns off parallel runs to keep tests from writing into
 * each other's folders.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace HappyChef2.Tests;

using System;
using System.IO;
using Xunit;

public class BinaryStorageTests : IDisposable
{
	private readonly string m_folder = Path.Combine(Path.GetTempPath(), "hc2_" + Guid.NewGuid().ToString("N"));

	public BinaryStorageTests()
	{
		Directory.CreateDirectory(m_folder);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_folder);
	}

	public void Dispose()
	{
		Directory.Delete(m_folder, true);
	}

	private string SavePath
	{
		// The store writes under the config home, in its own vendor and game folders.
		get { return Path.Combine(m_folder, "Dortarex", "Happy Chef 2", "hc2_save.dat"); }
	}

	[Fact]
	public void SavedKeysOfEachKindComeBackEncrypted()
	{
		BinaryStorage storage = new BinaryStorage();
		storage.SetInt("money", 150);
		storage.SetFloat("volume", 0.5f);
		storage.SetString("name", "Anna");
		storage.Save();

		// The file is read as UTF-16, and neither the key nor the value may appear there in plain
		// text.
		string raw = File.ReadAllText(SavePath, System.Text.Encoding.Unicode);
		Assert.DoesNotContain("money", raw);
		Assert.DoesNotContain("Anna", raw);

		BinaryStorage loaded = new BinaryStorage();
		Assert.Equal(150, loaded.GetInt("money"));
		Assert.Equal(0.5f, loaded.GetFloat("volume"));
		Assert.Equal("Anna", loaded.GetString("name"));
	}

	[Fact]
	public void DamagedFileLoadsAsEmpty()
	{
		BinaryStorage storage = new BinaryStorage();
		storage.SetInt("money", 150);
		storage.Save();
		byte[] bytes = File.ReadAllBytes(SavePath);
		// Cutting off the last three bytes must make the loader start empty rather than throw.
		File.WriteAllBytes(SavePath, new ArraySegment<byte>(bytes, 0, bytes.Length - 3).ToArray());

		BinaryStorage loaded = new BinaryStorage();
		Assert.False(loaded.HasKey("money"));
	}
}
