// Stand-in for FullSerializer's fsJsonParser: JSON text to fsData, handed on to System.Text.Json through
// the shared StandIns.JsonText helper.
using System;
using StandIns;

namespace FullSerializer
{
	public static class fsJsonParser
	{
		/// <summary>Throws when the text is not JSON.</summary>
		public static fsData Parse(string input)
		{
			object value;
			string error;
			if (!JsonText.TryParse(input, out value, out error))
			{
				throw new Exception("fsJsonParser: " + error);
			}
			return new fsData(value);
		}
	}
}
