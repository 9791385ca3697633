// Stand-in for the HTTP client plug-in (HTTP.Request): one request over HttpClient, which honours
// the standard proxy setting; Send() is yielded on by a coroutine.
using System;
using System.Collections;
using System.Net.Http;

namespace HTTP
{
	public class Response
	{
		public int status;
		public byte[] Bytes;
	}

	public class Request
	{
		readonly string method;
		readonly string uri;
		public Exception exception;
		public Response response;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		/// <summary>A failed connection or a status other than success leaves the exception set.</summary>
		public IEnumerator Send()
		{
			try
			{
				using (HttpClient client = UnityEngine.Web.Client())
				{
					HttpResponseMessage r = client.Send(new HttpRequestMessage(new HttpMethod(method), uri));
					response = new Response { status = (int)r.StatusCode, Bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult() };
					r.EnsureSuccessStatusCode();
				}
			}
			catch (Exception e)
			{
				exception = e;
			}
			yield return null;
		}
	}
}
