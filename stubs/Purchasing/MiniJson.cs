// Stand-in for Unity IAP's UnityEngine.Purchasing.MiniJson (JsonDecode): parsing handed on to
// System.Text.Json through the shared StandIns.JsonText helper.
using StandIns;

namespace UnityEngine.Purchasing
{
	public static class MiniJson
	{
		/// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null; null when the text is null or not JSON.</summary>
		public static object JsonDecode(string json)
		{
			return JsonText.ParseOrNull(json);
		}
	}
}
