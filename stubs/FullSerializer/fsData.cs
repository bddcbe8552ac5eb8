// Stand-in for FullSerializer's fsData: one JSON value, kept as the plain tree of the shared JSON helper
// (Dictionary<string, object>, List<object>, long, double, string, bool, null).
namespace FullSerializer
{
	public sealed class fsData
	{
		internal readonly object Value;

		internal fsData(object value)
		{
			Value = value;
		}

		public override string ToString()
		{
			return fsJsonPrinter.CompressedJson(this);
		}
	}
}
