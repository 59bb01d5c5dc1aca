/*
 * Turns token strings returned by the service into updates on the shared DataRepository and
 * ConfigManager singletons: the buddy list, authorization requests, credit, refresh interval and
 * chat events. Each Save method pulls "key=value" or "key:value;" fields out of the raw string
 * through Tokenizer and writes the results into the repository. The repository's flags
 * (HaveNewChat, HaveNewBuddy, HasChangeContact and others) are set so other code can react to the
 * changes. Automatic refresh is driven by a System.Threading.Timer that StartNextRefresh creates
 * and DownloadTimerTask.Run disposes after calling the engine's RefreshBuddies. SaveChatRequests
 * applies room-level changes first, then handles each event, sorts the results and finally plays a
 * sound or vibrates.
 */
using System;
using Alteno.Model;
using Alteno.Framework;
using Alteno.Utils;
using System.Collections;
using System.Threading;
using System.Globalization;

namespace Alteno.Engine
{
	/// <summary>
	/// Holds the refresh timer between StartNextRefresh and the timer callback, and keeps the
	/// engine and config objects passed in at construction.
	/// </summary>
	public class ProcessBuddyList
	{

		/// <summary>
		/// class holds the delegate timer task
		/// </summary>
		private class DownloadTimerTask
		{
            /// <summary>
            /// Back reference to the owner, so the callback can reach the owner's private
            /// refreshTimer and dispose it.
            /// </summary>
            private ProcessBuddyList process;
			public ProcessBuddyList Process 
			{
				get{return process;}
                set {process = value;}
			}
			public DownloadTimerTask(ProcessBuddyList process) 
			{
				Process = process; 
			}

			/// <summary>
			/// Runs on a thread-pool thread whenever the timer fires; obj is the timer state, which
			/// StartNextRefresh passes as null.
			/// </summary>
			public void Run (Object obj) 
			{
				// stop if user exites app
				if (AlteNoEngine.Instance.IsExit)
				{
					// Once the engine reports exit, the timer is disposed and nothing is
					// refreshed, so no further ticks reach the engine.
					if (Process.refreshTimer != null)
						Process.refreshTimer.Dispose();
					return;
				}

				// only go if user is logged in
				if (AlteNoEngine.Instance.IsLoggedIn) 
				{
					Logger.Log.Debug("AUTO REFRESH");
                    AlteNoEngine.Instance.RefreshBuddies(false,null);
				}
				
				// The timer held by the owner at this point is disposed after the refresh, so the
				// period set in StartNextRefresh does not keep it ticking; a later
				// StartNextRefresh call schedules the next refresh.
				if (Process.refreshTimer != null)
					Process.refreshTimer.Dispose();
			}
		}
        
		/// <summary>
		/// Source of UpdateFrequency (seconds between refreshes) and of the SkypeOutEnabled
		/// setting.
		/// </summary>
		ConfigManager properties;
		/// <summary>
		/// Used to turn user ids into display names for chat notices.
		/// </summary>
		AlteNoEngine engine;
		DataRepository data;
		/// <summary>
		/// Replaced by each StartNextRefresh call and disposed by DownloadTimerTask.Run.
		/// </summary>
		System.Threading.Timer refreshTimer;
		System.Threading.Timer vibrateStopTimer;

		public ProcessBuddyList(AlteNoEngine altenoEngine, ConfigManager configManager, DataRepository dataRepository)
		{
			properties = configManager;
			engine = altenoEngine;
			data = dataRepository;
		}
		/// <summary>
		/// Save the credit
		/// </summary>
		/// <param name="result">Token string</param>
		public virtual void SaveCredit(string result) 
		{
            // Reads the pstnbalance= and pstncurrency= fields; a missing field comes back as null.
            string credit = Tokenizer.ExtractSingleField(result, "pstnbalance=");
            string currency = Tokenizer.ExtractSingleField(result, "pstncurrency=");

			// A missing credit only sets the local variable, so SelfInfo keeps its previous value;
			// a present one such as "1234" is stored as "12.34" through SkypeCreditDisplay.
			if( credit == null)
				credit = "0";
			else
                DataRepository.Instance.SelfInfo.SkypeCredit = SkypeCreditDisplay(credit); 

			// As with credit, a missing currency leaves the stored currency unchanged.
			if( currency == null)
				currency = "";
			else
                DataRepository.Instance.SelfInfo.SkypeCurrency = currency;              
		}
	
