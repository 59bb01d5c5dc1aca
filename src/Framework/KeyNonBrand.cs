/*
 * Defines most of the key strings used across these four key classes, as public const fields on a
 * class with no methods or state; code refers to a key by field name and the compiler substitutes
 * the literal. Most values are the field name in lower case, but a number of fields with SKYPENAME
 * or SKYPEOUT in their names hold values spelled with im_name, im_contact or phoneout instead. A
 * search for a key's text by its field name can therefore miss it. Grouping by prefix (CMD_,
 * NOTE_, OPTION_, QUERY_ and others) is loose, and several prefixes reappear near the end.
 */
namespace Alteno.Framework
{
    public class KeyNonBrand
    {
        /// <summary>
        /// Declaration order carries no meaning for const fields, so reordering or regrouping any
        /// of these lines changes nothing at run time; only the string values matter.
        /// </summary>
        public const string ABOUT_TITLE = "about_title";
        public const string SEARCH_PROFILE_TITLE = "search_profile_title";
        public const string ADD_CONTACT_TITLE = "add_contact_title";

        /// <summary>
        /// Field names and values agree for this pair, but not for the next: ADD_SKYPENAME_SEND_MSG
        /// holds add_im_contact_send_msg, so a search for the key text must use the value, not the
        /// field name.
        /// </summary>
        public const string ADD_SKYPENAME_HDR = "add_skypename_hdr";
        public const string ADD_SKYPENAME_MSG = "add_skypename_msg";

        /// <summary>
        /// The _DEFAULT key differs from the plain one only by its suffix. Both are plain strings,
        /// so passing one where the other is meant compiles without complaint.
        /// </summary>
        public const string ADD_SKYPENAME_SEND_MSG = "add_im_contact_send_msg";
        public const string ADD_SKYPENAME_SEND_MSG_DEFAULT = "add_im_contact_send_msg_default";

        /// <summary>
        /// Within this trio the values disagree with each other: the HDR and NAME_MSG values use
        /// phoneout while ADD_SKYPEOUT_TITLE keeps add_skypeout_title, so the three share no common
        /// value prefix for a text search.
        /// </summary>
        public const string ADD_SKYPEOUT_HDR = "add_phoneout_hdr";
        public const string ADD_SKYPEOUT_NAME_MSG = "add_phoneout_name_msg";
        public const string ADD_SKYPEOUT_TITLE = "add_skypeout_title";
        
        public const string ADDRBK_PHONE= "addrbk_phone";
        public const string ADDRBK_SIM = "addrbk_sim";

        public const string CHAT_TOPIC_DEFAULT = "chat_topic_default";
        public const string CLIENT_BUILD_LBL = "client_build_lbl";

