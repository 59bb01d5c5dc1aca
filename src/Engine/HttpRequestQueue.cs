/*
 * Keeps pending HttpRequest objects in a synchronized ArrayList used as a FIFO queue, with an
 * option to put a request at the front. The push overloads build an HttpRequest and all go through
 * PushRequest(request, isFirst). PopRequest takes the head and records it as CurrHttpRequest.
 * ClearRequests drops every entry or only those with one state, and ResetQueueUrl rewrites the
 * session id of each waiting request from ConfigManager.
 */
using System;
using System.Collections;
using Alteno.Utils;

namespace Alteno.Engine
{
	public class HttpRequestQueue
	{
		#region request_queue_fields
		private ArrayList syncQueueList;
		private HttpRequest currHttpRequest;
		#endregion
		
		#region HttpRequestQueue
		public HttpRequest CurrHttpRequest
		{
			get
			{
				return currHttpRequest;
			}
			set
			{
				currHttpRequest = value;
			}
		}
		#endregion
		
		#region request_queue_methods
		public HttpRequestQueue()
		{
			// The 10 is only the starting capacity. Methods still lock SyncRoot so compound steps,
			// such as reading then removing, happen as one unit.
			syncQueueList = ArrayList.Synchronized(new ArrayList(10));
		}
		
		public virtual void PushRequestFirst(HttpRequest httpRequest)
		{
			PushRequest(httpRequest, true);
		}
		
		public virtual void PushRequestFirst(PrepareUrl.HttpStates id, String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo)
		{
			HttpRequest httpRequest = new HttpRequest(id, url, callback, responseHandler, extInfo);
			PushRequest(httpRequest, true);
		}
		
		public virtual void PushRequest(PrepareUrl.HttpStates id, String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo)
		{
			HttpRequest httpRequest = new HttpRequest(id, url, callback, responseHandler, extInfo);
			PushRequest(httpRequest, false);
		}

		public virtual void PushRequestFirst(PrepareUrl.HttpStates id, String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo, CancelPacker cancelFlag)
		{
			HttpRequest httpRequest = new HttpRequest(id, url, callback, responseHandler, extInfo, cancelFlag);
			PushRequest(httpRequest, true);
		}
		
		public virtual void PushRequest(PrepareUrl.HttpStates id, String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo, CancelPacker cancelFlag)
		{
			HttpRequest httpRequest = new HttpRequest(id, url, callback, responseHandler, extInfo, cancelFlag);
			PushRequest(httpRequest, false);
		}
		
		public virtual void PushRequest(HttpRequest httpRequest, bool isFirst)
		{
			lock (syncQueueList.SyncRoot)
			{
				// Front insertion reverses order among PushRequestFirst calls: pushing A and then
				// B to the front pops B first, then A.
				if (isFirst) syncQueueList.Insert(0, httpRequest);
				else syncQueueList.Add(httpRequest);
				Logger.Log.Debug("size: " + syncQueueList.Count + " PushRequest: " + httpRequest.Url);
			}
		}
		
		public virtual HttpRequest PopRequest()
		{
			HttpRequest httpRequest = null;
			lock (syncQueueList.SyncRoot)
			{
				// On an empty queue this returns null and leaves CurrHttpRequest unchanged.
				if (syncQueueList.Count > 0)
				{
					httpRequest = (HttpRequest) syncQueueList[0];
					Logger.Log.Debug("size: " + syncQueueList.Count + " PopRequest: " + httpRequest.Url);
					currHttpRequest = httpRequest;
					syncQueueList.RemoveAt(0);
				}
			}
			return httpRequest;
		}
		
		public virtual void ClearRequests()
		{
			lock (syncQueueList.SyncRoot)
			{
				syncQueueList.Clear();
			}
		}
		
		public virtual void ClearRequests(PrepareUrl.HttpStates id)
		{
			lock (syncQueueList.SyncRoot)
			{
				// The walk goes backward so that RemoveAt does not shift entries that are still to
				// be checked.
				for (int i = syncQueueList.Count - 1; i >= 0; i--)
				{
					HttpRequest httpRequest = (HttpRequest) syncQueueList[i];
					if (httpRequest.State == id) syncQueueList.RemoveAt(i);
				}
			}
		}
		
		public virtual void ResetQueueUrl()
		{
			lock (syncQueueList.SyncRoot)
			{
				IEnumerator iter = syncQueueList.GetEnumerator();
				while (iter.MoveNext())
				{
					HttpRequest httpRequest = (HttpRequest) iter.Current;
					// Only queued requests are rewritten; the one already popped into
					// CurrHttpRequest keeps its old sid.
					httpRequest.ResetSid(Alteno.Framework.ConfigManager.Instance.SessionId);
				}
			}
		}
		#endregion
	}
}
