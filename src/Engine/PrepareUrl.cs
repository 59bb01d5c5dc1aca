/*
 * Builds the request URLs the client sends to its server scripts. Almost every URL is the injected
 * ConfigManager's BaseUrl plus a script path, the current SessionId and query fragments
 * concatenated in a fixed order. Call URLs start from CallUrl instead, and the push URL starts
 * from PushHost. The builders also change shared state: FetchCreateSessionUrl may reset BaseUrl,
 * and FetchRegisterUrl stores FirstTime on its first use. Because of that, BaseUrl is settled by
 * the create-session step before the other builders read it. The register request is sent under
 * TempSessionId, while all later requests carry SessionId.
 */
namespace Alteno.Engine
{
    using Alteno.Framework;
    using Alteno.Utils;
    using System;

    public class PrepareUrl
    {
        /// <summary>
        /// These values are sent as the "full=" parameter of the buddy-list requests: "0" asks for
        /// a delta and "1" for the full list.
        /// </summary>
        public const string REFRESH_BUDDY_DELTA = "0";
        public const string REFRESH_BUDDY_FULL = "1";

        /// <summary>
        /// Sent as the "resp=" value of an authorization request: ACCEPT when the request is
        /// granted, REJECT when it is refused.
        /// </summary>
        public const string ACCEPT = "11";
        public const string REJECT = "30";

        /// <summary>
        /// Every member has an explicit value, and the values are not in declaration order. For
        /// example, GET_DELTA_BUDDIES is 121 and sits between 113 and 114, and SENDCHAT_ERROR is
        /// 200 but follows a member valued 300.
        /// </summary>
        public enum HttpStates
        {
            HTTP_STATE_DEFAULT = 0,
            HTTP_STATE_CREATE_SESSION = 100,
            HTTP_STATE_GET_REG_KEY = 101,
            HTTP_STATE_PREPARE_CALL = 102,
            HTTP_STATE_REDIRECT = 103,
            HTTP_STATE_LOGOUT = 104,
            HTTP_STATE_SENDCHAT = 105,
            HTTP_STATE_CALL_FORWARD = 106,
            HTTP_STATE_ADD_CONTACT = 107,
            HTTP_STATE_REMOVE_CONTACT = 108,
            HTTP_STATE_SET_MY_STATUS = 109,
            HTTP_STATE_ADD_SKYPEOUT_CONTACT = 110,
            HTTP_STATE_AUTHORIZE = 111,
            HTTP_STATE_GET_HELP = 112,
            HTTP_STATE_GET_FULL_BUDDIES = 113,
            HTTP_STATE_GET_DELTA_BUDDIES = 121,
            HTTP_STATE_CREATE_SESSION_NEW_ACC = 114,
            HTTP_STATE_GET_REG_KEY_NEW_ACC = 115,
            HTTP_STATE_GET_CHATS = 116,
            HTTP_STATE_CHANGE_CHAT_TOPIC = 117,
            HTTP_STATE_LEAVE_CHAT = 118,
            HTTP_STATE_ADD_CHAT_BUDDY = 119,
            HTTP_STATE_CREATE_CHAT = 120,
            HTTP_STATE_CHANGE_CHAT_TOPIC_ERROR = 122,

            HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN = 300,
            HTTP_STATE_SENDCHAT_ERROR = 200,
            HTTP_STATE_EDIT_REMOVE_SKYPE_OUT = 301,
            HTTP_STATE_EDIT_ADD_SKYPE_OUT = 302,
            HTTP_OPEN_PUSH_CONNECTION = 303 //async connection push   
        }

        /// <summary>
        /// Each operation's URL is assembled from these fragments in declaration order. The "First"
        /// fragment carries the script path and opens the query, and each later one starts with
        /// "&amp;".
        /// </summary>
        private const string createSessionFirst = "/script/create_session.pl";
        private const string createSessionSecond = "?oldsid=";

