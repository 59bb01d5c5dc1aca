/*
 * Singleton engine that turns application requests into queued HTTP requests and turns the text
 * replies into model updates and response objects for the caller's handler. Each request goes on
 * one of two HttpRequestQueue instances served by a single HttpRequestThread, carrying an
 * HttpStates value, this engine as callback, the handler and an extra object needed later to read
 * or undo the reply. DownloadFinished receives every reply under a lock. It first filters
 * cancellations, timeouts, redirects, lost connections and expired sessions, then dispatches by
 * state to a Process method that updates ConfigManager and DataRepository and answers the handler.
 * Sign-in is a chain (create session, then reg key, then first buddy-list polling) that is
 * coordinated through shared flags such as isStopDownload, isLogoff, isLoggedIn, automatedSignTime
 * and isQuiteLogin. Several edits are applied to the local model before the server answers and are
 * rolled back by the matching Process method when the reply fails.
 */
using System;
using Alteno.Model;
using System.Globalization;
using System.Collections;
using Alteno.Utils;
using Alteno.Form;

namespace Alteno.Engine
{
	/// <summary>
	/// Implements both the public EngineAPI calls and IDownloadCallback; every queued request
	/// passes this object as its callback, so replies come back through ConnectionBegins,
	/// ConnectionEnds and DownloadFinished rather than to the method that queued them.
	/// </summary>
	public class AlteNoEngine : EngineAPI, IDownloadCallback
	{
		/// <summary>
		/// Compared with equality rather than greater-than in DownloadFinished, so the retries
		/// counter must be reset whenever it reaches this value or it would never stop again.
		/// </summary>
		private const int MAX_RETRIES = 2;

        /// <summary>
        /// The one engine shared by the application; built on first use of Instance.
        /// </summary>
        private static AlteNoEngine instance;
		
		/// <summary>
		/// Collaborators fetched once in the constructor. PrepareUrl is built from the
		/// configuration singleton, and ProcessBuddyList receives this engine together with the
		/// config and the repository so it can parse buddy-list replies into them.
		/// </summary>
		private Alteno.Framework.ConfigManager				properties;
		private PrepareUrl									urlGenerator;
		private Alteno.Model.DataRepository					dataRepository;
		private ProcessBuddyList							processBuddyList;

		/// <summary>
		/// String copy of the auto-login setting taken at construction; the auto-login checks in
		/// DownloadFinished and ProcessGetBuddies compare ConfigManager.Instance.IsAutoLogin with
		/// "Y" directly.
		/// </summary>
		private string					isAutoLogin;
		/// <summary>
		/// Set true by a good buddy-list reply or by the in-session path of Login. Set false by a
		/// successful logout, by failed session or reg-key steps and by status 8.
		/// ProcessNotConnection uses it to choose between the sign-in and in-session network
		/// errors.
		/// </summary>
		private bool					isLoggedIn;
		/// <summary>
		/// Gate for buddy-list traffic: while true, RefreshBuddies queues nothing and
		/// ProcessGetBuddies ignores replies. Logout, ClearAllForBadSid and the error statuses set
		/// it; ProcessGetFristBuddies and a good list clear it.
		/// </summary>
		private bool					isStopDownload;

        /// <summary>
        /// Checked at the start of DownloadFinished, both before and inside the lock, so no reply
        /// is handled once shutdown has been requested.
        /// </summary>
        private bool					isExit;
        /// <summary>
        /// Stops the first-list polling loop in ProcessGetFristBuddies. Logout and
        /// ClearAllForBadSid set it, and RefreshFrist clears it again.
        /// </summary>
        private bool					isLogoff;
        
        /// <summary>
        /// Marks that a status 8 reply has already started a ReLogin; a second status 8 then only
        /// logs out. A successful reg-key step or a good buddy list clears it.
        /// </summary>
        private bool					isQuiteLogin = false;


        /// <summary>
        /// Number of redirect or unauthorized re-sends so far; one counter is shared by all request
        /// states.
        /// </summary>
        private int retries;
        /// <summary>
        /// Handler from the last Login or CreateAccount. ReLogin reuses it, and ProcessGetBuddies
        /// sends account and credential errors to it rather than to the buddy-list request's own
        /// handler.
        /// </summary>
        private IDefaultHandlerInterface savedLoginInterface;

        /// <summary>
        /// Reported by State; the constructor and ConnectionEnds set it to HTTP_STATE_IDLE.
        /// </summary>
        private ConnectionStatus		currState;
		
		/// <summary>
		/// Counts BADSID replies since the last reset. DownloadFinished logs in again automatically
		/// only while the count is below 2. A successful reg-key reply, or the SESSION_EXPIRED
		/// answer, sets it back to 0.
		/// </summary>
		private int						automatedSignTime = 0;
        

        /// <summary>
        /// Login sets the backing flag true when a sign-in starts, and SomethingCanceled sets it
        /// false once the first buddy list comes back with status 3 or good.
        /// </summary>
        public bool	IsCanCancelSignIn
        {
            get
            {
                return isCanCancelSignIn;
            }
            set
            {
                isCanCancelSignIn = value;
            }
        }

        /// <summary>
        /// Receives HandleRefresh calls when a buddy-list or chat-list reply has no request handler
        /// of its own; ProcessLogout sets it back to null.
        /// </summary>
        private AlteNoControllerInterface saveContactListHandle;
        public AlteNoControllerInterface SaveContactListHandle
        {
            set { saveContactListHandle = value; } 
            get { return saveContactListHandle;}       
        }

        /// <summary>
        /// Stored for callers; inside the engine it is only cleared, by ProcessLogout.
        /// </summary>
        private AlteNoControllerInterface saveChatRoomHandle;
        public AlteNoControllerInterface SaveChatRoomHandle
        {
            set { saveChatRoomHandle = value; }
            get { return saveChatRoomHandle; }
        }
        
        /// <summary>
        /// Both queues are handed to one HttpRequestThread. Chat messages go on
        /// httpRequestSendChatQueue and every other request on httpRequestQueue, so re-queuing on
        /// one queue does not reorder the other. Logout and ClearAllForBadSid clear both together.
        /// </summary>
        private HttpRequestQueue		httpRequestQueue;
        private HttpRequestQueue		httpRequestSendChatQueue;
        private HttpRequestThread		httpRequestThread;
      

        public bool IsExit
        {
            get
            {

                return isExit;
            }
            // Any assignment, true or false, calls Shutdown on the request thread before the flag
            // is stored.
            set
            {

                httpRequestThread.Shutdown();
                isExit = value;
            }
        }

        /// <summary>
        /// Caller-set cancel flags. SomethingCanceled reads CancelCreate and CancelHelp. Login and
        /// call cancellation there goes through the CancelPacker instead, and the engine itself
        /// only resets isCancelLogin and isCancelCall to false.
        /// </summary>
        private bool isCancelLogin;
        private bool isCancelCall;
        private bool isCancelHelp;
        private bool isCancelCreate;
        private bool isCanCancelSignIn;

        

        /// <summary>
        /// BaseForm instances that receive chat refresh notifications; AddChatListener keeps the
        /// list free of duplicates.
        /// </summary>
        protected ArrayList observerContainer = new ArrayList();

        /// <summary>
        /// Configuration and repository are read first because PrepareUrl and ProcessBuddyList are
        /// built from them. The request thread is started last, after both queues and eventList
        /// exist, because its replies reach methods that read them.
        /// </summary>
        private AlteNoEngine()
        {
            currState = ConnectionStatus.HTTP_STATE_IDLE;
            isAutoLogin = Alteno.Framework.ConfigManager.Instance.IsAutoLogin;
            this.properties = Alteno.Framework.ConfigManager.Instance;
            this.dataRepository = Alteno.Model.DataRepository.Instance;
            this.urlGenerator = new PrepareUrl(Alteno.Framework.ConfigManager.Instance);
            this.processBuddyList = new ProcessBuddyList(this, properties, dataRepository);
           
            eventList = new ArrayList();
            this.httpRequestQueue = new HttpRequestQueue();
            this.httpRequestSendChatQueue = new HttpRequestQueue();
            this.httpRequestThread = new HttpRequestThread(httpRequestQueue,httpRequestSendChatQueue);
            this.httpRequestThread.Start();
       		
        }
        /// <summary>
        /// Lazy creation without locking; the first caller runs the constructor and so also starts
        /// the request thread.
        /// </summary>
        public static AlteNoEngine Instance
        {
    		get
    		{
                if (instance == null)
                    instance = new AlteNoEngine();
                return instance;
            }
        }

        /// <summary>
        /// Controller handles notified when a connection begins or ends; RegEventHandle fills it
        /// and ClearEventHandle empties it.
        /// </summary>
        private ArrayList eventList;

        /// <summary>
        /// Ignores null and skips a handle already present by reference, so registering the same
        /// controller twice still gives one notification per event.
        /// </summary>
        public void RegEventHandle(AlteNoControllerInterface handle)
        {
            if (handle != null)
            {
                for (int i = 0; i < eventList.Count; i++)
                {
                    if (eventList[i] == handle)
                        return;
                }
                eventList.Add(handle);
            }
        }
        public void ClearEventHandle()
        {
            eventList.Clear();
        }

        /// <summary>
        /// Does the same local shutdown as Logout: stops buddy downloads, stops first-list polling
        /// and drops both queues. It sends no logout request, so nothing here ends the server
        /// session.
        /// </summary>
        public void ClearAllForBadSid()
        {
            isStopDownload = true;
            isLogoff = true;
            httpRequestQueue.ClearRequests();
            httpRequestSendChatQueue.ClearRequests();
        }

	    /// <summary>
	    /// True for any non-null, non-empty SessionId. That id is written only by the reg-key step
	    /// (ParseGetRegKeyParams) or a cancelled login, and is cleared by logout, by status 8 and
	    /// by the one-argument Login.
	    /// </summary>
	    public override bool IsAltenoSessionAlive
        {
            get
            {
                String sid = properties.SessionId;
                if (sid != null && sid.Length > 0)
                    return true;
                else
                    return false;
            }
        }

        public override Alteno.Engine.EngineAPI.ConnectionStatus State
        {
            get
            {
                return currState;
            }
        }

        public virtual bool CancelCall
        {
            get
            {
                return isCancelCall;
            }
            set 
            {
                isCancelCall = value;
            }
        }

        public bool CancelLogin
        {
            get
            {
                return isCancelLogin;
            }
            set
            {
                isCancelLogin = value;
            }
        }

        public bool CancelHelp
        {
            get
            {
                return isCancelHelp;
            }
            set
            {
                isCancelHelp = value;
            }
        }

        public bool CancelCreate
        {
            get
            {
                return isCancelCreate;
            }
            set
            {
                isCancelCreate = value;
            }
        }

		#region * EngineAPI members

        /// <summary>
        /// A null room is only logged; no response exists for this call.
        /// </summary>
        public override void ClearChatHistory(Alteno.Model.ChatRoom iChatRoom)
        {
            if (null == iChatRoom)
                LogMessage("Param has null");
            else
                iChatRoom.ClearHistory();
        }

        /// <summary>
        /// Both authorization calls read the repository singleton directly; requests are added by
        /// buddy-list parsing and removed by AuthRequest.
        /// </summary>
        public override Alteno.Model.AuthorizationRequestEntry FetchAuthorizationRequest()
        {
            return Alteno.Model.DataRepository.Instance.FetchAuthorizationRequest();
        }

        public override bool HasAuthorizationRequests()
        {
            return Alteno.Model.DataRepository.Instance.HasAuthorizationRequests();
        }

        /// <summary>
        /// Returns the config value. SetFwdNumber changes it before the server confirms, and
        /// ProcessCallForword puts the old value back when the server refuses.
        /// </summary>
        public override String FetchFwdNumber()
        {
            return properties.ForwardNumber;
        }

        /// <summary>
        /// Switches push handling for the whole application; a good buddy list turns it on again
        /// and a successful logout turns it off.
        /// </summary>
        public void setPushMode(bool pushEnabled)
        {
            if (pushEnabled)
                PushHandling.Instance.EnablePushHandling();
            else
                PushHandling.Instance.DisablePushHandling();
        }
        

