// Stand-in for FullSerializer's fsJsonPrinter: fsData to compact JSON text, written with System.Text.Json
// through the shared StandIns.JsonText helper.
using StandIns;

namespace FullSerializer
{
	public static class fsJsonPrinter
	{
		public static string CompressedJson(fsData data)
		{
			return JsonText.Write(data == null ? null : data.Value);
		}
	}
}
