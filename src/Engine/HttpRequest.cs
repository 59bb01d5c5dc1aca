/*
 * Records one queued HTTP request: its state id, URL, download callback, response handler, extra
 * info and an optional CancelPacker. Only the URL can change after construction, through the
 * setter or through ResetSid, which swaps the session id embedded in it.
 */
using System;
using Alteno.Framework;

namespace Alteno.Engine
{
	public class HttpRequest
	{
		#region fields_request
		PrepareUrl.HttpStates state;
		String sendUrl;
		IDownloadCallback downloadCallback;
		IResponseHandlerInterface response;
		object extraInfo;
		CancelPacker cancelPacker;
		#endregion
		
		#region HttpRequest
		public virtual PrepareUrl.HttpStates State
		{
			get
			{
				return state;
			}
		}
		
		public virtual String Url
		{
			get
			{
				return sendUrl;
			}
			
			set
			{
				sendUrl = value;
			}
		}
		
		public virtual IDownloadCallback Callback
		{
			get
			{
				return downloadCallback;
			}
		}
		
		public virtual IResponseHandlerInterface ResponseHandler
		{
			get
			{
				return response;
			}
		}
		
		public virtual object ExtraInfo
		{
			get
			{ 
				return extraInfo; 
			}
		}
		
		public CancelPacker CancelPacker
		{
			get
			{
				return cancelPacker;
			}
		}
		#endregion
		
		#region HttpRequestObject
		/// <summary>
		/// This overload leaves CancelPacker null.
		/// </summary>
		public HttpRequest(PrepareUrl.HttpStates id, System.String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo)
		{
			state = id;
			sendUrl = url;
			downloadCallback = callback;
			response = responseHandler;
			extraInfo = extInfo;
		}
		
		public HttpRequest(PrepareUrl.HttpStates id, System.String url, IDownloadCallback callback, IResponseHandlerInterface responseHandler, object extInfo, CancelPacker cancelFlag)
		{
			state = id;
			sendUrl = url;
			downloadCallback = callback;
			response = responseHandler;
			extraInfo = extInfo;
			cancelPacker = cancelFlag;
		}
		
		/// <summary>
		/// Takes the value after "&amp;sid=" up to the next '&amp;' or the end. An empty value gets
		/// newSid inserted. A different value is swapped with string Replace, which changes every
		/// occurrence of that text in the URL. Example: "...&amp;sid=ab&amp;x=1" with "cd" gives
		/// "...&amp;sid=cd&amp;x=1". A URL with no "&amp;sid=" is left as it is.
		/// </summary>
		public void ResetSid(string newSid)
		{
			int sidPos = sendUrl.IndexOf("&sid=");
			if (sidPos >= 0)
			{
				String oldSidStr = sendUrl.Substring(sidPos + "&sid=".Length);
				sidPos = oldSidStr.IndexOf("&");
				if (sidPos >= 0) oldSidStr = oldSidStr.Substring(0, sidPos);
				if (oldSidStr.Length == 0) sendUrl = sendUrl.Insert(sendUrl.IndexOf("&sid=") + "&sid=".Length, newSid ?? "");
				else if (oldSidStr != newSid) sendUrl = sendUrl.Replace(oldSidStr, newSid);
			}
		}
		#endregion
	}
}