		/// <summary>
		/// Save the refresh rate
		/// </summary>
		/// <param name="result">Token string</param>
		public virtual void SaveNextRefreshTime(string result)
		{
			// Update logged in status in properties
			string newRefreshTime = null;
			// The status field selects the branch below; "3" and "good" are handled alike.
			string status = Tokenizer.ExtractSingleField(result,"status=");

			// service overloaded
			if (String.CompareOrdinal (status, "1") == 0) 
			{
				// get the refresh time value
				newRefreshTime = Tokenizer.ExtractSingleField (result, "fg=");
			}

			// ok
			if (String.CompareOrdinal (status, "3") == 0 || String.CompareOrdinal (status, "good") == 0) 
			{
				// get the refresh time value
				newRefreshTime = Tokenizer.ExtractSingleField (result, "fg=");
				// The interval is taken from the first field present in the order fg=, refresh=,
				// bg=; for "status=good&refresh=60" UpdateFrequency becomes 60. Int32.Parse throws
				// on a non-numeric value, and when none of the fields is present the setting is
				// left unchanged.
				if (newRefreshTime == null)
					newRefreshTime = Tokenizer.ExtractSingleField (result, "refresh=");
				if (newRefreshTime == null)
					newRefreshTime = Tokenizer.ExtractSingleField (result, "bg=");
				// update the required information
				if (newRefreshTime != null)
					this.properties.UpdateFrequency = Int32.Parse (newRefreshTime);
			}
		}
		/// <summary>
		/// the method to do the next refresh
		/// </summary>
		public virtual void StartNextRefresh()
		{
			// UpdateFrequency is in seconds and is multiplied by 1000 for both the due time and
			// the period, so 60 gives a first tick after 60000 ms. Each call binds a new
			// DownloadTimerTask to this instance.
			DownloadTimerTask downloadTimerTask = new DownloadTimerTask (this);
			TimerCallback timerDelegate = new TimerCallback (downloadTimerTask.Run);
			// Dispose this existing timer object
			if (this.refreshTimer != null) 
			{
				// Disposing the previous timer before creating the new one keeps a single pending
				// refresh per instance.
				this.refreshTimer.Dispose ();
				this.refreshTimer = null;
			}

			// start a new refresh timer
			this.refreshTimer = new System.Threading.Timer (timerDelegate, null, this.properties.UpdateFrequency*1000, this.properties.UpdateFrequency*1000);	

		}

		/// <summary>
		/// save a list of buddies
		/// </summary>
		/// <param name="result">Token string</param>
		public virtual void SaveBuddies(string result)
		{
			ParseBuddyList(result);
			
		}


		/// <summary>
		/// Save authorized requests
		/// </summary>
		/// <param name="result">Token string</param>
		public virtual void SaveAuthRequests(string result)
		{
			// Each element is the text following one "&auth=" marker; null means the string held
			// no requests.
			ArrayList arrTokens = Tokenizer.ExtractTokensOnly(result, "&auth=");
			if (arrTokens == null) 
				return;
			AuthorizationRequests authorizationRequests = DataRepository.Instance.AuthorizationList;
			int size = arrTokens.Count;
			for (int i = 0; i < size; i++) 
			{
				// The loop always reads element 0 and removes it at the end of the pass, so each
				// pass takes the next token while the pass count stays fixed at the original size.
				string[] singleList = Tokenizer.ExtractSingleAuthRequest ((string) arrTokens[0]);
				// An unparsable token ends the whole method, so later tokens are not read;
				// requests already added are kept.
				if (singleList == null)	return;
				// buddy name
				string buddyName = singleList[0];
                //buddy id
				string buddyId = singleList[1];
                //buddy full name
				string buddyFullName = singleList[2];
			
				// Request/ Request_Message
				string buddyMessage = singleList[3];

				// Name and id are stored as received; the full name and the request message are
				// UTF-8 decoded first.
				authorizationRequests.AddRequest(buddyName,buddyId,UrlEncoder.UTF8Decode(buddyFullName),UrlEncoder.UTF8Decode(buddyMessage));						
				arrTokens.RemoveAt(0);
			}
		}



		public virtual void SaveSkypeOutEnabled(string result)
		{
                // An absent so= field keeps the stored setting; a present value is stored as the
                // raw string.
                string skypeOutEnabled = Tokenizer.ExtractSingleField(result, "so=");
            if (skypeOutEnabled == null)
				return;
			properties.SkypeOutEnabled = skypeOutEnabled;
		}


		public virtual bool HasChatRequests(string result)
		{
			// Only a messages= value equal to "yes" in any letter case, such as "Yes", gives true;
			// a missing field gives false.
			string hasMessage = Tokenizer.ExtractSingleField(result, "messages=");
            if (hasMessage == null || String.CompareOrdinal (hasMessage.ToLower(CultureInfo.CurrentCulture), "yes") != 0)
				return false;
			return true;
		}

