// Stand-in for MiniJSON's Json (Serialize/Deserialize): parsing and writing handed on to System.Text.Json
// through the shared StandIns.JsonText helper.
using StandIns;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null; null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			return JsonText.ParseOrNull(json);
		}

		public static string Serialize(object obj)
		{
			return JsonText.Write(obj);
		}
	}
}
