// Stand-in for BestHTTP's HTTPResponse: status and body of an answered request.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		readonly byte[] data;
		string dataAsText;

		internal HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			this.data = data ?? new byte[0];
		}

		public int StatusCode { get; private set; }

		public string Message { get; private set; }

		/// <summary>True for a 2xx status.</summary>
		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public string DataAsText
		{
			get
			{
				if (dataAsText == null)
				{
					dataAsText = Encoding.UTF8.GetString(data);
				}
				return dataAsText;
			}
		}
	}
}
