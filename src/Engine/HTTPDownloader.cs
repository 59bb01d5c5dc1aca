using System;
using System.Threading;
using System.Text;
using System.IO;
using System.Net;
using Alteno.Framework;
using Alteno.Utils;
using Alteno.Utils.Cryptography;

namespace Alteno.Engine
{
	public class HTTPDownloader : System.IDisposable
	{
		#region fields
		public const string HTTP_STATE_REDIRECT = "URL_REDIRECTED";
		public const string HTTP_STATE_UNAUTHORIZED = "URL_UNAUTHORIZED";
		public const string HTTP_STATE_NO_CONNECTION = "CONNECTION_NOT_FOUND";
		public const string HTTP_STATE_TIME_OVER = "HTTP_STATE_TIME_OVER";
		
		/// <summary>
		/// This constant is unused. The timer in Run fires after 40000 ms.
		/// </summary>
		private const int SECOND_TIME_OUT = 20000; // 20 seconds
		private static int globalNumber;
		private PrepareUrl.HttpStates id;
		private IDownloadCallback callback;
		private IResponseHandlerInterface responseHandler;
		private String url;
		private String redirectUrl;
		private HttpWebRequest request = null;
		private HttpWebResponse response = null;
		private Stream inStream = null;
		private Stream outputStream = null;
		private object extraInfo;
		private CancelPacker cp;
		private bool isUsePost;
		private bool isTimeout;
		
		// for network time out test
		private System.Threading.TimerCallback timeoutCallback;
		private System.Threading.Timer timeoutTimer;
		#endregion
		
		#region methods
		/// <summary>
		/// Constructor of class.
		/// </summary>
		public HTTPDownloader()
		{
		}
		
		/// <summary>
		/// Initiate an HTTP download.
		/// </summary>
		public void Process(PrepareUrl.HttpStates iId, String iUrl, IDownloadCallback iCallback, IResponseHandlerInterface iResponseHandler, object iExtraInfo, CancelPacker cancelPacker)
		{
			if (iCallback == null)
			{
				throw new System.ArgumentNullException();
			}
			id = iId;
			callback = iCallback;
			url = iUrl;
			responseHandler = iResponseHandler;
			extraInfo = iExtraInfo;
			cp = cancelPacker;
			
			// Notify the callback that we've begun.
			callback.ConnectionBegins(id);
			isTimeout = false;
			// Actual processing.
			Run();
		}
		
		/// <summary>
		/// Choose to do http get or post dowload.
		/// If http post, in url string, put the data after '?' mark, i.e .com/page1.aspx?abc=1
		/// if http get do not make a '?' string to divide, put the data inside the url, i.e. .com/page1.aspx.
		/// </summary>
		private void Run()
		{
			// record time out flag
			Logger.Log.Debug("<----------------- Http download start ------------------");
			timeoutCallback = new TimerCallback(DownloadTimeout);
			// This is a one-shot timer, since a period of 0 fires it once. If it fires before
			// GetResponse returns, DownloadTimeout reports the failure itself. Download then
			// returns TIME_OVER, and Run does not report it a second time.
			timeoutTimer = new Timer(timeoutCallback, null, 40000, 0);
			// Unless the timer has fired, the callback receives the result, including the
			// status-string constants, with a timed-out flag of false.
			String result = Download();
			if (!isTimeout) callback.DownloadFinished(id, result, false, redirectUrl, responseHandler, extraInfo, cp);
		}
		
