// Stand-in for the Unity engine: WWW, a request (HTTP GET/POST or a file:// read) done in the background.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly string mUrl;
		readonly byte[] mPostData;
		string mError;
		volatile bool mDone;
		readonly ManualResetEvent mFinished = new ManualResetEvent(false);

		public WWW(string url) : this(url, null)
		{
		}

		/// With post data the request is a form POST.
		public WWW(string url, byte[] postData)
		{
			mUrl = url;
			mPostData = postData;
			ThreadPool.QueueUserWorkItem(state => Fetch());
		}

		/// No cache: the same as a GET.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		/// Blocks until the request has ended.
		internal void Wait()
		{
			mFinished.WaitOne();
		}

		public bool isDone { get { return mDone; } }

		/// Null on success; the message on failure ("404 Not Found" for an HTTP status).
		public string error { get { return mDone ? mError : null; } }

		void Fetch()
		{
			try
			{
				if (mUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					File.ReadAllBytes(new Uri(mUrl).LocalPath);
					return;
				}
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mUrl);
				request.Proxy = null;
				if (mPostData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = mPostData.Length;
					using (Stream s = request.GetRequestStream()) s.Write(mPostData, 0, mPostData.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (Stream s = response.GetResponseStream()) s.CopyTo(Stream.Null);
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				mError = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			finally
			{
				mDone = true;
				mFinished.Set();
			}
		}
	}
}