        /// <summary>
        /// Repeats the sign-in with the current Username and Password, no cached list and no
        /// CancelPacker, using the handler saved by the last Login or CreateAccount. Nothing
        /// happens if no login was ever attempted. The BADSID recovery passes true so CreateSession
        /// uses PushRequestFirst; the status 8 path passes false.
        /// </summary>
        public void ReLogin(bool isFirstSend)
        {
            if (savedLoginInterface != null)
                Login(this.properties.Username, this.properties.Password, null, (ILoginHandlerInterface)savedLoginInterface, null, isFirstSend);
        }
        /// <summary>
        /// Login
        /// </summary>
        /// <param name="iResponseHandler"></param>
        public virtual void Login( ILoginHandlerInterface iResponseHandler)
        {
            // Forces a fresh session. An existing SessionId is logged out and cleared before the
            // full overload runs with the last stored credentials, so its in-session shortcut
            // cannot be taken because IsAltenoSessionAlive is then false.
            isCancelLogin = false;
            isLoggedIn = false;
            if (properties.SessionId != "")
                Logout(null);
            properties.SessionId = "";

            this.Login(properties.LastUsername, properties.LastPassword, null, iResponseHandler, null,false);
        }


		
		/// <summary>
		/// Starts or resumes a sign-in. With a live session and the same credentials as last time,
		/// it skips the server handshake and goes straight to first-list polling. Otherwise it ends
		/// any other session and queues the create-session request, whose reply
		/// ProcessContinueLogin carries on through the reg-key step.
		/// </summary>
		public override void Login(String			iUsername, 
			String				iPassword,
			Alteno.Model.ContactManager				iCachedList,
			ILoginHandlerInterface		iResponseHandler, CancelPacker cancelPacker, bool isFirstSend)
		{
            Alteno.Utils.Logger.Log.Debug("Do Login: username = " + iUsername);

			if(null == iResponseHandler)
				LogMessage("Param has null");
			else
			{
               // The handler is also cast to IDefaultHandlerInterface for later use by ReLogin and
               // ProcessGetBuddies; a handler that does not implement that interface makes this
               // cast throw.
               savedLoginInterface = (IDefaultHandlerInterface)iResponseHandler;

                isCancelLogin = false;
                isCanCancelSignIn = true;
                // A cached contact list, when given, is copied into the repository list and marked
                // as cached before any reply arrives.
                if (iCachedList != null)
                {
                    Alteno.Model.ContactManager tempList = Alteno.Model.DataRepository.Instance.BuddyList;
                    tempList.PopulateList(iCachedList);
                    tempList.MarkListCached();
                }

                // Session id and push host as they were on entry, used by the checks below.
                string saveSid = properties.SessionId;
                string savePushHost = properties.PushHost;
                #region btl in session
                //btl in session
                if (this.IsAltenoSessionAlive && iUsername == properties.LastUsername && iPassword == properties.LastPassword)
                {
                    // Same user and password with a session still alive: the caller gets
                    // BTL_IN_PROGRESS with the stored incoming number and name, push reconnects if
                    // a push host was saved, and first-list polling restarts instead of a new
                    // session.
                    Alteno.Utils.Logger.Log.Debug("in new btl");
                    this.isLoggedIn = true;
                    // A blank username leaves the stored credentials untouched.
                    if (iUsername != null && iUsername.Trim().Length > 0)
                    {
                        this.properties.Username = iUsername;
                        this.properties.Password = iPassword;
                    }
                    LoginResponse loginResponse = new LoginResponse(ActionResponse.ResponseStatus.BTL_IN_PROGRESS);
                    loginResponse.InNum = properties.InNum;
                    loginResponse.InName = properties.InName;
                    loginResponse.CancelPacker = cancelPacker;
                    iResponseHandler.ProcessResponse(loginResponse);             

                    // Push reconnects only when an earlier reg-key reply left a non-blank push
                    // host.
                    if (savePushHost != null && (savePushHost.Trim().Length > 0))
                    {
                        PushHandling.Instance.InitPushConnection(this.urlGenerator);
                    }

                    RefreshFrist((IDefaultHandlerInterface)iResponseHandler, cancelPacker);

                    
                }
                else
                {
                    #endregion
                    // A live session for different credentials is logged out before the new
                    // session request is queued.
                    if (this.IsAltenoSessionAlive)
                        Logout(null);

                    if (this.IsLoggedIn)
                    {
                        string lastUsername = properties.LastUsername;
                        string lastPassword = properties.LastPassword;

                        if (saveSid != null && saveSid.Length > 0 &&
                            String.CompareOrdinal(lastUsername, iUsername) == 0 && String.CompareOrdinal(lastPassword, iPassword) == 0)
                        {
                            Alteno.Model.DataRepository.Instance.ClientName = iUsername;
                            LoginResponse sessionUnavalable = new LoginResponse(ActionResponse.ResponseStatus.SESSION_UNAVAILABLE);
                            sessionUnavalable.CancelPacker = cancelPacker;
                            iResponseHandler.ProcessResponse(sessionUnavalable);
                            return;
                        }
                    }
//error no server url
                    if (properties.DefaultSkHost == null || properties.DefaultSkHost.Length == 0)
                        iResponseHandler.ProcessResponse(new LoginResponse(ActionResponse.ResponseStatus.SERVER_URL_NOT_SET));
                    else
                    {
                        // The SERVER_URL_NOT_SET exit above leaves credentials unchanged. Here
                        // they are stored before the session request is queued, and ClientName is
                        // the name later used as the local sender in chat events.
                        properties.Username = iUsername;
                        properties.Password = iPassword;
                        Alteno.Model.DataRepository.Instance.ClientName = iUsername;
                        Alteno.Utils.Logger.Log.Debug("Login CreateSession");
                        this.CreateSession(false, iResponseHandler, cancelPacker, isFirstSend);

                    }
                }
            }
		}
		
		
		/// <summary>
		/// Runs the same session chain as Login, but with the new-account flag. CreateSession then
		/// uses HTTP_STATE_CREATE_SESSION_NEW_ACC, and DownloadFinished later asks FetchRegKey for
		/// the new-account registration URL. There is no in-session shortcut and no logout of an
		/// existing session.
		/// </summary>
		public override void CreateAccount(	String			iUsername,
			String			iPassword,
			ILoginHandlerInterface		iResponseHandler, CancelPacker cancelPacker)
		{
			if(null == iResponseHandler)
				LogMessage("Param is null");
			else
			{
                savedLoginInterface = (IDefaultHandlerInterface)iResponseHandler;
                
                isCancelLogin = false;
                isCancelCreate = false;
                this.properties.Username = iUsername;
				this.properties.Password = iPassword;
                Alteno.Model.DataRepository.Instance.ClientName = iUsername;
                Alteno.Utils.Logger.Log.Debug("CreateAccount CreateSession");
                this.CreateSession(true, iResponseHandler, cancelPacker, false);
			}
		}
		
		/// <summary>
		/// Always asks for the full list; RefreshBuddies decides whether anything is actually sent.
		/// </summary>
		public override void Refresh(IDefaultHandlerInterface iResponseHandler)
		{
            this.RefreshBuddies(true, iResponseHandler);
		}

        /// <summary>
        /// Queues the first-list request with the caller's CancelPacker so SomethingCanceled can
        /// abort the sign-in. Clearing isLogoff here re-arms the polling loop that
        /// ProcessGetFristBuddies keeps repeating until the list is ready.
        /// </summary>
        public void RefreshFrist(IDefaultHandlerInterface iResponseHandler, CancelPacker cancelPacker)
        {
            isLogoff = false;
            string url = urlGenerator.FetchBuddyListUrl();
            this.httpRequestQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN, url, this, iResponseHandler, null, cancelPacker);
        }