        /// <summary>
        /// CMD_PROFILE_EDIT opens the CMD_ block ahead of the other commands. Opposing commands
        /// such as ACCEPT/REJECT, AGREE/DISAGREE and CHECKBOX_MARK/UNMARK each have their own key,
        /// and neither key of a pair covers both.
        /// </summary>
        public const string CMD_PROFILE_EDIT = "cmd_profile_edit";
        public const string CMD_ABOUT = "cmd_about";
        public const string CMD_ACCEPT = "cmd_accept";
        public const string CMD_ADD = "cmd_add";
        public const string CMD_ADDRBK_EXPORT = "cmd_addrbk_export";
        public const string CMD_AGREE = "cmd_agree";
        public const string CMD_CALL = "cmd_call";
        public const string CMD_CALL_USING_SKYPE = "cmd_call_using_skype";
        public const string CMD_CANCEL = "cmd_cancel";
        public const string CMD_CHANGE = "cmd_change";
        public const string CMD_CHANGE_OPTION = "cmd_change_option";
        public const string CMD_CHAT_HISTORY_CLEAR = "cmd_chat_history_clear";
        public const string CMD_CHAT_LEAVE = "cmd_chat_leave";
        public const string CMD_CHAT_LIST = "cmd_chat_list";
        public const string CMD_CHAT_PARTICIPANTS = "cmd_chat_participants";
        public const string CMD_CHAT_REMOVE = "cmd_chat_remove";
        public const string CMD_CHAT_SEND = "cmd_chat_send";
        public const string CMD_CHAT_SKYPE = "cmd_chat_skype";
        public const string CMD_CHAT_SWITCH = "cmd_chat_switch";
        public const string CMD_CHAT_TOPIC = "cmd_chat_topic";
        public const string CMD_CHECKBOX_MARK = "cmd_checkbox_mark";
        public const string CMD_CHECKBOX_UNMARK = "cmd_checkbox_unmark";
        public const string CMD_CLEAR = "cmd_clear";
        public const string CMD_CLOSE = "cmd_close";
        public const string CMD_CONTACT_ADD = "cmd_contact_add";
        /// <summary>
        /// Keys ending in _SH (here, CMD_SEARCH_STOP_SH and CMD_REFRESH_SH) are separate values
        /// from their unsuffixed partners, so changing one leaves the other untouched.
        /// </summary>
        public const string CMD_CONTACT_ADD_SH = "cmd_contact_add_sh";
        public const string CMD_CONTACT_CALL = "cmd_contact_call";
        public const string CMD_CONTACT_CHAT = "cmd_contact_chat";
        public const string CMD_CONTACT_INFO = "cmd_contact_info";
        public const string CMD_CONTACT_REMOVE = "cmd_contact_remove";
        public const string CMD_CONTINUE = "cmd_continue";
        public const string CMD_CREATE_ACCT = "cmd_create_acct";
        public const string CMD_DISAGREE = "cmd_disagree";
        public const string CMD_DISCARD = "cmd_discard";
        public const string CMD_DONE = "cmd_done";
        /// <summary>
        /// CMD_EMOTICON_INSERT holds cmd_emoticon_insert, while CMD_INSERT_EMOTICON near the end
        /// holds cmd_insert_emoticon. The words are swapped, so these are two different keys, not
        /// aliases.
        /// </summary>
        public const string CMD_EMOTICON_INSERT = "cmd_emoticon_insert";
        public const string CMD_EXIT = "cmd_exit";
        /// <summary>
        /// CMD_GET_LINK and CMD_IPM_GET_LINK are distinct values; likewise CMD_IPM_INSERT_TEMPLATE
        /// differs from CMD_INSERT_TEMPLATE declared near the end.
        /// </summary>
        public const string CMD_GET_LINK = "cmd_get_link";
        public const string CMD_HELP = "cmd_help";
        public const string CMD_INVITE_TO_ALTENO = "cmd_invite_to_alteno";
        public const string CMD_SEARCH_AGAIN = "cmd_search_again";
        public const string CMD_SEARCH_STOP = "cmd_search_stop";
        public const string CMD_SEARCH_STOP_SH = "cmd_search_stop_sh";
        public const string CMD_IPM_GET_LINK = "cmd_ipm_get_link";
        public const string CMD_IPM_INSERT_TEMPLATE = "cmd_ipm_insert_template";
        /// <summary>
        /// Same value as KeyBrand.CMD_IPM_OPTIONS, so the two fields are interchangeable at run
        /// time. Because equal constant case labels are a compile error, one switch statement
        /// cannot list both as cases.
        /// </summary>
        public const string CMD_IPM_OPTIONS = "cmd_ipm_options";
        public const string CMD_IPM_REMOVE_BUDDY = "cmd_ipm_remove_buddy";
        public const string CMD_IPM_RESET_ALL = "cmd_ipm_reset_all";
        public const string CMD_IPM_SEND_AS_CHAT = "cmd_ipm_send_as_chat";
        public const string CMD_IPM_SET_BUDDY = "cmd_ipm_set_buddy";
        public const string CMD_IPM_SET_DEFAULT = "cmd_ipm_set_default";
        public const string CMD_IPM_TEMPLATES_CUSTOMIZE = "cmd_ipm_templates_customize";
        public const string CMD_IPM_VIEW_INFO = "cmd_ipm_view_info";
        public const string CMD_MENU = "cmd_menu";
        public const string CMD_MORE = "cmd_more";
        public const string CMD_OK = "cmd_ok";
        public const string CMD_OPEN = "cmd_open";
        public const string CMD_OPEN_ALTENO_CHAT = "cmd_open_alteno_chat";
        public const string CMD_OPTIONS = "cmd_options";
        public const string CMD_OPTIONS_CONNECTION = "cmd_options_connection";
        public const string CMD_REFRESH = "cmd_refresh";
        public const string CMD_REFRESH_SH = "cmd_refresh_sh";
        public const string CMD_REJECT = "cmd_reject";
        public const string CMD_REMOVE = "cmd_remove";
        public const string CMD_SAVE = "cmd_save";
        public const string CMD_SELECT = "cmd_select";
        public const string CMD_SETTINGS = "cmd_settings";
        public const string CMD_SIGN_IN = "cmd_sign_in";
        public const string CMD_SIGN_OUT = "cmd_sign_out";
        /// <summary>
        /// The four CMD_SKYPEOUT fields all hold cmd_phoneout values; CMD_SKYPEOUT itself is
        /// cmd_phoneout, so a search for cmd_skypeout finds none of them.
        /// </summary>
        public const string CMD_SKYPEOUT_ADD = "cmd_phoneout_add";
        public const string CMD_SKYPEOUT_DIAL = "cmd_phoneout_dial";
        public const string CMD_SKYPEOUT = "cmd_phoneout";
        public const string CMD_SKYPEOUT_EDIT = "cmd_phoneout_edit";
        public const string CMD_STATUS_CHANGE = "cmd_status_change";
        public const string CMD_STATUS_VIEW_SKYPE = "cmd_status_view_skype";
        public const string CMD_SWITCH_APPS = "cmd_switch_apps";
        public const string CMD_SWITCH_USER = "cmd_switch_user";
        public const string CMD_VIEW_NORMAL = "cmd_view_normal";
        public const string CMD_VIEW_SWITCH = "cmd_view_switch";

        /// <summary>
        /// CMD_WIFI and CMD_PHONE are separate keys from OPTION_CHANNEL_WIFI and
        /// OPTION_CHANNEL_CELLULAR declared near the end.
        /// </summary>
        public const string CMD_WIFI = "cmd_wifi";
        public const string CMD_PHONE = "cmd_phone";

