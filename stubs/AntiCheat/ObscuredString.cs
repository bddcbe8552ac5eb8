// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredString (EncryptDecrypt): XOR of
// each character with a repeating key, so applying it twice gives the text back.
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public sealed class ObscuredString
	{
		const string DefaultKey = "Z7q2";

		ObscuredString()
		{
		}

		public static string EncryptDecrypt(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			var sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				sb.Append((char)(value[i] ^ DefaultKey[i % DefaultKey.Length]));
			}
			return sb.ToString();
		}
	}
}
