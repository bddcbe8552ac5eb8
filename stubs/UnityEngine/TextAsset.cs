// Stand-in for UnityEngine.TextAsset: text or bytes loaded from a file under Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		string m_Text;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? string.Empty;
			m_Bytes = null;
		}

		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes ?? new byte[0];
			m_Name = name;
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					string s = new UTF8Encoding(false).GetString(m_Bytes);
					if (s.Length > 0 && s[0] == '\uFEFF')
						s = s.Substring(1);
					m_Text = s;
				}
				return m_Text;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (m_Bytes == null)
					m_Bytes = new UTF8Encoding(false).GetBytes(m_Text);
				return m_Bytes;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
