using System;
using System.Collections;
using System.Threading;

namespace Alteno.Model
{
	/// <summary>
	/// Received chat events not yet shown by a chat screen (DataRepository.ReceiveMessages), or
	/// not yet read (DataRepository.RedChatMessages, the unread marker); the same entry object
	/// may sit in both. Written by the request thread and read by the UI thread.
	/// </summary>
	public class ReceiveMessageList
	{
		/// <summary> A received chat event and the id of the room it belongs to.</summary>
		public class ReceiveMessageEntry : ChatEvent
		{
			private static long lastSequence;
			private long sequence = Interlocked.Increment(ref lastSequence);
			private string roomId;
			/// <summary> 1 once the entry is in (or taken for) its room's history.</summary>
			private int inHistory;

			/// <summary>
			/// A locally made event (a failed send or topic change). The 5th argument is the room
			/// id. Its caller has already written the room's history, so the entry never goes there.
			/// </summary>
			public ReceiveMessageEntry(EventType type, string from, string text, long fileTime, string roomId)
				: base(type, from, text, fileTime)
			{
				this.roomId = roomId;
				inHistory = 1;
			}

			/// <summary> An event from the server; AddEventToMemory adds it to the room's history.</summary>
			public ReceiveMessageEntry(EventType type, string from, string text, long fileTime, string evtId, string roomId)
				: base(type, from, text, fileTime, evtId)
			{
				this.roomId = roomId;
			}

			public string RoomId
			{
				get { return roomId; }
			}

			internal bool InHistory
			{
				get { return inHistory != 0; }
			}

			/// <summary> True for the first caller only, whichever list it comes through.</summary>
			internal bool TakeForHistory()
			{
				return Interlocked.Exchange(ref inHistory, 1) == 0;
			}

			/// <summary> Arrival order, which breaks ties between equal timestamps.</summary>
			internal long Sequence
			{
				get { return sequence; }
			}
		}

		private ArrayList messages = ArrayList.Synchronized(new ArrayList(10));
		/// <summary>
		/// Entries added since the last AddEventToMemory and not yet in history. Kept apart from
		/// messages, because a chat screen may take (Remove) entries before they are committed.
		/// </summary>
		private ArrayList pending = new ArrayList();

		public virtual void Add(ReceiveMessageEntry entry)
		{
			lock (messages.SyncRoot)
			{
				messages.Add(entry);
				// Drops entries committed through the other list holding them, so a list whose
				// AddEventToMemory is never called does not keep them.
				for (int i = pending.Count - 1; i >= 0; i--)
				{
					if (((ReceiveMessageEntry) pending[i]).InHistory)
						pending.RemoveAt(i);
				}
				if (!entry.InHistory)
					pending.Add(entry);
			}
		}

		/// <summary> Removes every entry of the room.</summary>
		public virtual void Remove(string roomId)
		{
			lock (messages.SyncRoot)
			{
				for (int i = messages.Count - 1; i >= 0; i--)
				{
					if (String.CompareOrdinal(((ReceiveMessageEntry) messages[i]).RoomId, roomId) == 0)
						messages.RemoveAt(i);
				}
			}
		}

		public virtual bool HasReceiveMessage()
		{
			return messages.Count > 0;
		}

		public virtual bool HasReceiveMessage(string roomId)
		{
			lock (messages.SyncRoot)
			{
				foreach (ReceiveMessageEntry entry in messages)
				{
					if (String.CompareOrdinal(entry.RoomId, roomId) == 0)
						return true;
				}
			}
			return false;
		}

		/// <summary> A new list of the room's entries, oldest first. The entries stay here.</summary>
		public virtual ArrayList GetReceiveMessage(string roomId)
		{
			ArrayList result = new ArrayList();
			lock (messages.SyncRoot)
			{
				foreach (ReceiveMessageEntry entry in messages)
				{
					if (String.CompareOrdinal(entry.RoomId, roomId) == 0)
						result.Add(entry);
				}
			}
			result.Sort(new MessagesComparator());
			return result;
		}

		/// <summary> Empties the list, uncommitted entries included.</summary>
		public virtual void ClearList()
		{
			lock (messages.SyncRoot)
			{
				messages.Clear();
				pending.Clear();
			}
		}

		/// <summary> Sorts the entries by Timestamp, keeping arrival order between equal times.</summary>
		public virtual void SortReceiveMessages()
		{
			messages.Sort(new MessagesComparator());
		}

		/// <summary>
		/// Appends the entries added since the last call to their rooms' histories, oldest first,
		/// and marks them, so each entry goes into history once even when it sits in both lists.
		/// An entry whose room is gone is left out. The rooms are written outside this list's lock.
		/// </summary>
		public virtual void AddEventToMemory()
		{
			ArrayList batch = new ArrayList();
			lock (messages.SyncRoot)
			{
				foreach (ReceiveMessageEntry entry in pending)
				{
					if (entry.TakeForHistory())
						batch.Add(entry);
				}
				pending.Clear();
			}
			batch.Sort(new MessagesComparator());
			ChatRoomList rooms = DataRepository.Instance.ChatRoomList;
			foreach (ReceiveMessageEntry entry in batch)
			{
				ChatRoom room = rooms.FetchChatRoom(entry.RoomId);
				if (room != null)
					room.AddMessagEvent(entry);
			}
		}
	}
}