        /// <summary>
        /// CONFIRM_REMOVE_SKYPENAME departs from the name-equals-value rule by holding
        /// confirm_remove_im_contact; the other CONFIRM_ fields match their names.
        /// </summary>
        public const string CONFIRM_CHAT_CLEAR_HISTORY = "confirm_chat_clear_history";
        public const string CONFIRM_CHAT_LEAVE = "confirm_chat_leave";
        public const string CONFIRM_REMOVE_CHAT = "confirm_remove_chat";
        public const string CONFIRM_REMOVE_CONTACT = "confirm_remove_contact";
        public const string CONFIRM_REMOVE_IPM = "confirm_remove_ipm";
        public const string CONFIRM_REMOVE_SKYPENAME = "confirm_remove_im_contact";
        public const string CONFIRM_RENAME_ADDRBK_FIELD = "confirm_rename_addrbk_field";
        public const string CONTACT_AUTH_HDR = "contact_auth_hdr";
        public const string CONTACT_AUTH_MSG = "contact_auth_msg";
        public const string CONTACT_AUTH_TITLE = "contact_auth_title";
        /// <summary>
        /// CONTACTING_SKYPE holds contacting_im_svc, not contacting_skype.
        /// </summary>
        public const string CONTACTING_SKYPE = "contacting_im_svc";
        public const string CONTACTS_UPDATED = "contacts_updated";
        public const string CREATE_ACCT_MSG = "create_acct_msg";
        
        /// <summary>
        /// The five DELIMITER_ keys are distinct values. PRODUCT_FORMATTED_TITLED sits in this
        /// group despite its prefix, while the other PRODUCT_ keys live in KeyBrand.
        /// </summary>
        public const string DELIMITER_APPROX = "delimiter_approx";
        public const string DELIMITER_CONTACT_INFO = "delimiter_contact_info";
        public const string DELIMITER_GENERAL = "delimiter_general";
        public const string DELIMITER_PER = "delimiter_per";
        public const string DELIMITER_TITLE = "delimiter_title";
        public const string PRODUCT_FORMATTED_TITLED = "product_formatted_titled";
        
        /// <summary>
        /// EDIT_SKYPEOUT_HDR holds edit_phoneout_hdr but EDIT_SKYPEOUT_TITLE keeps
        /// edit_skypeout_title. This is the same split as in the ADD_SKYPEOUT trio above.
        /// </summary>
        public const string EDIT_SKYPEOUT_HDR = "edit_phoneout_hdr";
        public const string EDIT_SKYPEOUT_TITLE = "edit_skypeout_title";
        
        /// <summary>
        /// EMPTY_LIST_ and FETCHING_ keys come in parallel sets for chats and contacts;
        /// EMPTY_LIST_CHAT_PARTICIPANTS has no FETCHING_ counterpart.
        /// </summary>
        public const string EMPTY_LIST_CHAT_PARTICIPANTS = "empty_list_chat_participants";
        public const string EMPTY_LIST_CHATS = "empty_list_chats";
        public const string EMPTY_LIST_CONTACTS = "empty_list_contacts";
        public const string FETCHING_CONTACTS = "fetching_contacts";
        public const string FETCHING_CHATS = "fetching_chats";
        /// <summary>
        /// ENTER_SKYPEOUT_MSG holds enter_phoneout_msg, whereas the two ERR_ADDRBK_ keys keep
        /// skypename and skypeout in their values.
        /// </summary>
        public const string ENTER_SKYPEOUT_MSG = "enter_phoneout_msg";
        public const string ERR_ADDRBK_SKYPENAME_NONE = "err_addrbk_skypename_none";
        public const string ERR_ADDRBK_SKYPEOUT_CHAT = "err_addrbk_skypeout_chat";
        
