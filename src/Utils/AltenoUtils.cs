/*
 * Static helpers that turn shared model state into display text, images and call settings; the
 * class is sealed and has a private constructor, so it is never instantiated. Most methods read or
 * write the singleton Alteno.Model.DataRepository (its SelfInfo and CallType) and fetch strings
 * and images from Framework.ResourceManager by key. Two presence-image tables are built once, when
 * the class is first touched, so the resource manager must already work at that moment.
 * GetLastDateTimeSpace writes SelfInfo.LastUpdateTime back, so each call measures from the
 * previous one. CallWifi may show a choice form and returns false only when the user leaves it
 * without a left-click choice.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
namespace Alteno.Utils
{
    public sealed class AltenoUtils
    {

        /// <summary>
        /// Brackets placed around the number when GetCallShowLabel joins a full name with a "+"
        /// SkypeName, e.g. "Office (+821012345678)".
        /// </summary>
        private const String PHONE_TAG_LEFT = "(";
        private const String PHONE_TAG_RIGHT = ")";


        #region finals
        /// <summary>
        /// Status-to-image tables read by GetBuddyStateImage.
        /// </summary>
        static Hashtable htForegroundBuddyState = InitForegroundBuddyStateImage();
        /// <summary>
        /// Static initializers run in textual order, so this table is built right after the
        /// foreground one. Both are keyed by PresenceStatus.Status values, and a status missing
        /// from them falls back to the offline image in GetBuddyStateImage.
        /// </summary>
        static Hashtable htBackgroundBuddyState = InitBackgroundBuddyStateImage();
        /// <summary>
        /// Base of the seconds offset read by GetChatDateTime; its Kind is Unspecified, which
        /// ToLocalTime treats as UTC.
        /// </summary>
        public static DateTime DEFAULE_1970_1_1 = new DateTime(1970, 1, 1);
        #endregion

        //------------------------------------
        // Constructor
        //------------------------------------
        AltenoUtils() { }

        #region 유틸

        /// <summary>
        /// Null, "" and whitespace-only text all count as empty; e.g. "  " trims to length 0 and
        /// returns true. Only the local parameter is reassigned, so the caller's string is
        /// unchanged.
        /// </summary>
        public static bool IsEmpty(string strVal)
        {
            if (strVal == null)
                return true;
            strVal = strVal.Trim();
            if (strVal.Length == 0)
                return true;
            return false;
        }


        /// <summary>
        /// null 을 허용하는 공백 문자 trim 함수 
        /// </summary>
        public static string Trim(string val)
        {
            // Null becomes "", so callers can chain string calls on the result without a null
            // check.
            if (val == null)
                return "";
            // An empty char array makes TrimStart and TrimEnd strip white space, so " 010 "
            // becomes "010".
            val = val.TrimStart(new char[0]);
            val = val.TrimEnd(new char[0]);

            return val;
        }

        /// <summary>
        /// Builds the "last updated" label. While a connection is in progress it returns the
        /// update_in_progress text and leaves the stored time alone. Otherwise it rounds the age of
        /// SelfInfo.LastUpdateTime into a coarse bucket and then resets that time to now.
        /// </summary>
        public static String GetLastDateTimeSpace(Boolean isConnection)
        {
            String lastUpdatedTime;
            if (isConnection)
                lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("update_in_progress");
            else
            {
                DateTime lastUpdateTime = Alteno.Model.DataRepository.Instance.SelfInfo.LastUpdateTime;
                DateTime curTime = System.DateTime.Now;
                TimeSpan timeSpan = curTime.Subtract(lastUpdateTime);

                // The day count takes priority over hours and minutes. Two or more days report
                // days; exactly one day reports Hours + 24, so 1 day 3 hours gives "27" for
                // updated_hr_ago.
                if (timeSpan.Days != 0)
                    if (timeSpan.Days >= 2)
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_days_ago", timeSpan.Days.ToString());
                    }
                    else
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_hr_ago", (timeSpan.Hours + 24) + "");
                    }
                else if (timeSpan.Hours != 0)
                {
                    lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_hr_ago", timeSpan.Hours.ToString());
                }
                else if (timeSpan.Minutes != 0)
                    if (timeSpan.Minutes >= 31 && timeSpan.Minutes < 60)
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "45");
                    }
                    else if (timeSpan.Minutes >= 16 && timeSpan.Minutes <= 30)
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "20");
                    }
                    else if (timeSpan.Minutes >= 6 && timeSpan.Minutes <= 15)
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "10");
                    }
                    else if (timeSpan.Minutes >= 2 && timeSpan.Minutes <= 5)
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "5");
                    }
                    else
                    {
                        lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "1");
                    }
                else
                {
                    // Less than a minute, with Days, Hours and Minutes all 0, is still reported as
                    // "1".
                    lastUpdatedTime = Framework.ResourceManager.Instance.GetResourceString("updated_min_ago", "1");
                }
                // Stamping the current time here makes the next call measure from this call rather
                // than from the earlier stored time.
                Alteno.Model.DataRepository.Instance.SelfInfo.LastUpdateTime = curTime;
            }
            return lastUpdatedTime;
        }

        /// <summary>
        /// Maps the user's own status to a header image. Only ONLINE, AWAY, INVISIBLE and
        /// NOT_AVAILABLE have their own image; any other status, and a null SelfInfo, gets the
        /// invisible image.
        /// </summary>
        public static Image GetUserStateImage(Alteno.Model.PresenceStatus.Status status)
        {
            Image resultImg = null;
            if (Alteno.Model.DataRepository.Instance.SelfInfo != null)
            {
                switch (status)
                {
                    case Alteno.Model.PresenceStatus.Status.ONLINE:
                        resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_online");
                        break;
                    case Alteno.Model.PresenceStatus.Status.AWAY:
                        resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_away");
                        break;
                    case Alteno.Model.PresenceStatus.Status.INVISIBLE:
                        resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_invisible");
                        break;
                    case Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE:
                        resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_notavailable");
                        break;
                    default:
                        resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_invisible");
                        break;
                }
            }
            else
            {
                resultImg = Framework.ResourceManager.Instance.GetImage("img_hdr_status_invisible");
            }

            return resultImg;
        }

        public static Image GetUserStateImage()
        {
            // Reads SelfInfo.Status directly, so SelfInfo must be set before this overload is
            // called.
            return GetUserStateImage(Alteno.Model.DataRepository.Instance.SelfInfo.Status);

        }

        /**
	    *  SkypeOut INFO
	    */
        public static String GetSkypeOutInfo()
        {
            // Null, empty or whitespace-only credit gives the phoneout_balance_no_info text
            // instead of a figure.
            if (Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCredit == null ||
                Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCredit.Trim().Length <= 0)
            {
                return Framework.ResourceManager.Instance.GetResourceString("phoneout_balance_no_info");
            }
            StringBuilder builder = new StringBuilder();
            // A symbol is prefixed only for EUR, USD, GBP and JPY, compared case-sensitively with
            // ==. For example, currency "USD" with credit "3.20" yields "$3.20", while any other
            // code yields the bare "3.20".
            if (Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCurrency == "EUR")
                builder.Append("€");
            else if (Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCurrency == "USD")
                builder.Append("$");
            else if (Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCurrency == "GBP")
                builder.Append("£");
            else if (Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCurrency == "JPY")
                builder.Append("¥");
            builder.Append(Alteno.Model.DataRepository.Instance.SelfInfo.SkypeCredit);
            return builder.ToString();

        }

        public static bool checkSkypeOut(Alteno.Model.PresenceStatus.Status status)
        {
            // True only for SKYPEOUT; SKYPEOUT_BLOCKED and SKYPEOUT_OFFLINE return false.
            if (Alteno.Model.PresenceStatus.Status.SKYPEOUT == status)
                return true;
            return false;
        }

        /// <summary>
        /// Picks the image for a contact's status from the foreground or background table. The
        /// Hashtable indexer returns null for an absent key. Statuses with no entry, INVISIBLE
        /// among them, therefore get the img_status_offline image from GetImage rather than a
        /// view-item variant.
        /// </summary>
        public static Image GetBuddyStateImage(Alteno.Model.PresenceStatus.Status status, bool isForeground)
        {
            Image bitmap;
            if (isForeground)
            {
                bitmap = (Image)htForegroundBuddyState[status];
            }
            else
            {
                bitmap = (Image)htBackgroundBuddyState[status];
            }
            if (bitmap == null)
            {
                bitmap = Framework.ResourceManager.Instance.GetImage("img_status_offline");
            }
            return bitmap;
        }

        /// <summary>
        /// Builds the foreground table for sixteen statuses via GetViewItemImage. Hashtable.Add
        /// throws on a duplicate key, so each status may appear only once.
        /// </summary>
        private static Hashtable InitForegroundBuddyStateImage()
        {
            Hashtable map = new Hashtable();
            map.Add(Alteno.Model.PresenceStatus.Status.AWAY, Framework.ResourceManager.Instance.GetViewItemImage("img_status_away"));

            map.Add(Alteno.Model.PresenceStatus.Status.AWAY_MOBILE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_away_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.BLOCKED, Framework.ResourceManager.Instance.GetViewItemImage("img_status_blocked"));
            map.Add(Alteno.Model.PresenceStatus.Status.CALL_FORWARDED, Framework.ResourceManager.Instance.GetViewItemImage("img_status_call_fwd"));
            map.Add(Alteno.Model.PresenceStatus.Status.DO_NOT_DISTURB, Framework.ResourceManager.Instance.GetViewItemImage("img_status_dnd"));
            map.Add(Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_not_available"));
            map.Add(Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE_MOBILE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_not_available_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.OFFLINE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_offline"));
            map.Add(Alteno.Model.PresenceStatus.Status.OFFLINE_WITH_VOICEMAIL, Framework.ResourceManager.Instance.GetViewItemImage("img_status_offline_vm"));
            map.Add(Alteno.Model.PresenceStatus.Status.ONLINE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_online"));
            map.Add(Alteno.Model.PresenceStatus.Status.ONLINE_MOBILE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_online_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.PENDING, Framework.ResourceManager.Instance.GetViewItemImage("img_status_pending"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPE_ME, Framework.ResourceManager.Instance.GetViewItemImage("img_status_skype_me"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT, Framework.ResourceManager.Instance.GetViewItemImage("img_status_skypeout"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT_BLOCKED, Framework.ResourceManager.Instance.GetViewItemImage("img_status_skypeout_blocked"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT_OFFLINE, Framework.ResourceManager.Instance.GetViewItemImage("img_status_skypeout_offline"));

            return map;
        }

        /// <summary>
        /// Uses the same sixteen keys and resource names as the foreground table, loaded with
        /// GetBackViewItemImage; a status added to only one list makes the two modes differ.
        /// </summary>
        private static Hashtable InitBackgroundBuddyStateImage()
        {
            Hashtable map = new Hashtable();

            map.Add(Alteno.Model.PresenceStatus.Status.AWAY, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_away"));

            map.Add(Alteno.Model.PresenceStatus.Status.AWAY_MOBILE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_away_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.BLOCKED, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_blocked"));
            map.Add(Alteno.Model.PresenceStatus.Status.CALL_FORWARDED, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_call_fwd"));
            map.Add(Alteno.Model.PresenceStatus.Status.DO_NOT_DISTURB, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_dnd"));
            map.Add(Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_not_available"));
            map.Add(Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE_MOBILE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_not_available_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.OFFLINE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_offline"));
            map.Add(Alteno.Model.PresenceStatus.Status.OFFLINE_WITH_VOICEMAIL, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_offline_vm"));
            map.Add(Alteno.Model.PresenceStatus.Status.ONLINE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_online"));
            map.Add(Alteno.Model.PresenceStatus.Status.ONLINE_MOBILE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_online_mobile"));
            map.Add(Alteno.Model.PresenceStatus.Status.PENDING, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_pending"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPE_ME, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_skype_me"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT_BLOCKED, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout_blocked"));
            map.Add(Alteno.Model.PresenceStatus.Status.SKYPEOUT_OFFLINE, Framework.ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout_offline"));

            return map;
        }

        #region chatting

        /**
        * 타임스탬프로 DateTime 오브젝트를 얻음
        */
        public static DateTime GetChatDateTime(long offset)
        {
            // Converts a count of seconds since 1970-01-01 to local time; e.g. 86400 gives
            // 1970-01-02 00:00 UTC, shifted to the device's zone.
            return DEFAULE_1970_1_1.AddSeconds(offset).ToLocalTime();
        }

        /// <summary>
        /// Cuts msg to at most maxLength characters; e.g. ("abcdef", 3) gives "abc". Null, empty or
        /// whitespace-only text is returned exactly as passed.
        /// </summary>
        public static string TrimStringByLength(string msg, int maxLength)
        {
            String trimMsg = msg;
            if (!AltenoUtils.IsEmpty(trimMsg))
            {
                if (trimMsg.Length > maxLength)
                {
                    trimMsg = trimMsg.Substring(0, maxLength);
                }
            }
            return trimMsg;
        }

        /// <summary>
        /// 스카이프아웃 최대 15자리 - 목적지 국가+목적지전화번호
        /// </summary>
        public static String FilterSkypeOutNumber(String orgNumber)
        {
            // Trimming first turns null into "", so IsEmpty and ToCharArray never see null.
            orgNumber = Trim(orgNumber);

            if (IsEmpty(orgNumber))
                return "";
            char[] strList = orgNumber.ToCharArray();
            // Output always starts with "+" and keeps only the ASCII digits 0–9 (codes 48–57). For
            // example, " 00 82-10 " becomes "+008210", and text with no digits becomes just "+".
            StringBuilder strField = new StringBuilder("+");
            int ascii;

            foreach (char chr in strList)   
            {
                ascii = chr;
                if (ascii >= 48 && ascii <= 57)
                    strField.Append(chr);
            }
            return strField.ToString();
        }

        /// <summary>
        /// Rewrites an international "00" prefix as "+": "+0082..." and "0082..." both become
        /// "+82...", and anything else is returned unchanged. For example, "+008210" from
        /// FilterSkypeOutNumber becomes "+8210". srcNumber must not be null, since StartsWith is
        /// called on it.
        /// </summary>
        public static String FilterSkypeOutCountryNumber(String srcNumber)
        {
            String outNumber = srcNumber;
            if (srcNumber.StartsWith("+00"))
                outNumber = "+" + srcNumber.Substring(3);
            else if (srcNumber.StartsWith("00"))
                outNumber = "+" + srcNumber.Substring(2);
            return outNumber;
        }

        /// <summary>
        /// Names a chat room after its first participant: their FullName, or their SkypeName when
        /// FullName is empty. A null or empty participant list gives "". The list is only read
        /// here, never modified.
        /// </summary>
        public static String GetChatRoomName(Alteno.Model.ChatRoom room)
        {
            String strRoomName = "";
            ArrayList paticipants = room.FetchParticipantsNoClone();
            if (paticipants != null && paticipants.Count > 0)
            {
                String name = ((Alteno.Model.Contacts)paticipants[0]).FullName;
                if (IsEmpty(name))
                    name = ((Alteno.Model.Contacts)paticipants[0]).SkypeName;
                strRoomName = name;
            }

            return strRoomName;
        }

        #endregion


        /// <summary>
        /// Chooses a caller label. A null contact or SkypeName gives "". A SkypeName starting with
        /// "+" is shown alone when FullName is missing, blank or also starts with "+", and
        /// otherwise as "FullName (SkypeName)". For any other SkypeName, a non-blank FullName is
        /// preferred.
        /// </summary>
        public static String GetCallShowLabel(Alteno.Model.Contacts contact)
        {
            if (contact == null || contact.SkypeName == null)
                return "";
            else if (contact.SkypeName.StartsWith("+"))
            {
                if (contact.FullName == null || contact.FullName.Trim().Length <= 0 || contact.FullName.StartsWith("+"))
                {
                    return contact.SkypeName;
                }
                else
                {
                    StringBuilder label = new StringBuilder();
                    label.Append(contact.FullName);
                    label.Append(" ");
                    label.Append(PHONE_TAG_LEFT);
                    label.Append(contact.SkypeName);
                    label.Append(PHONE_TAG_RIGHT);

                    return label.ToString();
                }
            }
            else
            {
                if (contact.FullName != null && contact.FullName.Trim().Length > 0)
                {
                    return contact.FullName;
                }
                else
                {
                    return contact.SkypeName;
                }
            }
        }


        /// <summary>
        /// Decides the channel for a call, stores it in DataRepository.CallType, and returns
        /// whether the call should go ahead. The CELLUL_DIRECT setting forces CELLULAR without
        /// checking for a wireless LAN.
        /// </summary>
        public static bool CallWifi()
        {
                if (Framework.ConfigManager.Instance.WifiType == Wifi.CELLUL_DIRECT.ToString())
                {
                    Model.DataRepository.Instance.CallType = Model.CallType.CELLULAR;
                    return true;
                }
            

            if (Alteno.WLan.WLanUtils.HasWifiLan())
            {
                // With a wireless LAN present, OpenSip is called first; only a result of 0 or 1
                // leads on to WIFI or the user's choice, and any other result sets CELLULAR.
                int isSipOk = Alteno.Form.SipCallForm.Instance.OpenSip();
                if (isSipOk == 0 || isSipOk == 1)
                {
                    // In WIFI_REVERSE mode the user picks the channel: a selected index of 0 sets
                    // CELLULAR and any other index sets WIFI. A state other than CLICK_LEFT
                    // returns false and leaves CallType as it was.
                    if (Framework.ConfigManager.Instance.WifiType == Wifi.WIFI_REVERSE.ToString())
                    {

                        String[] texts = new String[] { "option_channel_cellular", "option_channel_wifi" };
                        Form.ListQueryForm f = new Form.ListQueryForm();
                        f.Query("query_wifi_call_selection", null, texts, null, 0, true);
                        if (f.State == Form.ClickStates.CLICK_LEFT)
                        {
                            Alteno.Component.ListItem item = f.SelectItem;
                            int index = item.ImageIndex;
                            if (index == 0)
                            {
                                Model.DataRepository.Instance.CallType = Model.CallType.CELLULAR;
                            }
                            else
                            {
                                Model.DataRepository.Instance.CallType = Model.CallType.WIFI;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        Model.DataRepository.Instance.CallType = Model.CallType.WIFI;
                    }
                }
                else
                {
                    Model.DataRepository.Instance.CallType = Model.CallType.CELLULAR;
                }
            }
            else
            {
                Model.DataRepository.Instance.CallType = Model.CallType.CELLULAR;
            }


            return true;

        }

        /// <summary>
        /// True only when the OS major version is 5 and the minor version is 2 or more; any other
        /// major version returns false.
        /// </summary>
        public static Boolean IsVersion6()
        {
            if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 2)
                return true;
            return false;
        }


        /// <summary>
        /// Builds the status-change list (online, away, not available, invisible) and focuses the
        /// row matching selfstatus. Statuses outside those four, AWAY_MOBILE included, focus row 0.
        /// The form is returned after Query so the caller can read its result.
        /// </summary>
        public static Form.ListQueryForm alertListQuery(String smNo, Alteno.Model.PresenceStatus.Status selfstatus)
        {
            Form.ListQueryForm f = new Form.ListQueryForm();

            int focusedIndex = 0;
            switch (selfstatus)
            {
                case Model.PresenceStatus.Status.ONLINE:
                    focusedIndex = 0;
                    break;
                case Model.PresenceStatus.Status.AWAY:
                    focusedIndex = 1;
                    break;
                case Model.PresenceStatus.Status.NOT_AVAILABLE:
                    focusedIndex = 2;
                    break;
                case Model.PresenceStatus.Status.INVISIBLE:
                    focusedIndex = 3;
                    break;
                case Model.PresenceStatus.Status.AWAY_MOBILE:
                    break;
                default:
                    break;
            }
            //--------------------
            // 뷰 아이템 정의 
            //--------------------
            String[] texts = new String[] {
					  "option_status_online",
					  "option_status_away",
					  "option_status_not_available",
					  "option_status_invisible"  };

            // Kept parallel to texts, so entry n is the image for row n; the invisible row uses
            // the header image rather than a list image.
            string[] imgs = new string[] {
					  "img_status_online",
					  "img_status_away",
					  "img_status_not_available",
					  "img_hdr_status_invisible"  };

            f.Query("query_status_change", null, texts, imgs, focusedIndex, false);
            return f;

        }

        #endregion

    }
}