        private const string registerUrlFirst = "/script/get_reg_key.pl?name=";
        private const string registerUrlSecond = "&pass=";
        private const string registerUrlThird = "&version=";
        private const string registerFwdNumber = "&fwdnbr=";
        private const string registerFwdAction = "&act=";
        private const string registerSessionID = "&sid=";
        private const string registerNewAccount = "&new=1";
        private const string registerDevice = "&device=";
        private const string registerFirstUse = "&firstuse=";
        private const string registerLanguage = "&lang=";
        private const string registerBuild = "&build=";
        private const string registerCap = "&cap=";  

        private const string requestBuddiesUrl = "/script/buddy_txt_list.pl?sid=";
        private const string requestBuddiesLang = "&lang=";
        private const string requestBuddiesBg = "&bg=";
        private const string requestBuddiesType = "&full=";

        private const string requestBuddiesGCD = "&gcd=";
        private const string requestBuddiesLastEvent = "&lastevent=";

        private const string requestPrepareCallFirst = "/script/prepare_call.pl?sid=";
        private const string requestPrepareCallName = "&name=";
        private const string requestPrepareCallDest = "&dest=";

        private const string requestLogout = "/script/logoff.pl?sid=";
        private const string requestLogoutMin = "&http-min=";
        private const string requestLogoutMax = "&http-max=";
        private const string requestLogoutRavg = "&http-ravg=";
        private const string requestLogoutWs = "&http-ws=";
        private const string requestLogoutConn = "&http-conn=";
        private const string requestLogoutTimeout = "&http-timeout=";
        private const string requestLogoutTimeoutNum = "&http-ts=";

        private const string sendChatFirst = "/script/send_txt.pl?sid=";
        private const string sendChatSecond = "&chatroom=";
        private const string sendChatThird = "&message=";

        private const string callForwardFirst = "/script/set_call_fwd.pl?sid=";
        private const string callForwardSecond = "&act=";
        private const string callForwardThird = "&nbr=";

        private const string addContactFirst = "/script/addbuddy.pl?sid=";
        private const string addContactSecond = "&buddy=";
        private const string addContactThird = "&msg=";

        private const string addSkypeContactFirst = "/script/addbuddy.pl?sid=";
        private const string addSkypeContactSecond = "&buddy=";
        private const string addSkypeContactThird = "&dname=";

        private const string removeContactFirst = "/script/rembuddy.pl?sid=";
        private const string removeContactSecond = "&buddy=";

        private const string setMyStatusFirst = "/script/change_own_state.pl?sid=";
        private const string setMyStatusSecond = "&status=";

        private const string authFirst = "/script/auth.pl?sid=";
        private const string authSecond = "&id=";
        private const string authThird = "&resp=";

        private const string getHelp = "/script/getHelp.pl?lang=";

        private const string getCreateChatFirst = "/script/createChatRoom.pl?sid=";
        private const string getCreateChatSecond = "&target=";

        private const string getChatsFirst = "/script/getChatData.pl?sid=";
        private const string getChatsLastEvent = "&lastevent=";

        private const string changeChatTopicFirst = "/script/changeChatTopic.pl?sid=";
        private const string changeChatTopicSecond = "&chatroom=";
        private const string changeChatTopicThird = "&topic=";

        private const string addChatBuddyFirst = "/script/addChatBuddies.pl?sid=";
        private const string addChatBuddySecond = "&chatroom=";
        private const string addChatBuddyThird = "&buddies=";

        private const string leaveChatFirst = "/script/leaveChat.pl?sid=";
        private const string leaveChatSecond = "&chatroom=";

        public const string ALTENO_S60 = "alteNo-S60";
        public const string SKYPE_S60 = "Skype-S60";
        public const string ALTENO_BBI = "alteNo-BBI";
        public const string SKYPE_BBI = "Skype-BBI";
        public const string ALTENO_UIQ = "alteNo-UIQ";
        public const string SKYPE_UIQ = "Skype-UIQ";
        public const string ALTENO_JCS = "alteNo-JCS";
        public const string SKYPE_JCS = "Skype-JCS";
        public const string ALTENO_BREW = "alteNo-BREW";
        public const string SKYPE_BREW = "Skype-BREW";
        public const string ALTENO_WMS = "alteNo-WMstd";
        public const string SKYPE_WMS = "Skype-WMS";
        public const string ALTENO_PPC = "alteNo-WMpro";
        public const string ALTENO_WMS_WIFI = "alteNo-WMstd-wifi";
        public const string ALTENO_PPC_WIFI = "alteNo-WMpro-wifi";
    