        public const string EVT_CHAT_TOPIC_CHANGED = "evt_chat_topic_changed";
        /// <summary>
        /// The FIRST_MSG_ keys come as three pairs; each title value is its body value with _title
        /// appended, e.g. first_msg_intl_use and first_msg_intl_use_title.
        /// </summary>
        public const string FIRST_MSG_EMERGENCY_CALLS = "first_msg_emergency_calls";
        public const string FIRST_MSG_EMERGENCY_CALLS_TITLE = "first_msg_emergency_calls_title";
        public const string FIRST_MSG_INTL_USE = "first_msg_intl_use";
        public const string FIRST_MSG_INTL_USE_TITLE = "first_msg_intl_use_title";
        public const string FIRST_MSG_SOFTWARE_ACCESS = "first_msg_software_access";
        public const string FIRST_MSG_SOFTWARE_ACCESS_TITLE = "first_msg_software_access_title";
        public const string IMPORT_FROM_ADDRBK_TITLE = "import_from_addrbk_title";
        public const string IPM_CUSTOMIZE_TITLE = "ipm_customize_title";
        /// <summary>
        /// The ten IPM_DEFAULT_ values are unpadded and declared in ordinal string order, so _10
        /// follows _1. A key built from index 10 is ipm_default_10 and from 3 is ipm_default_3,
        /// unlike the two-digit CHAT_TEMPLATE_ keys in KeyBrand.
        /// </summary>
        public const string IPM_DEFAULT_1 = "ipm_default_1";
        public const string IPM_DEFAULT_10 = "ipm_default_10";
        public const string IPM_DEFAULT_2 = "ipm_default_2";
        public const string IPM_DEFAULT_3 = "ipm_default_3";
        public const string IPM_DEFAULT_4 = "ipm_default_4";
        public const string IPM_DEFAULT_5 = "ipm_default_5";
        public const string IPM_DEFAULT_6 = "ipm_default_6";
        public const string IPM_DEFAULT_7 = "ipm_default_7";
        public const string IPM_DEFAULT_8 = "ipm_default_8";
        public const string IPM_DEFAULT_9 = "ipm_default_9";
        /// <summary>
        /// The invite CONTACT and SKYPENAME defaults are separate keys; the SKYPENAME one keeps
        /// skypename in its value, unlike the NOTE_SKYPENAME_ fields, which use im_name.
        /// </summary>
        public const string IPM_INVITE_DEFAULT_CONTACT_MSG = "ipm_invite_default_contact_msg";
        public const string IPM_INVITE_DEFAULT_SKYPENAME_MSG = "ipm_invite_default_skypename_msg";
        public const string IPM_INVITE_MSG = "ipm_invite_msg";
        public const string IPM_MY_MSG_LBL = "ipm_my_msg_lbl";
        public const string IPM_NOT_ALTENO_USER_LBL = "ipm_not_alteno_user_lbl";
        public const string IPM_SELECT_TITLE = "ipm_select_title";
        /// <summary>
        /// IPM_UPDATE_ has a header key and two message keys, BUDDY and DEFAULT, each a separate
        /// value.
        /// </summary>
        public const string IPM_UPDATE_BUDDY_MSG = "ipm_update_buddy_msg";
        public const string IPM_UPDATE_DEFAULT_MSG = "ipm_update_default_msg";
        public const string IPM_UPDATE_HDR = "ipm_update_hdr";
        public const string MOBILE_NUMBER_LBL = "mobile_number_lbl";
        /// <summary>
        /// Three NAV_CONTACTS_ keys plus NAV_CHAT_LIST; NAV_CONTACTS_SKYPEOUT keeps skypeout in its
        /// value.
        /// </summary>
        public const string NAV_CHAT_LIST = "nav_chat_list";
        public const string NAV_CONTACTS_SKYPEOUT = "nav_contacts_skypeout";
        public const string NAV_CONTACTS_ALL = "nav_contacts_all";
        public const string NAV_CONTACTS_ONLINE = "nav_contacts_online";
        /// <summary>
        /// The NOTE_ block is long and more NOTE_ keys appear near the end of the class, so scan
        /// the whole class before adding a note that may already exist under another position.
        /// </summary>
        public const string NOTE_ACCT_CREATED = "note_acct_created";
        public const string NOTE_ADD_CONTACT_REQUEST_SENT = "note_add_contact_request_sent";
        public const string NOTE_ADDED_SKYPEOUT = "note_added_skypeout";
        public const string NOTE_ADDRBK_CONTACTS_CANNOT_IMPORT = "note_addrbk_contacts_cannot_import";
        public const string NOTE_ADDRBK_CONTACTS_IMPORTED = "note_addrbk_contacts_imported";
        /// <summary>
        /// NOTE_CALLING and NOTE_CANCEL_CALLING are separate from NOTE_CALLING_PHONEOUT, declared
        /// near the end.
        /// </summary>
        public const string NOTE_CALLING = "note_calling";
        public const string NOTE_CANCEL_CALLING = "note_cancel_calling";
        public const string NOTE_CANNOT_ADD_SELF = "note_cannot_add_self";
        public const string NOTE_CHAT_UNAVAILABLE = "note_chat_unavailable";
        public const string NOTE_CONTACT_ADDED = "note_contact_added";
        public const string NOTE_CONTACT_CANNOT_REMOVE = "note_contact_cannot_remove";
        public const string NOTE_CONTACT_REJECTED = "note_contact_rejected";
        public const string NOTE_CONTACT_REMOVED = "note_contact_removed";
        public const string NOTE_CONTACTS_EMPTY = "note_contacts_empty";
        public const string NOTE_CREATING_ACCT = "note_creating_acct";
        /// <summary>
        /// NOTE_EMPTY_SKYPENAME and NOTE_EMPTY_SKYPEOUT hold note_empty_im_name and
        /// note_empty_phoneout, while NOTE_EMPTY_PWD and NOTE_EMPTY_TEL_NUMBER match their names.
        /// NOTE_EMPTY_PWD_RETYPE and NOTE_EMPTY_TEMPLATE_MESSAGE are declared further down.
        /// </summary>
        public const string NOTE_EMPTY_PWD = "note_empty_pwd";
        public const string NOTE_EMPTY_SKYPENAME = "note_empty_im_name";
        public const string NOTE_EMPTY_SKYPEOUT = "note_empty_phoneout";
        public const string NOTE_EMPTY_TEL_NUMBER = "note_empty_tel_number";
        public const string NOTE_ERR_ADDRBK_IMPORT = "note_err_addrbk_import";
        public const string NOTE_EXITING_APP = "note_exiting_app";
        public const string NOTE_IPM_TOO_LONG = "note_ipm_too_long";
        public const string NOTE_ALTENO_INVITE_SENT = "note_alteno_invite_sent";
        public const string NOTE_ALTENO_INVITE_TOO_LONG = "note_alteno_invite_too_long";
        public const string NOTE_LAUNCHING_HELP = "note_launching_help";
        public const string NOTE_LOADING_CONTACTS = "note_loading_contacts";
        public const string NOTE_LOADING_URL = "note_loading_url";
        /// <summary>
        /// The three missed-chat keys differ only in their 1_1, MULTI_1 or MULTI_MULTI part; a
        /// caller has to pick one of these three distinct values.
        /// </summary>
        public const string NOTE_MISSED_CHAT_1_1_MSG = "note_missed_chat_1_1_msg";
        public const string NOTE_MISSED_CHAT_MULTI_1_MSG = "note_missed_chat_multi_1_msg";
        public const string NOTE_MISSED_CHAT_MULTI_MULTI_MSG = "note_missed_chat_multi_multi_msg";
        public const string NOTE_OLD_CHAT = "note_old_chat";
        /// <summary>
        /// The password notes for mismatch, too long and too short have separate keys, as do
        /// NOTE_PASSWORD_INVALID and NOTE_EMPTY_PWD_RETYPE further down.
        /// </summary>
        public const string NOTE_PWD_MISMATCH = "note_pwd_mismatch";
        public const string NOTE_PWD_TOO_LONG = "note_pwd_too_long";
        public const string NOTE_PWD_TOO_SHORT = "note_pwd_too_short";
        public const string NOTE_RADIO_OFF = "note_radio_off";
        public const string NOTE_SERVICE_BUSY = "note_service_busy";
        public const string NOTE_SERVICE_UNAVAILABLE = "note_service_unavailable";
        public const string NOTE_SESSION_EXPIRED = "note_session_expired";
        public const string NOTE_SIGNIN_CANCELED = "note_signin_canceled";
        public const string NOTE_SIGNIN_ERR_GENERIC = "note_signin_err_generic";
        public const string NOTE_SIGNIN_ERR_MISMATCH = "note_signin_err_mismatch";
        public const string NOTE_SIGNIN_ERR_MOBILE = "note_signin_err_mobile";
        public const string NOTE_SIGNING_IN = "note_signing_in";
        public const string NOTE_SIGNING_OUT = "note_signing_out";
        /// <summary>
        /// All six NOTE_SKYPENAME_ fields in this run hold note_im_name_ values;
        /// NOTE_SKYPENAME_TOO_LONG, for example, is note_im_name_too_long.
        /// NOTE_SKYPENAME_INVALID_CHARS near the end uses a different spelling.
        /// </summary>
        public const string NOTE_SKYPENAME_ALREADY_EXISTS = "note_im_name_already_exists";
        public const string NOTE_SKYPENAME_DOES_NOT_EXIST = "note_im_name_does_not_exist";
        public const string NOTE_SKYPENAME_STARTS_WITH_NUMBER = "note_im_name_starts_with_number";
        public const string NOTE_SKYPENAME_TOO_LONG = "note_im_name_too_long";
        public const string NOTE_SKYPENAME_TOO_SHORT = "note_im_name_too_short";
        public const string NOTE_SKYPENAME_UNAVAILABLE = "note_im_name_unavailable";
        /// <summary>
        /// NOTE_SKYPEOUT_ALREADY_EXISTS uses phoneout in its value, but NOTE_SKYPEOUT_BALANCE_INFO
        /// keeps skypeout, as does NOTE_SKYPEOUT_CANNOT_UPDATE further down.
        /// </summary>
        public const string NOTE_SKYPEOUT_ALREADY_EXISTS = "note_phoneout_already_exists";
        public const string NOTE_SKYPEOUT_BALANCE_INFO = "note_skypeout_balance_info";
        public const string NOTE_TEL_NUMBER_CONTAINS_LETTER = "note_tel_number_contains_letter";
        public const string NOTE_TEL_NUMBER_TOO_SHORT = "note_tel_number_too_short";
        public const string NOTE_UPDATING_INFO = "note_updating_info";
        public const string NOTE_USA_NUMBER_LENGTH = "note_usa_number_length";
        public const string NOTE_SELECT_CALL_TYPE = "note_select_call_type";
        public const string NOTE_CHAT_CLOSED = "note_chat_closed";
        public const string NOTE_CALLS_NOT_ALLOWED = "note_calls_not_allowed";
        public const string NOTE_EMPTY_PWD_RETYPE = "note_empty_pwd_retype";
        /// <summary>
        /// Six number types each have a full key and an _ABBR key, twelve fields in all. Each
        /// abbreviated value is the full value plus _abbr, e.g. number_type_home and
        /// number_type_home_abbr.
        /// </summary>
        public const string NUMBER_TYPE_FAX = "number_type_fax";
        public const string NUMBER_TYPE_FAX_ABBR = "number_type_fax_abbr";
        public const string NUMBER_TYPE_GENERIC = "number_type_generic";
        public const string NUMBER_TYPE_GENERIC_ABBR = "number_type_generic_abbr";
        public const string NUMBER_TYPE_HOME = "number_type_home";
        public const string NUMBER_TYPE_HOME_ABBR = "number_type_home_abbr";
        public const string NUMBER_TYPE_MOBILE = "number_type_mobile";
        public const string NUMBER_TYPE_MOBILE_ABBR = "number_type_mobile_abbr";
        public const string NUMBER_TYPE_OFFICE = "number_type_office";
        public const string NUMBER_TYPE_OFFICE_ABBR = "number_type_office_abbr";
        public const string NUMBER_TYPE_PAGER = "number_type_pager";
        public const string NUMBER_TYPE_PAGER_ABBR = "number_type_pager_abbr";
        
