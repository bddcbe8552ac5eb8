// Stand-in for BestHTTP's HTTPMethods: the HTTP verb of a request.
namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch
	}
}
