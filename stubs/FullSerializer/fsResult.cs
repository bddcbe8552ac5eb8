// Stand-in for FullSerializer's fsResult: success or failure of a serializer call, with its messages.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
	public struct fsResult
	{
		bool failed;
		List<string> messages;
		bool warnings;

		internal static readonly fsResult Success = new fsResult();

		internal static fsResult Fail(string message)
		{
			var r = new fsResult();
			r.failed = true;
			r.messages = new List<string> { message };
			return r;
		}

		internal static fsResult Warn(string message)
		{
			var r = new fsResult();
			r.warnings = true;
			r.messages = new List<string> { message };
			return r;
		}

		public bool Failed
		{
			get { return failed; }
		}

		public bool Succeeded
		{
			get { return !failed; }
		}

		public bool HasWarnings
		{
			get { return warnings; }
		}

		public string FormattedMessages
		{
			get { return messages == null ? string.Empty : string.Join(",\n", messages); }
		}

		/// <summary>Throws when the call failed or left warnings.</summary>
		public void AssertSuccessWithoutWarnings()
		{
			if (failed || warnings)
			{
				throw new Exception(FormattedMessages);
			}
		}
	}
}