        /// <summary>
        /// The three OPTION_DEFAULT_ date keys and the two gender options lead the OPTION_ block.
        /// The rest, from OPTION_ALWAYS to OPTION_YES, follow in ordinal value order.
        /// </summary>
        public const string OPTION_DEFAULT_YEAR = "option_default_year";
        public const string OPTION_DEFAULT_DAY = "option_default_day";
        public const string OPTION_DEFAULT_MONTH = "option_default_month";
        public const string OPTION_MALE = "option_male";
        public const string OPTION_FEMALE = "option_female";
        public const string OPTION_ALWAYS = "option_always";
        /// <summary>
        /// For BES, BIS and CARRIER the APN options have a value and a _HINT pair, but for auto
        /// only OPTION_APN_AUTO_HINT exists. The nearby OPTION_AUTO is a separate value,
        /// option_auto.
        /// </summary>
        public const string OPTION_APN_AUTO_HINT = "option_apn_auto_hint";
        public const string OPTION_APN_BES = "option_apn_bes";
        public const string OPTION_APN_BES_HINT = "option_apn_bes_hint";
        public const string OPTION_APN_BIS = "option_apn_bis";
        public const string OPTION_APN_BIS_HINT = "option_apn_bis_hint";
        public const string OPTION_APN_CARRIER = "option_apn_carrier";
        public const string OPTION_APN_CARRIER_HINT = "option_apn_carrier_hint";
        public const string OPTION_ASK_ME = "option_ask_me";
        public const string OPTION_AUTO = "option_auto";
        public const string OPTION_CONTACT_LIST = "option_contact_list";
        public const string OPTION_CUSTOM = "option_custom";
        public const string OPTION_ENTER_DIRECT = "option_enter_direct";
        public const string OPTION_MANUAL = "option_manual";
        public const string OPTION_NEVER = "option_never";
        public const string OPTION_NO = "option_no";
        public const string OPTION_OFF = "option_off";
        public const string OPTION_ON = "option_on";
        public const string OPTION_SOUND_AND_VIBRA = "option_sound_and_vibra";
        public const string OPTION_SOUND_ONLY = "option_sound_only";
        public const string OPTION_STATUS_AWAY = "option_status_away";
        public const string OPTION_STATUS_INVISIBLE = "option_status_invisible";
        public const string OPTION_STATUS_NOT_AVAILABLE = "option_status_not_available";
        public const string OPTION_STATUS_ONLINE = "option_status_online";
        public const string OPTION_VIBRA_ONLY = "option_vibra_only";
        public const string OPTION_YES = "option_yes";