        /// <summary>
        /// Clears a previous help cancel so this request's reply is not dropped by
        /// SomethingCanceled.
        /// </summary>
        public override void FetchHelp(IHelpHandlerInterface iResponseHandler, CancelPacker cancelPacker)
        {
            CancelHelp = false;
            string url = urlGenerator.FetchHelpUrl();
            httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_HELP, url, this, iResponseHandler, null, cancelPacker);
        }

		/// <summary>
		/// Pending requests on both queues are dropped before the logout request is added, so none
		/// of them is sent after it. Local state is reset only when ProcessLogout sees a good
		/// reply.
		/// </summary>
		public override void Logout(IDefaultHandlerInterface iResponseHandler)
		{
            isStopDownload = true;
            isLogoff = true;
            httpRequestQueue.ClearRequests();
            httpRequestSendChatQueue.ClearRequests();
			String							url = urlGenerator.FetchLogoutUrl();
			this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_LOGOUT,url, this, iResponseHandler, null);
		}

		/// <summary>
		/// Calls to a contact go through PrepareCall with the contact itself as extra info, which
		/// ProcessPrepareCall hands back in the response's ExtMessage.
		/// </summary>
		public override void Call(Alteno.Model.Contacts iBuddy, ICallHandlerInterface iResponseHandler, CancelPacker cancelPacker, bool isPhoneBookNum)
		{
			if(null == iBuddy || null == iResponseHandler)
				LogMessage("Param has null");
			else
			{
                isCancelCall = false;
                if (properties.SessionId.Length == 0)
                {
                    CallResponse noLogin = new CallResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN);
                    noLogin.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD;
                    iResponseHandler.ProcessResponse(noLogin);
                }
                else
                    PrepareCall(iBuddy.SkypeName, iBuddy.BuddyId, iResponseHandler, iBuddy, cancelPacker, isPhoneBookNum);
			}
		}

        /// <summary>
        /// Dial-out to a plain number; iExtraInfo passes through to the response unchanged.
        /// </summary>
        public override void Call(String iNumber, ICallHandlerInterface iResponseHandler, Object iExtraInfo, CancelPacker cancelPacker, bool isPhoneBookNum)
		{
			if(null == iResponseHandler || null == iNumber)
				LogMessage("Param has null");
			else
			{
                isCancelCall = false;
				String number = iNumber;
                // The international prefix 00 or +00 is rewritten to +. Example: "0044123" becomes
                // "+44123", and "+0044123" also becomes "+44123".
                if (iNumber.StartsWith("+00"))
                    number = "+" + iNumber.Substring(3);
                else if (iNumber.StartsWith("00"))
                    number = "+" + iNumber.Substring(2);
		
                // With no SessionId the handler gets NOT_LOGGED_IN at once, tagged with the
                // call-forward state, and nothing is queued.
                if (properties.SessionId.Length == 0)
                {
                    CallResponse noLogin = new CallResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN);
                    noLogin.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD;
                    iResponseHandler.ProcessResponse(noLogin);
                }
                else
                    PrepareSkypeoutCall(number, iResponseHandler, iExtraInfo, cancelPacker, isPhoneBookNum);
			}
		}
		
		/// <summary>
		/// Nothing is added locally here; the name travels as extra info so ProcessAddBuddy can
		/// remove it from the local list if the server refuses.
		/// </summary>
		public override void AddBuddy(					String							iBuddySkypeName,
			String							iMsgToBuddy,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("iResponseHandler is null");
			else if(properties.SessionId.Length == 0)
				iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
			else
			{
                string url = urlGenerator.FetchAddBuddyUrl(iBuddySkypeName, iMsgToBuddy);
                this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT, url, this, iResponseHandler, iBuddySkypeName);
			}
		}
		
		/// <summary>
		/// The number is filtered for the URL, but the unfiltered input is the extra info, so on
		/// failure ProcessAddBuddy removes the unfiltered string from the local list.
		/// </summary>
		public override void AddSkypeoutBuddy(			String							iSkypeNumber,
			String							iSkypeoutName,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("iResponseHandler is null");
			else
			{
				String number = Alteno.Utils.AltenoUtils.FilterSkypeOutCountryNumber(iSkypeNumber);
				
				String name = number;
				if (iSkypeoutName != null && iSkypeoutName.Trim().Length > 0)
					name = iSkypeoutName;
				
				String url = urlGenerator.GetAddSkypeBuddyUrl(number, iSkypeoutName);
                this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT, url, this, iResponseHandler, iSkypeNumber);
			}
		}

        /// <summary>
        /// Second half of editing a number contact. It adds the new entry locally unless the number
        /// is already there, with id "-1", SKYPEOUT status and the number as name when no name is
        /// given. It then queues the add with the contacts pair so that ProcessEditAddBuddy can
        /// undo the change.
        /// </summary>
        private void EditAddSkypeoutBuddy(string iSkypeNumber, string iSkypeoutName, ContactsList tempList, IDefaultHandlerInterface iResponseHandler)
        {
			if(null == iResponseHandler)
				LogMessage("iResponseHandler is null");
			else
			{
				string number = Alteno.Utils.AltenoUtils.FilterSkypeOutCountryNumber(iSkypeNumber);
				
				string name = number;
				if (iSkypeoutName != null && iSkypeoutName.Trim().Length > 0)
					name = iSkypeoutName;

                ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                if (!theList.FindBuddy(number))
                    theList.AddBuddy(new Contacts(number, name, "-1",PresenceStatus.Status.SKYPEOUT),true);
                
                // The URL gets the name argument as given, not the number fallback used for the
                // local entry.
                string url = urlGenerator.GetAddSkypeBuddyUrl(number, iSkypeoutName);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT, url,this, iResponseHandler, tempList);
			}
		
        }


        /// <summary>
        /// Sends the removal without touching the local list. The flag only selects the reply state
        /// and therefore which Process method handles the result; HTTP_STATE_EDIT_REMOVE_SKYPE_OUT
        /// goes to ProcessEditRemoveBuddy.
        /// </summary>
        public override void RemoveBuddy(Alteno.Model.Contacts iBuddy, bool isRemove, IDefaultHandlerInterface iResponseHandler)
        {
            if (null == iBuddy || null == iResponseHandler)
                LogMessage("Param has null");
            else if (properties.SessionId.Length == 0)
                iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
            else
            {
                string url = urlGenerator.FetchRemoveBuddyUrl(iBuddy.SkypeName);
                if (isRemove)
                {
                    this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_REMOVE_CONTACT, url, this, iResponseHandler, iBuddy);
                }
                else
                {
                    this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT, url, this, iResponseHandler, iBuddy);
                }
            }
        }

        /// <summary>
        /// An edit is a remove followed by an add: the old entry is removed on the server first.
        /// The list rides along so ProcessEditRemoveBuddy can queue the add or restore the old
        /// entry. Index 0 always holds the old contact and index 1 the new one.
        /// </summary>
        public void EditSkypeOutBuddy(Contacts oldBuddy, Contacts newBuddy, IDefaultHandlerInterface iResponseHandler)
        {
            if (null == oldBuddy || null == iResponseHandler || null == oldBuddy || null == newBuddy)
                LogMessage("Param has null");
            else if (properties.SessionId.Length == 0)
                iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
            else
            {
                    ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                    
                    string url = urlGenerator.FetchRemoveBuddyUrl(oldBuddy.SkypeName);

                    ContactsList contactsList = new ContactsList();
                    contactsList.Add(oldBuddy);
                    contactsList.Add(newBuddy);
                    this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT, url, this, iResponseHandler, contactsList);
            }
        }
		
		/// <summary>
		/// Accepting adds the requester locally as PENDING before the server answers. Declining
		/// sends a null name, so ProcessAuthRequest removes nothing. In both cases the request
		/// leaves the repository's pending list before the reply arrives.
		/// </summary>
		public override void AuthRequest(				Alteno.Model.AuthorizationRequestEntry		iRequest,
			bool								iAuthorize,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iRequest)
				LogMessage("Param has null");
			else
			{
				String authName = null;
				String authId = iRequest.AuthId;
				if(true == iAuthorize)
				{
					authName = iRequest.BuddyName;

					Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                    theList.AddBuddy(new Contacts(UrlEncoder.Decode(authName), UrlEncoder.UTF8Decode(authName), "-1", PresenceStatus.Status.PENDING), true);
				}
				
				Alteno.Model.AuthorizationRequests theReq = Alteno.Model.DataRepository.Instance.AuthorizationList;
				theReq.RemoveRequest(iRequest);
					
				String url = urlGenerator.FetchAuthorizeUrl(authId, iAuthorize);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_AUTHORIZE,url, this, iResponseHandler, authName);
			}
		}
		
		/// <summary>
		/// Maps the presence value to the server keyword. AWAY_MOBILE and any value not listed send
		/// an empty status string.
		/// </summary>
		public override void ChangeStatus(				PresenceStatus.Status							iStatus,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("Param has null");
			else if(properties.SessionId.Length == 0)
				iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
			else
			{
				String status = "";
				switch(iStatus)
				{
					case PresenceStatus.Status.ONLINE:
						status = "ONLINE";
						break;
					case PresenceStatus.Status.AWAY:
						status = "AWAY";
						break;
                    case PresenceStatus.Status.NOT_AVAILABLE:
                        status = "NA";
						break;
					case PresenceStatus.Status.INVISIBLE:
						status = "INVISIBLE";
						break;
                    case PresenceStatus.Status.AWAY_MOBILE:
                    	break;
				}
				
				String url = urlGenerator.FetchSetStatusUrl(status);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_SET_MY_STATUS, url, this, iResponseHandler, null);
			}
		}
		
		/// <summary>
		/// Writes the new number and the enabled flag (0 or 1) into the config before sending. The
		/// old number is the extra info, so ProcessCallForword can restore it if the server
		/// refuses.
		/// </summary>
		public override void SetFwdNumber(String						iFwdNumber,
            						              String                    oldFwdNumber,
                                                  bool						iActive,
			IDefaultHandlerInterface		iResponseHandler)
		{
			// With no session and no handler, the request is still queued.
			if (this.properties.SessionId.Length == 0 && iResponseHandler != null)
                iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
            else
			{
				String active = "0";
				if(true == iActive)
					active = "1";

                properties.ForwardNumber = iFwdNumber;
                properties.ForwardEnabled = Int32.Parse(active);
				
				String url = urlGenerator.FetchSetFwdNumberUrl();
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD, url, this, iResponseHandler,oldFwdNumber);
			}
		}
		
        /// <summary>
        /// The comma-separated buddy string is the extra info; ProcessCreateChatRequest uses it to
        /// find or create the local room.
        /// </summary>
        public override void StartChatRoom(String                   iChatBuddies,
			ICreateChatHandlerInterface		iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("Param has null");
			else if (properties.SessionId.Length == 0)
                iResponseHandler.ProcessResponse(new CreateChatResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
            else
			{
				String url = urlGenerator.FetchCreateChatUrl(iChatBuddies);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_CREATE_CHAT, url, this, iResponseHandler, iChatBuddies);
			}
		}
		
		/// <summary>
		/// Chat messages use their own queue. The SentEvent keeps the room id, a file-time
		/// timestamp, the message text and the finished URL. A timeout can therefore re-send the
		/// same URL, and a failure can name the message that was lost.
		/// </summary>
		public override void SendChat(				ChatRoom						iChatRoom,
			String							iMsg,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iChatRoom || null == iResponseHandler)
				LogMessage("Param has null");
			else if(properties.SessionId.Length == 0)
				iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
			else
			{
				String chatId = iChatRoom.ChatId;
				long theTime = System.DateTime.Now.ToFileTime();
				SentEvent theEvent = new SentEvent(this, chatId, theTime, iMsg);
				
				String url = urlGenerator.FetchSendChatUrl(chatId, iMsg);
                theEvent.SendUrl = url;

				this.httpRequestSendChatQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT, url, this, iResponseHandler, theEvent);
			}
		}
		
		/// <summary>
		/// Applies the topic change locally at once and keeps the previous topic in the SentEvent.
		/// If the server refuses, ProcessChangeChatTopic removes the local event and restores the
		/// old topic. A null or blank topic is rejected with STATUS_ERROR before the login check.
		/// </summary>
		public override void ChangeChatTopic(		ChatRoom						iChatRoom,
			String							iNewTopic,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iChatRoom || null == iResponseHandler)
				LogMessage("Param has null");
			else if(null == iNewTopic || iNewTopic.Trim().Length <= 0)
			{
				ActionResponse theRsp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR);
				theRsp.Message = "The topic can not be set to empty";
				iResponseHandler.ProcessResponse(theRsp);
			}
			else if(properties.SessionId.Length == 0)
				iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
			else
			{
				String chatId = iChatRoom.ChatId;
				Alteno.Model.ChatRoomList theList = Alteno.Model.DataRepository.Instance.ChatRoomList;
				long theTime = System.DateTime.Now.ToFileTime();
				SentEvent theEvent = new SentEvent(this, chatId, theTime, theList.FetchRoomTopic(iChatRoom.ChatId));
				
				String[] resourceParams = {Alteno.Framework.ConfigManager.Instance.Username, Alteno.Utils.AltenoUtils.Trim(iNewTopic)};
                string theMsg = Alteno.Framework.ResourceManager.Instance.GetResourceString("evt_chat_topic_changed", resourceParams);

				theList.TopicChangedEvent(false, iChatRoom, Alteno.Model.DataRepository.Instance.ClientName, iNewTopic, theTime, theMsg);
				
				String url = urlGenerator.FetchChangeChatTopicUrl(chatId, iNewTopic);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC,url, this, iResponseHandler, theEvent);
			}
		}
		
		/// <summary>
		/// Posts a member-added event locally for each comma-separated name, all with the same
		/// timestamp. The full name string is kept so ProcessAddChatMember can remove those members
		/// again on failure.
		/// </summary>
		public override void AddChatBuddies(				ChatRoom						iChatRoom,
			String							iNewMembers,
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iChatRoom || null == iResponseHandler)
				LogMessage("iChatRoom or iResponseHandler is null");
			else if(properties.SessionId.Length == 0)
				iResponseHandler.ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN));
			else
			{
				String chatId		= iChatRoom.ChatId;
				Alteno.Model.ChatRoomList theList = Alteno.Model.DataRepository.Instance.ChatRoomList;
				long theTime		= System.DateTime.Now.ToFileTime();
				SentEvent theEvent	= new SentEvent(this, chatId, theTime, iNewMembers);

				ArrayList theMembers = Alteno.Utils.Tokenizer.ExtractFieldByToken(iNewMembers, ",");
				for(int i=0; i<theMembers.Count; i++)
				{
					String theMemberName = (String)theMembers[i];
					String theMsg = ActionResponse.FetchMessage(ActionResponse.ResponseStatus.MEMBER_ADDED_TO_CHAT, Alteno.Model.DataRepository.Instance.ClientName, FetchFullName(theMemberName));
					theList.MemberAddedEvent(false, iChatRoom, Alteno.Model.DataRepository.Instance.ClientName, theMemberName, "", theTime, theMsg);
				}
				
				String url = urlGenerator.FetchAddChatBuddyUrl(chatId, iNewMembers);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_ADD_CHAT_BUDDY, url, this, iResponseHandler, theEvent);				
			}
		}
		
		/// <summary>
		/// The room is hidden locally before the request is sent and stays hidden whatever the
		/// reply; a null handler is accepted.
		/// </summary>
		public override void LeaveChat(			ChatRoom						iChatRoom, 
			IDefaultHandlerInterface		iResponseHandler)
		{
			if(null == iChatRoom)
				LogMessage("Param has null");
			else
			{
				String chatId = iChatRoom.ChatId;
				Alteno.Model.ChatRoomList chatList = Alteno.Model.DataRepository.Instance.ChatRoomList;
				chatList.HideRoom(chatId);
				
				String url = urlGenerator.FetchLeaveChatUrl(chatId);
				this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_LEAVE_CHAT,url, this, iResponseHandler, null);				
			}

		}
		
		#endregion
		//already in session? ture:false
		public virtual bool IsLoggedIn
		{
			get
			{
				return isLoggedIn;
			}
		}
		
		#region IDownloadCallback members
		/// <summary>
		/// Forwards to every registered controller; the HTTP state argument is not passed on.
		/// </summary>
		public virtual void ConnectionBegins(PrepareUrl.HttpStates httpStatus)
		{
            for (int i = 0; i < eventList.Count; i++)
            {
                AlteNoControllerInterface temp = (AlteNoControllerInterface)eventList[i];
                if (null != temp)
                    temp.ConnectionBegins();

            }
        }
		
		/// <summary>
		/// Resets State to idle and notifies every registered controller.
		/// </summary>
		public virtual void ConnectionEnds()
		{
            currState = ConnectionStatus.HTTP_STATE_IDLE;
            for (int i = 0; i < eventList.Count; i++)
            {
                AlteNoControllerInterface temp = (AlteNoControllerInterface)eventList[i];
                if (null != temp)
                    temp.ConnectionEnds();
            }
        }
		
		/// <summary>
		/// A full list uses HTTP_STATE_GET_FULL_BUDDIES, which makes ProcessGetBuddies clear the
		/// local list first unless auto-login is "Y"; a delta list does not clear it. Nothing is
		/// sent while downloads are stopped, or without a SessionId.
		/// </summary>
		public virtual void RefreshBuddies(bool					iFull, 
			IResponseHandlerInterface		iResponseHandler)
		{
			if(this.isStopDownload == true)
				return;
			
			if(false == IsAltenoSessionAlive)
				LogMessage("Error: btl without a sid! Not sending the btl");
			else
			{
				String url = "";
				if(true == iFull)
				{
					url = urlGenerator.FetchBuddyFullListUrl();
					this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES, url, this, iResponseHandler, null);
				}
				else
				{
					url = urlGenerator.FetchBuddyDeltaListUrl();
					this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES, url, this, iResponseHandler, null);
				}
			}
			
		}
		
		/// <summary>
		/// Single entry point for every reply. It checks, in order: shutdown, controller
		/// notification, cancellation, the time-over marker, timeouts, redirects, lost connection
		/// and BADSID. Only a result that passes all of them reaches the per-state dispatch at the
		/// end.
		/// </summary>
		public virtual void DownloadFinished(		PrepareUrl.HttpStates			iId,
			String							iResult, 
			bool							iTimedOut, 
			String							iRedirectUrl,
			IResponseHandlerInterface		iResponseHandler,
			Object							iExtraInfo, CancelPacker cancelPacker)
		{
            if (Instance.IsExit)
                return;
            // All handling runs under lock(this). ProcessGetFristBuddies sleeps inside it, so any
            // other DownloadFinished call waits out that delay.
            lock (this)
            {
            if (Instance.IsExit)
                return;
            // Controllers hear ConnectionEnds for every reply, including replies that the checks
            // below drop.
            for (int i = 0; i < eventList.Count; i++)
            {
                AlteNoControllerInterface temp = (AlteNoControllerInterface)eventList[i];
                if (null != temp)
                    temp.ConnectionEnds();
            }
            // A cancelled create, login, call or help reply is dropped here without any response
            // to its handler.
            if (SomethingCanceled(iId, iResult, iResponseHandler, cancelPacker))
                return;
            // This marker result is dropped with no response.
            if (iResult == "HTTP_STATE_TIME_OVER")
                return;
            //Time out handling and Load off handling

            if (iTimedOut)
            {
                ProcessTimeOut(iResult, iRedirectUrl, iId, iExtraInfo, iResponseHandler);
                return;
            }
            // Redirect and unauthorized results are retried against the redirect URL until retries
            // reaches MAX_RETRIES (2). The counter is reset when the limit is reached or when a
            // result other than a redirect or unauthorized reply arrives.
            if (("URL_REDIRECTED" == iResult) || ("URL_UNAUTHORIZED" == iResult))
            {
                if (this.retries == MAX_RETRIES)
                {
                    this.retries = 0;
                    StopOnError(iResult, iRedirectUrl, ActionResponse.ResponseStatus.STATUS_ERROR, iResponseHandler, iId, iExtraInfo);
                    return;
                }
                if (iRedirectUrl != null)
                {
                    this.retries++;
                    this.httpRequestQueue.PushRequest(iId, iRedirectUrl, this, iResponseHandler, iExtraInfo);
                }
                return;
            }
            this.retries = 0;
            // Reached only after a non-redirect result has reset the retry counter.
            if ("CONNECTION_NOT_FOUND" == iResult)
            {
                ProcessNotConnection(iResult, iRedirectUrl, iId, iExtraInfo, iResponseHandler);
                return;
            }

            // BADSID means the server no longer accepts the session id. Example with auto-login
            // "Y": the first BADSID raises automatedSignTime to 1, re-queues the failed request
            // and calls ReLogin. A second BADSID before a successful reg-key step raises it to 2,
            // so the handler gets SESSION_EXPIRED instead.
            String statusStr = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
            if (statusStr != null && "BADSID" == statusStr.ToUpper())
            {
                automatedSignTime++;
                if (automatedSignTime < 2 && Alteno.Framework.ConfigManager.Instance.IsAutoLogin == "Y")
                {
                    // The failed request is put back on the queue it came from (chat or main) with
                    // PushRequestFirst, before ReLogin(true) queues its session request in the
                    // same way.
                    if (iId == PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT)
                    {
                        if (httpRequestSendChatQueue.CurrHttpRequest != null)
                            this.httpRequestSendChatQueue.PushRequestFirst(httpRequestSendChatQueue.CurrHttpRequest);
                    }
                    else
                    {
                        if (httpRequestQueue.CurrHttpRequest != null)
                            this.httpRequestQueue.PushRequestFirst(httpRequestQueue.CurrHttpRequest);
                    }

                    this.ReLogin(true);
                }
                else if (iResponseHandler != null)
                {
                    ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.SESSION_EXPIRED));
                    // The counter is reset only in this branch; with a null handler it keeps its
                    // value.
                    automatedSignTime = 0;
                }

                return;
            }

            // The NEW_ACC variants map to the ordinary states with iNewAccount true, so
            // ProcessContinueLogin needs only two cases while the follow-up request still carries
            // the new-account flag.
            switch (iId)
            {
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
                    ProcessContinueLogin(false, iId, iResult, iResponseHandler, cancelPacker);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC:
                    ProcessContinueLogin(true, PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION, iResult, iResponseHandler, cancelPacker);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
                    ProcessContinueLogin(false, iId, iResult, iResponseHandler, cancelPacker);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY_NEW_ACC:
                    ProcessContinueLogin(true, PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY, iResult, iResponseHandler, cancelPacker);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES:
                    ProcessGetBuddies(PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES, iResult, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES:
                    ProcessGetBuddies(PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES, iResult, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_LOGOUT:
                    ProcessLogout(iResult, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL:
                    ProcessPrepareCall(iResult, iResponseHandler, iExtraInfo);
                    break;

                case PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT:
                    ProcessAddBuddy(iResult, (((string)iExtraInfo)), iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_REMOVE_CONTACT:
                    ProcessRemoveBuddy(iResult, (Alteno.Model.Contacts)iExtraInfo, true, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_AUTHORIZE:
                    ProcessAuthRequest(iResult, ((String)iExtraInfo), iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_SET_MY_STATUS:
                    ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_SET_MY_STATUS, iResult));
                    break;
                // A call-forward reply without a handler is ignored, so the config rollback in
                // ProcessCallForword does not run.
                case PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD:
                    if (iResponseHandler != null)
                        ProcessCallForword(iResult, iResponseHandler, ((string)iExtraInfo));
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_HELP:
                    ProcessGetHelp(iResult, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_CHAT:
                    ProcessCreateChatRequest(iResult, ((String)iExtraInfo), iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_CHATS:
                    ProcessChatRequest(iResult);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT:
                    ProcessSendChat(iResult, ((SentEvent)iExtraInfo), iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC:
                    ProcessChangeChatTopic(iResult, ((SentEvent)iExtraInfo), iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_ADD_CHAT_BUDDY:
                    ProcessAddChatMember(iResult, (SentEvent)iExtraInfo, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_LEAVE_CHAT:
                    if (iResponseHandler != null)
                        ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_LEAVE_CHAT, iResult));
                    break;

                // First-list polling replies go to their own method, which may queue the same
                // request again.
                case PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN:
                    ProcessGetFristBuddies(PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN, iResult, iResponseHandler, cancelPacker);
                    break;

                case PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT:
                    ProcessEditRemoveBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT:
                    ProcessEditAddBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
                    break;
              
                // These states need no handling here.
                case PrepareUrl.HttpStates.HTTP_STATE_REDIRECT:
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_ADD_SKYPEOUT_CONTACT:
                    break;
            }
            }
		}
		#endregion

        /// <summary>
        /// A chat send is retried from its stored SendUrl while TimeOutCount lasts. Starting at 5,
        /// five timeouts each re-queue the message, and the sixth hands it to ProcessSendChat. A
        /// null SentEvent is dropped. Edit steps go to their Process methods so the local list is
        /// restored, and every other state ends in StopOnError with STATUS_ERROR.
        /// </summary>
        private void ProcessTimeOut(String iResult, String iRedirectUrl, PrepareUrl.HttpStates iId, Object iExtraInfo, IResponseHandlerInterface iResponseHandler)
        {
            Alteno.Utils.Logger.Log.Debug("HTTP Timed out connecting to the alteNo server " + properties.BaseUrl);
            if (PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT == iId)
            {
                SentEvent sentMessage = (SentEvent)iExtraInfo;
                if (sentMessage == null)
                    return;
                if (sentMessage.TimeOutCount > 0)
                {
                    sentMessage.TimeOutCount -= 1;
                    this.httpRequestSendChatQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT, sentMessage.SendUrl, this, iResponseHandler, sentMessage);
                }
                else
                {
                    // Out of retries: ProcessSendChat reports the message as undelivered unless
                    // this result carries status good.
                    ProcessSendChat(iResult, sentMessage, iResponseHandler);
                }
                return;
            }
            else if (PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT == iId)
            {
                ProcessEditRemoveBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
                return;
            }
            else if (PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT == iId)
            {
                ProcessEditAddBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
                return;
            }
            else
            {
                StopOnError(iResult, iRedirectUrl, ActionResponse.ResponseStatus.STATUS_ERROR, iResponseHandler, iId, iExtraInfo);
            }
        }

        /// <summary>
        /// Chat and edit steps get their own handling, so messages are flagged and edits are rolled
        /// back. Other states get SIGN_IN_NO_NETWORK_CONNECTION before isLoggedIn is set and
        /// NO_NETWORK_CONNECTION afterwards.
        /// </summary>
        private void ProcessNotConnection(String iResult, String iRedirectUrl, PrepareUrl.HttpStates iId, Object iExtraInfo, IResponseHandlerInterface iResponseHandler)
        {
            if (PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT == iId)
                ProcessSendChat(iResult, (SentEvent)iExtraInfo, iResponseHandler);
            else if (PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT == iId)
                ProcessEditRemoveBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
            else if (PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT == iId)
                ProcessEditAddBuddy(iResult, (ContactsList)iExtraInfo, iResponseHandler);
            else if (!isLoggedIn)
                StopOnError(iResult, iRedirectUrl, ActionResponse.ResponseStatus.SIGN_IN_NO_NETWORK_CONNECTION, iResponseHandler, iId, iExtraInfo);
            else
                StopOnError(iResult, iRedirectUrl, ActionResponse.ResponseStatus.NO_NETWORK_CONNECTION, iResponseHandler, iId, iExtraInfo);
        }
        /// <summary>
        /// Polls the first buddy list during sign-in. Status 1, or good with no colon anywhere in
        /// the decoded reply, means the list is not ready yet. In that case the thread waits and
        /// queues RefreshFrist again unless a logout happened meanwhile. Any other reply is handled
        /// as a normal buddy list.
        /// </summary>
        public void ProcessGetFristBuddies(PrepareUrl.HttpStates states, String iResult, IResponseHandlerInterface iResponseHandler, CancelPacker cancelPacker)
        {
            // Downloads are re-enabled here so that ProcessGetBuddies does not ignore the final
            // list.
            isStopDownload = false;
            string decode = UrlEncoder.Decode(iResult);
            string status = Alteno.Utils.Tokenizer.ExtractSingleField(decode, "status=");
            if (status == "1" || (status == "good" && decode.IndexOf(":") == -1))
            {
                String fg = Alteno.Utils.Tokenizer.ExtractSingleField(decode, "fg=");
                String refresh = Alteno.Utils.Tokenizer.ExtractSingleField(decode, "refresh=");
                // Example: fg=3 waits 3000 ms; no fg but refresh=10 waits 10000 ms; neither field
                // waits 2000 ms. short.Parse throws on a non-numeric value.
                int refreshTime = 2;
                if (fg != null)
                    refreshTime = short.Parse(fg);
                else if (refresh != null)
                    refreshTime = short.Parse(refresh);
                // The sleep blocks the calling thread while DownloadFinished still holds its lock.
                System.Threading.Thread.Sleep(refreshTime * 1000);
                // Logout sets isLogoff during the wait, which ends the loop without another
                // request.
                if (!isLogoff)
                    this.RefreshFrist((IDefaultHandlerInterface)iResponseHandler, cancelPacker);
            }
            else
                ProcessGetBuddies(PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN, iResult, iResponseHandler);
        }
		
		#region * other default methods

		/// <summary>
		/// Returns the matching contact's SkypeName, or the input itself when no contact matches;
		/// null or empty input gives an empty string. AddChatBuddies uses it to build member-added
		/// messages.
		/// </summary>
		public virtual String FetchFullName(String			iBuddyname)
		{
			if(null == iBuddyname || 0 == iBuddyname.Length)
				return "";
			else
			{
				String fullName = iBuddyname;
				Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
				Alteno.Model.Contacts theBuddy = theList.FetchBuddy(iBuddyname);
				if(theBuddy != null)
					fullName = theBuddy.SkypeName;
				return fullName;
			}
		}
		
		/// <summary>
		/// Debug-level log only. The "Param has null" paths use it and send no response, so a
		/// caller passing null hears nothing back.
		/// </summary>
		public virtual void LogMessage(String	iMsg)
		{
            Alteno.Utils.Logger.Log.Debug(iMsg);
		}

        /// <summary>
        /// Drives the two sign-in steps. A create-session reply either redirects (new BaseUrl,
        /// create the session again), succeeds (temporary sid stored, reg key requested) or fails.
        /// A reg-key reply is parsed, may redirect (new BaseUrl, request the key again), and then
        /// answers IN_PROGRESS or STATUS_ERROR. A handler that is not an ILoginHandlerInterface
        /// gets nothing.
        /// </summary>
        private void ProcessContinueLogin(bool iNewAccount, PrepareUrl.HttpStates iStatus, string iResult, IResponseHandlerInterface iResponseHandler, CancelPacker cancelPacker)
        {
            ILoginHandlerInterface iTempResponseHandler = iResponseHandler as ILoginHandlerInterface;
            if (iTempResponseHandler == null)
                return;
            bool continueRegister = false;
            // An empty reply fails the login at once, whichever step it belongs to.
            if (null == iResult || iResult.Length == 0 || null == properties)
            {
                LoginResponse errorRsp = CreateLoginResponse(ActionResponse.ResponseStatus.STATUS_ERROR, iResult);
                errorRsp.CancelPacker = cancelPacker;
                iTempResponseHandler.ProcessResponse(errorRsp);
            }
            else
            {
                switch (iStatus)
                {
                    case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
                        {
                            // Redirect is checked before parsing. A redirect without a non-empty
                            // baseurl falls through to the parser.
                            if (ShouldRedirect(iResult))
                            {
                                String url = FetchRedirectUrl(iResult);
                                if (null != url && url.Length > 0)
                                {
                                    properties.BaseUrl = url;
                                    Alteno.Utils.Logger.Log.Debug("ProcessContinueLogin CreateSession");
                                    // The repeated create-session request is queued with
                                    // PushRequest, since isFirstSend is false.
                                    this.CreateSession(iNewAccount, iResponseHandler, cancelPacker, false);
                                    break;
                                }
                            }

                            continueRegister = ProcessCreateSesion(iResult);
                            if (continueRegister)
                            {
                                this.FetchRegKey(iNewAccount, iResponseHandler, cancelPacker);
                            }
                            else
                            {
                                isLoggedIn = false;
                                LoginResponse errorRsp = CreateLoginResponse(ActionResponse.ResponseStatus.STATUS_ERROR, iResult);
                                errorRsp.CancelPacker = cancelPacker;
                                iTempResponseHandler.ProcessResponse(errorRsp);
                            }
                        }
                        break;
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
                        {
                            // The reply is parsed before the redirect check, so whatever the
                            // parser accepts is stored even when a redirect follows.
                            continueRegister = ProcessRegisteriSkoot(iResult);

                            if (ShouldRedirect(iResult))
                            {
                                String url = FetchRedirectUrl(iResult);
                                if (null != url && url.Length > 0)
                                {
                                    properties.BaseUrl = url;
                                    this.FetchRegKey(iNewAccount, iResponseHandler, cancelPacker);
                                    break;
                                }
                            }


                            LoginResponse loginResponse = null;
                            if (continueRegister)
                            {
                                // A non-zero count comes from an earlier BADSID reply. On success
                                // the count is cleared and both queues get ResetQueueUrl.
                                if (automatedSignTime != 0)
                                {
                                    automatedSignTime = 0;
                                    httpRequestQueue.ResetQueueUrl();
                                    httpRequestSendChatQueue.ResetQueueUrl();
                                }
                                loginResponse = CreateLoginResponse(ActionResponse.ResponseStatus.IN_PROGRESS, iResult);
                                loginResponse.CancelPacker = cancelPacker;
                                iTempResponseHandler.ProcessResponse(loginResponse);
                                // Success ends any quiet relogin started by status 8.
                                isQuiteLogin = false;
                            }
                            else
                            {
                                isLoggedIn = false;
                                loginResponse = CreateLoginResponse(ActionResponse.ResponseStatus.STATUS_ERROR, iResult);
                                loginResponse.CancelPacker = cancelPacker;
                                iTempResponseHandler.ProcessResponse(loginResponse);
                            }
                        }
                        break;
                }
            }
        }
		
		private bool ProcessCreateSesion(String iResult)
		{
			return SaveParams(PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION, iResult);
		}
		
		/// <summary>
		/// Monitor locks are reentrant, so taking lock(this) again on the thread already inside
		/// DownloadFinished does not block.
		/// </summary>
		private  bool ProcessRegisteriSkoot(String iResult)
		{
            lock (this)
            {
                return SaveParams(PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY, iResult);
            }
        }

        /// <summary>
        /// Handles a buddy-list reply by its status field. Status 3 or good stores everything and
        /// schedules the next refresh. Status 8 ends the session and tries one quiet ReLogin.
        /// Empty, 5, 6 or fail_login, 7 and unknown statuses stop downloads and report an error. A
        /// null reply does nothing at all.
        /// </summary>
        public virtual void ProcessGetBuddies(PrepareUrl.HttpStates httpState, String iResult, IResponseHandlerInterface iResponseHandler)
        {
            if (isStopDownload == true)
                return;

            // For full and first-login lists the local list is emptied first, unless auto-login is
            // "Y", in which case it is not cleared here.
            if (httpState == PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES ||
                httpState == PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN)
                if (iResult != null && Alteno.Framework.ConfigManager.Instance.IsAutoLogin != "Y")
                {
                    ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                    theList.ClearList();
                }
            
            if (null != iResult)
            {
                String result = UrlEncoder.Decode(iResult);

                String status = Alteno.Utils.Tokenizer.ExtractSingleField(result, "status=");
                if (null == status || status.Length == 0)
                {
                    this.isStopDownload = true;
                    CreateRefreshResponse(false, httpState, iResponseHandler);
                }
                else if ((0 == String.CompareOrdinal(status, "3")) || (0 == String.CompareOrdinal(status, "good")))
                {
                    // A good list turns push handling on again (ProcessLogout turns it off) and
                    // records the update time.
                    PushHandling.Instance.EnablePushHandling();

                    this.isLoggedIn = true;
                    this.isStopDownload = false;
                    this.isQuiteLogin = false;
                    Alteno.Model.DataRepository.Instance.SelfInfo.LastUpdateTime = System.DateTime.Now;

                    // The Save calls read the decoded reply, except SaveBuddies, which gets the
                    // raw one.
                    processBuddyList.SaveCredit(result);
                    processBuddyList.SaveBuddies(iResult);
                    processBuddyList.SaveAuthRequests(result);
                    processBuddyList.SaveSkypeOutEnabled(result);
                    processBuddyList.SaveNextRefreshTime(result);
                    processBuddyList.StartNextRefresh();
                    // Chats are fetched in a separate request only when the list reply reports
                    // chat requests.
                    if (processBuddyList.HasChatRequests(result))
                        FetchChats();
                    CreateRefreshResponse(true, httpState, iResponseHandler);
                }
                else if (0 == String.CompareOrdinal(status, "5"))
                {
                    this.isStopDownload = true;
                    ActionResponse errRsp = new ActionResponse(ActionResponse.ResponseStatus.ACCOUNT_ALREADY_EXISTS);
                    // Account and credential errors go to the handler from the last Login or
                    // CreateAccount, not to this reply's handler.
                    savedLoginInterface.ProcessResponse(errRsp);
                }
                else if (0 == String.CompareOrdinal(status, "6") || 0 == String.CompareOrdinal(status, "fail_login"))
                {
                    this.isStopDownload = true;

                    String msg = Alteno.Utils.Tokenizer.ExtractSingleField(result, "msg=");
                    ActionResponse errRsp = new ActionResponse(ActionResponse.ResponseStatus.USERNAME_PASSWORD_INVALIDATE);
                    errRsp.Message = msg;
                    errRsp.RepuestState = httpState;

                    if (savedLoginInterface != null)
                        savedLoginInterface.ProcessResponse(errRsp);
                }
                else if (0 == String.CompareOrdinal(status, "7"))
                {
                    this.isStopDownload = true;
                    // The two-argument overload tags the response as a full-list refresh, whatever
                    // state this reply came from.
                    CreateRefreshResponse(false, iResponseHandler);

                }
                else if (0 == String.CompareOrdinal(status, "8"))
                {
                    // Example: the first status 8 while isQuiteLogin is false logs out, clears
                    // SessionId, sets the flag and calls ReLogin(false). Another status 8 before a
                    // reg-key reply or a good list clears the flag only logs out.
                    Logout(null);
                    if (isQuiteLogin)
                        return;

                    this.isLoggedIn = false;
                    this.properties.SessionId = "";
                    this.isStopDownload = true;
                    isQuiteLogin = true;
                    ReLogin(false);
                }
                else
                {
                    // Unknown statuses report SESSION_UNAVAILABLE with the
                    // "note_signin_err_mismatch" text.
                    this.isStopDownload = true;

                    ActionResponse errRsp = new ActionResponse(ActionResponse.ResponseStatus.SESSION_UNAVAILABLE);
                    errRsp.Message = Alteno.Framework.ResourceManager.Instance.GetResourceString("note_signin_err_mismatch");

                    if (iResponseHandler != null)
                        ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(errRsp);
                }
            }

  
		}

        /// <summary>
        /// The status is matched against ok and good after lower-casing in the current culture. On
        /// success the room found by the buddy string is given the server's altenoId. When
        /// UpdateRoomId returns false, a new room is added under that id instead. The list is then
        /// re-sorted.
        /// </summary>
        public virtual void ProcessCreateChatRequest(String iResult, String iBuddyName, IResponseHandlerInterface iResponseHandler)
		{
            CreateChatResponse createChatRsp = new CreateChatResponse(ActionResponse.ResponseStatus.STATUS_OK);
            createChatRsp.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_CREATE_CHAT;

			if(null == iResponseHandler)
				LogMessage("Param has null ");
			else
			{
				if(null == iResult)
				{
					createChatRsp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
                    ((ICreateChatHandlerInterface)iResponseHandler).ProcessResponse(createChatRsp);
					return;
				}
				
				String result = UrlEncoder.Decode(iResult);

				String status = Alteno.Utils.Tokenizer.ExtractSingleField(result, "status=");
                String status2 = (null == status) ? null : status.ToLower(CultureInfo.CurrentCulture);
				if((null == status || 0 == status.Length ) || ( 0 != String.CompareOrdinal(status2, "ok") && 0 != String.CompareOrdinal(status2, "good") ) )
                {
                    createChatRsp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
                    ((ICreateChatHandlerInterface)iResponseHandler).ProcessResponse(createChatRsp);
                    return;
                }
				
                String altenoId = Alteno.Utils.Tokenizer.ExtractSingleField(result, "altenoId=");
                if (altenoId == null)
                {
                    createChatRsp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
                    ((ICreateChatHandlerInterface)iResponseHandler).ProcessResponse(createChatRsp);
                }
                else 
                {
                    Alteno.Model.ChatRoomList chatList = Alteno.Model.DataRepository.Instance.ChatRoomList;
                    // The room is looked up by the buddy string before its id is changed.
                    Alteno.Model.ChatRoom theRoom = chatList.FetchChatRoom(iBuddyName);

                    if (!chatList.UpdateRoomId(iBuddyName, altenoId))
                        theRoom = chatList.AddRoom(altenoId);
                    chatList.Sort();

                    createChatRsp.NewRoom = theRoom;
                    createChatRsp.ExtMessage = iBuddyName;
                    ((ICreateChatHandlerInterface)iResponseHandler).ProcessResponse(createChatRsp);
                }           
            }
		}
		
        /// <summary>
        /// Reply to FetchChats, which has no handler. Only a status ok or good reply is stored;
        /// chat observers and the contact-list controller are then told to refresh.
        /// </summary>
        public virtual void ProcessChatRequest(String iResult)
        {
            if (null == iResult)
                return;
			
            String result = UrlEncoder.Decode(iResult);

            String status = Alteno.Utils.Tokenizer.ExtractSingleField(result, "status=");
            String status2 = (null == status) ? null : status.ToLower(CultureInfo.CurrentCulture);
            if ((null == status || 0 == status.Length) || (0 != String.CompareOrdinal(status2, "ok") && 0 != String.CompareOrdinal(status2, "good")))
                return;

            processBuddyList.SaveChatRequests(iResult);

            NotifyChatMessageObservers();
            if (saveContactListHandle != null)
                saveContactListHandle.HandleRefresh(AlteNoControllerInterfaceFields.REFRESH_CHATLIST);

        }
		
		/// <summary>
		/// CreateActionResponse counts only status good as success. On failure the lost text is
		/// posted into the room as an error event at the original send time, and also added to
		/// received messages at the current time. The next refresh is rescheduled from the reply in
		/// either case.
		/// </summary>
		public virtual void ProcessSendChat(String						iResult, 
			SentEvent					iSentMessage,
			IResponseHandlerInterface	iResponseHandler)
		{
			if(null == iResponseHandler || null == iSentMessage)
				LogMessage("Param has null ");
			else
			{
				ActionResponse resp = CreateActionResponse(iResult);
				if(false == resp.OK)
				{
					ChatRoomList theList = Alteno.Model.DataRepository.Instance.ChatRoomList;
					long theTime = System.DateTime.Now.ToFileTime();
                    string[] resourceParams = { iSentMessage.ExtraInfo };
                    string theMsg = Alteno.Framework.ResourceManager.Instance.GetResourceString("undeliverable_msg_body", resourceParams);
					theList.SendMegErrorEvent(iSentMessage.ChatRoomId, Alteno.Framework.ConfigManager.Instance.Username, iSentMessage.TimeStamp, theMsg);

                    ReceiveMessageList.ReceiveMessageEntry msg = new ReceiveMessageList.ReceiveMessageEntry(ChatEvent.EventType.UNDELIVERED_MESSAGE, Alteno.Framework.ConfigManager.Instance.Username, theMsg, theTime, iSentMessage.ChatRoomId);
                    Alteno.Model.DataRepository.Instance.ReceiveMessages.Add(msg);
                    NotifyChatMessageObservers();

					((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT_ERROR, iResult));
				}
				else
					((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT, iResult));

                processBuddyList.SaveNextRefreshTime(iResult);
                processBuddyList.StartNextRefresh();
			}
		}
		
		/// <summary>
		/// On a failed reply with a SentEvent, the local topic event is removed by its timestamp,
		/// an error entry is posted, and the room topic goes back to the value saved before the
		/// change.
		/// </summary>
		public virtual void ProcessChangeChatTopic(String iResult, SentEvent iChangedTopic, IResponseHandlerInterface iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("Param has null");
			else
			{
				ActionResponse resp = CreateActionResponse(iResult);
				if(false == resp.OK && null != iChangedTopic)
				{
					ChatRoomList theList = Alteno.Model.DataRepository.Instance.ChatRoomList;
					theList.RemoveEvent(iChangedTopic.ChatRoomId, iChangedTopic.TimeStamp);
					ChatRoom theRoom = theList.FetchChatRoom(iChangedTopic.ChatRoomId);
					
					long theTime = System.DateTime.Now.ToFileTime();

                    // A room that has since been removed gives an empty topic in the message.
                    string[] resourceParams = { (null != theRoom) ? theRoom.Topic : "" };
                    string theMsg = Alteno.Framework.ResourceManager.Instance.GetResourceString("cannot_change_topic_msg_body",resourceParams);
					theList.SendMegErrorEvent(iChangedTopic.ChatRoomId, Alteno.Framework.ConfigManager.Instance.Username, iChangedTopic.TimeStamp, theMsg);

                    ReceiveMessageList.ReceiveMessageEntry msg = new ReceiveMessageList.ReceiveMessageEntry(ChatEvent.EventType.TOPIC_CHANGED_FAILD, Alteno.Framework.ConfigManager.Instance.Username, theMsg, theTime, iChangedTopic.ChatRoomId); 
					Alteno.Model.DataRepository.Instance.ReceiveMessages.Add(msg);
                    NotifyChatMessageObservers();
					if(null != theRoom)
					theRoom.Topic = iChangedTopic.ExtraInfo;

					((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC_ERROR, iResult));
				}
				else
					((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC, iResult));
			}
		}
		
		/// <summary>
		/// On failure the local member events are removed by timestamp, and every name from the
		/// saved comma list is removed from the room. The handler gets the plain result either way.
		/// </summary>
		public virtual void ProcessAddChatMember(String iResult, SentEvent iAddedMember, IResponseHandlerInterface iResponseHandler)
		{
			if(null == iResponseHandler)
				LogMessage("Param has null");
			else
			{
				ActionResponse resp = CreateActionResponse(iResult);
				if(false == resp.OK && null != iAddedMember)
				{
					ChatRoomList theList = Alteno.Model.DataRepository.Instance.ChatRoomList;
					theList.RemoveEvent(iAddedMember.ChatRoomId, iAddedMember.TimeStamp);
					ChatRoom theRoom = theList.FetchChatRoom(iAddedMember.ChatRoomId);
					if(theRoom != null)
					{
						ArrayList theMembers = Alteno.Utils.Tokenizer.ExtractFieldByToken(iAddedMember.ExtraInfo, ",");
						for(int i=0; i<theMembers.Count; i++)
						{
							String theMemberName = (String)theMembers[i];
							theRoom.RemoveMember(theMemberName);
						}
					}
				}
				((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(iResult));
			}
		}
		
		/// <summary>
		/// Only status OK or good ends the session. Any other or missing reply answers STATUS_ERROR
		/// and leaves local state untouched. On success it resets the login flags, stops downloads,
		/// wipes registration info, sets BaseUrl back to the default host and empties every
		/// repository list.
		/// </summary>
		private void ProcessLogout(String iResult, IResponseHandlerInterface iResponseHandler)
		{
            ActionResponse normalRsp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_OK);
            normalRsp.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_LOGOUT;

			if(null != iResult)
			{
				String status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
				if(null != status && (0 == String.CompareOrdinal(status, "OK") || 0 == String.CompareOrdinal(status, "good")))
				{
					properties.SessionId = "";
				}
				else
				{
                    if (iResponseHandler != null)
                    {
                        normalRsp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
                        ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(normalRsp);
                    }
					return;
				}
			}
			else
			{
                if (iResponseHandler != null)
                {
                    normalRsp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
                    ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(normalRsp);
                }
				return;
			}
			
			isLoggedIn = false;

            isStopDownload = true;
            // Without this the push channel keeps reconnecting with the ended session until the next
            // sign-in; a good buddy reply enables it again.
            PushHandling.Instance.DisablePushHandling();
			if(null != properties)
			{
				properties.ClearRegistrationInfo();
				properties.BaseUrl = properties.DefaultSkHost;				
			}
			if (Alteno.Model.DataRepository.Instance.BuddyList != null)
				Alteno.Model.DataRepository.Instance.BuddyList.ClearList();
			if (Alteno.Model.DataRepository.Instance.ChatRoomList != null)
				Alteno.Model.DataRepository.Instance.ChatRoomList.ClearList();
			if (Alteno.Model.DataRepository.Instance.ReceiveMessages != null)
				Alteno.Model.DataRepository.Instance.ReceiveMessages.ClearList();
			if (Alteno.Model.DataRepository.Instance.RedChatMessages != null)
				Alteno.Model.DataRepository.Instance.RedChatMessages.ClearList();
            // Both controller handles are cleared, so refresh notifications stop until callers set
            // them again.
            if (this.saveContactListHandle != null)
                saveContactListHandle = null;
            if (saveChatRoomHandle != null)
                saveChatRoomHandle = null;
            if (iResponseHandler != null)
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(normalRsp);
		}

        /// <summary>
        /// Success needs status OK or good. FAIL, any other value or a missing status gives
        /// PHONE_CALL_FAILED with the server's msg.
        /// </summary>
        private void ProcessPrepareCall(string iResult, IResponseHandlerInterface iResponseHandler, Object iExtraInfo)
		{
			if(null == iResult || iResult.Length == 0 || null == properties)
                ((ICallHandlerInterface)iResponseHandler).ProcessResponse(new CallResponse(ActionResponse.ResponseStatus.STATUS_ERROR));
			else
			{
				String status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
                if ((null == status || 0 == String.CompareOrdinal(status, "FAIL")) || (0 != String.CompareOrdinal(status, "OK") && 0 != String.CompareOrdinal(status, "good")))
				{
					CallResponse failRes = new CallResponse(ActionResponse.ResponseStatus.PHONE_CALL_FAILED);
                    failRes.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL;
					String msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");
                    failRes.Message = msg;
					((ICallHandlerInterface)iResponseHandler).ProcessResponse(failRes);
				}
				else
				{
					CallResponse callRsp = CreateCallResponse(ActionResponse.ResponseStatus.STATUS_OK, iResult);
                    callRsp.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL;
					// Hands back the caller's extra info, which is the contact for calls made
					// through Call with a contact.
					callRsp.ExtMessage = iExtraInfo;
                    ((ICallHandlerInterface)iResponseHandler).ProcessResponse(callRsp);
				}
			}
		}
		
		/// <summary>
		/// Any non-null reply reschedules the next refresh. A missing status, or one that is
		/// neither OK nor good, removes the name from the local list and reports
		/// ADD_CONTACT_FAILED.
		/// </summary>
		private void ProcessAddBuddy(			String							iResult, 
			String							iNewBuddyname,
			IResponseHandlerInterface		iResponseHandler)
		{
			ActionResponse resp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_OK);
			resp.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT;
			String status = null;
			if(null != iResult)
			{
				processBuddyList.SaveNextRefreshTime(iResult);
				processBuddyList.StartNextRefresh();
				status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
			}
			if(null == status || (0 != String.CompareOrdinal(status, "OK")) &&  (0 != String.CompareOrdinal(status, "good")) )
			{
				Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
				theList.RemoveBuddy(iNewBuddyname);

				resp.Status = ActionResponse.ResponseStatus.ADD_CONTACT_FAILED;
				// The form removes the contact again and names it in its notice from ExtMessage.
				resp.ExtMessage = iNewBuddyname;
				((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(resp);
			}
			else
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT, iResult));
		}
		
		/// <summary>
		/// The contact is put back only when the status is exactly FAIL and msg differs from "buddy
		/// not removed from database, aborting". Every other reply, including that message or a
		/// null reply, removes it locally if it is still present. Example: status=FAIL with
		/// msg=busy re-adds it; status=error removes it.
		/// </summary>
		private void ProcessRemoveBuddy(			String						iResult, 
			Alteno.Model.Contacts			iRemovedBuddy,
            bool isRemove,
			IResponseHandlerInterface	iResponseHandler)
		{
			System.String status = "";

            System.String msg = "";
			if(null != iResult)
			{
				status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
                msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");
			}
            if ((null == iResult || null == status || 0 != String.CompareOrdinal(status, "OK") && 0 != String.CompareOrdinal(status, "good"))
                && status == "FAIL" && msg != "buddy not removed from database, aborting")
			{
                Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                theList.AddBuddy(iRemovedBuddy,true);
			}
			else
            {
                if (Alteno.Model.DataRepository.Instance.BuddyList.FetchBuddy(iRemovedBuddy.SkypeName) != null)
                    Alteno.Model.DataRepository.Instance.BuddyList.RemoveBuddy(iRemovedBuddy.SkypeName);
            }

            // The DownloadFinished dispatch always passes true.
            if (isRemove)
            {
                // The form names the removed contact in its notice, or puts it back, from ExtMessage.
                ActionResponse removeRsp = CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_REMOVE_CONTACT, iResult);
                removeRsp.ExtMessage = iRemovedBuddy;
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(removeRsp);
            }
            else
            {
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT, iResult));
            }
		}

        /// <summary>
        /// Reply to the remove half of an edit. Failure takes the new contact out locally, restores
        /// the old one and reports STATUS_ERROR. Success moves on to adding the new number, passing
        /// the same pair along.
        /// </summary>
        private void ProcessEditRemoveBuddy(String iResult, ContactsList contactsList, IResponseHandlerInterface iResponseHandler)
        {
            System.String status = "";

            if (null != iResult)
            {
                status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
            }
            if (null == iResult || null == status || 0 != String.CompareOrdinal(status, "OK") && 0 != String.CompareOrdinal(status, "good"))
            {
                Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
                
                theList.RemoveBuddy(((Contacts)contactsList[1]).SkypeName);
                theList.AddBuddy((Contacts)contactsList[0], true);

                ActionResponse actionResponse = new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR);
                actionResponse.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT;
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(actionResponse);
            }
            else
            {
                Contacts newContact = ((Contacts)contactsList[1]);
                EditAddSkypeoutBuddy(Alteno.Utils.AltenoUtils.FilterSkypeOutNumber(newContact.SkypeName), newContact.FullName, contactsList, (IDefaultHandlerInterface)iResponseHandler);
            }

        }

        /// <summary>
        /// Reply to the add half. On failure, if old and new are different objects, the old number
        /// is added back on the server with the pair [old, old]. If that rollback also fails, both
        /// entries are the same object, so no further rollback is queued. Locally the new contact
        /// is removed and the old one restored.
        /// </summary>
        private void ProcessEditAddBuddy(String iResult, ContactsList contactsList, IResponseHandlerInterface iResponseHandler)
        {
            System.String status = "";
            ActionResponse actionResponse = null;
            if (null != iResult)
            {
                status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
            }
            if (null == iResult || null == status || 0 != String.CompareOrdinal(status, "OK") && 0 != String.CompareOrdinal(status, "good"))
            {
                if (!Object.ReferenceEquals(contactsList[0], contactsList[1]))
                {
                    ContactsList rollbackList = new ContactsList();
                    rollbackList.Add((Contacts)contactsList[0]);
                    rollbackList.Add((Contacts)contactsList[0]);
                    EditAddSkypeoutBuddy(Alteno.Utils.AltenoUtils.FilterSkypeOutNumber(((Contacts)contactsList[0]).SkypeName), ((Contacts)contactsList[0]).FullName, rollbackList, (IDefaultHandlerInterface)iResponseHandler);
                }
                Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;

                theList.RemoveBuddy(((Contacts)contactsList[1]).SkypeName);
                theList.AddBuddy((Contacts)contactsList[0], true);

                actionResponse = new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR);
                actionResponse.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT;
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(actionResponse);
            }
            else
            {   
                actionResponse = new ActionResponse(ActionResponse.ResponseStatus.STATUS_OK);
                actionResponse.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT;
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(actionResponse);
            }
        }

		/// <summary>
		/// Only an accepted request carries a name, so only then is the pending contact removed on
		/// failure. Any non-null reply reschedules the refresh.
		/// </summary>
		private void ProcessAuthRequest(				String					iResult, 
			String							iNewBuddyname, 
			IResponseHandlerInterface		iResponseHandler)
		{
			if(null != iNewBuddyname)
			{
				String status = null;
				if(null != iResult)
				{
					processBuddyList.SaveNextRefreshTime(iResult);
					processBuddyList.StartNextRefresh();
					status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
				}
				if(null == status || (0 != String.CompareOrdinal(status, "OK")) &&  (0 != String.CompareOrdinal(status, "good")) )
				{
					//The auth request failed. Remove the added buddy from the buddy list
					Alteno.Model.ContactManager theList = Alteno.Model.DataRepository.Instance.BuddyList;
					theList.RemoveBuddy(iNewBuddyname);
				}
			}
			if(iResponseHandler != null)
				((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(CreateActionResponse(iResult));
		}
		
        /// <summary>
        /// Failure rolls the config back: ForwardNumber becomes the trimmed, filtered old number
        /// and ShowNumber the trimmed old one. The server msg goes into the response.
        /// </summary>
        private void ProcessCallForword(			string					iResult, 
            IResponseHandlerInterface	iResponseHandler, string oldFwdNumber)
		{
			if(null == iResult || iResult.Length == 0 || null == properties)
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR));
			else
			{
				String status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
				String msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");

				ActionResponse rspMsg = CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD, iResult);
                Alteno.Utils.Logger.Log.Debug("ProcessCallForword status ===> " + status);
				if(null == status || (0 != String.CompareOrdinal(status, "OK")) &&  (0 != String.CompareOrdinal(status, "good")) )
				{
					rspMsg.Message = Alteno.Utils.AltenoUtils.Trim(msg);
                    Alteno.Utils.Logger.Log.Debug("ProcessCallForword oldFwdNumber ===> " + oldFwdNumber);
                    oldFwdNumber = Alteno.Utils.AltenoUtils.Trim(oldFwdNumber);
                    Alteno.Framework.ConfigManager.Instance.ForwardNumber = Alteno.Utils.AltenoUtils.FilterSkypeOutNumber(oldFwdNumber);
					Alteno.Framework.ConfigManager.Instance.ShowNumber = oldFwdNumber;
				}
				
                ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(rspMsg);
			}
		}
		
		/// <summary>
		/// The whole decoded reply becomes the help web URL; no status field is checked.
		/// </summary>
		private void ProcessGetHelp(String	iResult, 
			IResponseHandlerInterface	iIResponseHandler)
		{
			HelpResponse helpResponse = new HelpResponse(ActionResponse.ResponseStatus.STATUS_OK);
			helpResponse.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_GET_HELP;
			if(null == iResult || iResult.Length == 0 || null == properties)
			{
				helpResponse.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
				((IHelpHandlerInterface)iIResponseHandler).ProcessResponse(helpResponse);
			}
			else
			{
				helpResponse.WebUrl = UrlEncoder.Decode(iResult);
				((IHelpHandlerInterface)iIResponseHandler).ProcessResponse(helpResponse);
			}
		}
		
		//default processors
		private ActionResponse CreateActionResponse(			String							iResult)
		{
			return CreateActionResponse(PrepareUrl.HttpStates.HTTP_STATE_DEFAULT, iResult);
		}

		/// <summary>
		/// Only an exact status "good" is STATUS_OK. "OK" or any other value, a missing field and a
		/// null reply all give STATUS_ERROR. Example: "status=OK" gives STATUS_ERROR.
		/// </summary>
		private ActionResponse CreateActionResponse(PrepareUrl.HttpStates httpState, String iResult)
		{
			ActionResponse resp = null;
			
			if(null != iResult)
			{
				String decodeValue = iResult;
				String status = Alteno.Utils.Tokenizer.ExtractSingleField(decodeValue, "status=");
				if(null == status || (0 != String.CompareOrdinal(status, "good")) )
					resp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR);
				else
					resp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_OK);
			}
			else
				resp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_ERROR);
			resp.RepuestState = httpState;

			return resp;
		}
		
		/// <summary>
		/// Builds the login response and also stores the incoming number and name, the forward
		/// number and the match flag in config and repository, and adds the service entry to native
		/// contacts. A missing msg or url falls back to the upgrade fields, and an upgrade message
		/// without a caption gets "Upgrade".
		/// </summary>
		public virtual LoginResponse CreateLoginResponse(ActionResponse.ResponseStatus iStatus, String iResult)
		{
			LoginResponse resp = new LoginResponse(iStatus);
			
			if(null != iResult)
			{
				// This key includes a leading ampersand, unlike the other field names.
				String redUrl = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "&url=");
				String msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");
				String cap = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "caption=");
				String upg_msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "upg_msg=");
				String upg_url = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "upg_url=");
				String upg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "upg=");
                String batt = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "batt=");
                // AltenoUtils.Trim is applied to a value that may be missing from the reply. For
                // "good" and "fail" the upg flag is forced to "1" or "0", overriding any upg=
                // field.
                String creditOver = Alteno.Utils.AltenoUtils.Trim(Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status="));

                if (creditOver.ToLower() == "good")
                    upg = "1";
                else if (creditOver.ToLower() == "fail")
                    upg = "0";


				if(null == msg)
					msg = upg_msg;
				if(null == redUrl)
					redUrl = upg_url;
				if(upg_msg != null && cap == null)
					cap = "Upgrade";

				resp.Message = UrlEncoder.UTF8Decode(msg);
				resp.Caption = UrlEncoder.UTF8Decode(cap);
				resp.Url = UrlEncoder.Decode(redUrl);
				resp.Upg = UrlEncoder.Decode(upg);
                resp.Batt = UrlEncoder.Decode(batt);
			
                String in_no = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "in_num=");
                String in_name = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "in_name=");
                resp.InNum = in_no;
                resp.InName = UrlEncoder.UTF8Decode(in_name);
                // The config keeps the undecoded name; the response gets the UTF-8 decoded one.
                properties.InNum = in_no;
                properties.InName = in_name;
                Alteno.Utils.NativeContacts.AddAltenoSerice(resp.InName, resp.InNum, "");

                String fwdnbr = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "fwdnbr=");
                String fwdnbrmatch = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "match=");
                // ForwardNumber is overwritten with whatever fwdnbr gave, including null.
                properties.ForwardNumber = fwdnbr;
                Alteno.Model.DataRepository.Instance.SelfInfo.IsMatch = fwdnbrmatch;
                resp.FwdNumMatch = fwdnbrmatch;
			}
			// Tagged as a reg-key response whichever step produced it.
			resp.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY;
			return resp;
		}
		
        /// <summary>
        /// Call parameters come from secret, dial, msg and dial_name. The decoded dial name is also
        /// added to native contacts, with dial and secret joined by a literal "p".
        /// </summary>
        private CallResponse CreateCallResponse(			ActionResponse.ResponseStatus	iStatus,
			String							iResult)
		{
			CallResponse resp = new CallResponse(iStatus);
			if(null != iResult)
			{
				String secret = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "secret=");
				String dial = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "dial=");
				String msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");
				String dial_name = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "dial_name=");

                resp.SetCallParams(UrlEncoder.UTF8Decode(msg), dial, secret, UrlEncoder.UTF8Decode(dial_name));

                Alteno.Utils.NativeContacts.AddAltenoSerice(UrlEncoder.UTF8Decode(dial_name), "", dial + "p" + secret);
			}
			
			return resp;
		}
		
		/// <summary>
		/// Shortcut that tags the refresh as a full-list request.
		/// </summary>
		private void CreateRefreshResponse(bool						iSuccess,
			IResponseHandlerInterface	iResponseHandler)
		{
			CreateRefreshResponse(iSuccess, PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES, iResponseHandler);
		}
		
		/// <summary>
		/// With no handler, the result goes to the contact-list controller as a buddy-list refresh
		/// or refresh error, and is dropped if that controller is null too. A handler that is not
		/// an IDefaultHandlerInterface is only logged.
		/// </summary>
		private void CreateRefreshResponse(bool						iSuccess,
			PrepareUrl.HttpStates	    httpResqState,
			IResponseHandlerInterface	iResponseHandler)
		{
            if (null == iResponseHandler)
            {
                if (null == saveContactListHandle)
                    return;
                if (iSuccess)
                    saveContactListHandle.HandleRefresh(AlteNoControllerInterfaceFields.REFRESH_BUDDYLIST);
                else
                    saveContactListHandle.HandleRefresh(AlteNoControllerInterfaceFields.REFRESH_BUDDYLIST_ERROR);
                return;
            }
			IDefaultHandlerInterface theHandler = iResponseHandler as IDefaultHandlerInterface;
			if(null == theHandler)
				this.LogMessage("refresh buddy responsehandler is not IDefaultHandlerInterface");
			else
			{
                ActionResponse resp = null;
				resp = new ActionResponse(ActionResponse.ResponseStatus.STATUS_OK);
                resp.RepuestState = httpResqState;

				if(true == iSuccess)
					theHandler.ProcessResponse(resp);
				else
				{
					resp.Status = ActionResponse.ResponseStatus.STATUS_ERROR;
					theHandler.ProcessResponse(resp);
				}	
			}
		}

        /// <summary>
        /// Routes to the parser for the given step; other states and a null reply give false.
        /// </summary>
        private bool SaveParams(PrepareUrl.HttpStates iState, String iResult)
        {
            if (null == iResult)
                return false;
            switch (iState)
            {
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
                    return ParseCreateSessionParams(iResult);
                case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
                    return ParseGetRegKeyParams(iResult);
            }
            return false;
        }
		
		/// <summary>
		/// A missing status is accepted; only a present value other than good fails. sid, baseurl
		/// and callurl are stored as returned, including null.
		/// </summary>
		private bool ParseCreateSessionParams(String iResult)
		{
			if(null == iResult)
				return false;
			
			String status = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "status=");
			if(null != status && 0 != String.CompareOrdinal(status, "good") )
				return false;
			
			
			String sid = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "sid=");
			String baseUrl = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "baseurl=");
			String callUrl = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "callurl=");

            // The sid is only a temporary id. The session id used by IsAltenoSessionAlive is set
            // only after the reg-key step.
            properties.TempSessionId = sid;
            properties.BaseUrl = baseUrl;
            properties.CallUrl = callUrl;


			return true;
		}
		
		/// <summary>
		/// The reply passes the first check if it contains status=good, &amp;upg= or &amp;caption=
		/// anywhere. After that, key, baseurl and dial must all be present. A blank fwdnbr keeps
		/// the existing forward number, and a pushurl stores the push host and opens the push
		/// connection at once.
		/// </summary>
		private bool ParseGetRegKeyParams(String iResult)
		{
			if( null == iResult ||
				(-1 == iResult.IndexOf("status=good") )&&
				(-1 == iResult.IndexOf("&upg=")) &&
				(-1 == iResult.IndexOf("&caption=")) )
				return false;
			
			String key = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "key=");
			String baseUrl = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "baseurl=");
			String dialNum = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "dial=");
			String fwdNum = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "fwdnbr=");
			
			String version = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "ver=");

            String pushHost = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "pushurl=");
			
			
			if ( null == key || null == baseUrl || null == dialNum)
			{
				LogMessage("ParseGetRegKeyParams: mandatory grk params returned null. Cannot continue");
				return false;
			}
			
			// From here IsAltenoSessionAlive is true.
			properties.SessionId = key;
			properties.BaseUrl = baseUrl;
			properties.CallNumber = dialNum;
			if(null != fwdNum && fwdNum.Trim().Length > 0)
				properties.ForwardNumber = fwdNum;
			properties.ServerVersion = version;

            if (pushHost != null)
            {
                properties.PushHost = pushHost;
                PushHandling.Instance.InitPushConnection(this.urlGenerator);
            }

			return true;
		}
		
		/// <summary>
		/// Plain substring test for "status=redirect" anywhere in the reply.
		/// </summary>
		private static bool ShouldRedirect(String iRequest)
		{
			if(null == iRequest)
				return false;
			if(-1 != iRequest.IndexOf("status=redirect") )
				return true;
			
			return false;
		}
		
		/// <summary>
		/// The redirect target is read from baseurl=, the same field a normal session reply uses.
		/// </summary>
		private static String FetchRedirectUrl(String iRequest)
		{
			if(null == iRequest)
				return null;
			
			String base_url = Alteno.Utils.Tokenizer.ExtractSingleField(iRequest, "baseurl=");
			return base_url;
		}

        /// <summary>
        /// Sends the caller an error of the response type its handler expects. The msg field is
        /// used, or the "note_service_unavailable" text when it is blank. A null handler ends after
        /// the log line.
        /// </summary>
        private void StopOnError(String iResult, String iRedirectUrl, ActionResponse.ResponseStatus iErrorStatus, IResponseHandlerInterface iResponseHandler, PrepareUrl.HttpStates httpStatus, Object iExtraInfo)
		{
            Alteno.Utils.Logger.Log.Debug("maximun retries for url. error: " +
																   iResult + "; url=" + iRedirectUrl + "; iErrorStatus=" +
																	iErrorStatus + "; httpStatus=" + httpStatus);
			try
            {
                if (null == iResponseHandler)
                    return;
                String msg = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "msg=");
                if (null == msg || msg.Trim().Length <= 0)
                    msg = Alteno.Framework.ResourceManager.Instance.GetResourceString("note_service_unavailable");
                
                // Type.GetType without an assembly name searches only the calling assembly and
                // mscorlib. The checks run in this order and the first match wins, so a handler
                // implementing several interfaces gets an ActionResponse. Any exception, including
                // a null type, becomes a log line.
                Type iTemp1 = Type.GetType("Alteno.Engine.IDefaultHandlerInterface");
                Type iTemp2 = Type.GetType("Alteno.Engine.ILoginHandlerInterface");
                Type iTemp3 = Type.GetType("Alteno.Engine.ICallHandlerInterface");
                Type iTemp4 = Type.GetType("Alteno.Engine.IHelpHandlerInterface");

                if (iTemp1.IsAssignableFrom(iResponseHandler.GetType()))
                {
                    ActionResponse errorRsp = new ActionResponse(iErrorStatus);
                    errorRsp.Message = msg;
                    errorRsp.RepuestState = httpStatus;
                    errorRsp.ExtMessage = iExtraInfo;
                    ((IDefaultHandlerInterface)iResponseHandler).ProcessResponse(errorRsp);
                }
                else if (iTemp2.IsAssignableFrom(iResponseHandler.GetType()))
                {
                    LoginResponse errorRsp = new LoginResponse(iErrorStatus);
                    errorRsp.Message = msg;
                    errorRsp.RepuestState = httpStatus;
                    errorRsp.ExtMessage = iExtraInfo;
                    ((ILoginHandlerInterface)iResponseHandler).ProcessResponse(errorRsp);
                }
                else if (iTemp3.IsAssignableFrom(iResponseHandler.GetType()))
                {
                    CallResponse errorRsp = new CallResponse(iErrorStatus);
                    errorRsp.Message = msg;
                    errorRsp.RepuestState = httpStatus;
                    errorRsp.ExtMessage = iExtraInfo;
                    ((ICallHandlerInterface)iResponseHandler).ProcessResponse(errorRsp);
                }
                else if (iTemp4.IsAssignableFrom(iResponseHandler.GetType()))
                {
                    HelpResponse errorRsp = new HelpResponse(iErrorStatus);
                    errorRsp.Message = msg;
                    errorRsp.RepuestState = httpStatus;
                    errorRsp.ExtMessage = iExtraInfo;
                    ((IHelpHandlerInterface)iResponseHandler).ProcessResponse(errorRsp);
                }              
            }
            catch
            {
                LogMessage("StopOnError has error");
            }
        }

        /// <summary>
        /// Decides whether a reply must be dropped because the user cancelled. It covers
        /// create-session, reg-key and first-list replies through the CancelPacker, prepare-call
        /// through the CancelPacker, and help through CancelHelp. Every other state returns false
        /// unless CancelCreate is set.
        /// </summary>
        private bool SomethingCanceled(PrepareUrl.HttpStates iHttpState, String iResult, IResponseHandlerInterface iResponseHandler, CancelPacker cancelPacker) 
        {
            // CancelCreate is checked before the state, so when set it drops the next reply of any
            // kind, once, and is then cleared.
            if (this.CancelCreate)
            {
                CancelCreate = false;
                return true;
            }

            bool loginState = false;
            bool callState = false;
            bool helpState = false;
            if (null != cancelPacker)
                Alteno.Utils.Logger.Log.Debug("AltenoEngine Check SomethingCanceled: " + cancelPacker.IsCancel + "   " + cancelPacker.EventId + "   " + iHttpState);
            else
                Alteno.Utils.Logger.Log.Debug("AltenoEngine Check SomethingCanceled: " + iHttpState);
            switch (iHttpState)
            {
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
                case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
                case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC:
                case PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN:                  
                    loginState = true;
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL:
                    callState = true;
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_HELP:
                    helpState = true;
                    break;
                default:
                    return false;
            }

            if ((loginState) && (cancelPacker != null))
            {
                if (cancelPacker.IsCancel)
                {
                    Alteno.Utils.Logger.Log.Debug("login canceled");
                    // When sign-in is cancelled after the reg-key or first-list step, the key from
                    // this reply, when present, is stored as SessionId before Logout is called.
                    if (iHttpState == PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY || iHttpState == PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN)
                    {
                        Alteno.Utils.Logger.Log.Debug("login canceled. Performing logout ");
                        String key = Alteno.Utils.Tokenizer.ExtractSingleField(iResult, "key=");
                        if (null != key)
                            properties.SessionId = key;
                        Instance.Logout(null);             
                    }
                    return true;
                }
                else
                {
                    // A good first list means sign-in has finished, so the sign-in can no longer
                    // be cancelled.
                    if (iHttpState == PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN)
                    {
                        string bdl = UrlEncoder.Decode(iResult);
                        string status = Alteno.Utils.Tokenizer.ExtractSingleField(bdl, "status=");
                        if (string.CompareOrdinal(status, "3") == 0 || (string.CompareOrdinal(status, "good") == 0))
                        {
                            this.isCanCancelSignIn = false;
                        }
                    }
                }
            }
            if ((callState) && (null != cancelPacker))
            {
                if (cancelPacker.IsCancel)
                {
                    Alteno.Utils.Logger.Log.Debug("call canceled");                 
                    return true;
                }
            }
            // Help uses the CancelHelp flag, not the packer.
            if ((helpState) && (CancelHelp))
            {
                Alteno.Utils.Logger.Log.Debug("Help canceled");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The buddy name is URL-encoded. Call requests use PushRequestFirst and carry the
        /// CancelPacker so SomethingCanceled can drop the reply.
        /// </summary>
        private void PrepareCall(String iBuddyName, String iBuddyId, IResponseHandlerInterface iResponseHandler, Object iExtraInfo, CancelPacker cancelPacker, bool isPhoneBookNum)
        {
            Alteno.Utils.Logger.Log.Debug("PrepareCall : BuddyName =" + iBuddyName + ", BuddyId=" + iBuddyId);
            String url = urlGenerator.FetchPrepareCallUrl(UrlEncoder.Encode(iBuddyName), iBuddyId, isPhoneBookNum);
                this.httpRequestQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL, url, this, iResponseHandler, iExtraInfo, cancelPacker);
		}
		/// <summary>
		/// Repeats the SessionId check made by Call and answers NOT_LOGGED_IN, tagged with the
		/// prepare-call state.
		/// </summary>
		private void PrepareSkypeoutCall(String iNumber, ICallHandlerInterface iResponseHandler, Object iExtraInfo, CancelPacker cancelPacker, bool isPhoneBookNum)
		{
            Alteno.Utils.Logger.Log.Debug("PrepareSkypeoutCall : Number =" + iNumber);
			CallResponse noLogin = new CallResponse(ActionResponse.ResponseStatus.NOT_LOGGED_IN);
            noLogin.RepuestState = PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL;
			String sid = properties.SessionId;
			if(0 == sid.Length)
				iResponseHandler.ProcessResponse(noLogin);
			else
			{
				String url = urlGenerator.FetchPrepareSkypeoutCallUrl(iNumber, isPhoneBookNum);
                    this.httpRequestQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL, url, this, iResponseHandler, iExtraInfo, cancelPacker);
			}
		}

        /// <summary>
        /// Picks the new-account or normal state, and PushRequestFirst or PushRequest by
        /// isFirstSend. Only ReLogin(true) from the BADSID path passes true here.
        /// </summary>
        private void CreateSession(bool iNewAccount, IResponseHandlerInterface iResponseHandler, CancelPacker cancelPacker, bool isFirstSend)
        {
            String url = urlGenerator.FetchCreateSessionUrl();
           
            if (iNewAccount == true)
                if (isFirstSend == true)
                    this.httpRequestQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC, url, this, iResponseHandler,null, cancelPacker);
                else
                    this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC, url, this, iResponseHandler,null, cancelPacker);
            else
                if (isFirstSend==true)
                    this.httpRequestQueue.PushRequestFirst(PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION, url, this, iResponseHandler,null, cancelPacker);
                else
                    this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION, url, this, iResponseHandler,null, cancelPacker);
        }

        /// <summary>
        /// CancelCreate is cleared before the reg-key request is queued, so only a cancel set after
        /// this point drops the reg-key reply.
        /// </summary>
        private void FetchRegKey(bool iNewAccount, IResponseHandlerInterface iResponseHandler,CancelPacker cancelPacker)
        {
            String url = urlGenerator.FetchRegisterUrl(iNewAccount);
            this.CancelCreate = false;
            if (iNewAccount == true) 
                this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY_NEW_ACC, url, this, iResponseHandler, null, cancelPacker);
            else
                this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY, url, this, iResponseHandler, null, cancelPacker);
        }
		/// <summary>
		/// Queued with no handler; ProcessChatRequest notifies observers and the contact-list
		/// controller instead.
		/// </summary>
		public void FetchChats()
		{
			String url = urlGenerator.FetchChatsUrl();
			this.httpRequestQueue.PushRequest(PrepareUrl.HttpStates.HTTP_STATE_GET_CHATS,url, this, null, null);
		}
        #endregion

        #region * Chat Observer Methods
        public void AddChatListener(BaseForm form)
        {
            if (!observerContainer.Contains(form))
            {
                observerContainer.Add(form);
            }
        }
        /// <summary>
        /// Removing a form that was never added does nothing.
        /// </summary>
        public void RemoveChatListener(BaseForm form)
        {
            if (observerContainer.Contains(form))
            {
                observerContainer.Remove(form);
            }
        }
        /// <summary>
        /// Each registered form gets REFRESH_CHATMESSAGE after chat messages change.
        /// </summary>
        public void NotifyChatMessageObservers()
        {
            foreach (Alteno.Form.BaseForm form in observerContainer)
            {
                form.Notify((int)AlteNoBaseFormFields.FORM_REFRESH.REFRESH_CHATMESSAGE);
            }
        }
        /// <summary>
        /// Same loop with REFRESH_CHATEVENT.
        /// </summary>
        public void NotifyChatEventObservers()
        {
            foreach (Alteno.Form.BaseForm form in observerContainer)
            {
                form.Notify((int)AlteNoBaseFormFields.FORM_REFRESH.REFRESH_CHATEVENT);
            }
        }
		#endregion

		#region * Internal class
        /// <summary>
        /// Carries one outgoing chat action from request to reply. The room id and file-time stamp
        /// identify the local event to remove on failure. ExtraInfo holds the message text, the old
        /// topic or the member list, depending on the action. TimeOutCount and SendUrl let
        /// ProcessTimeOut re-send chat messages.
        /// </summary>
        public class SentEvent
        {
            /// <summary>
            /// Starting timeout budget; with 5, a chat message is sent at most six times.
            /// </summary>
            private const int MAX_REPEAT = 5;
            private System.String chatRoomId;
            private long timeStamp;
            private System.String extraInfo;
            private int timeOutCount;
            private System.String sendUrl;

            /// <summary>
            /// The three-argument form leaves ExtraInfo empty rather than null.
            /// </summary>
            internal SentEvent(AlteNoEngine enclosingInstance, System.String iChatRoomId, long iTimeStamp)
            {
                InitBlock(enclosingInstance);
                chatRoomId = iChatRoomId;
                timeStamp = iTimeStamp;
                extraInfo = "";
                timeOutCount = MAX_REPEAT;
            }

            internal SentEvent(AlteNoEngine enclosingInstance, System.String iChatRoomId, long iTimeStamp, System.String iExtraInfo)
            {
                InitBlock(enclosingInstance);
                chatRoomId = iChatRoomId;
                timeStamp = iTimeStamp;
                extraInfo = iExtraInfo;
                timeOutCount = MAX_REPEAT;
            }
            public System.String ChatRoomId
            {
                get
                {
                    return chatRoomId;
                }
                
            }
            public long TimeStamp
            {
                get
                {
                    return timeStamp;
                }
                
            }
            public System.String ExtraInfo
            {
                get
                {
                    return extraInfo;
                }
                
            }
            /// <summary>
            /// Counted down by ProcessTimeOut, one per re-send.
            /// </summary>
            public int TimeOutCount
            {
                get
                {
                    return timeOutCount;
                }
                set
                {
                    timeOutCount = value;
                }
            }
            /// <summary>
            /// Set by SendChat after the URL is built; re-sends reuse it unchanged.
            /// </summary>
            public string SendUrl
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
            private void InitBlock(AlteNoEngine enclosingInstance)
            {
                this.mEnclosingInstance = enclosingInstance;
            }
            private AlteNoEngine mEnclosingInstance;
        }
		#endregion
	}
}
