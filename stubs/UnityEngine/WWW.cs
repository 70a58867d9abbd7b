// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET (or file:// read) on a background task;
// with a WWWForm, a form-encoded POST. isDone turns true by itself, so a coroutine can wait on it or yield it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly string m_Url;
		readonly WWWForm m_Form;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		volatile bool m_Done;

		public WWW(string url)
		{
			m_Url = url;
			Task.Run(Fetch);
		}

		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			m_Form = form;
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				Uri uri = new Uri(m_Url);
				if (uri.IsFile)
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage response = m_Form == null ? await client.GetAsync(uri) : await client.PostAsync(uri, new FormUrlEncodedContent(m_Form.fields)))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (TaskCanceledException)
			{
				m_Error = "Request timeout";
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_Done = true;
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF') : string.Empty; } }
	}
}
