using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

public class TrackingTests
{
	[Fact]
	public void LaunchEntriesArePostedOnceAndLeaveD1()
	{
		using (TrackingServer server = new TrackingServer())
		{
			string folder = Play.Boot();
			Run(30f);
			// A second start reads what the first left in D1.
			Play.Boot(folder);
			Run(30f);

			// Each start's launch entry arrived; none was posted twice.
			List<string> posts = server.Posts;
			Assert.True(posts.Count >= 2);
			Assert.All(posts, post => Assert.StartsWith("/" + Defines.version.Replace('.', '_') + "/lt.php message=", post));
			Assert.Equal(posts.Count, posts.Distinct().Count());
		}
	}

	[Fact]
	public void EntryWhosePostFailedIsPostedLater()
	{
		Play.Boot();
		Assert.True(Play.Until("Title"));
		// The launch entry's first post goes out with nothing listening.
		Run(12f);

		using (TrackingServer server = new TrackingServer())
		{
			Run(15f);
			Assert.NotEmpty(server.Posts);
		}
	}

	[Fact]
	public void EntryStaysQueuedAcrossStartsUntilItsPostSucceeds()
	{
		// Two starts with nothing listening: each queues its launch entry, whose posts fail.
		string folder = Play.Boot();
		Run(30f);
		Play.Boot(folder);
		Run(30f);

		using (TrackingServer server = new TrackingServer())
		{
			Play.Boot(folder);
			Run(40f);
			// The entries of all three starts arrive.
			Assert.True(server.Posts.Count >= 3);
		}
	}

	/// Frames with a moment between them for the requests running in the background.
	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += EngineHost.FrameTime)
		{
			EngineHost.Step();
			Thread.Sleep(1);
		}
	}

	/// The tracking server's place on loopback: answers each request with 200 and keeps its path and body.
	/// Other test programs running at the same time may post to it too.
	sealed class TrackingServer : IDisposable
	{
		HttpListener mListener;
		readonly List<string> mPosts = new List<string>();

		public TrackingServer()
		{
			// Another test program may hold the port for a while.
			for (int tries = 1; ; tries++)
			{
				mListener = new HttpListener();
				mListener.Prefixes.Add(Defines.trackingURL);
				try
				{
					mListener.Start();
					break;
				}
				catch (Exception) when (tries < 100)
				{
					mListener.Close();
					Thread.Sleep(300);
				}
			}
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public List<string> Posts
		{
			get { lock (mPosts) return new List<string>(mPosts); }
		}

		void Serve()
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = mListener.GetContext();
					using (StreamReader reader = new StreamReader(context.Request.InputStream))
					{
						lock (mPosts) mPosts.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
					}
					context.Response.Close();
				}
			}
			catch (Exception)
			{
				// The listener was closed.
			}
		}

		public void Dispose()
		{
			mListener.Close();
		}
	}
}
