// Stand-in for BestHTTP's BestHTTP.JSON.Json (Encode/Decode): parsing and writing handed on to
// System.Text.Json through the shared StandIns.JsonText helper.
using StandIns;

namespace BestHTTP.JSON
{
	public static class Json
	{
		/// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null; null when the text is not JSON.</summary>
		public static object Decode(string json)
		{
			return JsonText.ParseOrNull(json);
		}

		public static string Encode(object json)
		{
			return JsonText.Write(json);
		}
	}
}