		public virtual void SaveChatRequests(string result)
		{

			// These four passes run before the event loop, so rooms that are re-indexed, created
			// or given members in the same payload can be found by FetchChatRoom when the events
			// below are handled.
			SaveLastEventId(result);
			SaveNewIndexes(result);
			SaveChatRooms(result);
			SaveModifiedMembers(result);
			// Splits the payload into "&"-delimited segments, each beginning with its event key.
			ArrayList eachEventMsgs = Tokenizer.ExtractTokensOnly(result, "&","&");
			ArrayList changeRooms=new ArrayList();
			bool hasIncomingMsgs = false;

		
			foreach(string currMessage in eachEventMsgs)
			{
				if (currMessage == null || currMessage.Trim().Length <=0)
					continue;

                // Dispatch is by prefix; segments with other keys, such as modchat= or newindex=,
                // are skipped here because the passes above have already handled them.
                if(currMessage.StartsWith("topic="))
					SaveChangeTopic(currMessage);
				else if(currMessage.StartsWith("newmember="))
					SaveNewMember(currMessage, changeRooms);
				else if(currMessage.StartsWith("leftmember="))
					SaveLeftMember(currMessage, changeRooms);
				else if(currMessage.StartsWith("message="))
				{
					// Only incoming messages from other users trigger the sound or vibration;
					// member and topic events do not.
					if(ParseMessagesEvent(currMessage))		
						hasIncomingMsgs = true;
				}
			}

			// Sorting and AddEventToMemory run once, after every event of this payload has been
			// added.
			DataRepository.Instance.ReceiveMessages.SortReceiveMessages();
			DataRepository.Instance.ReceiveMessages.AddEventToMemory();

			// A room appears once for every member event that touched it, so it may be sorted more
			// than once here.
			if(changeRooms!= null && changeRooms.Count>0)
			{
				int size = changeRooms.Count;
				for(int i=0;i<size;i++)
				{
					ChatRoom room = (ChatRoom)changeRooms[i];
					if(room!=null)
						room.SortParticipants();
					else
						Logger.Log.Debug("Error in 'ProcessBuddyList SaveChatRequests()' room is null,it is least possible for this to happen ");
				}
			}

			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			allRooms.Sort();

		
			if(hasIncomingMsgs)
                this.DoSoundOrVibra();                

			// Payloads of 1024 characters or more force a garbage collection after processing.
			if(result.Length >= 1024)
				GC.Collect();
		}
		

        #region save chatting changes service

		/// <summary>
        /// save new ids because of room type changing in service
		/// </summary>
		/// <param name="result"></param>
		private void SaveNewIndexes(string result)
		{
			// Applies room id changes before other events look rooms up by id.
			if(result == null)
				return;
			ArrayList newIndexList = Tokenizer.ExtractTokensOnly(result, "&newindex=");
			if( newIndexList == null)
				return;
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			int size = newIndexList.Count;
			for(int i = 0; i < size; i++) 
			{
				// Same head-consumption pattern as in SaveAuthRequests: element 0 is read and
				// removed on every pass.
				string singleLine = (string)newIndexList[0];
                newIndexList.RemoveAt(0);
				// Fields run from the key to the next ";"; "oldid:5;newid:9;" calls
				// UpdateRoomId("5", "9").
				string oldId  = Tokenizer.ExtractSingleField(singleLine,"oldid:",";");
				string newId  = Tokenizer.ExtractSingleField(singleLine,"newid:",";");
				allRooms.UpdateRoomId(oldId,newId);

				Logger.Log.Debug("ChatEvent:ChangeIndex room=" + oldId + " newIndex="+newId );				
			}
		}