        /// <summary>
        /// The two OS keys use different prefixes, OS_WINDOWS_MOBILE here and PHONE_OS_J2ME_FP
        /// below, so a search by one prefix finds only one of them.
        /// </summary>
        public const string OS_WINDOWS_MOBILE = "os_windows_mobile";
       
       
        /// <summary>
        /// These five PROFILE_ keys sit apart from the rest of the PROFILE_ group further down;
        /// PROFILE_CITY_HDR is a _HDR key among _LBL keys.
        /// </summary>
        public const string PROFILE_COUNTRY_LBL = "profile_country_lbl";
        public const string PROFILE_STATE_PROV_LBL = "profile_state_prov_lbl";
        public const string PROFILE_CITY_HDR = "profile_city_hdr";
        public const string PROFILE_MOOD_MSG_LBL = "profile_mood_msg_lbl";
        public const string PROFILE_FULL_NAME_LBL = "profile_full_name_lbl";

        /// <summary>
        /// PARTICIPANT_COUNT is separate from the PARTICIPANT_LIST_SINGULAR and
        /// PARTICIPANT_LIST_PLURAL keys declared later.
        /// </summary>
        public const string PARTICIPANT_COUNT = "participant_count";
        public const string PARTICIPANT_LIST_TITLE = "participant_list_title";
        public const string PASSWORD_LBL = "password_lbl";
        public const string PASSWORD_RETYPE_LBL = "password_retype_lbl";
        public const string PHONE_MODEL_LBL = "phone_model_lbl";
        public const string PHONE_OS_J2ME_FP = "phone_os_j2me_fp";
        public const string PHONE_OS_LBL = "phone_os_lbl";
        public const string PROFILE_ABOUTME_LBL = "profile_aboutme_lbl";
        public const string PROFILE_ADDRBK_HDR = "profile_addrbk_hdr";
        public const string PROFILE_AGE_LBL = "profile_age_lbl";
        public const string PROFILE_BIRTHDATE_LBL = "profile_birthdate_lbl";
        public const string PROFILE_FRIENDS_LBL = "profile_friends_lbl";
        public const string PROFILE_GENDER_LBL = "profile_gender_lbl";
        public const string PROFILE_HOMEPAGE_LBL = "profile_homepage_lbl";
        public const string PROFILE_LANGUAGE_LBL = "profile_language_lbl";
        public const string PROFILE_LOCATION_LBL = "profile_location_lbl";
        public const string PROFILE_SCREEN_TITLE = "profile_screen_title";
        /// <summary>
        /// PROFILE_SKYPE_HDR keeps skype in its value as profile_skype_hdr, unlike the im_name
        /// spelling used by the NOTE_SKYPENAME_ fields.
        /// </summary>
        public const string PROFILE_SKYPE_HDR = "profile_skype_hdr";
        public const string PROFILE_TIME_LBL = "profile_time_lbl";

