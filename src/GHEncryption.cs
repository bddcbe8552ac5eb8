using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Class to provide simple text scrambling and hashing
/// </summary>
public class GHEncryption : MonoBehaviour
{
    /// <summary>
    /// encyrption KEY
    /// WARNING: This key must be identical on each device that handle the file
    /// </summary>
    private static int[] encryptionKey = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

    /// <summary>
    /// Encrypt method using a simple character shift
    /// WARNING: this does not offer high levels of security
    /// but it is very quick and can be suitable for many applications
    /// </summary>
    /// <param name="iInput">stream to encrypt</param>
    /// <returns>output stream</returns>
    public static string SimpleEncrypt(string iInput)
    {
        char[] charArr = iInput.ToCharArray();

        // The key repeats, so character 9 reuses entry 0. An empty key would throw on the modulo
        // for any non-empty input.
        int keyLength = encryptionKey.Length;

        StringBuilder _strBuild = new StringBuilder();

        for (int i = 0; i < charArr.Length; i++)
        {
            // The int sum is cast back to char, so results past 0xFFFF wrap modulo 65536.
            // SimpleDecrypt subtracts the same entry and wraps back, which restores each character
            // exactly.
            _strBuild.Append((char)(charArr[i] + encryptionKey[i % keyLength]));
        }

        return _strBuild.ToString();
    }

    /// <summary>
    /// Decrypt using a simple character shift
    /// Warning: this does not offer high levels of security
    /// but it is very quick and can be suitable for many applications
    /// </summary>
    /// <param name="iInput">stream to decrypt</param>
    /// <returns>output stream</returns>
    public static string SimpleDecrypt(string iInput)
    {
        char[] charArr = iInput.ToCharArray();

        int keyLength = encryptionKey.Length;

        StringBuilder _strBuild = new StringBuilder();

        for (int i = 0; i < charArr.Length; i++)
        {
            // The key and index must match SimpleEncrypt's, or characters shift wrongly.
            _strBuild.Append((char)(charArr[i] - encryptionKey[i % keyLength]));
        }

        return _strBuild.ToString();
    }

    public static string Md5Sum(string strToEncrypt)
    {
        HashAlgorithm _hash = MD5.Create();
        UTF8Encoding _ue = new UTF8Encoding();
        StringBuilder _stringBuilder = new StringBuilder();

        byte[] hashbytes = _hash.ComputeHash(_ue.GetBytes(strToEncrypt));

        // Step 2, convert byte array to hex string
        for (int i = 0; i < hashbytes.Length; i++)
        {
            // "x2" writes two lowercase hex digits per byte, so the 16-byte digest becomes 32
            // characters.
            _stringBuilder.Append(hashbytes[i].ToString("x2"));
        }
        return _stringBuilder.ToString();
    }
}