		/// <summary>
		/// Download data from a URL and return the response text.
		/// </summary>
		private String Download()
		{
			lock (this)
			{
				String returnString = null;
				String webContent = "application/x-www-form-urlencoded";
				String urlHead = "";
				String dataStr = "";
				String webUserAgent = "";
				String appVersion = ConfigManager.Instance.ClientVersion;
				String customHeaderStr = "";
				HttpStatusCode currHttpStatus = 0;
				try 
				{
					String clientId = appVersion;
					webUserAgent = "alteNo-" + clientId.Trim();
				
					// For a POST, only the part before '?' is the endpoint and the part after it
					// becomes the body. GET sends the whole URL.
					if (url.IndexOf("?") == - 1)
					{
						urlHead = url;
						dataStr = "";
					}
					else
					{
						urlHead = url.Substring(0, (url.IndexOf("?")) - (0));
						dataStr = url.Substring(url.IndexOf("?")+1, (url.Length)-(url.IndexOf("?")+1));
					}

					// The clid and seq parameters are appended to url after the split, so a POST
					// body never carries them. The counter is static and shared by all instances
					// without locking.
					if (url.IndexOf("?") == - 1) url = url + "?clid=" + RC2CryptoServiceProvider.Instance.UniqueId;
					else url = url + "&clid=" + RC2CryptoServiceProvider.Instance.UniqueId;
					url = url+"&seq="+(++globalNumber);
					Logger.Log.Debug("SEND: " + url);
				
					if (isUsePost)
					{
						request = (HttpWebRequest)HttpWebRequest.Create(urlHead);
					}
					else
					{
						request = (HttpWebRequest)HttpWebRequest.Create(url+customHeaderStr);
					}

					if (request == null) throw new System.ArgumentNullException();
					if (isUsePost) request.Method = "POST";
					else request.Method = "GET";
					request.KeepAlive = true;
					request.ContentType = webContent;
					request.UserAgent = webUserAgent;
					NetworkCredential networkCredential = new NetworkCredential("USERNAME_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
					request.Credentials = networkCredential;
				
					if (isUsePost)
					{
						// The length is taken in chars. This equals the byte count only because
						// the body is ASCII-encoded below.
						request.ContentLength = dataStr.Length;
						outputStream = request.GetRequestStream();
					}
				
					if (isUsePost)
					{
						System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
						byte[] strSend = encoding.GetBytes(dataStr);
						outputStream.Write(strSend, 0, strSend.Length);
					}
					
					if (outputStream != null) outputStream.Close();
					try
					{
						response = (HttpWebResponse) request.GetResponse();
					}
					catch (System.Net.WebException we)
					{
						response = we.Response as HttpWebResponse;
						if (response == null) throw;
					}
					// disable timer
					if (isTimeout)
					{
						Logger.Log.Debug("thread timeover, return=" + HTTP_STATE_TIME_OVER);
						return HTTP_STATE_TIME_OVER;
					}
					timeoutTimer.Dispose();
					Logger.Log.Debug("GetResponse ok, Dispose timeout timer.");
				
					currHttpStatus = response.StatusCode;
					Logger.Log.Debug("Response.Status: " + currHttpStatus);
					if (currHttpStatus == HttpStatusCode.Redirect)
					{
						// A 302 with a Location header is handed back as REDIRECT, and redirectUrl
						// holds the target. A 302 without one falls through to the non-OK
						// exception.
						String redirUrl = response.Headers.Get("Location");
						if (redirUrl != null)
						{
							this.redirectUrl = redirUrl;
							response.Close();
							return HTTP_STATE_REDIRECT;
						}
					}
				
					// Startup HTTP 401 redirect status
					if (currHttpStatus == HttpStatusCode.Unauthorized)
					{
						// The caller retries the same URL, including the clid and seq parameters
						// added here.
						this.redirectUrl = this.url;
						return HTTP_STATE_UNAUTHORIZED;
					}
					// Finish HTTP 401 status redirection
				
					if (currHttpStatus != HttpStatusCode.OK) throw new System.IO.IOException("new HTTP response code: " + currHttpStatus);
					inStream = response.GetResponseStream();
				

					char[] dataBuff = new char[256];
					int charsRead = 0;
					int count = 0;
				
					StringBuilder resultStr = new StringBuilder();
					StreamReader strReader = new StreamReader(inStream);
					while ((charsRead = strReader.Read(dataBuff, 0, 256)) > 0)
					{
						resultStr.Append(new String(dataBuff, 0, charsRead));
						count += charsRead;
					}
					
					returnString = resultStr.ToString();
					Logger.Log.Debug("GET: " + returnString);
				}
				catch (System.Net.WebException wex)
				{
					if (isTimeout) return HTTP_STATE_TIME_OVER;
					Logger.Log.Error("HTTPDownloader runtime WebException : " + wex.Message);
					return HTTP_STATE_NO_CONNECTION;
				}
				catch (Exception ex)
				{
					if (isTimeout) return HTTP_STATE_TIME_OVER;
					Logger.Log.Error("HTTPDownloader runtime exception : " + ex.Message + ";url=" + url);
					return HTTP_STATE_NO_CONNECTION;
				}
				finally
				{
					DoClose();
					Logger.Log.Debug("----------------- Http download end ------------------>");
				}
				return returnString;
			}
		}
		
		/// <summary>
		/// Time Out timer callback.
		/// </summary>
		/// <param name="obj"></param>
		private void DownloadTimeout(object obj)
		{
			// The flag is set before anything else, so that Download, when unblocked, returns
			// TIME_OVER rather than NO_CONNECTION.
			isTimeout = true;
			if (AlteNoEngine.Instance.IsExit)
			{
				return;
			}
			callback.DownloadFinished(id, null, true, null, responseHandler, extraInfo, cp);
			// Aborting the request unblocks GetResponse in Download.
			DoClose();
		}
		
		/// <summary>
		/// Close the sockets if neccessaries.
		/// </summary>
		private void DoClose()
		{
			try
			{
				if (inStream != null) inStream.Close();
				if (outputStream != null) outputStream.Close();
				if (response != null) response.Close();
				// Abort also runs after a successful read, and the streams may already be closed.
				// Only an IOException is swallowed here.
				if (request != null) request.Abort();
				if (timeoutTimer != null) timeoutTimer.Dispose();
				timeoutCallback = null;
			}
			catch (System.IO.IOException ie)
			{
				Logger.Log.Debug(ie.Message);
			}
		}
		#endregion
		
		public void Dispose()
		{
			System.GC.SuppressFinalize(true);
		}
	}
}
