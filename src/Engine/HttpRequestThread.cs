/*
 * Drains two request queues one request at a time, sending each through HTTPDownloader. Run takes
 * from the main queue before the chat queue, drops requests whose CancelPacker marks them
 * canceled, and completes chat and logout URLs from ConfigManager. When both queues are empty it
 * starts push handling, waits two seconds and starts a new thread running Run, so polling goes on
 * as a chain of threads until isStop is set or a logout has no session id.
 */
using System;
using Alteno.Utils;
using Alteno.Framework;

namespace Alteno.Engine
{
	/// <summary>
	/// Summary description for HttpRequestThread.
	/// </summary>
	public class HttpRequestThread
	{
		private HttpRequestQueue httpRequestQueue;

		private HttpRequestQueue httpRequestSendChatQueue;

		/// <summary>
		/// Read at the top of each loop pass; once set, the running or next thread in the chain
		/// cancels push handling and ends.
		/// </summary>
		private bool isStop = false;

		public HttpRequestThread(HttpRequestQueue requestQueue, HttpRequestQueue requestSendChatQueue)
		{
			httpRequestQueue = requestQueue;
			httpRequestSendChatQueue = requestSendChatQueue;
		}

		public void Start()
		{
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
			thread.Start();
		}

		public void Shutdown()
		{
			isStop = true;
			Alteno.Utils.Logger.Log.Debug("HttpRequestThread Shutdown ");
		}

		private void Run()
		{
			HttpRequest httprequest = null;
			HTTPDownloader downloader = null;

			// Locking on this instance keeps two Run calls from processing requests at the same
			// time.
			lock (this) {
				while (true)
				{
					if (isStop) {
						PushHandling.Instance.CancelPushHandling();
						return;
					}
					httprequest = httpRequestQueue.PopRequest();
					// The chat queue is read only when the main queue returns null, so main
					// requests go first.
					if (httprequest == null) httprequest = httpRequestSendChatQueue.PopRequest();

					if (httprequest == null) {
						PushHandling.Instance.InvokePushHandling();
						break;
					} else
						if (!PushHandling.Instance.IsPushKindRequest(httprequest.State)) PushHandling.Instance.CancelPushHandling();

					if (SomethingCanceled(httprequest.State, httprequest.CancelPacker)) continue;

					if (httprequest.State == PrepareUrl.HttpStates.HTTP_STATE_GET_CHATS)
						httprequest.Url = httprequest.Url + "&lastevent=" + Alteno.Framework.ConfigManager.Instance.LastEvent;

					downloader = new HTTPDownloader();
					if (httprequest.State == PrepareUrl.HttpStates.HTTP_STATE_LOGOUT 
						&& httprequest.Url.EndsWith("sid=")) {
						if (!AltenoUtils.IsEmpty(ConfigManager.Instance.SessionId)) httprequest.Url += ConfigManager.Instance.SessionId;
						else if (!AltenoUtils.IsEmpty(ConfigManager.Instance.TempSessionId)) httprequest.Url += ConfigManager.Instance.TempSessionId;
						else return;
					}

					downloader.Process(httprequest.State, httprequest.Url, httprequest.Callback, httprequest.ResponseHandler, httprequest.ExtraInfo, httprequest.CancelPacker);
				
					downloader.Dispose();
				}//endwhile
			}//sync

			// Reached only through the break on empty queues; after a two-second pause a fresh
			// thread enters Run to poll again.
			System.GC.Collect();
			System.Windows.Forms.Application.DoEvents();
			System.Threading.Thread.Sleep(2000);
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
			thread.Start();
		}


		/// <summary>
		/// Returns true only for login, call-preparation and help states whose packer has IsCancel
		/// set; a null packer or any other state gives false. A canceled buddy fetch for login also
		/// calls Logout when a session id exists.
		/// </summary>
		private bool SomethingCanceled(PrepareUrl.HttpStates status, CancelPacker cancelPacker) {
			if (cancelPacker == null) return false;
			bool isLogin = false;
			bool isCallPack = false;
			bool isGetHelp = false;
			switch (status) {
				case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
				case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
				case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC:
				case PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN:
					isLogin = true;
					break;
				case PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL:
					isCallPack = true;
					break;
				case PrepareUrl.HttpStates.HTTP_STATE_GET_HELP:
					isGetHelp = true;
					break;
				default:
					return false;
			}
			if (isLogin && cancelPacker != null && cancelPacker.IsCancel) {
				Alteno.Utils.Logger.Log.Debug("HttpRequestThread login canceled");
				if (status == PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN) {
					Alteno.Utils.Logger.Log.Debug("HttpRequestThread login canceled. Performing logout ");
					String sessionID = Alteno.Framework.ConfigManager.Instance.SessionId;
					if (sessionID != null) {
						AlteNoEngine.Instance.Logout(null);
					}
				}
				return true;
			} else {
				if (cancelPacker != null)
					Alteno.Utils.Logger.Log.Debug("Pop Check SomethingCanceled: "+cancelPacker.IsCancel + "   " + cancelPacker.EventId);
				if (isLogin || isCallPack || isGetHelp) {
					if (cancelPacker != null && cancelPacker.IsCancel) return true;
				}
				return false;
			}
		}
	} // endof class HttpRequestThread
} // endof namespace Alteno.Engine