		private void SaveLeftMember(string result,ArrayList changeRoom)
		{
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			// The member field has the form id+name; events raised by the logged-in user are
			// ignored just below.
			string memStr = Tokenizer.ExtractSingleField(result,"member:",";");
	
			// ignore my event		
			if(String.CompareOrdinal(memStr,ConfigManager.Instance.Username) == 0)
				return;

			// Splits at the first '+', with members[0] keeping the '+' itself; "abc+Alice" gives
			// "abc+" and "Alice". Without a '+', both slots hold the whole string. Only members[1]
			// is used below.
			int partIndex = memStr.IndexOf("+");
			string[] members = new string[2];
			if(partIndex != -1)
			{
                members[0] = memStr.Substring(0, partIndex + 1);
                members[1] = memStr.Substring(partIndex + 1, memStr.Length - partIndex - 1);
			}
			else
			{             
                members[0] = memStr;
                members[1] = memStr;
			}

			string sentTime = Tokenizer.ExtractSingleField(result,"sent:",";");
			string id = Tokenizer.ExtractSingleField(result,"evtid:",";");
			string roomId = Tokenizer.ExtractSingleField(result,"roomid:",";");
			ChatRoom room=allRooms.FetchChatRoom(roomId);
			if(room == null) 
				return;
			// When sent: is missing or blank, time: is used; Int64.Parse then throws if neither
			// holds a number.
			if(sentTime == null || sentTime.Trim().Length <=0)
				sentTime = Tokenizer.ExtractSingleField(result,"time:",";");
			
			// get time
			long sentLong = Int64.Parse(sentTime);
			// The event time is stored in file-time form (ToFileTime) on each message entry.
			DateTime msgDateTime = AltenoUtils.GetChatDateTime(sentLong); 

			//not the owner itself
			ResourceManager resource = ResourceManager.Instance;
			string sentMessage = resource.GetResourceString("evt_chat_member_leave",members[1]);
			

			// The member is removed by the part after '+', and the room is queued so its
			// participants are re-sorted in SaveChatRequests.
			room.RemoveMember(members[1]);
			changeRoom.Add(room);
			ReceiveMessageList.ReceiveMessageEntry receiveEntry =
				new ReceiveMessageList.ReceiveMessageEntry(
				ChatEvent.EventType.MEMBER_REMOVED, members[1],
				sentMessage, 
				msgDateTime.ToFileTime(),id,roomId);
			// Each notice goes both to ReceiveMessages and to RedChatMessages.
			DataRepository.Instance.ReceiveMessages.Add(receiveEntry);
			DataRepository.Instance.RedChatMessages.Add(receiveEntry);

			// When no participants remain, an extra notice is stamped one second after the leave
			// notice, the room's RedChatMessages entries are removed by room id and the room is
			// deleted.
			if(  room.FetchParticipantsSize() <= 0)
			{
				sentMessage =  ResourceManager.Instance.GetResourceString("chat_room_empty_hdr");
				ReceiveMessageList.ReceiveMessageEntry empytMsg =
					new ReceiveMessageList.ReceiveMessageEntry(
					ChatEvent.EventType.CHATROOM_EMPTY_NOTIFICATION, members[1],
					sentMessage, 
					msgDateTime.AddSeconds(1.0).ToFileTime(),id,roomId);
				DataRepository.Instance.ReceiveMessages.Add(empytMsg);
				DataRepository.Instance.RedChatMessages.Remove(roomId);
				
				DataRepository.Instance.ChatRoomList.DeleteRoomFromList(room);
			}
		}
		private void SaveChangeTopic(string result)
		{
			// Events for rooms that are not known are dropped before any other field is read.
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			string roomId = Tokenizer.ExtractSingleField(result,"roomid:",";");
			ChatRoom room = allRooms.FetchChatRoom(roomId);
			if(room == null) 
				return;

			string user = Tokenizer.ExtractSingleField(result,"changer:",";");
			string sentTime = Tokenizer.ExtractSingleField(result,"sent:",";");
			string topic = Tokenizer.ExtractSingleField(result,"name:",";");
			// Topic changes made by the logged-in user produce no notice.
			string id = Tokenizer.ExtractSingleField(result,"evtid:",";");

			// ignore my event		
			if(String.CompareOrdinal(user,ConfigManager.Instance.Username) == 0)
				return;
						
			if(sentTime == null || sentTime.Trim().Length <=0)
				sentTime = Tokenizer.ExtractSingleField(result,"time:",";");

			// get time
			long sentLong = Int64.Parse(sentTime);
			DateTime msgDateTime = AltenoUtils.GetChatDateTime(sentLong); 
			
			//not the owner itself
			ResourceManager resource = ResourceManager.Instance;
			// The changer's display name from FetchFullName is used both inside the notice text
			// and as the entry's sender.
			string sentMessage = resource.GetResourceString("evt_chat_topic_changed",engine.FetchFullName(user),topic);
			
				
			ReceiveMessageList.ReceiveMessageEntry receiveEntry =
				new ReceiveMessageList.ReceiveMessageEntry(ChatEvent.EventType.TOPIC_CHANGED, engine.FetchFullName(user),
				sentMessage,msgDateTime.ToFileTime(),id,roomId);
			DataRepository.Instance.ReceiveMessages.Add(receiveEntry);
			DataRepository.Instance.RedChatMessages.Add(receiveEntry);

		}


