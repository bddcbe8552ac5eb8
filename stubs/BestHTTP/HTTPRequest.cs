// Stand-in for BestHTTP's HTTPRequest: a real request made with HttpClient; the finished callback is queued
// and run on the frame loop's thread from a hidden MonoBehaviour's Update (StandIns.FrameQueue). A request
// that gets no answer (host not reached, timeout) finishes with a null response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using StandIns;

namespace BestHTTP
{
	public class HTTPRequest
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
		{
			ConnectTimeout = TimeSpan.FromSeconds(20)
		})
		{
			Timeout = TimeSpan.FromSeconds(60)
		};

		readonly Uri uri;
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
		{
		}

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			this.callback = callback;
			MethodType = methodType;
		}

		public HTTPMethods MethodType { get; set; }

		public byte[] RawData { get; set; }

		/// <summary>Sets a header, replacing an earlier value of the same name.</summary>
		public void SetHeader(string name, string value)
		{
			headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public HTTPRequest Send()
		{
			FrameQueuePump pump = FrameQueue.Pump();
			HttpRequestMessage message;
			try
			{
				message = BuildMessage();
			}
			catch (Exception)
			{
				// A request that cannot even be built (bad address, bad header) ends like one not answered.
				pump.Post(() => Finish(null));
				return this;
			}
			Task.Run(async () =>
			{
				HTTPResponse response = null;
				try
				{
					using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
					{
						byte[] body = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase ?? string.Empty, body);
					}
				}
				catch (Exception)
				{
					response = null;
				}
				finally
				{
					message.Dispose();
				}
				pump.Post(() => Finish(response));
			});
			return this;
		}

		void Finish(HTTPResponse response)
		{
			if (callback != null)
			{
				callback(this, response);
			}
		}

		HttpRequestMessage BuildMessage()
		{
			var message = new HttpRequestMessage(ToHttpMethod(MethodType), uri);
			if (RawData != null)
			{
				message.Content = new ByteArrayContent(RawData);
			}
			foreach (KeyValuePair<string, string> header in headers)
			{
				if (message.Headers.TryAddWithoutValidation(header.Key, header.Value))
				{
					continue;
				}
				if (message.Content != null)
				{
					message.Content.Headers.Remove(header.Key);
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			return message;
		}

		static HttpMethod ToHttpMethod(HTTPMethods method)
		{
			switch (method)
			{
				case HTTPMethods.Head: return HttpMethod.Head;
				case HTTPMethods.Post: return HttpMethod.Post;
				case HTTPMethods.Put: return HttpMethod.Put;
				case HTTPMethods.Delete: return HttpMethod.Delete;
				case HTTPMethods.Patch: return HttpMethod.Patch;
				default: return HttpMethod.Get;
			}
		}
	}
}