        /// <summary>
        /// QUERY_SELECT_SKYPENAME holds query_select_im_name. The three QUERY_IPM_SEND_AS_CHAT_
        /// variants GENERAL, ALTENO and NOT_ALTENO are distinct values.
        /// </summary>
        public const string QUERY_ADDRBK_SELECT = "query_addrbk_select";
        public const string QUERY_CHAT_ROOM_SELECTION = "query_chat_room_selection";
        public const string QUERY_CHAT_SET_TOPIC = "query_chat_set_topic";
        public const string QUERY_IPM_EDIT = "query_ipm_edit";
        public const string QUERY_IPM_RESET = "query_ipm_reset";
        public const string QUERY_IPM_SEND_AS_CHAT_GENERAL = "query_ipm_send_as_chat_general";
        public const string QUERY_IPM_SEND_AS_CHAT_ALTENO = "query_ipm_send_as_chat_alteno";
        public const string QUERY_IPM_SEND_AS_CHAT_NOT_ALTENO = "query_ipm_send_as_chat_not_alteno";
        public const string QUERY_NUMBER_SELECT = "query_number_select";
        public const string QUERY_SELECT_ADDRBK_FIELD = "query_select_addrbk_field";
        public const string QUERY_SELECT_METHOD = "query_select_method";
        public const string QUERY_SELECT_SKYPENAME = "query_select_im_name";
        public const string QUERY_SETTINGS_SAVE = "query_settings_save";
        public const string QUERY_STATUS_CHANGE = "query_status_change";
        public const string QUERY_VIEW_SWITCH = "query_view_switch";
        public const string QUOTE_END = "quote_end";
        public const string QUOTE_START = "quote_start";
        public const string RECEIVE_MOBILE_CALLS_LBL = "receive_mobile_calls_lbl";
        public const string SELECT_CONTACT_ADDRBK_TITLE = "select_contact_addrbk_title";
        public const string SELECT_CONTACT_TITLE = "select_contact_title";
        public const string SERVER_VERSION_LBL = "server_version_lbl";
        /// <summary>
        /// Two auto sign-in keys exist, SETTINGS_AUTO_SIGNIN_LBL and SIGNIN_AUTO_LBL, and two
        /// auto-start keys, SETTINGS_AUTO_START_LBL and AUTOMATICALLY_START_LBL. Each has its own
        /// value, so none are aliases.
        /// </summary>
        public const string SETTINGS_AUTO_SIGNIN_LBL = "settings_auto_signin_lbl";
        public const string SETTINGS_CONNECTION_OPTIONS_LBL = "settings_connection_options_lbl";
        public const string SETTINGS_CONNECTION_TITLE = "settings_connection_title";
        public const string SETTINGS_IPM_SEND_LBL = "settings_ipm_send_lbl";
        public const string SETTINGS_ALTENO_AFTER_CALLS_LBL = "settings_alteno_after_calls_lbl";
        public const string SETTINGS_MISSED_CHAT_DLGS_LBL = "settings_missed_chat_dlgs_lbl";
        public const string SETTINGS_MISSED_CHAT_SOUNDS_LBL = "settings_missed_chat_sounds_lbl";
        
        public const string SETTINGS_GATEWAY_LBL = "settings_gateway_lbl";
        public const string SETTINGS_GATEWAY_REGION_LBL = "settings_gateway_region_lbl";
        public const string SETTINGS_AUTO_START_LBL = "settings_auto_start_lbl";
        public const string AUTOMATICALLY_START_LBL = "automatically_start_lbl";
        public const string SETTINGS_TITLE = "settings_title";
        public const string SIGNIN_AUTO_LBL = "signin_auto_lbl";
        /// <summary>
        /// SKYPEOUT_BALANCE_NO_INFO and PHONEOUT_BALANCE_NO_INFO both hold
        /// phoneout_balance_no_info, so they name one key and compare equal. A switch cannot list
        /// both as cases, and changing one value alone splits them.
        /// </summary>
        public const string SKYPEOUT_BALANCE_NO_INFO = "phoneout_balance_no_info";
        public const string TEMPLATES_EDIT_TITLE = "templates_edit_title";
        /// <summary>
        /// TIME_ keys give singular and plural forms for hour, minute and second, abbreviations
        /// only for hour and minute, and the AM and PM markers.
        /// </summary>
        public const string TIME_AM = "time_am";
        public const string TIME_HOUR = "time_hour";
        public const string TIME_HOUR_ABBR = "time_hour_abbr";
        public const string TIME_HOURS = "time_hours";
        public const string TIME_MINUTE = "time_minute";
        public const string TIME_MINUTE_ABBR = "time_minute_abbr";
        public const string TIME_MINUTES = "time_minutes";
        public const string TIME_PM = "time_pm";
        public const string TIME_SECOND = "time_second";
        public const string TIME_SECONDS = "time_seconds";
        /// <summary>
        /// TOS_TITLE is declared here, while the two TOS message keys live in KeyTerms.
        /// </summary>
        public const string TOS_TITLE = "tos_title";
        public const string UNNAMED_CONTACT = "unnamed_contact";
        public const string UPDATE_IN_PROGRESS = "update_in_progress";
        /// <summary>
        /// UPDATED_BASIC plus three _AGO keys for days, hours and minutes; UPDATE_IN_PROGRESS above
        /// uses a different prefix.
        /// </summary>
        public const string UPDATED_BASIC = "updated_basic";
        public const string UPDATED_DAYS_AGO = "updated_days_ago";
        public const string UPDATED_HR_AGO = "updated_hr_ago";
        public const string UPDATED_MIN_AGO = "updated_min_ago";
        public const string USER_NAME_LBL = "user_name_lbl";
        public const string VERIFY_MOBILE_NUMBER_TITLE = "verify_mobile_number_title";