		/// <summary>
		/// Unlike the other passes, the key "modmember=" is matched without a leading '&amp;'.
		/// </summary>
		private void SaveModifiedMembers(string result)
		{
			if(result == null)
				return;
			ArrayList moreMem = Tokenizer.ExtractTokensOnly(result, "modmember=");
			if( moreMem == null)
				return;
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			int size = moreMem.Count;
			for(int i = 0; i < size; i++) 
			{
				string singleLine = (string)moreMem[0];
                moreMem.RemoveAt(0);
				string roomId = Tokenizer.ExtractSingleField(singleLine,"roomid:",";");
				ChatRoom room = allRooms.FetchChatRoom(roomId);
				if(room == null) 
					continue;
				
				string member = Tokenizer.ExtractSingleField(singleLine,"member:",";");
                // A well-formed member field has exactly two '+'-separated parts, id and name; any
                // other shape leaves both empty, and the entry is skipped at the check below.
                ArrayList parsedMember= Tokenizer.ExtractFieldByToken(member,"+");
				string memberId="";
				string memberName="";
				if(parsedMember != null && parsedMember.Count==2)
				{
					memberId = (string)parsedMember[0];
					memberName=(string)parsedMember[1];
				}
                else
					Logger.Log.Debug("Error in SaveModifiedMembers: the format is not right ");

				// The full name comes from the buddy list contact with that id when one exists,
				// otherwise from the name in the event, and stays empty if neither is available.
				string fulName = "";
				if(memberId != null && memberId.Length > 0)
				{
					Contacts contact= DataRepository.Instance.BuddyList.FetchBuddy(memberId);
					if(contact != null)
						fulName = contact.FullName;					
				}
				if(fulName.Length == 0 && memberName != null && memberName.Length >0 )
                    fulName = memberName;

				
				if(roomId == null|| roomId.Length ==0 || memberId == null || memberId.Length ==0 )
				{
					Logger.Log.Debug("Error in modmember. roomId=" + roomId+":buddyName="+ memberId);
				}
				else
				{
					// The member is added through the room list rather than on the room directly.
					allRooms.AddMember(room,memberId,fulName);
					Logger.Log.Debug("ChatEvent:MemberModifed room=" + roomId+" member="+ memberId+" fulname="+fulName);
				}               
			}
				          			
		}


		private void SaveNewMember(string result,ArrayList changeRoom)
		{
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;
			string memStr = Tokenizer.ExtractSingleField(result,"member:",";");
			
			// Here the '+' is dropped: "abc+Bob" gives "abc" and "Bob"; without a '+', both hold
			// the whole string.
			int partIndex = memStr.IndexOf("+");
			string[] members = new string[2];
			if(partIndex != -1)
			{
				members[0] =memStr.Substring(0, partIndex);
				members[1] =memStr.Substring((partIndex + 1),  memStr.Length - partIndex -1);                 
			}
			else
			{            
				members[0] = memStr;
				members[1] = memStr;
			}

			// get new guy's fullname
			string fullName = engine.FetchFullName(members[0]);
			if( fullName == null || fullName.Trim().Length <=0)
                fullName = members[0]; 

			string user = Tokenizer.ExtractSingleField(result,"adder:",";");

			// ignore my event		
			if(String.CompareOrdinal(user,ConfigManager.Instance.Username) == 0)
				return;
						
			// get operator's fullname
			string sentTime = Tokenizer.ExtractSingleField(result,"sent:",";");
			string id = Tokenizer.ExtractSingleField(result,"evtid:",";");
			string roomId = Tokenizer.ExtractSingleField(result,"roomid:",";");
			ChatRoom room=allRooms.FetchChatRoom(roomId);
			if(room == null) 
				return;
			if(sentTime == null || sentTime.Trim().Length <=0)
                sentTime = Tokenizer.ExtractSingleField(result,"time:",";");
				
			// get time
			long sentLong = Int64.Parse(sentTime);
			DateTime msgDateTime = AltenoUtils.GetChatDateTime(sentLong); 
			
			//not the owner itself
			ResourceManager resource = ResourceManager.Instance;
			string sentMessage = resource.GetResourceString("evt_chat_member_add",engine.FetchFullName(user),fullName);
			
			// When the room does not accept the member, no notice is raised and the room is not
			// queued for re-sorting.
			if(!room.AddMember(members[0], members[1]))
				return;

			changeRoom.Add(room);             

			// The entry's sender is the adder's id, while the notice text uses the adder's display
			// name.
			ReceiveMessageList.ReceiveMessageEntry receiveEntry =
				new ReceiveMessageList.ReceiveMessageEntry(ChatEvent.EventType.MEMBER_ADDED, user,
				sentMessage,msgDateTime.ToFileTime(),id,roomId);
			DataRepository.Instance.ReceiveMessages.Add(receiveEntry);
			DataRepository.Instance.RedChatMessages.Add(receiveEntry);
		}

		
		private void SaveChatRooms(string result)
		{
			// Each token is the text between "&modchat=" and the next "&".
			ArrayList allRooms = Tokenizer.ExtractTokensOnly(result, "&modchat=","&");    
			if (allRooms == null)
				return;
			ChatRoomList roomList = DataRepository.Instance.ChatRoomList;
			int size = allRooms.Count;
			for(int i = 0; i < size; i++) 
			{
				// The head is removed as soon as it is read, so a continue for a null id or
				// a missing room moves on to the next token.
				string singleField = (string)allRooms[0];
				allRooms.RemoveAt(0);
				string id = Tokenizer.ExtractSingleField(singleField,"id:",";");
                string user = Tokenizer.ExtractSingleField(singleField,"adder:",";");
				string sentTime = Tokenizer.ExtractSingleField(singleField,"start:",";");
				string topic = Tokenizer.ExtractSingleField(singleField,"topic:",";");
				string displayName = Tokenizer.ExtractSingleField(singleField,"chatname:",";");
				string members = Tokenizer.ExtractSingleField(singleField,"members:",";");
			
				if(id == null)
				{				
					continue;
				}
            
				// The topic is URL-decoded; the room is added as SINGLE_PARTY_CHAT and then handed
				// to ResetRoomType once its members are loaded.
				roomList.AddRoom(id, UrlEncoder.Decode(topic) ,user, ChatRoom.ChatType.SINGLE_PARTY_CHAT,false);
				ChatRoom currRoom = roomList.FetchChatRoom( id );
                if( currRoom == null )
                {
                    continue;
                }                
                SaveMembers(currRoom, members);
				int roomParticipants = currRoom.FetchParticipantsSize();
				// Rooms that end up with no participants, or with an empty name from
				// GetChatRoomName, are deleted from the list.
				if( ( roomParticipants <= 0) || (AltenoUtils.IsEmpty(AltenoUtils.GetChatRoomName(currRoom))) )
                    roomList.DeleteRoomFromList( currRoom );
                roomList.ResetRoomType(currRoom);                					
                DataRepository.Instance.HaveNewChat = true;
			}
		}

