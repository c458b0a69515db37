/*
 * An Android boot screen that makes sure the main OBB expansion file is present. If it is missing,
 * the screen offers a download. Once it exists, the screen loads the file through the WWW cache
 * and opens the next scene. OnGUI shows the state and starts the LoadLevel coroutine, which sets
 * the flags that OnGUI reads.
 */
using UnityEngine;
using System.Collections;

public class DownloadObb : MonoBehaviour
{
	public	Texture		aBackground;
	public	GUISkin		aSkin;
	
	private string mExpPath;
	private bool	mCoroutineStarted;
	private bool	mDecompressing;
	private bool	mDecompressError;
	private string	mNextScene = "_Copyright";
	
	void OnGUI()
	{
		GUI.skin = aSkin;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aBackground, ScaleMode.ScaleAndCrop);
		if (mDecompressing)
		{
			GUI.Label(new Rect(Screen.width/2 - 300, Screen.height/2 - 50, 600, 100), "Decompressing data ... please stand by");
		}
		if (mDecompressError)
		{
			GUI.Label(new Rect(Screen.width/2 - 300, Screen.height/2 - 50, 600, 100), "Error decompressing OBB file. Remove all game files and repeat installation.");
		}
		
		// This is queried again on every GUI event, so the labels follow the storage state as it
		// changes.
		mExpPath = GooglePlayDownloader.GetExpansionFilePath();
		if (mExpPath == null)
		{
			GUI.Label(new Rect(Screen.width/2 - 300, Screen.height/2 - 50, 600, 100), "External storage is not available!");
		}
		else
		{
			string path = GooglePlayDownloader.GetMainOBBPath(mExpPath);
			if (path == null)
			{
				GUI.Label(new Rect(Screen.width/2 - 300, Screen.height/2 - 50, 600, 100), "The game needs to download approximately 120MB data.\nIt is recommended to use a WIFI connection.");
				if (GUI.Button(new Rect(Screen.width/2 - 100, Screen.height/2 + 80, 300, 100), "Start Download"))
				{
					GooglePlayDownloader.FetchOBB();
					StartCoroutine(LoadLevel());
					mCoroutineStarted = true;
				}
			}
			else if( !mCoroutineStarted )
			{
				StartCoroutine(LoadLevel());
				mCoroutineStarted = true;
			}
		}
	}
	
	protected IEnumerator LoadLevel()
	{
		// Wait until download finished
		string mainPath;
		// Polls once a second, because a download started from the button finishes in the
		// background.
		do
		{
			yield return new WaitForSeconds(1f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(mExpPath);
		}
		while (mainPath == null);
		
		// While this flag is set, a second running coroutine skips the load. An error clears it
		// again.
		if (!mDecompressing)
		{
			mDecompressing = true;
			
			// Decompress data from OBB, cache it and wait until decompression is finished
			string url = "file://" + mainPath;
			// Version 0 makes Unity decompress the bundle once and reuse the cached copy on later
			// runs.
			WWW www = WWW.LoadFromCacheOrDownload(url, 0);
			yield return www;
			
			if (www.error != null)
			{
				mDecompressing = false;
				mDecompressError = true;
			}
			else
			{
				// Load first scene
				Application.LoadLevel(mNextScene);
			}
		}
	}
}