        /// <summary>
        /// Keys from here to the end are declared after the main groups and repeat several prefixes
        /// (NOTE_, EVT_, CMD_, OPTION_), so check this run as well before adding a key.
        /// </summary>
        public const string NOTE_RECEIVING_CALLS = "note_receiving_calls";
        /// <summary>
        /// The value spells skype_name with an underscore, matching neither the field name nor the
        /// note_im_name_ values above.
        /// </summary>
        public const string NOTE_SKYPENAME_INVALID_CHARS = "note_skype_name_invalid_chars";
        public const string NOTE_SKYPEOUT_CANNOT_UPDATE = "note_skypeout_cannot_update";
        public const string NOTE_EMPTY_TEMPLATE_MESSAGE = "note_empty_template_message";
        public const string NOTE_TEMPLATE_MESSAGE_TOO_LONG = "note_template_message_too_long";
        public const string NOTE_PASSWORD_INVALID = "note_password_invalid";
        public const string UNDELIVERABLE_MSG_HDR = "undeliverable_msg_hdr";
        public const string UNDELIVERABLE_MSG_BODY = "undeliverable_msg_body";
        public const string NOTE_CANNOT_CALL_PENDING = "note_cannot_call_pending";

        /// <summary>
        /// EVT_CHAT_MEMBER_ADD and EVT_CHAT_MEMBER_LEAVE join EVT_CHAT_TOPIC_CHANGED, which is
        /// declared earlier.
        /// </summary>
        public const string EVT_CHAT_MEMBER_ADD = "evt_chat_member_add";
        public const string EVT_CHAT_MEMBER_LEAVE = "evt_chat_member_leave";

        /// <summary>
        /// The body key is declared before the header here, the reverse of UNDELIVERABLE_MSG_HDR
        /// and UNDELIVERABLE_MSG_BODY above; order has no effect.
        /// </summary>
        public const string CANNOT_CHANGE_TOPIC_MSG_BODY = "cannot_change_topic_msg_body";
        public const string CANNOT_CHANGE_TOPIC_MSG_HDR = "cannot_change_topic_msg_hdr";
        public const string NOTE_INITIATING_CHAT = "note_initiating_chat";
        public const string NOTE_CALL_NOT_LOGGED_IN = "note_call_not_logged_in";

        /// <summary>
        /// The singular and plural participant list keys are separate values; nothing in this class
        /// chooses between them.
        /// </summary>
        public const string PARTICIPANT_LIST_SINGULAR = "participant_list_singular";
        public const string PARTICIPANT_LIST_PLURAL = "participant_list_plural";

        /// <summary>
        /// These two fields use the PHONEOUT prefix in their names, a spelling the earlier SKYPEOUT
        /// fields show only in their values.
        /// </summary>
        public const string NOTE_CALLING_PHONEOUT = "note_calling_phoneout";
        public const string PHONEOUT_BALANCE_NO_INFO = "phoneout_balance_no_info";

        /// <summary>
        /// CMD_INSERT_EMOTICON and CMD_INSERT_TEMPLATE are distinct from CMD_EMOTICON_INSERT and
        /// CMD_IPM_INSERT_TEMPLATE earlier. The compiler treats all four as plain strings, so it
        /// will not catch a mix-up.
        /// </summary>
        public const string CMD_INSERT_EMOTICON = "cmd_insert_emoticon";
        public const string CMD_INSERT_TEMPLATE = "cmd_insert_template";
        public const string CMD_BROWSE = "cmd_browse";
        public const string CMD_CONTACT_FIND = "cmd_contact_find";
        public const string CMD_PHONEOUT_BALANCE = "cmd_phoneout_balance";
        /// <summary>
        /// Together with CMD_WIFI, these OPTION_, QUERY_ and SETTINGS_ entries are the class's wifi
        /// keys, each with its own value.
        /// </summary>
        public const string OPTION_CHANNEL_CELLULAR = "option_channel_cellular";
        public const string OPTION_CHANNEL_WIFI = "option_channel_wifi";
        public const string QUERY_WIFI_CALL_SELECTION = "query_wifi_call_selection";
        public const string OPTION_WIFI_FIRST = "option_wifi_first";
        public const string SETTINGS_WIFI_CALL_LBL = "settings_wifi_call_lbl";
        /// <summary>
        /// SIGN_IN_INSTRUCTIONS writes sign_in with an underscore, while NOTE_SIGNING_IN and
        /// KeyHelp.HELP_SIGNIN use other spellings, so match the exact value.
        /// </summary>
        public const string SIGN_IN_INSTRUCTIONS = "sign_in_instructions";
        /// <summary>
        /// CMD_ACCT_CREATE_NEW and CMD_ACCOUNT_HAS spell account two ways, and both differ from
        /// CMD_CREATE_ACCT above.
        /// </summary>
        public const string CMD_ACCT_CREATE_NEW = "cmd_acct_create_new";
        public const string CMD_ACCOUNT_HAS = "cmd_account_has";
        /// <summary>
        /// CHAT_ROOM_EMPTY_HDR has no matching body key in this class.
        /// </summary>
        public const string CHAT_ROOM_EMPTY_HDR = "chat_room_empty_hdr";
    }
}