		/// <summary>
		/// Members are separated by '|' and each is "id+name"; "a+Ann|b" adds (a, Ann) and (b, b).
		/// Entries with more than two parts are skipped, and names are UTF-8 decoded.
		/// </summary>
		private void SaveMembers(ChatRoom room, string result)
		{
            if (result == null)
                return;

			ChatRoomList roomLst = DataRepository.Instance.ChatRoomList;
            ArrayList eachMembers = Tokenizer.ExtractFieldByToken(result,"|");
            for (int i = 0; i < eachMembers.Count; i++)
            {
                ArrayList currMember = Tokenizer.ExtractFieldByToken((string) eachMembers[i], "+");
                if (currMember != null)
                {
                    if (currMember.Count == 2)
                        roomLst.AddMember(room, (string) currMember[0], UrlEncoder.UTF8Decode((string) currMember[1]));
                    else
                        if (currMember.Count == 1)
                            roomLst.AddMember(room, (string) currMember[0], (string) currMember[0]);
                }
            }
            room.SortParticipants();
		}

		/// <summary>
		/// Returns true only for a message from another user in a known room; that result is what
		/// triggers the alert in SaveChatRequests.
		/// </summary>
		private bool ParseMessagesEvent(string currMessage)
		{
			ChatRoomList allRooms = DataRepository.Instance.ChatRoomList;

			// The variable user holds the body: field, which becomes the entry's message text;
			// from: is the sender.
			string user = Tokenizer.ExtractSingleField(currMessage,"body:",";");                   
			string sender = Tokenizer.ExtractSingleField(currMessage,"from:",";");
			string sentTime = Tokenizer.ExtractSingleField(currMessage,"sent:",";");
			string roomId = Tokenizer.ExtractSingleField(currMessage,"roomid:",";");	
			string id = Tokenizer.ExtractSingleField(currMessage,"evtid:",";");
			ChatRoom room = allRooms.FetchChatRoom(roomId);
			if(room == null)
				return false;

			// ignore my event		
			if(String.CompareOrdinal(sender,ConfigManager.Instance.Username) == 0)
				return false;
						
			// sent: falls back to time:, as in the other event handlers.
			if(sentTime == null || sentTime.Trim().Length <=0)
				sentTime = Tokenizer.ExtractSingleField(currMessage,"time:",";");
				
			// get time
			long sentLong = Int64.Parse(sentTime);
			DateTime msgDateTime = AltenoUtils.GetChatDateTime(sentLong); 
			// The message is recorded in both lists; the room is then marked dirty and reopened
			// through OpenHiddenChatRoom.
			ReceiveMessageList.ReceiveMessageEntry entry =new ReceiveMessageList.ReceiveMessageEntry(ChatEvent.EventType.INCOMING_MESSAGE,sender,
				user ,msgDateTime.ToFileTime(),id,roomId);
				DataRepository.Instance.ReceiveMessages.Add(entry);
				DataRepository.Instance.RedChatMessages.Add(entry);


			//Set to dirty so that this gets saved at the end.	
			room.IsDirty = true;


			//start the openHidden
			 DataRepository.Instance.ChatRoomList.OpenHiddenChatRoom(room);


			Logger.Log.Debug ("ChatEvent:NewMessage room="+ roomId+"msg ==>" + user + "from==>" + sender); 
			

			// Signals that new chat content arrived in this payload.
			DataRepository.Instance.HaveNewChat = true;


			return true;
		}
		#endregion

