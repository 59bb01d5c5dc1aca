using System;
using System.Globalization;
using System.Collections;
using Alteno.Utils;
using Alteno.Framework;

namespace Alteno.Model
{
	/// <summary> ChatRoomList respresents a list of chats of a single client</summary>
	public class ChatRoomList
	{
		private string authorName;
		/// <summary>
		/// Rooms are matched by ChatId using case-sensitive ordinal comparison everywhere except
		/// GetRoomIndex.
		/// </summary>
		private ArrayList chatRooms = ArrayList.Synchronized(new ArrayList(10));

		/// <summary> default RoomList constructor.</summary>
		public ChatRoomList( string clientName)
		{
			authorName = AltenoUtils.Trim(clientName);
		}

		/// <summary> default RoomList constructor.</summary>
		public ChatRoomList()
		{
			authorName = AltenoUtils.Trim(ConfigManager.Instance.Username);
		}

		//clone to sort
		public virtual ChatRoomList Clone()
		{
			// Builds a new list that shares the same room objects. Only the order is separate, so
			// sorting the copy leaves this list's order alone.
			ChatRoomList list = new ChatRoomList();
			lock(chatRooms.SyncRoot)
			{
				for (int i = 0; i < chatRooms.Count; i++)
				{
					ChatRoom room = (ChatRoom) chatRooms[i];
					// Sorting is turned off per add and done once at the end, instead of
					// re-sorting after every room.
					list.AddRoom(room, false);
				}
				list.Sort();
			}
			return list;
		}
		//clone
		public virtual ChatRoomList CloneActiveRoom()
		{
			ChatRoomList list = new ChatRoomList();
			lock (chatRooms.SyncRoot)
			{
				for (int i = 0; i < chatRooms.Count; i++)
				{
					ChatRoom room = (ChatRoom) chatRooms[i];
					if (!room.IsHidden)
						list.AddRoom(room, false);
				}
				list.Sort();
			}
			return list;
		}
		//fetch all active room
		public virtual int FetchActiveRoomSize()
		{
			int count = 0;
			lock (chatRooms.SyncRoot)
			{
				for (int i = 0; i < chatRooms.Count; i++)
				{
					ChatRoom room = (ChatRoom) chatRooms[i];
					if (!room.IsHidden)
						count ++;
				}
			}
			return count;
		}
		/// <summary> Fetches the number of chats in the room list.
		/// No prune of appropriate.
		/// 
		/// </summary>
		public virtual int FetchSize()
		{
			return chatRooms.Count;
		}

		/// <summary> Clears the list.
		/// 
		/// </summary>
		public virtual void  ClearList()
		{
			chatRooms.Clear();
		}

		/// <summary> Clears the all conv. history.
		/// 
		/// </summary>
		public virtual void  ClearHistory()
		{
			// Iterates without holding the list lock, so rooms added or removed during the loop
			// can be skipped or cause an index error.
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				room.ClearHistory();
			}
		}

