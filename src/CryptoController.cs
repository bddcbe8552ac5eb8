using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encryption of the save file and of the save string sent for cloud transfer, plus the hash that
/// guards the save string. Text is UTF-8 and encrypted with AES-256 (CBC, PKCS7 padding) under the
/// key below; every message gets a fresh random IV, written as its first 16 bytes. The string forms
/// are the same bytes in Base64. Decrypt and DecryptFromBytes invert Encrypt and EncryptToBytes;
/// what they cannot decrypt reads as the JSON null.
/// </summary>
public class CryptoController : Singleton<CryptoController>
{
	/// <summary>
	/// WARNING: files and uploads written with one key can only be read with the same key, so this
	/// must stay identical on every device.
	/// </summary>
	private static readonly byte[] encryptionKey = new byte[] {
		0x6C, 0x30, 0x8E, 0x92, 0x35, 0x9D, 0x8F, 0xB6, 0x11, 0x83, 0x6C, 0xBA, 0x43, 0x1C, 0xF4, 0x45,
		0x21, 0x05, 0x76, 0x13, 0x1F, 0xA7, 0xBD, 0xD7, 0x10, 0x84, 0x1E, 0x8F, 0xCF, 0x26, 0x7B, 0x0F
	};

	private const int IV_LENGTH = 16;

	/// <summary>
	/// What undecryptable data reads as: the JSON null, no save.
	/// </summary>
	private const string NO_DATA = "null";

	/// <summary>
	/// Encrypts the text into a Base64 string (IV followed by the cipher text).
	/// </summary>
	public string Encrypt(string plainText)
	{
		return Convert.ToBase64String(EncryptToBytes(plainText));
	}

	/// <summary>
	/// Reverses Encrypt. Text that is not Base64 throws FormatException; a wrong key or damaged data
	/// reads as the JSON null, as in DecryptFromBytes.
	/// </summary>
	public string Decrypt(string encryptedText)
	{
		return DecryptFromBytes(Convert.FromBase64String(encryptedText));
	}

	public byte[] EncryptToBytes(string plainText)
	{
		if (plainText == null)
		{
			plainText = string.Empty;
		}

		using (Aes aes = CreateAes())
		{
			aes.GenerateIV();
			using (MemoryStream output = new MemoryStream())
			{
				output.Write(aes.IV, 0, aes.IV.Length);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				using (CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
				{
					byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
					cryptoStream.Write(plainBytes, 0, plainBytes.Length);
					cryptoStream.FlushFinalBlock();
				}
				return output.ToArray();
			}
		}
	}

	/// <summary>
	/// Reverses EncryptToBytes. Data shorter than an IV, damaged data or a wrong key hold no save:
	/// they read as the JSON null (NO_DATA), which SaveModel.ReadSaveFile parses to no SaveFile, so
	/// Load turns to the backups.
	/// </summary>
	public string DecryptFromBytes(byte[] encryptedBytes)
	{
		if (encryptedBytes == null || encryptedBytes.Length < IV_LENGTH)
		{
			return NO_DATA;
		}

		using (Aes aes = CreateAes())
		{
			byte[] iv = new byte[IV_LENGTH];
			Array.Copy(encryptedBytes, 0, iv, 0, IV_LENGTH);
			aes.IV = iv;
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			using (MemoryStream input = new MemoryStream(encryptedBytes, IV_LENGTH, encryptedBytes.Length - IV_LENGTH))
			using (CryptoStream cryptoStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
			using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
			{
				try
				{
					return reader.ReadToEnd();
				}
				catch (CryptographicException)
				{
					return NO_DATA;
				}
			}
		}
	}

	/// <summary>
	/// SHA-256 of the UTF-8 text as 64 lower-case hex digits. Used to check the save string and to
	/// name the save file.
	/// </summary>
	public static string HashSHA256(string text)
	{
		if (text == null)
		{
			text = string.Empty;
		}

		using (SHA256 sha256 = SHA256.Create())
		{
			byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(text));
			StringBuilder stringBuilder = new StringBuilder(hashBytes.Length * 2);
			for (int i = 0; i < hashBytes.Length; i++)
			{
				stringBuilder.Append(hashBytes[i].ToString("x2"));
			}
			return stringBuilder.ToString();
		}
	}

	private static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = encryptionKey;
		return aes;
	}
}
