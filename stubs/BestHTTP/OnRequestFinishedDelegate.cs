// Stand-in for BestHTTP's OnRequestFinishedDelegate: called on the frame loop's thread when a request ends;
// the response is null when no answer came (host not reached, timeout).
namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
