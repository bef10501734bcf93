/*
 * Wraps a UnityWebRequest GET in a Future<string>. The request starts inside Future.Run, and its
 * completion handler resolves a Completer with the response text or fails it with
 * NetworkWebException for transport errors or HttpWebException for error status codes, both
 * carrying the URL.
 */
using DraneTro.Async;
using System;
using UnityEngine.Networking;

namespace DraneTro.Unity
{
	public static class WebApi
	{
		public static Future<string> GetString(string url)
		{
			return Future.Run(() =>
			{
				var c = new Completer<string>();
				UnityWebRequest request = UnityWebRequest.Get(url);
				request.SendWebRequest().completed += op =>
				{
					if (request.isNetworkError)
					{
						c.CompleteException(new NetworkWebException(request.error, url));
					}
					else if (request.isHttpError)
					{
						c.CompleteException(new HttpWebException(request.responseCode, url));
					}
					else
					{
						c.Complete(request.downloadHandler.text);
					}
					// Disposal comes after the outcome is recorded because the response text is
					// read from the download handler, which disposing releases.
					request.Dispose();
				};
				return c.future;
			});
		}
	}

	public class WebException : Exception
	{
		public string Url { get; private set; }

		public WebException(string message, string url)
			: base(message)
		{
			Url = url;
		}
	}

	public class NetworkWebException : WebException
	{
		public NetworkWebException(string message, string url)
			: base(message, url)
		{
		}
	}

	public class HttpWebException : WebException
	{
		public long ResponseCode { get; private set; }

		/// <summary>
		/// The message embeds the status code, e.g. 404 gives "HttpError: responseCode = 404".
		/// </summary>
		public HttpWebException(long responseCode, string url)
			: base("HttpError: responseCode = " + responseCode, url)
		{
			ResponseCode = responseCode;
		}
	}
}