        /// <summary>
        /// Sent unchanged as the "cap=" parameter on every registration.
        /// </summary>
        private const string REGISTER_CAP_VALUE = "chat:2,push:2";

        private const string m_pushConnection = "/cgi-bin/alive.pl?sid=";
        private const string pushConnection = "/cgi-bin/alive.pl?sid=";

        /// <summary>
        /// Supplies every host, session id and user setting read here, and receives BaseUrl and
        /// FirstTime when those are written back.
        /// </summary>
        private ConfigManager proper;

        private const string pbSelect = "&src=pbselect";
        private const string appUi = "&src=appui";

        public PrepareUrl(ConfigManager properties)
        {
            this.proper = properties;
        }

        /// <summary>
        /// Returns BaseUrl plus the create-session script. When a previous SessionId exists, it is
        /// passed as oldsid. For example, with SessionId "abc" the URL ends in
        /// "create_session.pl?oldsid=abc".
        /// </summary>
        public virtual string FetchCreateSessionUrl()
        {
            string rc = "";

            string old = proper.SessionId;

            string backupHost = proper.BackupHost;
            // BaseUrl is kept only when a backup host is configured and BaseUrl already equals it.
            // In every other case it is reset to DefaultSkHost before the URL is built.
            if (null == backupHost || backupHost.Length == 0)
            {
                proper.BaseUrl = proper.DefaultSkHost;
            }
            else if (string.CompareOrdinal(proper.BaseUrl, backupHost) != 0)
            {
                proper.BaseUrl = proper.DefaultSkHost;
            }

            // A null or empty session id sends no oldsid parameter at all.
            if (old == null || old.Length == 0)
                rc = proper.BaseUrl + createSessionFirst;
            else
                rc = proper.BaseUrl + createSessionFirst + createSessionSecond + old;


            return rc;
        }

        /// <summary>
        /// Builds the login/registration URL. Username and password are URL-encoded. The client
        /// version is read from the shared ConfigManager.Instance, not from the injected settings.
        /// Parameters follow in a fixed order: sid, optional new=1, fwdnbr/act, device, lang,
        /// firstuse, build and cap.
        /// </summary>
        public virtual string FetchRegisterUrl(bool newAccount)
        {
            string version = Framework.ConfigManager.Instance.ClientVersion;

            string rc = proper.BaseUrl + registerUrlFirst +
                        UrlEncoder.Encode(proper.Username) + registerUrlSecond +
                        UrlEncoder.Encode(proper.Password) + registerUrlThird +
                        version;

            // Registration uses TempSessionId, the id that exists before login completes, rather
            // than SessionId.
            rc += registerSessionID + proper.TempSessionId;


            if (newAccount)
            {
                rc += registerNewAccount;
            }

            // A forward number needs at least two characters. A null, empty or one-character
            // number sends "&fwdnbr=&act=0" whatever ForwardEnabled holds.
            if (null != proper.ForwardNumber && proper.ForwardNumber.Length > 1)
            {
                rc += registerFwdNumber + UrlEncoder.Encode(proper.ForwardNumber) +
                      registerFwdAction + Convert.ToString(proper.ForwardEnabled);
            }
            else
            {
                rc += "&fwdnbr=&act=0";
            }


            // Add device and language parameters
            string tmp_str = proper.DriverName;
            // A null or whitespace-only driver name is replaced by a fixed placeholder. The device
            // and language values are appended without URL encoding.
            if (null == tmp_str || tmp_str.Trim().Length <= 0)
            {
                tmp_str = "unkown";
            }

            rc += registerDevice + tmp_str;


            tmp_str = proper.Language;
            if (null == tmp_str || tmp_str.Trim().Length <= 0)
            {
                tmp_str = "EN";
            }

            rc += registerLanguage + tmp_str;


            // The first-use stamp is created once, in UTC, and saved into the settings. Later
            // registrations then resend the same value instead of a new time.
            if (null == proper.FirstTime || proper.FirstTime.Length == 0)
            {
                DateTime firstTime = DateTime.Now.ToUniversalTime();
                proper.FirstTime = firstTime.ToString("yyyy-MM-dd-hh-mm");
            }


            rc += registerFirstUse + proper.FirstTime;

            // The build name is fixed here and does not use the ALTENO_* constants.
            rc += registerBuild + "alteNo-WMpro";
            rc += registerCap + REGISTER_CAP_VALUE;

            return rc;
        }

