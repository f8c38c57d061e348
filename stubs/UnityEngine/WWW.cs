// Stand-in for UnityEngine.WWW: an HTTP GET through HttpClient, waited for by the coroutine that yields it
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static HttpClient client = new HttpClient();

		CancellationTokenSource cancel = new CancellationTokenSource();
		Task request;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			request = Get(url);
		}

		async Task Get(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url, cancel.Token).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		public override bool keepWaiting
		{
			get
			{
				// Blocks the calling thread until the request has ended, then reports that waiting
				// is over. Unity's WWW keeps waiting across frames while it loads.
				request.Wait();
				return false;
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null && isDone && m_error == null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(m_bytes);
				}
				return m_texture;
			}
		}

		public void Dispose()
		{
			cancel.Cancel();
		}
	}
}
