// Stand-in for the Facebook SDK's result interfaces IResult, ILoginResult and IGraphResult.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }

		bool Cancelled { get; }

		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}
}
