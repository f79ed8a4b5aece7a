// Stand-in for the Unity engine (not Unity itself): WWW, a real HTTP POST through HttpClient, which
// honours the http_proxy setting.
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		internal static List<Task> requests = new List<Task> ();
		readonly Task request;

		public WWW (string url, byte[] postData, Hashtable headers)
		{
			ByteArrayContent content = new ByteArrayContent (postData);
			content.Headers.ContentType = new MediaTypeHeaderValue ("application/x-www-form-urlencoded");
			request = new HttpClient ().PostAsync (url, content);
			requests.Add (request);
		}

		public bool isDone { get { return request.IsCompleted; } }
	}
}
