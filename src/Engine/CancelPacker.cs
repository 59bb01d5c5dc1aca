/*
 * Pairs an event id with a mutable cancel flag; HttpRequestThread reads IsCancel to skip queued
 * login, call-preparation and help requests before they are downloaded.
 */
using Alteno.Utils;

namespace Alteno.Engine
{
	/// <summary>
	/// Summary description for CancelPacker.
	/// </summary>
	public class CancelPacker
	{
		private bool isCancel = false;
		private long eventId = 0;

		public CancelPacker(long eventId, bool isCancel)
		{
			EventId = eventId;
			IsCancel = isCancel;
		}

		public bool IsCancel {
			get { return isCancel; }
			set { isCancel = value; }
		}

		public long EventId {
			get { return eventId; }
			set { eventId = value; }
		}
	}
}