        /// <summary>
        /// Full-list request that carries only sid and full=1. Unlike FetchBuddyFullListUrl, it has
        /// no bg, lang or chat-data parameters.
        /// </summary>
        public virtual string FetchBuddyListUrl()
        {

            return proper.BaseUrl + requestBuddiesUrl + proper.SessionId + requestBuddiesType + REFRESH_BUDDY_FULL;
        }

        /// <summary>
        /// Shares its prefix with the full list from FetchBuddyTextList and differs only in full=0.
        /// </summary>
        public virtual string FetchBuddyDeltaListUrl()
        {
            string result;
            result = FetchBuddyTextList() + requestBuddiesType + REFRESH_BUDDY_DELTA;
            return result;
        }

        public virtual string FetchBuddyFullListUrl()
        {
            string result;
            result = FetchBuddyTextList();
            result = result + requestBuddiesType + REFRESH_BUDDY_FULL;

            // Chat data is requested only when IsGetChatData is exactly "1". The last event id
            // then bounds what the server returns, giving for example "&gcd=1&lastevent=42".
            if (proper.IsGetChatData == "1")
            {
                result += requestBuddiesGCD + proper.IsGetChatData + requestBuddiesLastEvent + proper.LastEvent;
            }
            
            return result;
        }

        /// <summary>
        /// Common prefix for the delta and full buddy lists: base URL, sid, a fixed bg=0 and the
        /// language.
        /// </summary>
        private string FetchBuddyTextList()
        {
            string result;
            result = proper.BaseUrl +
                     requestBuddiesUrl + proper.SessionId;

            result += requestBuddiesBg + "0";

            string language;
            // The language comes from the shared ConfigManager.Instance and has no "EN" fallback
            // here. A null or empty language therefore yields "&lang=" with nothing after it.
            language = Framework.ConfigManager.Instance.Language;
            result = result + requestBuddiesLang + language;
            
            return result;
        }

        public virtual String FetchLogoutUrl()
        {
            String rc = proper.BaseUrl + requestLogout + proper.SessionId;

            return rc;
        }

        /// <summary>
        /// An empty or blank language falls back to "EN". A BaseUrl of "0" uses a fixed help host;
        /// with none known yet (before the first session) the server setting is used.
        /// </summary>
        public virtual string FetchHelpUrl()
        {
            // Like the other language readers except FetchRegisterUrl, this reads the shared
            // instance rather than the injected settings.
            string tmp = Framework.ConfigManager.Instance.Language;

            if (null == tmp || tmp.Trim().Length <= 0)
            {
                tmp = "EN";
            }

            string baseUrl;

            // The "0" check comes first, so that value never reaches the empty or normal branches.
            if (proper.BaseUrl == "0")
                baseUrl = "https://app1.example";
            else if (String.IsNullOrEmpty(proper.BaseUrl))
                baseUrl = proper.DefaultSkHost;
            else
                baseUrl = proper.BaseUrl;

            string rc = baseUrl + getHelp + tmp;
            return rc;
        }

