/*
 * Declares the abstract contract an engine implementation fulfils: session state, login and
 * account creation, calls, contact and chat-room management, and status and forwarding changes.
 * Most operations return nothing and report their outcome through the handler interface passed in,
 * and several also take a CancelPacker. A few query methods return data directly.
 */
using System;
using Alteno.Model;

namespace Alteno.Engine
{
	public abstract class EngineAPI
	{
		/// <summary>
		/// Connection states
		/// </summary>
		public enum ConnectionStatus
		{
			/// <summary>
			/// Numbering starts at 99 and counts up from there, so CREATE_SESSION is 100 and
			/// GET_FULL_BUDDIES is 113.
			/// </summary>
			HTTP_STATE_IDLE = 99,
			HTTP_STATE_CREATE_SESSION,
			HTTP_STATE_GET_REG_KEY,
			HTTP_STATE_PREPARE_CALL,
			HTTP_STATE_REDIRECT,
			HTTP_STATE_LOGOUT,
			HTTP_STATE_SENDCHAT,
			HTTP_STATE_CALL_FORWARD,
			HTTP_STATE_ADD_CONTACT,
			HTTP_STATE_REMOVE_CONTACT,
			HTTP_STATE_SET_MY_STATUS,
			HTTP_STATE_ADD_SKYPEOUT_CONTACT,
			HTTP_STATE_AUTHORIZE,
			HTTP_STATE_GET_HELP,
			HTTP_STATE_GET_FULL_BUDDIES,
			/// <summary>
			/// The explicit 121 breaks the sequence, and the next member resets to 114.
			/// CREATE_SESSION_NEW_ACC through CREATE_CHAT therefore take 114 to 120 with no
			/// duplicate. A member added after CREATE_CHAT would also get 121.
			/// </summary>
			HTTP_STATE_GET_DELTA_BUDDIES = 121,
			HTTP_STATE_CREATE_SESSION_NEW_ACC = 114,
			HTTP_STATE_GET_REG_KEY_NEW_ACC,
			HTTP_STATE_GET_CHATS,
			HTTP_STATE_CHANGE_CHAT_TOPIC,
			HTTP_STATE_LEAVE_CHAT,
			HTTP_STATE_ADD_CHAT_BUDDY,
			HTTP_STATE_CREATE_CHAT,
		}
		
		public abstract ConnectionStatus State { get;}
		public abstract bool IsAltenoSessionAlive { get;}

		public abstract void Login(string iUsername, string iPassword, ContactManager iCachedList, ILoginHandlerInterface iResponseHandler, CancelPacker cancelPacker, bool isFirstSend);
		public abstract void CreateAccount(string iUsername, string iPassword, ILoginHandlerInterface iResponseHandler, CancelPacker cancelPacker);
		public abstract void Logout(IDefaultHandlerInterface iResponseHandler);
		public abstract void Call(Contacts iBuddy, ICallHandlerInterface iResponseHandler, CancelPacker cancelPacker, bool isPhoneBookNum);
		public abstract void Call(string iNumber, ICallHandlerInterface iResponseHandler, object iExtraInfo, CancelPacker cancelPacker, bool isPhoneBookNum);
		public abstract void AddBuddy(string iBuddySkypeName, string iMsgToBuddy, IDefaultHandlerInterface iResponseHandler);
		public abstract void AddSkypeoutBuddy(string iSkypeNumber, string iSkypeoutName, IDefaultHandlerInterface iResponseHandler);
		public abstract void RemoveBuddy(Contacts iBuddy, bool isRemove, IDefaultHandlerInterface iResponseHandler);
		public abstract void AuthRequest(AuthorizationRequestEntry iRequest, bool iAuthorize, IDefaultHandlerInterface iResponseHandler);
		public abstract void ChangeStatus(PresenceStatus.Status iStatus, IDefaultHandlerInterface iResponseHandler);
		public abstract void SetFwdNumber(string iFwdNumber, string oldFwdNumber, bool iActive, IDefaultHandlerInterface iResponseHandler);
		public abstract void Refresh(IDefaultHandlerInterface iResponseHandler);
		public abstract void FetchHelp(IHelpHandlerInterface iResponseHandler,CancelPacker cancelPacker);
		public abstract void StartChatRoom(string iChatBuddies, ICreateChatHandlerInterface iResponseHandler);
		public abstract void SendChat(ChatRoom iChatRoom, string iMsg, IDefaultHandlerInterface iResponseHandler);
		public abstract void ChangeChatTopic(ChatRoom iChatRoom, string iNewTopic, IDefaultHandlerInterface iResponseHandler);
		public abstract void AddChatBuddies(ChatRoom iChatRoom, string iNewMembers, IDefaultHandlerInterface iResponseHandler);
		public abstract void LeaveChat(ChatRoom iChatRoom, IDefaultHandlerInterface iResponseHandler);
		public abstract void ClearChatHistory(ChatRoom iChatRoom);
		public abstract String FetchFwdNumber();
		public abstract AuthorizationRequestEntry FetchAuthorizationRequest();
		public abstract bool HasAuthorizationRequests();
	}
}
