using System;
using System.Collections;
using System.Globalization;

using Alteno.Utils;
using Alteno.Framework;

namespace Alteno.Model
{
	/// <summary> ChatRoom is used to represent a server/client chat 
	/// or a server-side MUC chat.
	/// Synchronization note: any method in ChatRoom that read the conv. history 
	/// should be synchronized on all
	/// </summary>
	public class ChatRoom
	{
		/// <summary>
		/// Marks a room whose ChatRoomName is null rather than empty; nothing in this class sets it
		/// except the IsTempChatRoom setter.
		/// </summary>
		private bool isTempChatRoom = false;
		///<summary> IsHidden returns true is room was hidden</summary> 
		public bool IsHidden
		{
			get{return isHidden;}
		}
		///<summary>TotalMsgSize returns the size of messages in char</summary> 
		public int TotalMsgSize
		{
			get
			{
				// Locks on the events list because every method that changes totalMsgSize does so
				// under this same lock.
				lock(events.SyncRoot)
					return totalMsgSize;
			}
		}
		private string chatRoomName;
		///<summary>ChatId returns the id of chat. It must be unique.</summary> 
		public string ChatId
		{
			// Returns the id trimmed, so list lookups that compare ChatId ordinally match the
			// trimmed form of the stored value.
			get {return AltenoUtils.Trim(chatId);}
			set {chatId=value;}
		}
		///<summary>ChatRoomName returns the name of chat. 
		///For Temp chat, it is null. For P2P and MULTI_CHAT, it is empty string  </summary> 
		public string ChatRoomName
		{
			get {return AltenoUtils.Trim(chatRoomName);}
			set {chatRoomName=value;}
		}
		///<summary>Topic returns the topic of chat for current user. It must not be null </summary> 
		public string Topic
		{
			get {return AltenoUtils.Trim(topic);}
			set {topic=value;}
		}
		///<summary>Type returns the type of chat. It must be one of the ChatType. Temporary chats are P2P. </summary> 
		public ChatType Type
		{
			get {return this.chatType;}
			set {chatType=value;}
		}

		///<summary>Adder is the person who adds current user to this chat</summary> 
		public string Adder
		{
			get {return AltenoUtils.Trim(adder);}
			set {adder=value;}
		}
		///<summary>IsDirty returns true if there is a unread new message</summary> 
		public bool IsDirty
		{
			get{ return isDirty;}
			set{this.isDirty = value;}
		}
		///<summary>IsTempChatRoom returns true if the chat is a temp chat</summary> 
		public bool IsTempChatRoom
		{
			get {return isTempChatRoom;}
			set {isTempChatRoom = value;}
		}

		private ChatType chatType;

		private string chatId;
		
		private string topic;
		
		private string adder;

		private bool isDirty = false;

		private bool isHidden= false;

		/// <summary>
		/// Running size of message text in the history, counted as the byte length of each text.
		/// Only message events add to it, so member and topic events never count toward the history
		/// limit.
		/// </summary>
		private int totalMsgSize = 0;	
		/**
		 * List of members in the conference
		 */
		private ArrayList members = ArrayList.Synchronized(new ArrayList(10));

		/**
		 * List of events
		 */
		private ArrayList events = ArrayList.Synchronized(new ArrayList(10));

		/// <summary> Chat Message constructor.
		/// 
		/// </summary>
		public ChatRoom(string chatRoomId)
		{
			chatId = chatRoomId;
		}

		/// <summary> Chat Message constructor.
		/// 
		/// </summary>
		public ChatRoom(string chatRoomId, string chatRoomTopic, string adderUser)
		{

			chatId = chatRoomId;
			topic = chatRoomTopic;
			adder = adderUser;
		}

		private void RemoveOldestEvent()
		{
			object oldest = events[0];
			events.RemoveAt(0);
			if (oldest is ReceiveMessageList.ReceiveMessageEntry)
				totalMsgSize -= SupportClass.ToSByteArray(SupportClass.ToByteArray(((ReceiveMessageList.ReceiveMessageEntry) oldest).Info)).Length;
			else if (oldest is ChatEvent)
			{
				ChatEvent evt = (ChatEvent) oldest;
				if (evt.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
					evt.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE)
					totalMsgSize -= SupportClass.ToSByteArray(SupportClass.ToByteArray(evt.Info)).Length;
			}
		}