        /// <summary>
        /// Call URLs start from CallUrl rather than BaseUrl. buddyId is URL-encoded, while
        /// buddyName is appended as passed. The trailing src parameter is pbselect for a phone-book
        /// number and appui otherwise.
        /// </summary>
        public virtual string FetchPrepareCallUrl(string buddyName, string buddyId, bool isPhoneBookNum)
        {
            if (isPhoneBookNum)
            {
                return proper.CallUrl +
                   requestPrepareCallFirst + proper.SessionId +
                   requestPrepareCallName + buddyName +
                   requestPrepareCallDest + UrlEncoder.Encode(buddyId) + pbSelect;
            }
            else
            {
                return proper.CallUrl +
                       requestPrepareCallFirst + proper.SessionId +
                       requestPrepareCallName + buddyName +
                       requestPrepareCallDest + UrlEncoder.Encode(buddyId) + appUi;
            }
        }

        /// <summary>
        /// Same as FetchPrepareCallUrl but with no name parameter: the encoded buddyName becomes
        /// the dest value.
        /// </summary>
        public virtual string FetchPrepareSkypeoutCallUrl(string buddyName, bool isPhoneBookNum)
        {
            if (isPhoneBookNum)
            {
                return proper.CallUrl +
                   requestPrepareCallFirst + proper.SessionId +
                   requestPrepareCallDest + UrlEncoder.Encode(buddyName) + pbSelect;
            }
            else
            {
                return proper.CallUrl +
                       requestPrepareCallFirst + proper.SessionId +
                       requestPrepareCallDest + UrlEncoder.Encode(buddyName) + appUi;
            }

        }

        public virtual string FetchAddBuddyUrl(string buddyName, string msg)
        {
            string rc = proper.BaseUrl + addContactFirst + proper.SessionId + addContactSecond + UrlEncoder.Encode(buddyName);
            // A null or whitespace-only message omits the msg parameter entirely.
            if (null != msg && msg.Trim().Length != 0)
                rc += addContactThird + UrlEncoder.Encode(msg);
            return rc;
        }

        /// <summary>
        /// Uses the same addbuddy script as FetchAddBuddyUrl, but sends a display name as dname.
        /// Unlike msg there, a whitespace-only name is still sent.
        /// </summary>
        public string GetAddSkypeBuddyUrl(string skypeNumber, string skypeName)
        {
            string rc = proper.BaseUrl + addSkypeContactFirst + proper.SessionId + addSkypeContactSecond + UrlEncoder.Encode(skypeNumber);
            if (null != skypeName && skypeName.Length != 0)
                rc += addSkypeContactThird + UrlEncoder.Encode(skypeName);
            return rc;
        }


        public virtual string FetchRemoveBuddyUrl(string buddy)
        {
            return proper.BaseUrl +
                   removeContactFirst + proper.SessionId +
                   removeContactSecond + UrlEncoder.Encode(buddy);

        }

        /// <summary>
        /// authId is appended as passed. Only the resp value differs between granting and refusing.
        /// </summary>
        public virtual string FetchAuthorizeUrl(string authId, bool authorize)
        {
            if (authorize)
            {
                return proper.BaseUrl +
                       authFirst + proper.SessionId +
                       authSecond + authId +
                       authThird + ACCEPT;
            }
            else
            {
                return proper.BaseUrl +
                       authFirst + proper.SessionId +
                       authSecond + authId +
                       authThird + REJECT;
            }
        }

        /// <summary>
        /// newStatus is appended without encoding, so it must already be URL-safe.
        /// </summary>
        public virtual string FetchSetStatusUrl(string newStatus)
        {
            return proper.BaseUrl +
                   setMyStatusFirst + proper.SessionId +
                   setMyStatusSecond + newStatus;
        }

        /// <summary>
        /// Takes both the action flag and the encoded forward number from the current settings, so
        /// those must be set before this is called.
        /// </summary>
        public virtual string FetchSetFwdNumberUrl()
        {
            return proper.BaseUrl +
                   callForwardFirst + proper.SessionId +
                   callForwardSecond + Convert.ToString(proper.ForwardEnabled) +
                   callForwardThird + UrlEncoder.Encode(proper.ForwardNumber);
        }

