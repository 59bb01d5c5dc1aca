/*
 * Maps logical image names to image resources for normal- and high-resolution screens, and reads
 * images and localized strings from the assembly's embedded resources. KeyIcons supplies the
 * logical names, which serve as hashtable keys. InitResourceManager builds both tables and points
 * the shared lookup table at one of them, chosen by DeviceInfo.HighDPI. The image getters then
 * turn a logical name into a physical resource name and load that object through one
 * System.Resources.ResourceManager. All state is static and is set up only by InitResourceManager,
 * so it must run before any getter on Instance is called.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using System.Resources;

using Alteno.Utils;

namespace Alteno.Framework
{
	#region KeyIcons
	/// <summary>
	/// Assigned logical name for every icon
	/// </summary>
	public class KeyIcons
	{
		#region Main Form
		/// <summary>
		/// These five logical names map to physical names spelled the same way in both the normal
		/// and the high table, so the same resources are used at either resolution.
		/// </summary>
		public const string LOGO_ANI_LG_1 = "logo_ani_lg_1";
		public const string LOGO_ANI_LG_2 = "logo_ani_lg_2";
		public const string LOGO_ANI_LG_3 = "logo_ani_lg_3";
		public const string LOGO_ANI_LG_4 = "logo_ani_lg_4";
		public const string LOGO_ANI_LG_5 = "logo_ani_lg_5";
		#endregion
		#region Forms
		/// <summary>
		/// The Forms and Global names below are translated to sized resource names, for example
		/// _16x16 in the normal table and _22x22 in the high table. The 48x48 dialog images stay
		/// the same size in both.
		/// </summary>
		public const string IMG_ADD_SKYPENAME		= "img_add_skypename";
		public const string IMG_ADD_SKYPEOUT 		= "img_add_skypeout";
		public const string IMG_CHAT 			= "img_chat";
		public const string IMG_CHAT_MISSED 		= "img_chat_missed";
		public const string IMG_CHAT_MULTI 		= "img_chat_multi";
		public const string IMG_CONTACT_AUTH_DLG	= "img_contact_auth_dlg";
		public const string IMG_CREATE_ACCT 		= "img_create_acct";
		public const string IMG_DIAL_DLG 		= "img_dial_dlg";
		public const string IMG_NAV_CHAT_EVENT 		= "img_nav_chat_event";
		public const string IMG_HDR_CHAT 		= "img_hdr_chat";
		public const string IMG_HDR_CHAT_MULTI 		= "img_hdr_chat_multi";
		public const string IMG_HDR_CHAT_MISSED 	= "img_hdr_chat_missed";
		public const string IMG_HDR_STATUS_AWAY 	= "img_hdr_status_away";
		public const string IMG_HDR_STATUS_DND 		= "img_hdr_status_dnd";
		public const string IMG_HDR_STATUS_INVISIBLE 	= "img_hdr_status_invisible";
		public const string IMG_HDR_STATUS_NOTAVAILABLE = "img_hdr_status_notavailable";
		public const string IMG_HDR_STATUS_ONLINE 	= "img_hdr_status_online";
		public const string IMG_NAV_CHAT_LIST 		= "img_nav_chat_list";
		public const string IMG_NAV_CONTACTS_ALL	= "img_nav_contacts_all";
		public const string IMG_NAV_CONTACTS_ONLINE 	= "img_nav_contacts_online";
		/// <summary>
		/// Lookups compare the string value, not the constant name, so this key is
		/// "img_nav_contacts_phoneout" even though the constant says SKYPEOUT.
		/// </summary>
		public const string IMG_NAV_CONTACTS_SKYPEOUT 	= "img_nav_contacts_phoneout";
		public const string IMG_NOTE_CANCELED 		= "img_note_canceled";
		public const string IMG_NOTE_COMPLETED 		= "img_note_completed";
		public const string IMG_NOTE_ERROR 		= "img_note_error";
		public const string IMG_NOTE_INFO 		= "img_note_info";
		public const string IMG_NOTE_QUESTION 		= "img_note_question";
		public const string IMG_NOTE_WARNING 		= "img_note_warning";
		public const string IMG_QUICK_SEARCH_CONTACTS 	= "img_quick_search_contacts";
		public const string IMG_SKYPEOUT_PNL 		= "img_skypeout_pnl";
		#endregion
		#region Global
		public const string IMG_STATUS_AWAY 		= "img_status_away";
		public const string IMG_STATUS_AWAY_MOBILE 	= "img_status_away_mobile";
		public const string IMG_STATUS_BLOCKED 		= "img_status_blocked";
		public const string IMG_STATUS_CALL_FWD 	= "img_status_call_fwd";
		public const string IMG_STATUS_DND 		= "img_status_dnd";
		public const string IMG_STATUS_NOT_AVAILABLE 	= "img_status_not_available";
		public const string IMG_STATUS_NOT_AVAILABLE_MOBILE = "img_status_not_available_mobile";
		public const string IMG_STATUS_OFFLINE 		= "img_status_offline";
		public const string IMG_STATUS_OFFLINE_VM 	= "img_status_offline_vm";
		public const string IMG_STATUS_ONLINE 		= "img_status_online";
		public const string IMG_STATUS_ONLINE_MOBILE 	= "img_status_online_mobile";
		public const string IMG_STATUS_PENDING 		= "img_status_pending";
		public const string IMG_STATUS_SKYPE_ME 	= "img_status_skype_me";
		public const string IMG_STATUS_SKYPEOUT 	= "img_status_skypeout";
		public const string IMG_STATUS_SKYPEOUT_BLOCKED = "img_status_skypeout_blocked";
		public const string IMG_STATUS_SKYPEOUT_OFFLINE = "img_status_skypeout_offline";
		public const string IMG_SVC_GENERIC_SM 		= "img_svc_generic_sm";
		#endregion
		/// <summary>
		/// The five small logo frames use physical names equal to their logical names in both
		/// tables, as the large frames do.
		/// </summary>
		public const string LOGO_ANI_1 		= "logo_ani_1";
		public const string LOGO_ANI_2 		= "logo_ani_2";
		public const string LOGO_ANI_3 		= "logo_ani_3";
		public const string LOGO_ANI_4 		= "logo_ani_4";
		public const string LOGO_ANI_5 		= "logo_ani_5";
		public const string LOGO_HEADER 	= "logo_header";
		public const string LOGO_INTERNAL_NOTE 	= "logo_internal_note";
		public const string LOGO_PHONE_MENU 	= "logo_phone_menu";
		public const string LOGO_SPLASH 	= "logo_splash";
		public const string IMG_IPM_ONLINE 	= "img_ipm_online";
		public const string IMG_IPM_OFFLINE 	= "img_ipm_offline";
		public const string IMG_IPM_FLAG 	= "img_ipm_flag";
		public const string IMG_IPM 		= "img_ipm";
		/// <summary>
		/// Neither init method adds this name or IMG_PROGRESSBARBOTTOM, so GetImage returns null
		/// for both at either resolution.
		/// </summary>
		public const string IMG_PROGRESSBARTOP 	= "img_progressbartop";
		public const string IMG_PROGRESS_BAR_LEFT = "img_progressbarleft";
		public const string IMG_PROGRESS_BAR_RIGHT = "img_progressbarright";
		public const string IMG_PROGRESSBARBOTTOM 	= "img_progressbarbottom";
		public const string IMG_LINE 		= "img_line"; //for separator
		public const string LOGO_BANNER 	= "logo_banner"; //for top frames
		/// <summary>
		/// The constant name is used as spelled. Only its value "splashscreen" matters for lookups,
		/// and it maps to the same physical name in both tables.
		/// </summary>
		public const string SPLASH_SCREEEN 	= "splashscreen"; //for splashscreen
		#region NaviBar
		/// <summary>
		/// Each tab has a plain variant and a _MSG variant, each with its own image. Both tables
		/// add all eight, sized 144x17 for normal screens and 144x23 for high ones.
		/// </summary>
		public const string IMG_NAVITAB_CHAT_LIST			= "img_navitab_chat_list";
		public const string IMG_NAVITAB_CONTACTS_ALL		= "img_navitab_contacts_all";
		public const string IMG_NAVITAB_CONTACTS_ONLINE 	= "img_navitab_contacts_online";
		public const string IMG_NAVITAB_CONTACTS_SKYPEOUT 	= "img_navitab_contacts_skypeout";
		public const string IMG_NAVITAB_CHAT_LIST_MSG			= "img_navitab_chat_list_msg";
		public const string IMG_NAVITAB_CONTACTS_ALL_MSG		= "img_navitab_contacts_all_msg";
		public const string IMG_NAVITAB_CONTACTS_ONLINE_MSG 	= "img_navitab_contacts_online_msg";
		public const string IMG_NAVITAB_CONTACTS_SKYPEOUT_MSG 	= "img_navitab_contacts_skypeout_msg";

		#endregion
	}
	#endregion

	#region KeyWaves
	/// <summary>
	/// Holds sound names as string constants; their values differ from the constant names.
	/// </summary>
	public class KeyWaves
	{
		public const string ALTENO_BUDDY_ALERT 	= "Skype_Buddy_Alert";
		public const string ALTENO_RECEIVE_IM  	= "Skype_Receive_IM";
		public const string ALTENO_SYSTEM_MESSAGE 	= "Skype_System_Message";

	}
	#endregion

	#region ResourceManager
	/// <summary>
	/// Singleton class
	/// </summary>	
	public sealed class ResourceManager
	{
		#region Constructors and Destructors
		/// <summary>
		/// Being private, the constructor cannot be called from outside, so the only instance is
		/// the one created by the static field initializer of rsManager.
		/// </summary>
		private ResourceManager()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Get single instance of this class
		/// </summary>
		public static ResourceManager Instance
		{
			// The instance exists as soon as the class is used, but its lookup tables and
			// rmManager stay null until InitResourceManager runs. Calling GetImage or
			// GetResourceString before that fails with a null reference.
			get 
			{
				return rsManager;
			}
		}
		/// <summary>
		/// Refer to the device, the resouce manager needs to do some initialization stuffs
		/// </summary>
		public static void InitResourceManager()
		{
			// nDeviceType is updated on every call, but the table choice below happens only on the
			// first call. A later call after HighDPI changes updates nDeviceType without switching
			// htIconsInfo.
			if (DeviceInfo.HighDPI)
				nDeviceType = SMART_PHONE_HIGH;
			else
				nDeviceType = SMART_PHONE_NORMAL;
						
			// htIconsInfo being null is the "not yet initialized" marker. Repeated calls therefore
			// do not rebuild the tables, and they do not throw from duplicate Hashtable.Add keys.
			if(htIconsInfo == null)	
			{
				Assembly a;
				a = Assembly.GetExecutingAssembly();
				// "Alteno.Properties.Resources" is the base name of the embedded resource set in
				// this assembly. GetObject and GetString on it return null for names that are not
				// present.
				rmManager = new System.Resources.ResourceManager("Alteno.Properties.Resources", a);
				// Both tables are always built, even though only one becomes the active table.
				InitSmartPhoneNormal();			// Set up bit map info for normal resolution
				InitSmartPhoneHigh();			// Set up bit map info for high resolution

				switch (nDeviceType)
				{
					case SMART_PHONE_NORMAL: 
						htIconsInfo = htNormalIconsInfo;
						break;
					case SMART_PHONE_HIGH:
						htIconsInfo = htHighIconsInfo;
						break;
					default: 
						htIconsInfo = htNormalIconsInfo;
						break;
				}
			}
		}		
		/// <summary>
		/// Get a image by logical name.
		/// </summary>
		/// <param name="strLogicalName">logical name from KeyIcons</param>
		/// <returns>the image, or null if the logical name is unknown</returns>
		public Image GetImage(string strLogicalName)
		{
			string	strPhysicName;
			Image	image;
			
			// A logical name that is not a key gives null from the Hashtable indexer, and the
			// method then returns null. A null argument throws ArgumentNullException from the
			// indexer. Example: on a high-DPI device, KeyIcons.IMG_CHAT gives "Message_22x22".
			strPhysicName = (string) htIconsInfo[strLogicalName];
			if(strPhysicName == null) return null;

			// Returns null if the resource set has no object under that name. The cast throws
			// InvalidCastException if the stored object is not an Image.
			image = (Image) rmManager.GetObject(strPhysicName);

			return image;
		}
		/// <summary>
		/// Get a image by logical name used for **_view_item
		/// </summary>
		/// <param name="strLogicalName">logical name from KeyIcons</param>
		public Image GetViewItemImage(string strLogicalName)
		{
			string	strPhysicName;
			Image	image;
			
			// Builds the name by putting "V" before the mapped physical name. Example:
			// KeyIcons.IMG_CHAT on a normal device looks up "VMessage_16x16", so the resource set
			// needs a V-prefixed copy of each image used here.
			strPhysicName = "V" + (string) htIconsInfo[strLogicalName];
			if(strPhysicName == null) return null;

			image = (Image) rmManager.GetObject(strPhysicName);

			return image;
		}
		/// <summary>
		/// Get a image by logical name used for **_view_back_item
		/// </summary>
		/// <param name="strLogicalName">logical name from KeyIcons</param>
		public Image GetBackViewItemImage(string strLogicalName)
		{
			string	strPhysicName;
			Image	image;
			
			// Same scheme as GetViewItemImage but with a "B" prefix. Example:
			// KeyIcons.IMG_STATUS_ONLINE on a high-DPI device becomes "BStatusOnline_22x22".
			strPhysicName = "B" + (string) htIconsInfo[strLogicalName];
			if(strPhysicName == null) return null;

			image = (Image)rmManager.GetObject(strPhysicName);

			return image;
		}
		/// <summary>
		/// Get a string by logical name by resource file(localization use)
		/// </summary>
		/// <param name="strLogicalName">name of the string in the resource file</param>
		/// <returns>the string, or an empty string if it is not found</returns>
		public string GetResourceString(string strLogicalName)
		{
			string	strValue;

			// GetString without a culture argument uses the current UI culture and falls back
			// through parent cultures to the neutral resources. That fallback is what gives
			// localized text.
			strValue = rmManager.GetString(strLogicalName);
			// A missing name gives an empty string rather than null, so callers can use the result
			// directly but cannot tell "missing" from "empty".
			if(strValue == null) return "";

			return strValue;
		}
		/// <summary>
		/// Get a string by logical name by resource file.
		/// The placeholders {0}, {1}, ... are filled with the arguments.
		/// </summary>
		/// <param name="strLogicalName">name of the string in the resource file</param>
		/// <param name="strArgs">string array filled with arguments</param>
		public string GetResourceString(string strLogicalName, params string[] strArgs)
		{
			string	strValue;

			// A missing template gives an empty string, and the arguments are ignored.
			strValue = rmManager.GetString(strLogicalName);
			if(strValue == null) return "";
			
			StringBuilder sb = new StringBuilder(strValue);
			// With null or no arguments, the template is returned unchanged, placeholders
			// included.
			if(strArgs != null && strArgs.Length > 0)
			{
				int	nCount = strArgs.Length;
				// Placeholders are replaced by plain text substitution in index order, not by
				// string.Format. Braces are not escaped and format specifiers like {0:N} are not
				// matched. Example: template "Call {0} at {1}" with the single argument "5" gives
				// "Call 5 at {1}". An argument containing "{1}" that is placed by pass 0 is itself
				// replaced on pass 1.
				for(int i = 0; i < nCount; i ++)
					sb.Replace("{" + i + "}", strArgs[i]);
			}

			return sb.ToString();
		}
		#endregion

		#region Life Span Mananagement
		/// <summary>
		/// This Hashtable covers all assigned logical names
		/// </summary>
		private static void InitSmartPhoneNormal()
		{
			// KEYICONS_COUNT is only the initial capacity. The Hashtable grows if more entries are
			// added. Each table gets 77 entries here.
			htNormalIconsInfo = new Hashtable(KEYICONS_COUNT);

			#region Global
			// Hashtable.Add throws ArgumentException if a key is added twice, so each KeyIcons
			// name may appear only once per table. Different logical names may share one physical
			// name.
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_LG_1, 		"logo_ani_lg_1");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_LG_2, 		"logo_ani_lg_2");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_LG_3, 		"logo_ani_lg_3");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_LG_4, 		"logo_ani_lg_4");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_LG_5, 		"logo_ani_lg_5");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_1, 		"logo_ani_1");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_2, 		"logo_ani_2");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_3, 		"logo_ani_3");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_4, 		"logo_ani_4");
			htNormalIconsInfo.Add(KeyIcons.LOGO_ANI_5, 		"logo_ani_5");
			htNormalIconsInfo.Add(KeyIcons.LOGO_HEADER, 		"logo_header");
			htNormalIconsInfo.Add(KeyIcons.LOGO_INTERNAL_NOTE,	"logo_internal_note");
			htNormalIconsInfo.Add(KeyIcons.LOGO_PHONE_MENU, 	"logo_phone_menu");
			htNormalIconsInfo.Add(KeyIcons.LOGO_SPLASH, 		"logo_splash");
			htNormalIconsInfo.Add(KeyIcons.IMG_IPM_ONLINE, 		"img_ipm_online");
			htNormalIconsInfo.Add(KeyIcons.IMG_IPM_OFFLINE, 	"img_ipm_offline");
			htNormalIconsInfo.Add(KeyIcons.IMG_IPM_FLAG, 		"img_ipm_flag");
			htNormalIconsInfo.Add(KeyIcons.IMG_IPM, 		"img_ipm");
			#endregion

			#region Forms
			// Several logical names share one resource. For example, IMG_CHAT, IMG_HDR_CHAT and
			// IMG_NAV_CHAT_LIST all map to "Message_16x16", so replacing that resource changes all
			// three.
			htNormalIconsInfo.Add(KeyIcons.IMG_ADD_SKYPENAME, 		"AddContact_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_ADD_SKYPEOUT, 		"SkypeOutAdd_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_CHAT, 			"Message_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_CHAT_MISSED, 		"MessageMissed_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_CHAT_MULTI, 			"MessageMultipleUsers_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_CONTACT_AUTH_DLG, 		"AddContact_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_CREATE_ACCT, 		"SkypeBlue_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_DIAL_DLG, 			"SkypeOut_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAV_CHAT_EVENT, 		"MessageMissed_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_CHAT, 			"Message_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_CHAT_MULTI, 		"MessageMultipleUsers_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_CHAT_MISSED, 		"MessageMissed_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_AWAY, 		"StatusAway_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_DND, 		"StatusDoNotDisturb_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_INVISIBLE, 	"StatusInvisible_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_NOTAVAILABLE, "StatusNotAvailable_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_ONLINE, 		"StatusOnline_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAV_CHAT_LIST, 		"Message_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_ALL, 		"Contact_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_ONLINE, 	"StatusOnline_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_SKYPEOUT, 	"SkypeOut_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_CANCELED, 		"Close_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_COMPLETED, 		"Okay_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_ERROR, 			"Reject_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_INFO, 			"Notification_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_QUESTION, 		"Question_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_NOTE_WARNING, 		"Warning_48x48");
			htNormalIconsInfo.Add(KeyIcons.IMG_QUICK_SEARCH_CONTACTS, 	"FindContact_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_SKYPEOUT_PNL, 		"SkypeOut_16x16");
			#endregion
			#region Global
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_AWAY, 		"StatusAway_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_AWAY_MOBILE, 		"StatusMobileAway_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_BLOCKED, 		"StatusBlocked_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_CALL_FWD, 		"StatusCallsForwarded_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_DND, 			"StatusDoNotDisturb_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_NOT_AVAILABLE, 	"StatusNotAvailable_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_NOT_AVAILABLE_MOBILE, "StatusMobileNotAvailable_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_OFFLINE, 		"StatusOffline_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_OFFLINE_VM, 		"StatusOfflineVoicemail_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_ONLINE, 		"StatusOnline_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_ONLINE_MOBILE, 	"StatusMobileOnline_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_PENDING, 		"StatusPending_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPE_ME, 		"StatusSkypeMe_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT, 		"StatusSkypeOut_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT_BLOCKED, 	"StatusSkypeOutBlocked_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT_OFFLINE, 	"StatusOfflineSkypeOut_16x16");
			htNormalIconsInfo.Add(KeyIcons.IMG_SVC_GENERIC_SM, 		"SkypeBlue_16x16");
			#endregion
			// These five entries have the same physical names in the normal and the high table, so
			// they do not depend on resolution.
			htNormalIconsInfo.Add(KeyIcons.LOGO_BANNER, 			"logo_banner");
			htNormalIconsInfo.Add(KeyIcons.SPLASH_SCREEEN, 			"splashscreen");
			htNormalIconsInfo.Add(KeyIcons.IMG_PROGRESS_BAR_LEFT, 		"ProgressBarLeft_22x22");
			htNormalIconsInfo.Add(KeyIcons.IMG_PROGRESS_BAR_RIGHT, 		"ProgressBarRight_22x22");
			htNormalIconsInfo.Add(KeyIcons.IMG_LINE, 			"Line_22x22");
			#region Navibar
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CHAT_LIST,		"NavChatList_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ALL,	"NavContactsAll_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE,	"NavContactsOnline_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT,	"NavContactsSkypeout_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CHAT_LIST_MSG,		"NavChatListMsg_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ALL_MSG,	"NavContactsAllMsg_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE_MSG,	"NavContactsOnlineMsg_144x17");
			htNormalIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT_MSG,	"NavContactsSkypeoutMsg_144x17");
			#endregion
		}		
		private static void InitSmartPhoneHigh()
		{
			// Must add the same keys as InitSmartPhoneNormal, or a name that resolves on one
			// resolution returns null on the other. Sizes change from 16x16 to 22x22, and the
			// navigation tabs from 144x17 to 144x23. IMG_DIAL_DLG maps to "Dial_48x48" here but to
			// "SkypeOut_48x48" in the normal table.
			htHighIconsInfo = new Hashtable(KEYICONS_COUNT);
			#region Global
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_LG_1, 		"logo_ani_lg_1");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_LG_2, 		"logo_ani_lg_2");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_LG_3, 		"logo_ani_lg_3");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_LG_4, 		"logo_ani_lg_4");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_LG_5, 		"logo_ani_lg_5");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_1, 		"logo_ani_1");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_2, 		"logo_ani_2");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_3, 		"logo_ani_3");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_4, 		"logo_ani_4");
			htHighIconsInfo.Add(KeyIcons.LOGO_ANI_5, 		"logo_ani_5");
			htHighIconsInfo.Add(KeyIcons.LOGO_HEADER, 		"logo_header");
			htHighIconsInfo.Add(KeyIcons.LOGO_INTERNAL_NOTE,	"logo_internal_note");
			htHighIconsInfo.Add(KeyIcons.LOGO_PHONE_MENU, 	"logo_phone_menu");
			htHighIconsInfo.Add(KeyIcons.LOGO_SPLASH, 		"logo_splash");
			htHighIconsInfo.Add(KeyIcons.IMG_IPM_ONLINE, 		"img_ipm_online");
			htHighIconsInfo.Add(KeyIcons.IMG_IPM_OFFLINE, 		"img_ipm_offline");
			htHighIconsInfo.Add(KeyIcons.IMG_IPM_FLAG, 		"img_ipm_flag");
			htHighIconsInfo.Add(KeyIcons.IMG_IPM, 		"img_ipm");
			#endregion

			#region Forms
			htHighIconsInfo.Add(KeyIcons.IMG_ADD_SKYPENAME, 		"AddContact_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_ADD_SKYPEOUT, 			"SkypeOutAdd_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_CHAT, 				"Message_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_CHAT_MISSED, 			"MessageMissed_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_CHAT_MULTI, 			"MessageMultipleUsers_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_CONTACT_AUTH_DLG, 		"AddContact_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_CREATE_ACCT, 			"SkypeBlue_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_DIAL_DLG, 			"Dial_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NAV_CHAT_EVENT, 		"MessageMissed_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_CHAT, 			"Message_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_CHAT_MULTI, 		"MessageMultipleUsers_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_CHAT_MISSED, 		"MessageMissed_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_AWAY, 		"StatusAway_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_DND, 		"StatusDoNotDisturb_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_INVISIBLE, 		"StatusInvisible_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_NOTAVAILABLE, 	"StatusNotAvailable_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_HDR_STATUS_ONLINE, 		"StatusOnline_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_NAV_CHAT_LIST, 		"Message_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_ALL, 		"Contact_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_ONLINE, 		"StatusOnline_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_NAV_CONTACTS_SKYPEOUT, 	"SkypeOut_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_CANCELED, 		"Close_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_COMPLETED, 		"Okay_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_ERROR, 			"Reject_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_INFO, 			"Notification_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_QUESTION, 		"Question_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_NOTE_WARNING, 			"Warning_48x48");
			htHighIconsInfo.Add(KeyIcons.IMG_QUICK_SEARCH_CONTACTS, 	"FindContact_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_SKYPEOUT_PNL, 			"SkypeOut_22x22");
			#endregion
			#region Global
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_AWAY, 			"StatusAway_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_AWAY_MOBILE, 		"StatusMobileAway_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_BLOCKED, 		"StatusBlocked_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_CALL_FWD, 		"StatusCallsForwarded_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_DND, 			"StatusDoNotDisturb_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_NOT_AVAILABLE, 		"StatusNotAvailable_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_NOT_AVAILABLE_MOBILE, 	"StatusMobileNotAvailable_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_OFFLINE, 		"StatusOffline_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_OFFLINE_VM, 		"StatusOfflineVoicemail_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_ONLINE, 		"StatusOnline_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_ONLINE_MOBILE, 		"StatusMobileOnline_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_PENDING, 		"StatusPending_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPE_ME, 		"StatusSkypeMe_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT, 		"StatusSkypeOut_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT_BLOCKED, 	"StatusSkypeOutBlocked_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_STATUS_SKYPEOUT_OFFLINE, 	"StatusOfflineSkypeOut_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_SVC_GENERIC_SM, 		"SkypeBlue_22x22");
			#endregion
			htHighIconsInfo.Add(KeyIcons.LOGO_BANNER, 		"logo_banner");
			htHighIconsInfo.Add(KeyIcons.SPLASH_SCREEEN, 		"splashscreen");
			htHighIconsInfo.Add(KeyIcons.IMG_PROGRESS_BAR_LEFT, 	"ProgressBarLeft_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_PROGRESS_BAR_RIGHT, 	"ProgressBarRight_22x22");
			htHighIconsInfo.Add(KeyIcons.IMG_LINE, 			"Line_22x22");
			#region Navibar
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CHAT_LIST,		"NavChatList_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ALL,		"NavContactsAll_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE,	"NavContactsOnline_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT,	"NavContactsSkypeout_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CHAT_LIST_MSG,		"NavChatListMsg_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ALL_MSG,	"NavContactsAllMsg_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE_MSG,	"NavContactsOnlineMsg_144x23");
			htHighIconsInfo.Add(KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT_MSG,	"NavContactsSkypeoutMsg_144x23");
			#endregion

		}
		#endregion

		#region Private Member
		/// <summary>
		/// Created by the static initializer before the class is first used, so Instance never
		/// returns null.
		/// </summary>
		private static ResourceManager rsManager = new ResourceManager();
		#endregion

		#region Resources Management
		/// <summary>
		/// 0 until InitResourceManager runs, then SMART_PHONE_NORMAL or SMART_PHONE_HIGH.
		/// </summary>
		private static int	nDeviceType;
		#endregion
		#region Definition
		/// <summary>
		/// Device resolution types
		/// </summary>
		public const int SMART_PHONE_NORMAL	= 1;
		/// <summary>
		/// These values are compared only in the switch inside InitResourceManager.
		/// </summary>
		public const int SMART_PHONE_HIGH	= 2;

		/// <summary>
		/// Matches neither the 79 constants in KeyIcons nor the 77 entries each table holds; it
		/// only sizes the tables at creation.
		/// </summary>
		private const int KEYICONS_COUNT	= 81;
		#endregion

		#region mapping table
		/// <summary>
		/// Key: logic name(from KeyIcons)
		/// Value: Physic name in resource file
		/// </summary>
		private static Hashtable htIconsInfo;
		/// <summary>
		/// htIconsInfo refers to one of these two tables rather than to a copy of it, and all three
		/// stay null until InitResourceManager has run.
		/// </summary>
		private static Hashtable htNormalIconsInfo;
		private static Hashtable htHighIconsInfo;
		#endregion

		#region Shared variables
		/// <summary>
		/// Shared by every getter. It is null until InitResourceManager creates it, so string
		/// lookups also depend on that call coming first.
		/// </summary>
		private static System.Resources.ResourceManager rmManager;
		#endregion
	}
	#endregion
}