		#region parse the buddy list

		private void ParseBuddyList(string result)
		{
			// Each "&"-separated segment describes one buddy.
			ArrayList oriBuddies = Tokenizer.ExtractFieldByToken(result, "&");
			ArrayList buddyList = new ArrayList ();
			
			for (int i = 0; i < oriBuddies.Count; i++) 
			{
				// The parsed array holds the id at index 0, the name at 1, the full name at 2 and
				// the status at 3; segments that cannot be parsed come back as null and are
				// skipped.
				string[] singleList = Tokenizer.ExtractSingleBuddy((string) oriBuddies[i]);

				if (singleList != null) 
				{
					// buddy name
					string buddyName = singleList[1];

					//buddy id
					string buddyId = singleList[0];

					//buddy full name
					string buddyFullName = singleList[2];


					string buddyStatus = singleList[3];

					Contacts contact = null;
					// The status text maps to a PresenceStatus value by exact ordinal match; any
					// unknown text, such as "busy", becomes OFFLINE.
					if ( String.CompareOrdinal(buddyStatus, "SKYPEOUT") == 0 )
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.SKYPEOUT);
					else if ( String.CompareOrdinal( buddyStatus, "ONLINE" ) == 0 )
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.ONLINE);
					else if ( String.CompareOrdinal( buddyStatus, "DND" ) == 0 ) 
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.DO_NOT_DISTURB);
					else if ( String.CompareOrdinal( buddyStatus, "NA" ) == 0 )
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.NOT_AVAILABLE);
					else if ( String.CompareOrdinal( buddyStatus, "AWAY" ) == 0 ) 
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.AWAY);
					else if ( String.CompareOrdinal( buddyStatus, "SKYPEME" ) == 0 )
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.SKYPE_ME);
					else if ( String.CompareOrdinal( buddyStatus, "INVISIBLE" ) == 0 ) 
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.INVISIBLE);
					else if ( String.CompareOrdinal( buddyStatus, "PENDING" ) == 0 )
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.PENDING);
					else
						contact = PrepareInsertList(buddyId,buddyName,buddyFullName,PresenceStatus.Status.OFFLINE);                   					
					// A null result means an existing contact was updated in place, so only new
					// contacts are collected.
					if (contact != null)
						buddyList.Add(contact);
				}
			}
			// HaveNewBuddy is set only when at least one new contact was added; the list is sorted
			// either way.
			if(buddyList.Count > 0)
			{
                ContactManager manager = DataRepository.Instance.BuddyList;
                manager.AddBuddyList(buddyList, false);
                DataRepository.Instance.HaveNewBuddy = true;
			}

			DataRepository.Instance.BuddyList.Sort();
			
			// Lists with more than 150 new contacts force a garbage collection.
			if(buddyList.Count > 150)
				GC.Collect();            
		}
		
		private Contacts PrepareInsertList(string buddyId, string buddyName, string fullName, PresenceStatus.Status status)
		{
			ContactManager buddyList = DataRepository.Instance.BuddyList;

			// Names are URL-decoded, except names starting with '+', which are kept raw because
			// decoding could turn characters into spaces.
			string actualName = UrlEncoder.Decode(buddyName);

			//For SOs start with a '+'.This Decode might transform charactors into spaces.
			if(buddyName.StartsWith("+"))
				actualName = buddyName;


			Contacts inList = buddyList.FetchBuddy(actualName);
			if (inList != null) 
			{                
				fullName=UrlEncoder.UTF8Decode(fullName);
				// A known contact is updated when its id or status differs, or when the decoded
				// full name differs and is not a single space. When any of these holds, all three
				// fields are overwritten, including FullName with the new value.
				if (String.CompareOrdinal(inList.BuddyId, buddyId) != 0 
					|| (String.CompareOrdinal(fullName, " ") != 0 && String.CompareOrdinal(inList.FullName , fullName) != 0) 
					|| inList.Status != status ) 
				{
					inList.BuddyId = buddyId;
					inList.Status = status;
					inList.FullName = fullName;
					// only one has changes.
					if(inList.Status == PresenceStatus.Status.SKYPEOUT)
                        DataRepository.Instance.HasChangeSkypeOut = true;
					else
                        DataRepository.Instance.HasChangeContact = true;
				}
				return null;
			} 
			else
			{

				// The new contact is stored under the same name used as the lookup key above.
				Contacts contact= new Contacts(actualName, UrlEncoder.UTF8Decode(fullName), buddyId, status);
				return contact;
			}

		}

		#endregion


		/// <summary>
		/// The raw credit is in hundredths: "1234" gives "12.34" and "5" gives "0.05". Text that
		/// does not parse as a number is logged and shown as "0.00".
		/// </summary>
		private string SkypeCreditDisplay(string rawCredit)
		{
			int untruncCredit=0;
			try
			{
				untruncCredit = Int32.Parse(rawCredit);
			}
			catch (FormatException exception)
			{
				Logger.Log.Error ("SkypeCreditDisplay string to int Parse Error. message:" +exception.Message);
			}
			int integerCredit = untruncCredit / 100;
			int decCredit =  untruncCredit % 100;
			
			// Decimals under 10 need a leading zero, so 7 hundredths shows as ".07" rather than
			// ".7".
			if (decCredit < 10)
				return integerCredit.ToString() + ".0" + decCredit.ToString() ;
			else
				return integerCredit.ToString() + "." + decCredit.ToString() ;
		}
		/// <summary>
		/// record new eventId in Chat-Event message
		/// </summary>
		/// <param name="result"> message from service </param>
        private void SaveLastEventId(string result)
        {
            // Collects every value between "evtid:" and ";" in the payload.
            ArrayList idList = Tokenizer.ExtractTokensOnly(result, "evtid:", ";");

            if (idList != null)
            {
                int idCompareMax = 0;
                // The largest id wins, and an id that cannot be parsed counts as 0; for ids 12, x
                // and 40 the maximum is 40.
                for (int i = 0; i < idList.Count; i++)
                {
                    int id;
                    try
                    {
                        id = Int32.Parse(idList[i].ToString());
                    }
                    catch (Exception exception)
                    {                 
                        Logger.Log.Debug("Save evtid  Int32.Parse() exception : " + exception.Message);
                        Logger.Log.Debug("evtid = " + idList[i]);
                        id = 0;
                    }

                    if (id > idCompareMax)
                        idCompareMax = id;
                }


                // The stored LastEvent only moves forward; when nothing is stored yet, the maximum
                // is written even if it is 0.
                string lastEvent = ConfigManager.Instance.LastEvent;
                if (lastEvent != null && lastEvent.Trim().Length > 0)
                {
                    int lastevent = Int32.Parse(ConfigManager.Instance.LastEvent);

                    if (idCompareMax > lastevent)
                        ConfigManager.Instance.LastEvent = idCompareMax.ToString();
                }
                else
                {
                    ConfigManager.Instance.LastEvent = idCompareMax.ToString();
                }
            }
        }
        private void DoSoundOrVibra()
        {            
            string soundAndVibra = null;
            try
            {
                // If reading the setting throws, alerts are treated as switched off.
                soundAndVibra = ConfigManager.Instance.SoundAndVibra;
            }
            catch (Exception ex)
            {
                Logger.Log.Error(ex.Message);
                soundAndVibra = ConfigManager.OPTION_OFF;
            }
            
            // String == compares values in C#; vibration runs before sound, and the
            // sound-and-vibra option triggers both.
            if (ConfigManager.OPTION_VIBRA_ONLY == soundAndVibra
                || ConfigManager.OPTION_SOUND_AND_VIBRA == soundAndVibra )
			{
                DoVibrate();
            }
            if (ConfigManager.OPTION_SOUND_ONLY == soundAndVibra
                || ConfigManager.OPTION_SOUND_AND_VIBRA == soundAndVibra )
			{
                DoSound();
            }
        }

        /// <summary>
        /// play sound
        /// </summary>
        private void DoSound()
        {
            // Plays the sound file named in the configuration.
            SoundUtils.PlaySound(ConfigManager.Instance.SoundFile);
        }

        private void DoVibrate()
        {
            Vibrate.DoVibrate();
        }

	}

}
