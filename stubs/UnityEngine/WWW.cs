// Stand-in for UnityEngine.WWW and UnityEngine.Ping: there is no network here, so a request is done at
// once with the error "no network", and a ping is done at once with time -1 (unreachable).
using System;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string m_Url;

		public WWW(string url)
		{
			m_Url = url;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public string error
		{
			get { return "no network"; }
		}

		// As the engine gives for data that is not an image: a small blank texture.
		public Texture2D texture
		{
			get { return new Texture2D(8, 8); }
		}

		public AssetBundle assetBundle
		{
			get { return null; }
		}

		public void Dispose()
		{
		}
	}

	public sealed class Ping
	{
		readonly string m_Address;

		public Ping(string address)
		{
			m_Address = address;
		}

		public bool isDone
		{
			get { return true; }
		}

		public int time
		{
			get { return -1; }
		}
	}
}
