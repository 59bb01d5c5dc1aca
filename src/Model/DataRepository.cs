using System;
using System.Collections;

using Alteno.Framework;

namespace Alteno.Model
{
	/// <summary>
	/// The app-wide in-memory store, shared by the request thread and the UI thread. Every list,
	/// SelfInfo and TempDataModel exists from construction and is never null.
	/// </summary>
	public class DataRepository
	{
		private static DataRepository instance;
		private static readonly object instanceLock = new object();

		private ContactManager buddyList = new ContactManager();
		private ChatRoomList chatRoomList = new ChatRoomList();
		private ReceiveMessageList receiveMessages = new ReceiveMessageList();
		private ReceiveMessageList redChatMessages = new ReceiveMessageList();
		private AuthorizationRequests authorizationList = new AuthorizationRequests();
		private SelfInfo selfInfo = new SelfInfo();
		private TempData tempDataModel = new TempData();
		private ArrayList chatTemplates = new ArrayList(10);
		private string clientName;
		private CallType callType = CallType.CELLULAR;
		private bool isPhoneBookNum;
		private string lastCallDialName;
		private volatile bool hasChangeContact;
		private volatile bool hasChangeSkypeOut;
		private bool haveNewChat;
		private bool haveNewBuddy;

		private DataRepository()
		{
		}

		public static DataRepository Instance
		{
			get
			{
				lock (instanceLock)
				{
					if (instance == null)
						instance = new DataRepository();
					return instance;
				}
			}
		}

		public ContactManager BuddyList
		{
			get { return buddyList; }
		}

		public ChatRoomList ChatRoomList
		{
			get { return chatRoomList; }
		}

		/// <summary> Received events waiting for a chat screen.</summary>
		public ReceiveMessageList ReceiveMessages
		{
			get { return receiveMessages; }
		}

		/// <summary> Received events not yet read: the per-room unread marker.</summary>
		public ReceiveMessageList RedChatMessages
		{
			get { return redChatMessages; }
		}

		public AuthorizationRequests AuthorizationList
		{
			get { return authorizationList; }
		}

		/// <summary> The signed-in user's own status, credit and update time.</summary>
		public SelfInfo SelfInfo
		{
			get { return selfInfo; }
		}

		/// <summary> Result of the last modal picker or dialog.</summary>
		public TempData TempDataModel
		{
			get { return tempDataModel; }
		}

		public string ClientName
		{
			get { return clientName; }
			set
			{
				// The room list leaves the user's own name out of the participants, so it is
				// made for the user signing in.
				if (value != clientName)
					chatRoomList = new ChatRoomList(value);
				clientName = value;
			}
		}

		public CallType CallType
		{
			get { return callType; }
			set { callType = value; }
		}

		/// <summary> True when the number being dialled was picked from the phone book.</summary>
		public bool IsPhoneBookNum
		{
			get { return isPhoneBookNum; }
			set { isPhoneBookNum = value; }
		}

		public string LastCallDialName
		{
			get { return lastCallDialName; }
			set { lastCallDialName = value; }
		}

		/// <summary> Set when a buddy was added, removed or changed; the contact list clears it when it redraws.</summary>
		public bool HasChangeContact
		{
			get { return hasChangeContact; }
			set { hasChangeContact = value; }
		}

		/// <summary> Like HasChangeContact, for phone-out entries.</summary>
		public bool HasChangeSkypeOut
		{
			get { return hasChangeSkypeOut; }
			set { hasChangeSkypeOut = value; }
		}

		public bool HaveNewChat
		{
			get { return haveNewChat; }
			set { haveNewChat = value; }
		}

		public bool HaveNewBuddy
		{
			get { return haveNewBuddy; }
			set { haveNewBuddy = value; }
		}

		/// <summary> The ten chat templates, for keys 1 to 9 and then 0; filled by CopyTemplateFromReg.</summary>
		public ArrayList ChatTemplates
		{
			get { return chatTemplates; }
		}

		/// <summary> Reloads ChatTemplates from the settings (ChatTemplate1..9, then ChatTemplate0).</summary>
		public void CopyTemplateFromReg()
		{
			ConfigManager config = ConfigManager.Instance;
			ArrayList templates = new ArrayList(10);
			templates.Add(config.ChatTemplate1);
			templates.Add(config.ChatTemplate2);
			templates.Add(config.ChatTemplate3);
			templates.Add(config.ChatTemplate4);
			templates.Add(config.ChatTemplate5);
			templates.Add(config.ChatTemplate6);
			templates.Add(config.ChatTemplate7);
			templates.Add(config.ChatTemplate8);
			templates.Add(config.ChatTemplate9);
			templates.Add(config.ChatTemplate0);
			chatTemplates = templates;
		}

		/// <summary>
		/// Drops the downloaded data on sign-out: the lists are emptied in place, the authorization
		/// requests and the user's own state start afresh. Call settings are kept.
		/// </summary>
		public void Clear()
		{
			buddyList.ClearList();
			chatRoomList.ClearList();
			receiveMessages.ClearList();
			redChatMessages.ClearList();
			authorizationList = new AuthorizationRequests();
			selfInfo = new SelfInfo();
			haveNewChat = false;
			haveNewBuddy = false;
		}

		public AuthorizationRequestEntry FetchAuthorizationRequest()
		{
			return authorizationList.FetchAuthorizationRequest();
		}

		public bool HasAuthorizationRequests()
		{
			return authorizationList.HasAuthorizationRequests();
		}
	}
}