		/// <summary> Adds events to history of conversations.
		/// 
		/// </summary>
		/// <param name="from">The sender
		/// </param>
		/// <param name="msg">the text
		/// </param>
		/// <param name="timeStamp">the timeStamp of the event happens
		/// </param>
		public virtual ChatRoom NewMessageEvent(bool isIncoming, string roomId, string from, string msg, long timeStamp)
		{
			// Returns null when no room has this id. The message is then dropped, because no room
			// is created here.
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom)chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					if (isIncoming) 
						room.AddMessagEvent(ChatEvent.EventType.INCOMING_MESSAGE, from, msg, timeStamp);
					else
						room.AddMessagEvent(ChatEvent.EventType.OUTGOING_MESSAGE, from, msg, timeStamp);
					return room;
				}
			}
			return null;
		}

		/// <summary> Records a member added event in conv. history.
		/// 
		/// </summary>
		/// <param name="room">The room
		/// </param>
		/// <param name="from">The person added him/her
		/// </param>
		/// <param name="buddyName">The buddy added
		/// </param>
		/// <param name="fullName">Buddy's full nam
		/// </param>
		/// <param name="timeStamp">Time stamp of the event
		/// </param>
		public virtual void  MemberAddedEvent(bool isIncoming, ChatRoom room, string from, string buddyName, string fullName, long timeStamp, string eventText)
		{
			if (buddyName == null)
				return ;

			// Skips events that add the client's own user. This throws if authorName is null.
			if (String.CompareOrdinal(buddyName.ToLower(CultureInfo.CurrentCulture), authorName.ToLower(CultureInfo.CurrentCulture)) == 0)
				return ;

			room.MemberAddEvent(from, buddyName, fullName, timeStamp, eventText);
			if (isIncoming)
			{
				room.SetAsNew();
				// Any incoming member-added event turns the room into a multi-party chat, even if
				// it started as a single-party chat.
				room.Type = ChatRoom.ChatType.MULTI_PARTY_CHAT;
			}
		}

		/// <summary> Records a member left event in conv. history.
		/// 
		/// </summary>
		/// <param name="room">The chat
		/// </param>
		/// <param name="buddyName">The person left the chat
		/// </param>
		/// <param name="timeStamp">Time stamp of the event
		/// </param>
		public virtual void  MemberLeftEvent(bool isIncoming, ChatRoom room, string buddyName, long timeStamp, string eventText)
		{
			// The leaving buddy is passed as both the initiator and the member to remove.
			room.MemberLeftEvent(buddyName, buddyName, timeStamp, eventText);
			if (isIncoming)
				room.SetAsNew();
		}

		/// <summary> Records a member all left event in conv. history.
		/// 
		/// </summary>
		/// <param name="room">The room
		/// </param>
		/// <param name="timeStamp">Time stamp of the event
		/// </param>
		public virtual void  MemberAllLeftEvent(ChatRoom room, long timeStamp, string eventText)
		{
			room.MemberAllLeftEvent(timeStamp, eventText);
		}

		/// <summary> Records a topic changed event in conv. history.
		/// 
		/// </summary>
		/// <param name="room">The chat
		/// </param>
		/// <param name="newTopic">The new topic
		/// </param>
		/// <param name="timeStamp">Time stamp of the event
		/// </param>
		public virtual void  TopicChangedEvent(bool isIncoming, ChatRoom room, string from, string newTopic, long timeStamp, string eventText)
		{
			room.ChangeTopicEvent(from, newTopic, timeStamp, eventText);
			if (isIncoming)
				room.SetAsNew();
		}

		/// <summary> Records the sending failure in conv. history.
		/// 
		/// </summary>
		/// <param name="roomId">The id of the chat
		/// </param>
		/// <param name="timeStamp">Time stamp of the event
		/// </param>
		public virtual void  SendMegErrorEvent(string roomId, string from, long timeStamp, string  eventText)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					room.SendMegErrorEvent(from, timeStamp, eventText);
					break;
				}
			}
		}

		/// <summary> Fetches the room at index the specified index
		/// 
		/// </summary>
		/// <param name="index">The index of the room to be returned
		/// </param>
		public virtual ChatRoom FetchRoomAt(int index)
		{
			// Throws ArgumentOutOfRangeException when the index is outside the list. The index
			// counts hidden rooms too.
			return (ChatRoom) chatRooms[index];
		}

		public virtual ArrayList GetActiveRoom()
		{
			// Returns null, not an empty list, when there are no rooms at all. Callers have to
			// handle both cases.
			if ((chatRooms == null) || (chatRooms.Count <= 0))
				return null;
			ArrayList result = new ArrayList(10);
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (!room.IsHidden)
					result.Add(room);
			}
			return result;
		}
		/// <summary> Adds a room to the list.
		/// The last room in the list would be the oldest room.
		/// 
		/// </summary>
		/// <param name="room">the room to be added
		/// </param>
		/// <param name="isSort">sort if we need</param>
		public virtual void  AddRoom(ChatRoom room, bool isSort)
		{
			if (room == null)
				return ;

			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom currRoom = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(currRoom.ChatId, room.ChatId) == 0)
				{
					// If the id already exists, the given room object is dropped and the existing
					// room is unhidden instead. Its topic and adder are not updated.
					currRoom.Show();
					return ;
				}
			}

			chatRooms.Add(room);
			if (isSort)
				Sort();
		}

		/// <summary> Adds a room to the list.
		/// The last room in the list would be the oldest room.
		/// 
		/// </summary>
		/// <param name="roomId">the name of the room to be added
		/// </param>
		/// <returns> the room with that id, existing or newly added.
		/// </returns>
		public virtual ChatRoom AddRoom(string roomId)
		{
			roomId = AltenoUtils.Trim(roomId);
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					room.Show();
					return room;
				}
			}
			
			ChatRoom currentChatRoom = new ChatRoom(roomId);
			// A new room added here is not sorted into place, so it stays at the end until Sort is
			// called.
			chatRooms.Add(currentChatRoom);
			return currentChatRoom;
		}

		/// <summary> Adds a room to the list.
		/// The last room in the list would be the oldest room.
		/// 
		/// </summary>
		/// <param name="roomId">The id of the room to be added
		/// </param>
		/// <param name="roomTopic">Room's topic
		/// </param>
		public virtual void  AddRoom(string roomId, string roomTopic, string roomAdder)
		{
			roomId = AltenoUtils.Trim(roomId);
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					// Only topics and adders longer than one character replace the existing
					// values, so a one-character value or an empty string never clears them.
					if ((roomTopic != null) && (roomTopic.Length > 1))
						room.Topic = roomTopic;
					if ((roomAdder != null) && (roomAdder.Length > 1))
						room.Adder = roomAdder;
					room.Show();
					return ;
				}
			}
			chatRooms.Add(new ChatRoom(roomId, roomTopic, roomAdder));
			Sort();
		}

		/// <summary> Adds a room to the list.
		/// The last room in the list would be the oldest room.
		/// 
		/// </summary>
		/// <param name="roomId">The id of the room to be added
		/// </param>
		/// <param name="roomTopic">Room's topic
		/// </param>
		/// <param name="type">Room's type
		/// </param>
		/// <param name="roomAdder">the room adder
		/// </param>
		public virtual void  AddRoom(string roomId, string roomTopic, string roomAdder, ChatRoom.ChatType type, bool isSort)
		{
			roomId = AltenoUtils.Trim(roomId);
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					if ((roomTopic != null) && (roomTopic.Length > 1))
						room.Topic = roomTopic;
					if ((roomAdder != null) && (roomAdder.Length > 1))
						room.Adder = roomAdder;
					room.Show();
					return ;
				}
			}

			ChatRoom chatRoom = new ChatRoom(roomId, roomTopic, roomAdder);
			chatRoom.Type = type;
			// Only this overload marks a newly created room as unread. Rooms created by the other
			// overloads start out read.
			chatRoom.IsDirty = true;
			chatRooms.Add(chatRoom);
			if (isSort)
				Sort();
		}

		/// <summary> reset a room type
		/// 
		/// </summary>
		/// <param name="room">The room to be reseted
		/// </param>
		public virtual void ResetRoomType(ChatRoom room)
		{
			// Only upgrades the type and never downgrades it, so a room that drops back to one
			// member stays multi-party.
			if ((room != null) && room.FetchParticipantsSize() > 1)
				room.Type = ChatRoom.ChatType.MULTI_PARTY_CHAT;
		}
		/// <summary> Deletes a room from the list.
		/// It would be not deleted but that it become unavailble for the
		/// use of this client.
		/// 
		/// </summary>
		/// <param name="roomId">the name of the chat to be deleted
		/// </param>
		public virtual void  DeleteRoom(string roomId)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					// Hides the room but keeps it and its history, so a later AddRoom with the
					// same id shows it again.
					room.Hide();
					break;
				}
			}
		}
		/// <summary> Deletes a room from the list.
		/// 
		/// </summary>
		/// <param name="room">the chat to be deleted
		/// </param>
		public virtual void DeleteRoomFromList(ChatRoom room)
		{
			//remove room in chat list.
			if (chatRooms.Contains(room))
				chatRooms.Remove(room);
		}
		public virtual bool DeleteRoomAndReturnIsHidden(string roomId)
		{
			for (int i=0; i<chatRooms.Count; i++)
			{
				ChatRoom r= (ChatRoom)chatRooms[i];
				if (String.CompareOrdinal(r.ChatId, roomId)==0)
				{
					bool isHidden=r.IsHidden;
					chatRooms.RemoveAt(i);
					return isHidden;
				}
			}
			// Returns true when the id is not found, so the caller treats a missing room the same
			// as a hidden one.
			return true;
		}
		/// <summary> Updates the id of the chat being created </summary>
		public virtual bool UpdateRoomId(string roomId, string newId)
		{
			if (newId == null || newId.Length==0)
				return false;

			for (int i=0; i<chatRooms.Count; i++)
			{
				ChatRoom r = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(r.ChatId, roomId) == 0)
				{
					// Does not check whether newId is already used by another room, so two rooms
					// can end up with the same id.
					r.ChatId = newId;
					return true;
				}
			}
			return false;
		}
		/// <summary> Adds a userName to a room.
		/// 
		/// </summary>
		/// <param name="roomId">if of the Chat the userName to be add
		/// </param>
		/// <param name="buddyName">the userName to be added</param>
		public virtual void  AddMember(string roomId, string buddyName, string buddyFullname)
		{
			buddyName = AltenoUtils.Trim(buddyName);
			if (AltenoUtils.IsEmpty(buddyName)) return;

			// Lowercases both names, unlike ChatRoom.AddMember, so the client's own name is
			// skipped whatever its case.
			if (buddyName.ToLower().Equals(authorName.ToLower()))
				return ;

			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					room.AddMember(buddyName, buddyFullname);
					break;
				}
			}
		}

		public virtual void  AddMember(ChatRoom currRoom, string buddyName, string buddyFullname)
		{
			buddyName = AltenoUtils.Trim(buddyName);
			if (AltenoUtils.IsEmpty(buddyName))
				return ;

			if (buddyName.ToLower().Equals(authorName.ToLower()))
				return ;

			currRoom.AddMember(buddyName, buddyFullname);
		}

		public virtual bool RemoveEvent(string roomId, long timeStamp)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					room.RemoveEvent(timeStamp);
					// Returns true when the room is found, even if no event in it had that
					// timestamp.
					return true;
				}
			}
			return false;
		}
		public virtual ChatRoom FetchChatRoom(string roomId)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					return room;
				}
			}
			return null;
			
		}
		/// <summary> Fetches the topic of a chat.
		/// 
		/// </summary>
		/// <param name="roomId">Name of the chat
		/// </param>
		/// <returns> topic of the chat
		/// </returns>
		public virtual string FetchRoomTopic(string roomId)
		{
			string topic = "";
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					topic = room.Topic;
					break;
				}
			}
			return topic;
		}

		/// <summary> Fetches events associated with a chat.
		/// 
		/// </summary>
		/// <param name="roomId">Id of the chat
		/// </param>
		/// <returns> chat events associated with that chat
		/// </returns>
		public virtual ChatEvent[] FetchRoomEvents(string roomId)
		{
			ChatEvent[] roomEvents = null;
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					roomEvents = room.GetEvents();
					break;
				}
			}
			return roomEvents;
		}
		public virtual void HideRoom(string roomId)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				if (String.CompareOrdinal(room.ChatId, roomId) == 0)
				{
					room.Hide();
					break;
				}
			}
		}
		public virtual void HideOldestRoom()
		{
			string id = "";
			// Picks the visible room whose last stored event has the smallest timestamp. Rooms
			// with no events count as newest, so they are hidden last.
			long latestTime = long.MaxValue;
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom currRoom = (ChatRoom)(chatRooms[i]);
				if (!currRoom.IsHidden)
				{
					ChatEvent[] roomEvents = currRoom.GetEvents();
					long eventTime;
					if (roomEvents == null || roomEvents.Length == 0)
						eventTime = long.MaxValue;
					else
						eventTime = roomEvents[roomEvents.Length-1].Timestamp;
					if (latestTime > eventTime)
					{
						latestTime = eventTime;
						id = currRoom.ChatId;
					}
				}
			}
			// If there are no visible rooms, id stays empty and HideRoom hides nothing unless a
			// room's id matches the empty string.
			HideRoom(id);
		}
		public virtual ChatRoom GetHistoryChat(string participant)
		{
			for (int i = 0; i < chatRooms.Count; i++)
			{
				ChatRoom room = (ChatRoom) chatRooms[i];
				// Only single-party rooms count here, so a buddy who is only in group chats gets
				// null.
				if (room.Type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
				{
					ContactManager roomParticipants = room.FetchParticipants();
					if (roomParticipants.FindBuddy(participant))
						return room;
				}
			}
			return null;
		}
		public virtual int GetRoomIndex(string roomId)
		{
			for (int i=0; i<chatRooms.Count; i++)
			{
				ChatRoom r= (ChatRoom)chatRooms[i];
				// Matches the id case-insensitively, unlike the other lookups. A hidden room gives
				// -1, the same as a missing one.
				if (String.Compare(roomId, r.ChatId, true)==0)
				{
					if (!r.IsHidden)
						return i;
					else
						return -1;
				}
			}
			return -1;

		}
		public int GetMaxChatSession()
		{
			return int.Parse(ConfigManager.Instance.MaxChatSession);
		}
		/// <summary> Check if there is a new message </summary>
		public bool IsHaveNewMessage()
		{
			ArrayList activeRoom = GetActiveRoom();
			if ((activeRoom != null) && (activeRoom.Count > 0))
			{
				for (int i = 0; i < activeRoom.Count; i++)
				{
					ChatRoom room = (ChatRoom) activeRoom[i];
					if (room.IsDirty)
						return true;
				}
			}
			return false;
		}
		public void OpenHiddenChatRoom(ChatRoom room)
		{
			if (room==null)
				return;
			if (room.IsHidden)
			{
				// Both settings are parsed on every call, and int.Parse throws on a bad value.
				// Example: with a limit of 5 and five visible rooms, one is hidden before this
				// room is shown, so the count stays at 5.
				int activeRoomMaxSize = int.Parse(ConfigManager.Instance.MaxChatSize);
				ArrayList activeRoom = GetActiveRoom();
				//if number of acive room is more than active room max size
				//hide oldest room
				if ((activeRoom != null) && (activeRoom.Count >= activeRoomMaxSize))
				{
					HideOldestRoom();
				}
				room.Show();
			}
		}
		//sort roomlist
		public void Sort()
		{
			IComparer comparer = new ChatListComparer();
			chatRooms.Sort(0, chatRooms.Count, comparer);
		}
	}

	///<summary> owner defined sorting applied on chat list. </summary> 
	public class ChatListComparer : IComparer
	{
		public int Compare( Object x, Object y )  
		{
			ChatRoom r1=(ChatRoom)x;
			ChatRoom r2=(ChatRoom)y;
			// A room with an unread received message sorts as MISSED_CHAT, so it moves to the top
			// of the list whatever its real type.
			ChatRoom.ChatType t1 = ChangeType(r1);
			ChatRoom.ChatType t2 = ChangeType(r2);
			if (t1>t2)
				return 1;
			else if (t1==t2)
				return new CaseInsensitiveComparer().Compare(GetRoomName(r1),GetRoomName(r2));
			else return -1;
		}
		private ChatRoom.ChatType ChangeType(ChatRoom room)
		{
			ChatRoom.ChatType Type = room.Type;
			// Reads shared state on every comparison, so if unread state changes during a sort the
			// order can be inconsistent.
			if (DataRepository.Instance.RedChatMessages.HasReceiveMessage(room.ChatId))
			{
				return ChatRoom.ChatType.MISSED_CHAT;
			}
			return Type;
		}
		private string GetRoomName(ChatRoom room)
		{
			string rName = room.Topic;
			if (AltenoUtils.IsEmpty(rName))
				rName= AltenoUtils.GetChatRoomName(room);
			#region remove some sepcial characters for sorting
			rName = rName.Replace("'", "");
			rName = rName.Replace(",", "");
			rName = rName.Replace(":", "");
			rName = rName.Replace("+", "");
			#endregion
			return rName;
		}
	}
}
