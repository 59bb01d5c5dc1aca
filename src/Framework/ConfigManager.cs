/*
 * Keeps the client's settings in the current user's registry hive, in one device-wide key and one
 * key per user name, and also touches a system sound key, a notification key and a machine-wide
 * startup key. Most properties write through: the setter caches the value in a private field and
 * writes it at once, while the getter reads the registry again on every call, so the registry is
 * what callers actually see. The per-user key is chosen by the cached username field, so Username
 * must be set before other per-user properties are read or written. InitDefault seeds device
 * defaults, InitUserInfo fills missing per-user values after a user is known, and all callers
 * share the one instance returned by Instance.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.WindowsCE.Forms;
using System.Text;
using Alteno.Utils;
using Alteno.Utils.Cryptography;
using static Alteno.Utils.Logger;

namespace Alteno.Framework
{
    /// <summary>
    /// Stores client settings in the registry. Device-wide values live under
    /// Software\alteNo\Skype\Device and per-user values under
    /// Software\alteNo\Skype\User\&lt;username&gt;.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// Created when the type is initialized. Instance only builds a new object if this field
        /// has become null, so every caller shares this object and, with it, the cached username
        /// that picks the per-user key.
        /// </summary>
        private static ConfigManager configMapping = new ConfigManager();

        //WLAN用户验证
        public const string DEFAULT_WLAN_USERNAME = "wifidemo2";
        /// <summary>
        /// These WLAN account defaults are written only by InitDefault. Afterwards the
        /// WLanUserName, WLanPassword and WLanServer properties read and overwrite the stored
        /// copies in the device key.
        /// </summary>
        public const string DEFAULT_WLAN_PASSWORD = "<WLAN_PASSWORD>";
        public const string DEFAULT_WLAN_SERVER = "dev10.voicegateway.example";

        //自动登录
        public const string AUTO_LOGIN_YES = "Y";
        /// <summary>
        /// Auto-login flag values are stored as text. InitUserInfo compares the stored IsAutoLogin
        /// with AUTO_LOGIN_YES to decide whether the password is saved.
        /// </summary>
        public const string AUTO_LOGIN_NO = "N";

        //是否推送
        public const string IS_PUSH_ENABLED_YES = "Y";
        public const string IS_PUSH_ENABLED_NO = "N";
        /// <summary>
        /// The chat-data flag is stored as "1" or "0", unlike the "Y"/"N" push flag above, in the
        /// per-user IsGetChatData value.
        /// </summary>
        public const string GET_CHAT_DATA_YES = "1";
        public const string GET_CHAT_DATA_NO = "0";
        /// <summary>
        /// Name of the startup entry that IsAutoStart writes under the machine-wide init key. Its
        /// data is the full path of the module that runs this code.
        /// </summary>
        public const string AUTO_START_NAME = "Launch89";

        /// <summary>
        /// Keys actually read and written use the "Software\alteNo\Skype" paths built in the
        /// helpers below, not this constant.
        /// </summary>
        public const string SOFTWARE_REGEDIT_PATH = "Software";
        public const string STORE_REGEDIT_PATH = SOFTWARE_REGEDIT_PATH + @"\alteNo\Skype";
        /// <summary>
        /// These are absolute key paths under the current user hive for the call-start sound
        /// category and for this application's notification settings. They are used by the sound
        /// helpers near the end of the class.
        /// </summary>
        public const string SOUND_VALUE_PATH = @"\ControlPanel\SoundCategories\CallStart";
        public const string SMS_SOUND_FILE_PATH = @"\ControlPanel\Notifications\alteNoForSkype";
        public const string DEVICE_PATH = @"\Device\";
        public const string USER_PATH = @"\User\";
        public const string OLD_PATH = @"\Old\";

        /// <summary>
        /// Key under the local machine hive that holds the startup entry. It is written, checked
        /// and deleted only through IsAutoStart and its three helpers.
        /// </summary>
        public const string START_REGEDIT_PATH = @"init";

        /// <summary>
        /// Value names stored in the device key. That key is shared by every account that logs in
        /// on this client, unlike the per-user values further down.
        /// </summary>
        public const string REGEDIT_VERSION_STRICT = "VersionRestrict";
        public const string REGEDIT_DEFAULTSKHOST = "DefaultSkHost";
        public const string REGEDIT_BACKUPHOST = "BackupHost";
        public const string REGEDIT_UPDATEFREQUENCY = "UpdateFrequency";
        public const string REGEDIT_SKYPEOUTENABLED = "SkypeOutEnabled";

        public const string REGEDIT_TEMP_SESSIONID = "TempSessionId";
        public const string REGEDIT_SESSIONID = "SessionId";

        /// <summary>
        /// Username and Password are kept in the key of the user they belong to. LastUsername and
        /// LastPassword can read them back for the account named by the device-level LastLoginUser
        /// without switching the current user.
        /// </summary>
        public const string REGEDIT_USERNAME = "Username";
        public const string REGEDIT_PASSWORD = "Password";
        public const string REGEDIT_FORWORDNUMBER = "ForwardNumber";
        public const string REGEDIT_SHOWNUMBER = "ShowNumber";
        public const string REGEDIT_FORWARDENABLED = "ForwardEnabled";
        public const string REGEDIT_FIRSTTIME = "FirstTime";

        public const string REGEDIT_BASEURI = "BaseUrl";
        public const string REGEDIT_CALLURI = "CallUrl";
        public const string REGEDIT_CALLNUMBER = "CallNumber";
        public const string REGEDIT_SERVERVERSION = "ServerVersion";
        public const string REGEDIT_CLIENTVERSION = "ClientVersion";
        public const string REGEDIT_LASTLOGINUSER = "LastLoginUser";

        public const string REGEDIT_LOGLEVEL = "LogLevel";
        public const string REGEDIT_PROPERTYPATH = "PropertyFilePath";
        public const string REGEDIT_ISAUTOLOGIN = "IsAutoLogin";
        public const string REGEDIT_SOUNDANDVIBRA = "SoundAndVibra";
        public const string REGEDIT_MAXCHATSESSION = "MaxChatSession";
        public const string REGEDIT_MAXCHATSIZE = "MaxChatSize";
        public const string REGEDIT_CHATTEMPLATE1 = "ChatTemplate1";
        public const string REGEDIT_CHATTEMPLATE2 = "ChatTemplate2";
        public const string REGEDIT_CHATTEMPLATE3 = "ChatTemplate3";
        public const string REGEDIT_CHATTEMPLATE4 = "ChatTemplate4";
        public const string REGEDIT_CHATTEMPLATE5 = "ChatTemplate5";
        public const string REGEDIT_CHATTEMPLATE6 = "ChatTemplate6";
        public const string REGEDIT_CHATTEMPLATE7 = "ChatTemplate7";
        public const string REGEDIT_CHATTEMPLATE8 = "ChatTemplate8";
        public const string REGEDIT_CHATTEMPLATE9 = "ChatTemplate9";
        public const string REGEDIT_CHATTEMPLATE0 = "ChatTemplate0";
        public const string REGEDIT_DRIVERNAME = "DriverName";
        public const string REGEDIT_LANGUAGE = "Language";
        public const string REGEDIT_SOUND_FILE = "SoundFile";
        public const string REGEDIT_CHATMSG_OLDHOUR = "ChatMsgOldHour";
        public const string REGEDIT_CHATMSG_HISTORY_SIZE = "ChatMsgHistorySize";

        public const string REGEDIT_PUSH_HOST = "PushHost";
        public const string REGEDIT_ISPUSHENABLED = "IsPushEnabled";
        public const string REGEDIT_IN_NUM = "InNum";
        public const string REGEDIT_IN_NAME = "InName";
        public const string REGEDIT_LAST_EVENT = "LastEvent";
        public const string REGEDIT_IS_GET_CHAT_DATA = "IsGetChatData";

        //记录上次sessionid
        public const string REGEDIT_OLD_SID = "OldSessionId";

        //WLAN账号验证
        public const string REGEDIT_WLAN_USERNAME = "WLanUserName";
        public const string REGEDIT_WLAN_PASSWORD = "WLanPassword";
        public const string REGEDIT_WLAN_SERVER = "WlanServer";
        public const string REGEDIT_WIFI_TYPE = "WifiType";
        public const string REGEDIT_INIT_VOL = "InitVol";
        public const string REGEDIT_TEMP_INIT_VOL = "TempInitVol";

        /// <summary>
        /// Value names inside the notification key. InitDefault writes Duration and Options as
        /// DWORD values and Wave as a string, and the SoundFile getter reads Wave.
        /// </summary>
        public const string REGEDIT_SMS_SOUND_DEFAULT = "Default";
        public const string REGEDIT_SMS_SOUND_AVAILABLEOPTIONS = "AvailableOptions";
        public const string REGEDIT_SMS_SOUND_DURATION = "Duration";
        public const string REGEDIT_SMS_SOUND_OPTIONS = "Options";
        public const string REGEDIT_SMS_SOUND_WAVE = "Wave";

        /// <summary>
        /// Display texts for the sound-and-vibration choices. They are looked up once, when the
        /// type is initialized, in whatever resource language is active then.
        /// OPTION_SOUND_AND_VIBRA is the default that InitUserInfo gives a new user.
        /// </summary>
        public static string OPTION_OFF = ResourceManager.Instance.GetResourceString("option_off");
        public static string OPTION_SOUND_ONLY = ResourceManager.Instance.GetResourceString("option_sound_only");
        public static string OPTION_VIBRA_ONLY = ResourceManager.Instance.GetResourceString("option_vibra_only");
        public static string OPTION_SOUND_AND_VIBRA = ResourceManager.Instance.GetResourceString("option_sound_and_vibra");

        private String altenoDefaultHost = null;
        private String altenoBackupHost = null;
        private int updateFrequency;
        private String skypeOutEnabled = null;

        private String sessionId; // session
        private String callUrl;   // callURI
        private String callNumber; // callNumber
        private String baseUrl;    // baseUri
        private String serverVersion; // Server version
        private String forwardNumber = null; // forwardNumber
        private String showNumber = null;

        private String logLevel = null;
        private String propertyFilePath = null;
        /// <summary>
        /// Unlike the other cached fields, this one changes behavior: it names the subkey used by
        /// every per-user read and write helper. It stays null until the Username setter runs or
        /// InitDefault turns it into an empty string.
        /// </summary>
        private String username = null;
        private String password = null;
        private String firstTime = null;
        private String maxChatSession = null;
        /// <summary>
        /// The ForwardEnabled getter overwrites this field with each parsed value, and the setter
        /// overwrites it with each new value.
        /// </summary>
        private int forwardEnabled = 0;
        private String lastLoginUser = null;

        private string isAutoLogin = null;
        private string soundAndVibra = null;

        private string clientVersion = null;
        private int smartPhoneType;

        private string maxChatSize = null;

        private String chatTemplate1 = null;
        private String chatTemplate2 = null;
        private String chatTemplate3 = null;
        private String chatTemplate4 = null;
        private String chatTemplate5 = null;
        private String chatTemplate6 = null;
        private String chatTemplate7 = null;
        private String chatTemplate8 = null;
        private String chatTemplate9 = null;
        private String chatTemplate0 = null;
        private String driverName = null;
        private String language = null;
        private String soundFile = null;
        private String chatMsgOldHour = null;
        private String chatMsgHistorySize = null;

        private String pushHost = null;
        private String isPushEnabled = null;
        private String inName = null;
        private String inNum = null;

        private String tempSessionId = null;
        private String versionStrict = null;

        private String lastEvent = null;
        private String isGetChatData = null;        //是否获得聊天记录数据

        private String oldSessionId = null;

        private String wLanUserName = null;
        private String wLanServer = null;
        private String wLanPassword = null;

        private String wifiType = null;
        private String initVol = null;
        private String tempInitVol = null;

        private bool isAutoStart = false;

        public String DefaultSkHost
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_DEFAULTSKHOST);
            }
            set
            {
                this.altenoDefaultHost = value;
                WriteDeviceRegedit(REGEDIT_DEFAULTSKHOST, this.altenoDefaultHost);
            }
        }

        public String BackupHost
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_BACKUPHOST);
            }
            set
            {
                this.altenoBackupHost = value;
                WriteDeviceRegedit(REGEDIT_BACKUPHOST, this.altenoBackupHost);
            }
        }

        public int UpdateFrequency
        {
            get
            {
                // Int32.Parse throws when the stored value is missing (null) or not a number.
                // Callers therefore rely on InitDefault, which writes "60", or on an earlier set
                // having stored a number.
                return Int32.Parse(ReadDeviceRegedit(REGEDIT_UPDATEFREQUENCY));
            }
            set
            {
                this.updateFrequency = value;
                WriteDeviceRegedit(REGEDIT_UPDATEFREQUENCY, this.updateFrequency.ToString());
            }
        }

        public String SkypeOutEnabled
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_SKYPEOUTENABLED);
            }
            set
            {
                this.skypeOutEnabled = value;
                WriteDeviceRegedit(REGEDIT_SKYPEOUTENABLED, this.skypeOutEnabled);
            }
        }

        public String SessionId
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_SESSIONID);
            }
            set
            {
                this.sessionId = value;
                WriteDeviceRegedit(REGEDIT_SESSIONID, this.sessionId);
                // Every value set through this property is copied into OldSessionId. Writes that
                // bypass the setter, such as InitDefault storing an empty SessionId, leave
                // OldSessionId holding the last id that was set here.
                OldSessionId = this.sessionId;
            }
        }

        public String TempSessionId
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_TEMP_SESSIONID);
            }
            set
            {
                this.tempSessionId = value;
                WriteDeviceRegedit(REGEDIT_TEMP_SESSIONID, this.tempSessionId);
            }
        }

        public String BaseUrl
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_BASEURI);
            }
            set
            {
                this.baseUrl = value;
                WriteDeviceRegedit(REGEDIT_BASEURI, this.baseUrl);
            }
        }

        public String CallUrl
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_CALLURI);
            }
            set
            {
                this.callUrl = value;
                WriteDeviceRegedit(REGEDIT_CALLURI, this.callUrl);
            }
        }

        public String CallNumber
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_CALLNUMBER);
            }
            set
            {
                this.callNumber = value;
                WriteDeviceRegedit(REGEDIT_CALLNUMBER, this.callNumber);
            }
        }

        public String ClientVersion
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_CLIENTVERSION);
            }
            set
            {
                this.clientVersion = value;
                WriteDeviceRegedit(REGEDIT_CLIENTVERSION, this.clientVersion);
            }
        }

        public String ServerVersion
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_SERVERVERSION);
            }
            set
            {
                this.serverVersion = value;
                // A null value is cached in the field but never written, so the stored version
                // keeps its previous text.
                if (this.serverVersion == null)
                    return;
                string s = this.serverVersion;
                // Only the first line is kept. For example, "2.1.7\nnotes" is stored as "2.1.7"; a
                // value with no newline is stored unchanged.
                int idx = this.serverVersion.IndexOf("\n");
                if (idx != -1)
                    s = this.serverVersion.Substring(0, idx);
                this.serverVersion = s;
                WriteDeviceRegedit(REGEDIT_SERVERVERSION, this.serverVersion);
            }
        }

        public String LogLevel
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_LOGLEVEL);
            }
            set
            {
                this.logLevel = value;
                WriteDeviceRegedit(REGEDIT_LOGLEVEL, this.logLevel);
            }
        }

        public String PropertyFilePath
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_PROPERTYPATH);
            }
            set
            {
                this.propertyFilePath = value;
                WriteDeviceRegedit(REGEDIT_PROPERTYPATH, this.propertyFilePath);
            }
        }

        public String MaxChatSession
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_MAXCHATSESSION);
            }
            set
            {
                this.maxChatSession = value;
                WriteDeviceRegedit(REGEDIT_MAXCHATSESSION, this.maxChatSession);
            }
        }

        public String MaxChatSize
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_MAXCHATSIZE);
            }
            set
            {
                this.maxChatSize = value;
                WriteDeviceRegedit(REGEDIT_MAXCHATSIZE, this.maxChatSize);
            }
        }

        public String LastLoginUser
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_LASTLOGINUSER);
            }
            set
            {
                this.lastLoginUser = value;
                WriteDeviceRegedit(REGEDIT_LASTLOGINUSER, this.lastLoginUser);
            }
        }

        public String DriverName
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_DRIVERNAME);
            }
            set
            {
                this.driverName = value;
                WriteDeviceRegedit(REGEDIT_DRIVERNAME, this.driverName);
            }
        }

        public String Language
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_LANGUAGE);
            }
            set
            {
                this.language = value;
                WriteDeviceRegedit(REGEDIT_LANGUAGE, this.language);
            }
        }

        public String FirstTime
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_FIRSTTIME);
            }
            set
            {
                this.firstTime = value;
                WriteDeviceRegedit(REGEDIT_FIRSTTIME, this.firstTime);
            }
        }

        public String ChatMsgOldHour
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_CHATMSG_OLDHOUR);
            }
            set
            {
                this.chatMsgOldHour = value;
                WriteDeviceRegedit(REGEDIT_CHATMSG_OLDHOUR, this.chatMsgOldHour);
            }
        }

        public String ChatMsgHistorySize
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_CHATMSG_HISTORY_SIZE);
            }
            set
            {
                this.chatMsgHistorySize = value;
                WriteDeviceRegedit(REGEDIT_CHATMSG_HISTORY_SIZE, this.chatMsgHistorySize);
            }
        }

        public String Username
        {
            get
            {
                // The read uses the key chosen by the cached username field. It gives "" when that
                // key is missing and null when the key has no Username value.
                return this.ReadUserRegedit(REGEDIT_USERNAME);
            }
            set
            {
                // The field is set before the write, so the name lands in the new user's own key.
                // Every later per-user read and write then switches to that key.
                this.username = value;
                this.WriteUserRegedit(REGEDIT_USERNAME, this.username);
            }
        }

        public String LastUsername
        {
            get
            {
                String valueStr = null;
                try
                {
                    // Reads the Username value from the key of the user named by the device-level
                    // LastLoginUser, independent of the currently selected user. Any exception is
                    // logged at debug level and becomes an empty string.
                    valueStr = this.ReadLastUserRegedit(REGEDIT_USERNAME);
                }
                catch (Exception e)
                {
                    valueStr = "";
                    Log.Debug(e.Message);
                }

                return valueStr;
            }
        }

        /// <summary>
        /// 获取用户密码
        /// </summary>
        public String Password
        {
            get
            {
                String value = "";

                try
                {
                    // Reads the binary value and decrypts it with the shared
                    // RC2CryptoServiceProvider instance. A missing key, a missing value or a null
                    // decryption result leaves the result as "". Exceptions are logged as errors
                    // and also give "".
                    byte[] readValue = this.ReadByteUserRegedit(REGEDIT_PASSWORD);
                    if (readValue != null)
                    {
                        byte[] resultData = RC2CryptoServiceProvider.Instance.DecryptValue(readValue);
                        if (resultData != null)
                            value = Encoding.ASCII.GetString(resultData, 0, resultData.Length);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }

                return value;
            }

            set
            {
                try
                {
                    this.password = value;
                    byte[] writeValue = null;
                    // A null or whitespace-only password skips encryption, and null is passed to
                    // the binary write in place of encrypted bytes. Any other text is
                    // ASCII-encoded and encrypted first.
                    if (this.password != null && this.password.Trim().Length > 0)
                    {
                        byte[] valueArray = Encoding.ASCII.GetBytes(this.password);
                        writeValue = RC2CryptoServiceProvider.Instance.EncryptValue(valueArray);
                    }
                    WriteByteUserRegedit(REGEDIT_PASSWORD, writeValue);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            }
        }

        public String LastPassword
        {
            get
            {
                byte[] readValue = null;
                string value = "";
                try
                {
                    // Uses the same decryption path as Password, but against the key of the
                    // device-level LastLoginUser. This works before Username has selected any
                    // user. Exceptions are logged at debug level and give "".
                    readValue = this.ReadByteLastUserRegedit(REGEDIT_PASSWORD);
                    if (readValue != null)
                    {
                        byte[] resultData = RC2CryptoServiceProvider.Instance.DecryptValue(readValue);
                        if (resultData != null)
                            value = Encoding.ASCII.GetString(resultData, 0, resultData.Length);
                    }
                }
                catch (Exception e)
                {
                    Log.Debug(e.Message);
                }

                return value;
            }
        }

        public String IsAutoLogin
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_ISAUTOLOGIN);
            }
            set
            {
                this.isAutoLogin = value;
                WriteDeviceRegedit(REGEDIT_ISAUTOLOGIN, this.isAutoLogin);
            }
        }

        public String SoundAndVibra
        {
            get
            {
                return ReadUserRegedit(REGEDIT_SOUNDANDVIBRA);
            }
            set
            {
                this.soundAndVibra = value;
                WriteUserRegedit(REGEDIT_SOUNDANDVIBRA, this.soundAndVibra);
            }
        }

        public String ShowNumber
        {
            get
            {
                return ReadUserRegedit(REGEDIT_SHOWNUMBER);
            }
            set
            {
                this.showNumber = value;
                WriteUserRegedit(REGEDIT_SHOWNUMBER, this.showNumber);
            }
        }

        public String ForwardNumber
        {
            get
            {
                return ReadUserRegedit(REGEDIT_FORWORDNUMBER);
            }
            set
            {
                // A null or empty number stores an empty string and leaves the cached field as it
                // was.
                if (value == null || value.Length == 0)
                    WriteUserRegedit(REGEDIT_FORWORDNUMBER, "");
                else
                {
                    // After trimming, the number is given a single leading '+', tested in this
                    // order: "+0044 1" becomes "+44 1", "0044 1" becomes "+44 1", "44 1" becomes
                    // "+44 1", "+ 44 1" becomes "+44 1", and "+44 1" stays unchanged. The "+00"
                    // test must run before the '+' tests; otherwise "+0044" would be kept as it
                    // is.
                    value = value.Trim();
                    if (value.StartsWith("+00"))
                    {
                        this.forwardNumber = "+" + value.Substring(3);
                    }
                    else if (value.StartsWith("00"))
                    {
                        this.forwardNumber = "+" + value.Substring(2);
                    }
                    else if (value[0] != '+')
                    {
                        this.forwardNumber = '+' + value;
                    }
                    else if (value.StartsWith("+ "))
                    {
                        this.forwardNumber = "+" + value.Substring(2);
                    }
                    else
                    {
                        this.forwardNumber = value;
                    }

                    WriteUserRegedit(REGEDIT_FORWORDNUMBER, this.forwardNumber);
                }
            }
        }

        public int ForwardEnabled
        {
            get
            {
                // Any parse failure yields 0, including a missing value read as null or an empty
                // string from a missing user key. The result is also cached in the field.
                String enabled = ReadUserRegedit(REGEDIT_FORWARDENABLED);
                try
                {
                    this.forwardEnabled = Int32.Parse(enabled);
                }
                catch
                {
                    this.forwardEnabled = 0;
                }

                return this.forwardEnabled;
            }
            set
            {
                this.forwardEnabled = value;
                // Stored as decimal text, so 1 becomes "1", which the getter parses back.
                WriteUserRegedit(REGEDIT_FORWARDENABLED, "" + this.forwardEnabled);
            }
        }

        public int SmartPhoneType
        {
            get
            {
                return 2;
            }
            set
            {
                this.smartPhoneType = value;
            }
        }

        /// <summary>
        /// ChatTemplate1 to ChatTemplate9 and ChatTemplate0 are ten per-user template strings with
        /// identical read and write paths. InitUserInfo seeds all ten from resources when the first
        /// one is empty, with ChatTemplate0 taking the resource chat_template_10.
        /// </summary>
        public String ChatTemplate1
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE1);
            }
            set
            {
                this.chatTemplate1 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE1, this.chatTemplate1);
            }
        }

        public String ChatTemplate2
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE2);
            }
            set
            {
                this.chatTemplate2 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE2, this.chatTemplate2);
            }
        }

        public String ChatTemplate3
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE3);
            }
            set
            {
                this.chatTemplate3 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE3, this.chatTemplate3);
            }
        }

        public String ChatTemplate4
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE4);
            }
            set
            {
                this.chatTemplate4 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE4, this.chatTemplate4);
            }
        }

        public String ChatTemplate5
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE5);
            }
            set
            {
                this.chatTemplate5 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE5, this.chatTemplate5);
            }
        }

        public String ChatTemplate6
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE6);
            }
            set
            {
                this.chatTemplate6 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE6, this.chatTemplate6);
            }
        }

        public String ChatTemplate7
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE7);
            }
            set
            {
                this.chatTemplate7 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE7, this.chatTemplate7);
            }
        }
        public String ChatTemplate8
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE8);
            }
            set
            {
                this.chatTemplate8 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE8, this.chatTemplate8);
            }
        }

        public String ChatTemplate9
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE9);
            }
            set
            {
                this.chatTemplate9 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE9, this.chatTemplate9);
            }
        }

        public String ChatTemplate0
        {
            get
            {
                return ReadUserRegedit(REGEDIT_CHATTEMPLATE0);
            }
            set
            {
                this.chatTemplate0 = value;
                WriteUserRegedit(REGEDIT_CHATTEMPLATE0, this.chatTemplate0);
            }
        }

        public String SoundFile
        {
            get
            {
                return this.ReadSoundFileRegedit(ConfigManager.REGEDIT_SMS_SOUND_WAVE);
            }
            set
            {
                this.soundFile = value;
                WriteDeviceRegedit(REGEDIT_SOUND_FILE, this.soundFile);
            }
        }

        public String PushHost
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_PUSH_HOST);
            }
            set
            {
                this.pushHost = value;
                WriteDeviceRegedit(REGEDIT_PUSH_HOST, this.pushHost);
            }
        }

        public String IsPushEnabled
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_ISPUSHENABLED);
            }
            set
            {
                this.isPushEnabled = value;
                WriteDeviceRegedit(REGEDIT_ISPUSHENABLED, this.isPushEnabled);
            }
        }

        public String InName
        {
            get
            {
                return ReadUserRegedit(REGEDIT_IN_NAME);
            }
            set
            {
                this.inName = value;
                WriteUserRegedit(REGEDIT_IN_NAME, this.inName);
            }
        }

        public String InNum
        {
            get
            {
                return ReadUserRegedit(REGEDIT_IN_NUM);
            }
            set
            {
                this.inNum = value;
                WriteUserRegedit(REGEDIT_IN_NUM, this.inNum);
            }
        }

        public String VersionRestrict
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_VERSION_STRICT);
            }
            set
            {
                this.versionStrict = value;
                WriteDeviceRegedit(REGEDIT_VERSION_STRICT, this.versionStrict);
            }
        }

        public String IsGetChatData
        {
            get
            {
                return ReadUserRegedit(REGEDIT_IS_GET_CHAT_DATA);
            }
            set
            {
                this.isGetChatData = value;
                WriteUserRegedit(REGEDIT_IS_GET_CHAT_DATA, this.isGetChatData);
            }
        }

        public String LastEvent
        {
            get
            {
                return ReadUserRegedit(REGEDIT_LAST_EVENT);
            }
            set
            {
                this.lastEvent = value;
                WriteUserRegedit(REGEDIT_LAST_EVENT, this.lastEvent);
            }
        }

        public String WifiType
        {
            get
            {
                return ReadUserRegedit(REGEDIT_WIFI_TYPE);
            }
            set
            {
                this.wifiType = value;
                WriteUserRegedit(REGEDIT_WIFI_TYPE, this.wifiType);
            }
        }

        /// <summary>
        /// Written both here and by the SessionId setter, so whichever of the two wrote last
        /// determines the stored value.
        /// </summary>
        public String OldSessionId
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_OLD_SID);
            }
            set
            {
                this.oldSessionId = value;
                WriteDeviceRegedit(REGEDIT_OLD_SID, this.oldSessionId);
            }
        }

        public String WLanServer
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_WLAN_SERVER);
            }
            set
            {
                this.wLanServer = value;
                WriteDeviceRegedit(REGEDIT_WLAN_SERVER, this.wLanServer);
            }
        }

        public String WLanUserName
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_WLAN_USERNAME);
            }
            set
            {
                this.wLanUserName = value;
                WriteDeviceRegedit(REGEDIT_WLAN_USERNAME, this.wLanUserName);
            }
        }

        public String WLanPassword
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_WLAN_PASSWORD);
            }
            set
            {
                this.wLanPassword = value;
                WriteDeviceRegedit(REGEDIT_WLAN_PASSWORD, this.wLanPassword);
            }
        }

        public String InitVol
        {
            get
            {
                return ReadCurSoundRegedit(REGEDIT_INIT_VOL);
            }
            set
            {
                this.initVol = value;
                WriteDeviceRegedit(REGEDIT_INIT_VOL, this.initVol);
            }
        }

        public String TempInitVol
        {
            get
            {
                return ReadDeviceRegedit(REGEDIT_TEMP_INIT_VOL);
            }
            set
            {
                this.tempInitVol = value;
                WriteDeviceRegedit(REGEDIT_TEMP_INIT_VOL, this.tempInitVol);
            }
        }

        public bool IsAutoStart
        {
            get
            {
                // Returns true only when the startup entry exists and holds exactly the current
                // module path. An entry that points to another path reads as false.
                return HasAutoStartRegedit();
            }
            set
            {
                this.isAutoStart = value;
                // Full path of the first module of the assembly that contains this code.
                // HasAutoStartRegedit compares the stored entry with this same path.
                string fileName = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                if (this.isAutoStart)
                {
                    WriteAutoStartRegedit(AUTO_START_NAME, fileName);
                }
                else
                {
                    // Removal goes through HasAutoStartRegedit, so an entry holding a different
                    // path is left in place.
                    DeleteAutoStartRegedit(AUTO_START_NAME, fileName);
                }
            }
        }

        /// <summary>
        /// Is a singleton class.
        /// </summary>
        private ConfigManager()
        {
        }

        /// <summary>
        /// Access ConfigManager singtone instance
        /// </summary> 
        public static ConfigManager Instance
        {
            get
            {
                // The static initializer has already set this field, so this branch runs only if
                // the field was cleared later. There is no locking around the check.
                if (configMapping == null)
                {
                    configMapping = new ConfigManager();
                }
                return configMapping;
            }
        }

        /// <summary>
        /// Overwrites each listed device value with a default every time it is called, so earlier
        /// hosts, language, auto-login flag and similar values are reset. SessionId is kept when it
        /// already holds a non-blank value. Values not listed here, such as LogLevel or PushHost,
        /// are left untouched. It also resets forwarding in the current per-user key and writes the
        /// notification sound settings.
        /// </summary>
        public void InitDefault()
        {
            // When no user has been selected yet, this makes the name empty rather than null. The
            // per-user writes below then go to the User key with an empty subkey name.
            if (this.username == null)
            {
                this.username = "";
            }

            String clientVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (!AltenoUtils.IsEmpty(clientVersion))
            {
                String[] versionArr = clientVersion.Split('.');
                if (versionArr.Length == 4)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(versionArr[0]);
                    sb.Append('.');
                    sb.Append(versionArr[1]);
                    sb.Append('.');
                    sb.Append(versionArr[3]);
                    clientVersion = sb.ToString();
                }
                else
                {
                    clientVersion = "1.1.40";
                }

            }
            else
            {
                clientVersion = "1.1.40";
            }

            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(@"Software\alteNo\Skype\Device\");
            regedit.SetValue(REGEDIT_DEFAULTSKHOST, "http://gw1.voicegateway.example");
            regedit.SetValue(REGEDIT_BACKUPHOST, "http://gw1.voicegateway.example");
            regedit.SetValue(REGEDIT_UPDATEFREQUENCY, "60");
            regedit.SetValue(REGEDIT_SKYPEOUTENABLED, "0");
            regedit.SetValue(REGEDIT_TEMP_SESSIONID, "");
            regedit.SetValue(REGEDIT_BASEURI, "");
            regedit.SetValue(REGEDIT_CALLURI, "");
            regedit.SetValue(REGEDIT_CALLNUMBER, "");
            regedit.SetValue(REGEDIT_SERVERVERSION, "");
            regedit.SetValue(REGEDIT_CLIENTVERSION, clientVersion);
            regedit.SetValue(REGEDIT_LASTLOGINUSER, "");
            regedit.SetValue(REGEDIT_PROPERTYPATH, @"\AltenoIni.txt");
            regedit.SetValue(REGEDIT_MAXCHATSESSION, "10");
            regedit.SetValue(REGEDIT_MAXCHATSIZE, "10");
            regedit.SetValue(REGEDIT_DRIVERNAME, DeviceInfo.PlatformName);
            regedit.SetValue(REGEDIT_LANGUAGE, "EN");
            regedit.SetValue(REGEDIT_FIRSTTIME, "");
            regedit.SetValue(REGEDIT_ISAUTOLOGIN, "");

            regedit.SetValue(REGEDIT_SOUND_FILE, @"\Windows\online.wav");
            regedit.SetValue(REGEDIT_CHATMSG_OLDHOUR, "2");
            regedit.SetValue(REGEDIT_CHATMSG_HISTORY_SIZE, "8");
            regedit.SetValue(REGEDIT_ISPUSHENABLED, "N");
            regedit.SetValue(REGEDIT_VERSION_STRICT, "N");
            regedit.SetValue(REGEDIT_WLAN_SERVER, DEFAULT_WLAN_SERVER);
            regedit.SetValue(REGEDIT_WLAN_USERNAME, DEFAULT_WLAN_USERNAME);
            regedit.SetValue(REGEDIT_WLAN_PASSWORD, DEFAULT_WLAN_PASSWORD);
            
            // These go through the setters into the cached username's key. The number
            // normalization turns "0" into "+0", and forwarding is stored as "0".
            this.ForwardNumber = "0";
            this.ForwardEnabled = 0;

            // SessionId is read back from the registry, and the empty value is written only when
            // the stored id is missing or blank. SetValue is used directly, so OldSessionId is not
            // changed.
            if (this.SessionId == null || this.SessionId.Trim().Length <= 0)
            {
                regedit.SetValue(REGEDIT_SESSIONID, "");
            }

            // Sets up the notification key that the SoundFile getter reads. Duration and Options
            // are stored as DWORD numbers and Wave as the string name of the sound.
            WriteSoundFileRegedit(ConfigManager.REGEDIT_SMS_SOUND_DURATION, "0", RegistryValueKind.DWord);
            WriteSoundFileRegedit(ConfigManager.REGEDIT_SMS_SOUND_OPTIONS, "1", RegistryValueKind.DWord);
            WriteSoundFileRegedit(ConfigManager.REGEDIT_SMS_SOUND_WAVE, "Skype_System_Message", RegistryValueKind.String);
        }

        public void InitUserInfo(String username, String password, String isAutoLogin)
        {
            // This key is opened for the parameter name, but ReadUserRegedit, WriteByteUserRegedit
            // and the LastEvent setter use the cached username field. Those calls reach the same
            // key only when Username was set to this name first.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(@"Software\alteNo\Skype\User\" + username);
            // The first template alone is tested for all ten. A user whose ChatTemplate1 is blank
            // gets all ten reset to the resource texts, while a non-blank one leaves all ten as
            // they are.
            String oldTemplate = ReadUserRegedit(REGEDIT_CHATTEMPLATE1);
            if (oldTemplate == null || oldTemplate.Trim().Length <= 0)
            {
                regedit.SetValue(REGEDIT_CHATTEMPLATE1, ResourceManager.Instance.GetResourceString("chat_template_01"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE2, ResourceManager.Instance.GetResourceString("chat_template_02"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE3, ResourceManager.Instance.GetResourceString("chat_template_03"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE4, ResourceManager.Instance.GetResourceString("chat_template_04"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE5, ResourceManager.Instance.GetResourceString("chat_template_05"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE6, ResourceManager.Instance.GetResourceString("chat_template_06"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE7, ResourceManager.Instance.GetResourceString("chat_template_07"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE8, ResourceManager.Instance.GetResourceString("chat_template_08"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE9, ResourceManager.Instance.GetResourceString("chat_template_09"));
                regedit.SetValue(REGEDIT_CHATTEMPLATE0, ResourceManager.Instance.GetResourceString("chat_template_10"));
            }

            String userSounAndVibra = ReadUserRegedit(REGEDIT_SOUNDANDVIBRA);
            if (userSounAndVibra == null || userSounAndVibra.Trim().Length <= 0)
                regedit.SetValue(REGEDIT_SOUNDANDVIBRA, OPTION_SOUND_AND_VIBRA);

            regedit.SetValue(REGEDIT_USERNAME, username);
            // The password is saved only when the device-level IsAutoLogin is not "Y". A null
            // password makes Encoding.ASCII.GetBytes throw before anything is encrypted.
            if (this.IsAutoLogin != AUTO_LOGIN_YES)
            {
                byte[] valueArray = Encoding.ASCII.GetBytes(password);
                if (valueArray != null)
                {
                    byte[] writeValue = RC2CryptoServiceProvider.Instance.EncryptValue(valueArray);
                    WriteByteUserRegedit(REGEDIT_PASSWORD, writeValue);
                }
            }

            // A missing or blank WifiType is seeded with the number 0 rather than a string.
            String wifiType = ReadUserRegedit(REGEDIT_WIFI_TYPE);
            if (wifiType == null || wifiType.Trim().Length <= 0)
                regedit.SetValue(REGEDIT_WIFI_TYPE, 0);

            // Goes through the setter, so "0" is written to the cached username's key on every
            // call.
            this.LastEvent = "0";
        }

        public virtual void ClearRegistrationInfo()
        {
            this.sessionId = "";
            this.baseUrl = "";
            this.callUrl = "";
            this.callNumber = "";
            this.serverVersion = "";
        }

        /// <summary>
        /// Writes open the key with CreateSubKey, while the read helpers use OpenSubKey and check
        /// for a null key.
        /// </summary>
        private void WriteDeviceRegedit(String key, String val)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(@"Software\alteNo\Skype\Device\");
            regedit.SetValue(key, val);
        }

        /// <summary>
        /// The subkey name is the cached username. When that is null or "", the path ends at the
        /// bare User key, which all such writes then share.
        /// </summary>
        private void WriteUserRegedit(String key, String val)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(@"Software\alteNo\Skype\User\" + this.username);
            regedit.SetValue(key, val);
        }

        /// <summary>
        /// Stores the value with the Binary kind; the Password setter and InitUserInfo use it for
        /// the encrypted password bytes.
        /// </summary>
        private void WriteByteUserRegedit(String key, object val)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(@"Software\alteNo\Skype\User\" + this.username);
            regedit.SetValue(key, val, RegistryValueKind.Binary);
        }

        /// <summary>
        /// Callers get one of three results: "" when the device key is missing, null when the value
        /// is missing or is not a string, and the stored text otherwise.
        /// </summary>
        private String ReadDeviceRegedit(String key)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\Device\");
            if (regedit == null)
            {
                return "";
            }
            else
            {
                return regedit.GetValue(key) as string;
            }
        }

        /// <summary>
        /// Same three outcomes as the device reader, applied to the key named by the cached
        /// username. The result therefore changes whenever Username is set.
        /// </summary>
        private String ReadUserRegedit(String key)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\User\" + this.username);
            if (regedit == null)
            {
                return "";
            }
            else
            {
                return regedit.GetValue(key) as string;
            }
        }

        /// <summary>
        /// Returns null for a missing key and for a missing or non-binary value. The password
        /// getters treat both cases as an empty password.
        /// </summary>
        private byte[] ReadByteUserRegedit(String key)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\User\" + this.username);
            if (regedit == null)
            {
                return null;
            }
            else
            {
                return regedit.GetValue(key) as byte[];
            }
        }

        private String ReadLastUserRegedit(String key)
        {
            // The key is chosen by the device-level LastLoginUser, which is read fresh on each
            // call. A null LastLoginUser concatenates as empty and points at the bare User key.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\User\" + LastLoginUser);
            if (regedit == null)
            {
                return "";
            }
            else
            {
                return regedit.GetValue(key) as string;
            }
        }

        private byte[] ReadByteLastUserRegedit(String key)
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\User\" + LastLoginUser);
            if (regedit == null)
            {
                return null;
            }
            else
            {
                return regedit.GetValue(key) as byte[];
            }
        }

        /// <summary>
        /// Reads the call-start sound key only when it exists. The value is converted by
        /// concatenating it with "", so a numeric value becomes its decimal text and a missing one
        /// becomes "".
        /// </summary>
        private String ReadCurSoundRegedit(String key)
        {
            if (this.HasSoundValueRegedit())
            {
                Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(SOUND_VALUE_PATH);
                if (regedit == null)
                {
                    return "";
                }
                else
                {
                    return "" + regedit.GetValue(key);
                }
            }
            return "";
        }

        private void WriteCurSoundRegedit(String key, String val)
        {
            if (this.HasSoundValueRegedit())
            {
                Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.LocalMachine.CreateSubKey(SOUND_VALUE_PATH);
                regedit.SetValue(key, val);
            }
        }

        public bool HasSoundValueRegedit()
        {
            // Only tests whether the call-start sound key can be opened; no value inside it is
            // inspected.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(SOUND_VALUE_PATH);
            if (regedit == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private String ReadSoundFileRegedit(String key)
        {
            // Returns "" for a missing key and null for a missing or non-string value, the same as
            // the device reader.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.OpenSubKey(SMS_SOUND_FILE_PATH);
            if (regedit == null)
            {
                return "";
            }
            else
            {
                return regedit.GetValue(key) as string;
            }
        }

        private void WriteSoundFileRegedit(String key, String val, RegistryValueKind type)
        {
            // Takes the value kind from the caller, so InitDefault can choose a kind for each
            // value it writes.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.CurrentUser.CreateSubKey(SMS_SOUND_FILE_PATH);
            regedit.SetValue(key, val,type);
        }

        private void WriteAutoStartRegedit(String key, String val)
        {
            // This entry lives under the local machine hive, unlike the other settings, so it
            // applies to the whole device rather than one registry user.
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.LocalMachine.CreateSubKey(START_REGEDIT_PATH);
            regedit.SetValue(key, val);
        }

        private void DeleteAutoStartRegedit(String key, String val)
        {
            if (this.HasAutoStartRegedit())
            {
                // The key is opened writable because DeleteValue needs write access. It is only
                // reached after HasAutoStartRegedit has confirmed that the key and a matching
                // entry exist.
                Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.LocalMachine.OpenSubKey(START_REGEDIT_PATH, true);
                regedit.DeleteValue(ConfigManager.AUTO_START_NAME);
            }
        }

        private bool HasAutoStartRegedit()
        {
            Alteno.Utils.RegistryKey regedit = Alteno.Utils.Registry.LocalMachine.OpenSubKey(START_REGEDIT_PATH);
            if (regedit == null)
            {
                return false;
            }
            else
            {
                // A missing entry returns false before ToString is reached. Otherwise the stored
                // text must equal the current module path exactly.
                if (regedit.GetValue(ConfigManager.AUTO_START_NAME) == null)
                {
                    return false;
                }

                string fileName = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                if (regedit.GetValue(ConfigManager.AUTO_START_NAME).ToString() == fileName)
                    return true;
                return false;
            }
        }
    }
}