        /// <summary>
        /// The chatBuddies list is appended without encoding, so the caller supplies it in
        /// URL-ready form.
        /// </summary>
        public virtual string FetchCreateChatUrl(string chatBuddies)
        {
            return proper.BaseUrl +
                getCreateChatFirst + proper.SessionId +
                getCreateChatSecond + chatBuddies;
        }

        public virtual string FetchChatsUrl()
        {
            return proper.BaseUrl +
                        getChatsFirst + proper.SessionId;
        }

        /// <summary>
        /// Only the message is encoded. The chat room id is appended as passed.
        /// </summary>
        public virtual string FetchSendChatUrl(string chatRoomId, string msg)
        {
            return proper.BaseUrl + sendChatFirst +
             proper.SessionId + sendChatSecond +
             chatRoomId + sendChatThird + UrlEncoder.Encode(msg);
        }

        /// <summary>
        /// The topic is URL-encoded, and then every '+' in the result becomes %20. A space that the
        /// encoder wrote as '+' therefore reaches the server as %20.
        /// </summary>
        public virtual string FetchChangeChatTopicUrl(string chatRoomId, string newTopic)
        {
            string newTopicNonEncoded = UrlEncoder.Encode(newTopic);            
            string newTopicEncoded = newTopicNonEncoded.Replace("+", "%20");

            return proper.BaseUrl + changeChatTopicFirst +
             proper.SessionId + changeChatTopicSecond +
             chatRoomId + changeChatTopicThird + newTopicEncoded;
        }

        /// <summary>
        /// Like FetchCreateChatUrl, the buddy list goes in without encoding.
        /// </summary>
        public virtual string FetchAddChatBuddyUrl(string chatRoomId, string newBuddies)
        {
            return proper.BaseUrl + addChatBuddyFirst +
             proper.SessionId + addChatBuddySecond +
             chatRoomId + addChatBuddyThird + newBuddies;
        }

        public virtual string FetchLeaveChatUrl(string chatRoomId)
        {
            return proper.BaseUrl + leaveChatFirst +
             proper.SessionId + leaveChatSecond +
             chatRoomId;
        }

        public string GetPushHost()
        {
            string rc = null;

            string PREFIX = "http://";

            if (proper.PushHost == null)
            {
                return null;
            }

            if (proper.PushHost.IndexOf(PREFIX) == -1)
                return null;

            rc = proper.PushHost.Substring(PREFIX.Length);

            return rc;
        }

        /// <summary>
        /// Unlike GetPushHost, this keeps PushHost exactly as stored, scheme included.
        /// </summary>
        public string GetPushSendStringUrl()
        {
            return proper.PushHost + pushConnection + proper.SessionId;
        }

        /// <summary>
        /// Returns only a query fragment: the http-min, http-max, http-ravg, http-ws, http-timeout
        /// and http-ts parameters, meant to follow a logout URL.
        /// </summary>
        private String AddStatistics(HttpStatistics statistics)
        {
            // Must run before the properties are read so that they reflect the current
            // measurements.
            statistics.EvaluateStatistics();

            long m = statistics.Min;
            long ma = statistics.Max;
            long me = statistics.Average;
            String ws = statistics.WindowSize;
            long t = statistics.TimeoutTime;
            long ts = statistics.TimeoutAmount;

            Utils.Logger.Log.Debug("Connection Statistics: " +
                                   "http-min=" + m +
                                   " http-max=" + ma +
                                   " http-avg=" + me +
                                   " http-ws" + ws +
                                   "timeout=" + t +
                                   "timeoutNum=" + ts);

            string s = requestLogoutMin + m +
                      requestLogoutMax + ma +
                      requestLogoutRavg + me +
                      requestLogoutWs + ws +
                      requestLogoutTimeout + t +
                      requestLogoutTimeoutNum + ts;

            return s;
        }

        /// <summary>
        /// Appends the statistics fragment after the logout URL's sid, giving for example
        /// "logoff.pl?sid=abc&amp;http-min=…".
        /// </summary>
        public string GetLogoutUrlWithStatistics(HttpStatistics i_statistics)
        {
            string result = FetchLogoutUrl() + AddStatistics(i_statistics);

            return result;
        }
    }
}
