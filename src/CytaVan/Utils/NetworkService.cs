/*
 * Runs HTTP work off the Unity main thread and reports every result through callbacks. The two
 * public queueing methods hand a POST request or a resumable file download to the thread pool, so
 * their callbacks run on a pool thread rather than on the caller's. The download first learns the
 * full length, then appends to any partial local file and requests only the missing byte range.
 * Two separate checks test connectivity: a coroutine that fetches a test URL with WWW, and an
 * immediate check of Unity's reachability flag.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CytaVan.Utils
{
	public class NetworkService
	{
		/// <summary>
		/// Buffer size in bytes for each read; a 10000-byte body arrives in chunks of 4096, 4096
		/// and 1808.
		/// </summary>
		public const int DOWNLOAD_WINDOW = 4096;

		public NetworkService ()
		{
		}

		public static void ProceedSimpleRequest(string apiUrl, Action<string> OnSuccess, Action<string> OnFail)
		{
			// Returns at once; the callbacks fire later on a pool thread.
			ThreadPool.QueueUserWorkItem (new WaitCallback(delegate(object obj) {

				SendPostRequestString(apiUrl, OnSuccess, OnFail);
			}));
		}

		public static void DownloadFileWithContinue(string urlToFile, string folderToSave, string fileName, Action<string> OnSuccess, Action<string> OnFail, Action<long, long> OnProgressChanged)
		{
			ThreadPool.QueueUserWorkItem (new WaitCallback(delegate(object obj) {
				DownloadFile(urlToFile, folderToSave, fileName, OnSuccess,OnFail, OnProgressChanged);
			}));
		}

		static void SendPostRequestString(string apiUrl, Action<string> OnSucceess, Action<string> OnFail)
		{
			WebResponse response = null;
			try
			{
				WebRequest request = WebRequest.Create(apiUrl);

				// No request body is written, so the POST carries only what the URL holds.
				request.Method = "POST";

				Stream dataStream = null;
				response = request.GetResponse();
				dataStream = response.GetResponseStream();

				StreamReader reader = new StreamReader(dataStream);
				string responseFromServer = reader.ReadToEnd();

				// The callback runs before the streams close; if it throws, the catch below also
				// calls OnFail.
				if(OnSucceess != null)
					OnSucceess(responseFromServer);

				reader.Close();
				dataStream.Close();
				response.Close();
			}
			catch (Exception ex)
			{
				if(response != null)
					response.Close();
				if(OnFail != null)
					OnFail(ex.ToString());
			}
		}

		static void DownloadFile(string urlToFile, string folderToSave, string fileName, Action<string> OnSuccess, Action<string> OnFail, Action<long, long> OnProgressChanged)
		{
			FileStream writableStream = null;
			Stream getedContentStream = null;
			HttpWebResponse serverResponse = null;
			try
			{
				HttpWebRequest firstRequest = WebRequest.Create(urlToFile) as HttpWebRequest;

				// This request only supplies the total length; ContentLength is -1 when the server
				// sends none, which turns off the already-complete check below.
				HttpWebResponse fileResponse = firstRequest.GetResponse() as HttpWebResponse;

				long fullContentLength = fileResponse.ContentLength;
				fileResponse.Close();

				long totalReadedBytes = 0;

				int currentPosition = 0;

				if (IOSystem.IsFileExist (folderToSave, fileName)) {
					// Append keeps the bytes already saved so new data lands after them.
					writableStream = new FileStream (folderToSave + "/" + fileName, FileMode.Append);
				} else {
					IOSystem.CreateDirectory (folderToSave);
					writableStream = new FileStream (folderToSave + "/" + fileName, FileMode.Create);
				}

				if(writableStream.Length != 0)
				{
					// The local length becomes the resume offset, e.g. a 3000-byte partial file
					// resumes at byte 3000.
					currentPosition = Convert.ToInt32(writableStream.Length);
				}

				totalReadedBytes += currentPosition;

				if(fullContentLength >= 0 && writableStream.Length >= fullContentLength)
				{
					writableStream.Close();

					Debug.Log("File "+urlToFile+" alreadyDownloaded and Saved to "+ folderToSave + "/" + fileName);

					if(OnSuccess != null)
						OnSuccess(folderToSave + "/" + fileName);

					return;
				}

				HttpWebRequest secondRequest = WebRequest.Create(urlToFile) as HttpWebRequest;
				// With offset 3000 this asks for bytes 3000 to the end.
				secondRequest.AddRange(currentPosition); 
				serverResponse = secondRequest.GetResponse() as HttpWebResponse;

				getedContentStream = serverResponse.GetResponseStream();


				// Length of the remaining range only, used just for logging.
				long requestedFileLength = serverResponse.ContentLength;

				Debug.Log(requestedFileLength + " " + currentPosition);

				byte [] buffer = new byte[DOWNLOAD_WINDOW];



				int readedBytes = getedContentStream.Read(buffer, 0, DOWNLOAD_WINDOW);

				while(readedBytes > 0)
				{
					writableStream.Write(buffer, 0, readedBytes);
					// The count started at the resume offset, so progress covers the whole file:
					// resuming at 3000 of 10000, the first full chunk gives 7096.
					totalReadedBytes += readedBytes;
					readedBytes = getedContentStream.Read(buffer, 0, DOWNLOAD_WINDOW);
				

					if(OnProgressChanged != null)
						OnProgressChanged(totalReadedBytes, fullContentLength);
				}

				writableStream.Close();
				getedContentStream.Close();
				serverResponse.Close();

				Debug.Log("File "+urlToFile+" alreadyDownloaded and Saved to "+ folderToSave + "/" + fileName);

				if(OnSuccess != null)
					OnSuccess(folderToSave + "/" + fileName);
			}
			catch(Exception ex)
			{
				// Only resources opened before the failure are closed; the partial file stays on
				// disk for a later resume.
				if(getedContentStream != null)
					getedContentStream.Close();
				if(serverResponse != null)
					serverResponse.Close();
				if(writableStream != null)
					writableStream.Close();
				if(OnFail != null)
					OnFail(ex.ToString());
			}
		}

		public static IEnumerator CheckInternet(string testUrl, Action OnSuccess, Action<string> OnFail)
		{
			WWW checkInternet = new WWW (testUrl);

			// The coroutine pauses here until the request finishes.
			yield return checkInternet;

			// A null error counts as connected, whatever the body holds.
			if (checkInternet.error == null) {
				if (OnSuccess != null)
					OnSuccess ();
			} else {
				if (OnFail != null)
					OnFail (checkInternet.error);
			}
		}

		public static void CheckInternetConnection(Action OnSuccess, Action<string> OnFail)
		{
			// No request is made, so a reachable network does not show that any server answers.
			NetworkReachability connection =Application.internetReachability;

			if(connection == NetworkReachability.NotReachable)
			{
				if (OnFail != null)
					OnFail ("error internet connection to ");
			}
			else
			{
				if (OnSuccess != null)
					OnSuccess ();
			}
		}
	}
}