		/// <summary>
		/// Appends a message event. When the size counter times two reaches the configured history
		/// size times 1024, only the oldest event is dropped, so one call removes at most one
		/// event. For example, with a setting of "64", trimming starts once totalMsgSize reaches
		/// 32768.
		/// </summary>
		public void  AddMessagEvent(ChatEvent.EventType type, string from, string msg, long time)
		{
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(new ChatEvent(type, from, msg, time));
				totalMsgSize += SupportClass.ToSByteArray(SupportClass.ToByteArray(msg)).Length;
			}
			// Only incoming messages mark the room unread. Any new message, whether incoming or
			// outgoing, unhides the room.
			if (type == ChatEvent.EventType.INCOMING_MESSAGE)
				isDirty = true;
			isHidden = false;
		}
		/// <summary>
		/// Same trimming and accounting as the overload above, but it stores the received entry
		/// itself, so the history can hold ReceiveMessageEntry objects next to ChatEvent objects.
		/// </summary>
		public void  AddMessagEvent(ReceiveMessageList.ReceiveMessageEntry message)
		{
			ChatEvent.EventType type = message.ChatEventType;
			string msg = message.Info;
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(message);
				totalMsgSize += SupportClass.ToSByteArray(SupportClass.ToByteArray(msg)).Length;
			}
			if (type == ChatEvent.EventType.INCOMING_MESSAGE)
				isDirty = true;
			isHidden = false;
		}

		/// <summary> Handle when a member was added
		/// 
		/// </summary>
		/// <param name="from">the person who add a member to list
		/// </param>
		/// <param name="buddyName">the name of the buddy is added
		/// </param>
		/// <param name="fullName">the full name of a buddy
		/// </param>
		/// <param name="timeStamp">the timestamp of current event
		/// </param>
		public void  MemberAddEvent(string from, string buddyName, string fullName, long timeStamp, string eventText)
		{
			// if there is no fullname, get it
			if (fullName == null || fullName.Length == 0)
			{
				// Looks up the full name in the buddy list only when the caller gives none. If the
				// buddy is not found, fullName stays null or empty.
				ContactManager buddyList = DataRepository.Instance.BuddyList;
				if (buddyList.FindBuddy(buddyName))
				{
					Contacts aBuddy = buddyList.FetchBuddy(buddyName);
					if (aBuddy != null)
						fullName = aBuddy.FullName;
				}
			}
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(new ChatEvent(ChatEvent.EventType.MEMBER_ADDED, from, eventText, timeStamp));
			}
			// Called outside the events lock. AddMember checks for duplicates itself, so a
			// repeated add event still logs the event but adds no second member.
			AddMember(buddyName, fullName);
		}

		/// <summary> Handle when a member left chat room
		/// 
		/// </summary>
		/// <param name="from">The person who initialize the event
		/// </param>
		/// <param name="buddyName">the name buddy who left chat room
		/// </param>
		/// <param name="timeStamp">the timestamp of the event
		/// </param>
		public void  MemberLeftEvent(string from, string buddyName, long timeStamp, string eventText)
		{
			// modify conv. history
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(new ChatEvent(ChatEvent.EventType.MEMBER_REMOVED, from, eventText, timeStamp));
			}
			RemoveMember(buddyName);
		}

		/// <summary> Handles notification that everyone left a multi-party chat and current
		/// user could re-enter it
		/// 
		/// </summary>
		/// <param name="timeStamp">the timestamp of the event
		/// </param>

		public void  MemberAllLeftEvent(long timeStamp, string eventText)
		{
			// modify conv. history
			lock(events.SyncRoot)
			{
				// Unlike the other event methods, this one does not trim the oldest event, so
				// these notifications can push the history past the size limit.
				events.Add(new ChatEvent(ChatEvent.EventType.CHATROOM_EMPTY_NOTIFICATION, "", eventText, timeStamp));
			}
		}
		/// <summary> Records a topic change and sets the topic for this room.
		/// 
		/// </summary>
		/// <param name="from">The person who initialize the event
		/// </param>
		/// <param name="newTopic">the topic of the chat room.
		/// </param>
		public void  ChangeTopicEvent(string from, string newTopic, long timeStamp, string eventText)
		{
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(new ChatEvent(ChatEvent.EventType.TOPIC_CHANGED, from, eventText, timeStamp));
			}
			// The event is recorded before the topic is decoded and set, so the history keeps
			// eventText as given while Topic holds the decoded value.
			Topic = UrlEncoder.UTF8Decode(newTopic);
		}
		public void  SendMegErrorEvent(string from, long timeStamp, string eventText)
		{
			lock(events.SyncRoot)
			{
				//if numof msg is great then max size chat msg
				// then  remove oldest msg
				if (totalMsgSize * 2 >= int.Parse(ConfigManager.Instance.ChatMsgHistorySize) * 1024)
					RemoveOldestEvent();
				events.Add(new ChatEvent(ChatEvent.EventType.UNDELIVERED_MESSAGE, from, eventText, timeStamp));
			}
		}
		/// <summary> Adds a new member defined by parameters.
		/// 
		/// </summary>
		/// <param name="buddyName">The name of the added buddy
		/// </param>
		/// <param name="buddyFullName">Full name of the added buddy.
		/// </param>
		public virtual bool  AddMember(string buddyName, string buddyFullName)
		{
			// The name is trimmed before the empty check, so a name made only of spaces is
			// rejected.
			buddyName = AltenoUtils.Trim(buddyName);
			if (AltenoUtils.IsEmpty(buddyName))
				return false;
			string currName = AltenoUtils.Trim(ConfigManager.Instance.Username);
			// The user's own name is never added as a member. The name is lowercased here but
			// currName is not, so the comparison only matches when the configured username is
			// already lowercase.
			if (buddyName.ToLower().Equals(currName))
				return false;
			// Members are matched by SkypeName case-insensitively. An existing member is refreshed
			// from the buddy list instead of being added again, and the method still returns true.
			for (int i = 0; i < members.Count; i++)
			{
				Contacts contact = (Contacts) members[i];
				if (String.CompareOrdinal(contact.SkypeName.ToLower(CultureInfo.CurrentCulture), buddyName.ToLower(CultureInfo.CurrentCulture)) == 0)
				{
					ContactManager buddyList1 = DataRepository.Instance.BuddyList;
					if (buddyList1 != null)
					{
						Contacts buddy = buddyList1.FetchBuddy(contact.SkypeName);
						if (buddy != null)
						{
							contact.Status = buddy.Status;
							contact.FullName = buddy.FullName;
						}
					}
					return true;
				}
			}
			ContactManager buddyList = DataRepository.Instance.BuddyList;
			// A buddy from the buddy list is added as that shared object. Otherwise a PENDING
			// placeholder is built from the decoded name and full name.
			Contacts contact1 = buddyList.FetchBuddy(buddyName);
			if (contact1 != null)
				members.Add(contact1);
			else
				members.Add(new Contacts(UrlEncoder.Decode(buddyName), UrlEncoder.UTF8Decode(buddyFullName), "-1", PresenceStatus.Status.PENDING));
			
			return true;
		}

		/// <summary> Adds the buddy to this room.  If the buddy is already a member,
		/// its status and full name are refreshed from the buddy list.
		/// 
		/// </summary>
		/// <param name="buddy">the buddy to be added
		/// </param>
		/// <returns> true if buddy is a member of the room
		/// </returns>
		public virtual bool AddMember(Contacts buddy)
		{
			if (buddy == null)
				return false;
			string currName = AltenoUtils.Trim(ConfigManager.Instance.Username);
			// Throws if buddy.SkypeName is null.
			if (buddy.SkypeName.ToLower().Equals(currName))
				return false;
			for (int i = 0; i < members.Count; i++)
			{
				Contacts contact = (Contacts) members[i];
				if (String.CompareOrdinal(contact.SkypeName.ToLower(CultureInfo.CurrentCulture), buddy.SkypeName.ToLower(CultureInfo.CurrentCulture)) == 0)
				{
					ContactManager buddyList = DataRepository.Instance.BuddyList;
					if (buddyList != null)
					{
						Contacts contactInfo = buddyList.FetchBuddy(contact.SkypeName);
						if (contactInfo != null)
						{
							contact.Status = contactInfo.Status;
							contact.FullName = contactInfo.FullName;
						}
					}
					return true;
				}
			}
			// The caller's object is stored as given, so later changes made to it through the
			// buddy list also show in the room.
			members.Add(buddy);
			return true;
		}

		/// <summary> removes a member from this room.
		/// 
		/// </summary>
		/// <param name="buddyName">the name of buddy to be removed
		/// </param>
		public virtual  void  RemoveMember(string buddyName)
		{
			int removedIndex = - 1;
			if (buddyName == null)
				return ;
			// Removes only the first match by case-insensitive SkypeName. An unknown name does
			// nothing.
			for (int i = 0; i < members.Count; i++)
			{
				Contacts contact = (Contacts) members[i];
				if (String.CompareOrdinal(contact.SkypeName.ToLower(CultureInfo.CurrentCulture), buddyName.ToLower(CultureInfo.CurrentCulture)) == 0)
				{
					removedIndex = i;
					break;
				}
			}
			if (removedIndex != - 1)
				members.RemoveAt(removedIndex);
		}

		/// <summary> Removes an event from conv. histories
		/// 
		/// </summary>
		/// <param name="timeStamp">the time when event happens
		/// </param>
		public virtual void RemoveEvent(long timeStamp)
		{
			int i;
			// Removes only the first event whose timestamp equals the given one. Only message
			// events lower the size counter, matching how they were counted when added.
			lock (events.SyncRoot)
			{
				for (i = 0; i < events.Count; i++)
				{
					// This cast throws InvalidCastException if the history holds an entry that is
					// not a ChatEvent.
					ChatEvent evt = (ChatEvent) events[i];
					long chatTime = evt.Timestamp;
					if (chatTime == timeStamp)
					{
						if (evt.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
							evt.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE)
						{
							string infoText = evt.Info;
							totalMsgSize -= SupportClass.ToSByteArray(SupportClass.ToByteArray(infoText)).Length;
						}

						events.RemoveAt(i);
						return;
					}
				}
			}
		}

		public virtual  void  ClearHistory()
		{
			// Also locks the room itself, so a caller that locks the room around a read of the
			// history cannot see it cleared partway through.
			lock (this)
			{
				// clears chat events
				lock (events.SyncRoot)
				{
					events.Clear();
					totalMsgSize = 0;
				}
			}
		}

		/// <summary> Marks the chat as new
		/// 
		/// </summary>
		public virtual void  SetAsNew()
		{
			isDirty = true;
		}
		
		public virtual void Hide()
		{
			isHidden = true;
		}
		
		public virtual void Show()
		{
			isHidden = false;
		}

		/// <summary> Returns a list of the people included in this chat.</summary>
		public virtual ContactManager FetchParticipants()
		{
			ContactManager pList = new ContactManager();
			// Returns a new ContactManager built from the members, so changes to the returned list
			// do not touch the room.
			ContactManager participants = pList.Transform(members);
			return participants;
		}

		/// <summary>
		/// Returns the live synchronized list. Callers that change it change the room's members
		/// directly.
		/// </summary>
		public virtual ArrayList FetchParticipantsNoClone()
		{
			return members;
		}

		public virtual int FetchParticipantsSize()
		{
			int memberSize = members.Count;
			return memberSize;
		}
		/// <summary> Returns a list of all chat events.
		/// 
		/// </summary>
		public virtual ChatEvent[] GetEvents()
		{
			lock(events.SyncRoot)
			{
				// Copies the history under the lock, so callers can walk the array while new
				// events keep arriving.
				var result = new ChatEvent[events.Count];
				events.CopyTo(result);
				return result;
			}
		}

		/// <summary> Returns a list of new message for transfering to message UI.
		/// 
		/// </summary>
		public virtual ChatEvent[] GetChatMessages()
		{
			int historySize = 0;
			// Counts new messages before taking the lock. If messages arrive in between, the
			// length check below stops the array from overflowing, and any extra messages are left
			// out.
			int chatMsgSize = FetchNumOfNewMessages();
			ChatEvent[] history = new ChatEvent[chatMsgSize];
			lock (events.SyncRoot)
			{
				for (int i = 0; i < events.Count; i++)
				{
					ChatEvent result = (ChatEvent) events[i];
					if ((result.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
						result.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE) &&
						result.IsNew() && historySize < history.Length)
					{
						history[historySize] = result;
						historySize++;
					}
				}
			}
			return history;
		}

		/// <summary> Gets number of new messages
		/// 
		/// </summary>
		public virtual int FetchNumOfNewMessages()
		{
			int num = 0;
			lock (events.SyncRoot)
			{
				for (int i = 0; i < events.Count; i++)
				{
					ChatEvent evt = (ChatEvent) events[i];
					if (evt.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
						evt.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE)
						if (evt.IsNew())
							num++;
				}
			}
			return num;
		}

		/// <summary> Gets number of events
		/// 
		/// </summary>
		public virtual int FetchMessagesNum()
		{
			lock (events.SyncRoot)
			{
				return events.Count;
			}
		}
		/// <summary> Gets the first available name of a chat.  </summary>
		public virtual string FetchDisplayName()
		{
			// Reads the raw field, so a topic made only of spaces still wins over the first
			// participant's name.
			if ((topic != null) && (topic.Length > 0))
				return topic;

			ContactManager participants = FetchParticipants();
			// Falls back to the first member's full name, which may be null for placeholder
			// members. With no members it returns an empty string.
			if (participants.FetchSize() >= 1)
			{
				string name = participants.FetchBuddyAt(0).FullName;
				return name;
			}
			return "";
		}

		/// <summary> Gets the text of the first message in the conversation
		/// 
		/// </summary>
		public virtual string FetchSubName()
		{
			// Walks from the oldest event, so this returns the oldest message still kept after
			// trimming.
			lock (events.SyncRoot)
			{
				for (int i = 0; i < events.Count; i++)
				{
					ChatEvent chatEvent = (ChatEvent) events[i];
					if (chatEvent.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
						chatEvent.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE)
						return chatEvent.Info;
				}
			}
			return "";
		}

		/// <summary> Checks if current chat has more than 1 participants
		/// 
		/// </summary>
		public virtual bool HasMultiParticipants()
		{
			return members.Count <= 1 ? false : true;
		}

		public virtual void PruneMessages()
		{
			lock (events.SyncRoot)
			{
				for (int i = 0; i < events.Count; i++)
				{
					ChatEvent chatEvent = (ChatEvent) events[i];
					if (chatEvent.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE ||
						chatEvent.ChatEventType == ChatEvent.EventType.OUTGOING_MESSAGE)
					{
						string info = chatEvent.Info;
					}
				}
			}
		}

		//sort participants
		public void SortParticipants()
		{
			IComparer comparer = new ContactsComparer();
			// Sorting the synchronized list holds its lock for the whole sort.
			members.Sort(0, members.Count, comparer);
		}

		// sort msg
		public void SortMessages()
		{
			IComparer comparer = new MessagesComparator();
			events.Sort(0, events.Count, comparer);
		}
		/// <summary>
		/// The numeric order matters: ChatListComparer sorts on these values, so missed chats come
		/// first and multi-party chats come last.
		/// </summary>
		public enum ChatType
		{
			MISSED_CHAT = 0,
			SINGLE_PARTY_CHAT,
			MULTI_PARTY_CHAT
		}
	}
}
