/*
 * Validates account names, passwords, phone numbers, contact additions and edits, and SMS
 * templates. Each public method returns a SkypeValidCode: STATUS_OK on success, or the code for
 * the first rule that fails. Before returning a failure code it shows a NotificationForm alert
 * keyed by an SM message code. The contact methods first compare the input with the configured own
 * username (ConfigManager) and then with the buddy list (DataRepository). They then hand format
 * checking to IsValidSkypeName or IsValidNumber, so one call raises at most one alert.
 */
using Alteno.Model;
using Alteno.Framework;
using Alteno.Form;
namespace Alteno.Utils
{
    /// <summary>
    /// 校验工具类
    /// </summary>
    public class ValidUtils
    {	
        /// <summary>
        /// 短信模板信息最大字符数
        /// </summary>
        private const string TEMPLATE_MSG_MAX = "100";
        /// <summary>
        /// iSkoot姓名后缀最小值
        /// </summary>
        private const string NAME_NIM = "6";
        /// <summary>
        /// iSkoot姓名后缀最大值
        /// </summary>
        private const string NAME_MAX = "32";
        /// <summary>
        /// iSkoot密码最小位数
        /// </summary>
        private const string PASS_NIM = "4";
        /// <summary>
        /// iSkoot密码最大位数
        /// </summary>
        private const string PASS_MAX = "32";
        /// <summary>
        /// iSkoot拔号号码最小位数
        /// </summary>
        private const string TELEPHONE_MIN = "9";																      
        
        
        /// <summary>
        /// 私有构造函数
        /// </summary>
        private ValidUtils()
        {
        }

        /// <summary>
        /// 检验iSkoot账户名长度
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsValidSkypeName(string iSkypename, bool isNew)
        {        
            // Blank means null or only whitespace after Trim. The length checks that follow use
            // the untrimmed string, so surrounding spaces count toward the 6 to 32 range and are
            // then rejected by the character pattern.
            if ((null == iSkypename) || (iSkypename.Trim().Length <= 0))
            {
                //"请输入注册名称。"
                alertNotification("SM-19");
                return SkypeValidCode.SKYPEPASSWORD_IS_NULL;
            }
            else if (iSkypename.Length < 6)
            {
                //"注册名称不足 %1 个字符。"
                alertNotification("SM-25", new string[]{NAME_NIM});
                // The limits 6 and 32 are literals here and in the later pattern's quantifier.
                // NAME_NIM and NAME_MAX only fill the %1 of the alert text, so changing a limit
                // means changing the literal, the quantifier and the constant together.
                return SkypeValidCode.SKYPENAME_TOO_SHORT;
            }
            else if (iSkypename.Length > 32)
            {
                //"注册名称超过 %1 个字符。"
                alertNotification("SM-26", new string[]{NAME_MAX});
                return SkypeValidCode.SKYPENAME_TOO_LONG;
            }
            else
            {
                // A leading digit is tested on its own so it gets message SM-23 rather than the
                // generic invalid-name one; for example, '1abcdef' stops here.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[0-9]{1}");
                System.Text.RegularExpressions.Match match = reg.Match(iSkypename);
                if (match.Success)
                {
                    // "名称必须以字母开始，只能由以下内容表示：字母A-Z与a-z，数字0-9，字符'-'，'_'，'.'，','。"
                    alertNotification("SM-23", new string[] { iSkypename });
                    return SkypeValidCode.SKYPE_NAME_UNAVAILABLE;
                }
                else 
                {
                    // One letter followed by 5 to 31 letters, digits or - _ . , gives a total of 6
                    // to 32, matching the length checks above. For example, 'bob_smith' passes,
                    // 'bob smith' fails on the space, and '_bobby' fails on its first character.
                    reg = new System.Text.RegularExpressions.Regex("^[a-zA-Z]{1}([a-zA-Z0-9]|[-_.,]){5,31}$");
                    match = reg.Match(iSkypename);
                    if (!match.Success)
                    {
                        // "无效名称 '%1'"
                        alertNotification("SM-83", new string[] { iSkypename });
                        return SkypeValidCode.SKYPE_NAME_UNAVAILABLE;
                    }
                    else
                        return SkypeValidCode.STATUS_OK;
                }
            }
        }

        /// <summary>
        /// 检验iSkoot密码长度
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsValidSkypePassword(string iSkypepass)
        {
            // As for names, blankness is judged on the trimmed value but the 4 to 32 limits on the
            // raw length. PASS_NIM and PASS_MAX only supply the alert text.
            if ((null == iSkypepass) || (iSkypepass.Trim().Length <= 0))
            {
                //"请输入密码。"
                alertNotification("SM-20");
                return SkypeValidCode.SKYPEPASSWORD_IS_NULL;
            }
            else if (iSkypepass.Length < 4)
            {
                //"密码不足 %1 个字符。"
                alertNotification("SM-27", new string[]{PASS_NIM});
                return SkypeValidCode.SKYPEPASSWORD_TOO_SHORT;
            }
            else if (iSkypepass.Length > 32)
            {
                //"密码超过 %1 个字符。"
                alertNotification("SM-28", new string[]{PASS_MAX});
                return SkypeValidCode.SKYPEPASSWORD_TOO_LONG;
            }
            else
            {
                // The * quantifier would accept an empty string, but empty input has already
                // returned above. Any other character, including a space, fails, as in 'pass word'
                // or 'abc#1'.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9!?$%*]*$");
                System.Text.RegularExpressions.Match match = reg.Match(iSkypepass);
                if (!match.Success)
                {
                    // "密码包含无效字符。只有以下字符可以用在密码中：字母 a-z 和 A-Z, 数字字符 0-9, !?$%*"
                    alertNotification("SM-1001");
                    return SkypeValidCode.SKYPEPASSWORD_NO_MATCH;
                }
                else
                    return SkypeValidCode.STATUS_OK;
            }
        }

        /// <summary>
        /// 检验密码是否匹配
        /// </summary>
        /// <param name="pass1"></param>
        /// <param name="pass2"></param>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsSkypePassMatch(string pass1, string pass2)
        {
            // This is a case-sensitive ordinal comparison. pass1 must not be null because Equals
            // is called on it, while a null pass2 simply counts as a mismatch.
            if (!pass1.Equals(pass2))
            {
                //"两次输入的密码错误，请重输。"
                alertNotification("SM-17");
                return SkypeValidCode.SKYPEPASSWORD_NO_MATCH;
            }
            return SkypeValidCode.STATUS_OK;
        }

        /// <summary>
        /// 检验增加好友账户名长度
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsLogicValidSkypeName(string iNewBuddyname)
        {
            // Both names are lower-cased with the current culture and then compared ordinally, so
            // 'Echo' and 'echo' both count as the user's own name. iNewBuddyname must not be null,
            // as ToLower runs before any null check.
            if (string.CompareOrdinal(iNewBuddyname.ToLower(System.Globalization.CultureInfo.CurrentCulture), 
                ConfigManager.Instance.Username.ToLower(System.Globalization.CultureInfo.CurrentCulture)) == 0)
            {
                // "您不能将自己添加为好友。"
                alertNotification("SM-55");
                return SkypeValidCode.ADD_BUDDYNAME_IS_SELF;
            }
            // The checks run in the order self, existing contact, then format, so only the first
            // failing rule raises an alert.
            ContactManager manager = DataRepository.Instance.BuddyList;
            if (manager.FindBuddy(iNewBuddyname))
            {
                // "%1 已经是您的好友了。"
                 alertNotification("SM-32", new string[] { iNewBuddyname });
                return SkypeValidCode.ADD_BUDDYNAME_ALREADY_EXISTS;
            }
            // Format checking comes last, so an existing contact whose name would fail the pattern
            // is still reported as a duplicate.
            return IsValidSkypeName(iNewBuddyname, true);
        }



        /// <summary>
        /// 检验编辑好友账户名长度
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsLogicValidEditSkypeName(string iNewBuddyname, string oldName)
        {
            // An unchanged name, compared case-sensitively, is accepted at once with no self,
            // duplicate or format check and no alert. A change of letter case alone goes through
            // all three checks. oldName must not be null.
            if (oldName.Equals(iNewBuddyname))
                return SkypeValidCode.STATUS_OK;

            // From here the steps repeat IsLogicValidSkypeName exactly, so the two methods need to
            // be kept in step.
            if (string.CompareOrdinal(iNewBuddyname.ToLower(System.Globalization.CultureInfo.CurrentCulture), 
                ConfigManager.Instance.Username.ToLower(System.Globalization.CultureInfo.CurrentCulture)) == 0)
            {
                // "您不能将自己添加为好友。"
                alertNotification("SM-55");
                return SkypeValidCode.ADD_BUDDYNAME_IS_SELF;
            }
            ContactManager manager = DataRepository.Instance.BuddyList;
            if (manager.FindBuddy(iNewBuddyname))
            {
                // "%1 已经是您的好友了。"
                 alertNotification("SM-32", new string[] { iNewBuddyname });
                return SkypeValidCode.ADD_BUDDYNAME_ALREADY_EXISTS;
            }
            return IsValidSkypeName(iNewBuddyname, true);
        }
        
        /// <summary>
        /// 检验iSkoot拔号出号码是否已存在
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsLogicValidSkypeNumber(string skypeNumber)
        {
            // Empty means null, blank, or a lone '+' after trimming, such as ' + '. A '+' followed
            // by anything else goes on to the duplicate and format checks.
            if ((null == skypeNumber) || (skypeNumber.Trim().Length <= 0) || ((skypeNumber.Trim().StartsWith("+")) && (skypeNumber.Trim().Length == 1)))
            {
                //"请输入正确的电话号码格式。"
                alertNotification("SM-21");
                return SkypeValidCode.PHONE_NUM_IS_NULL;
            }
            else
            {
                ContactManager manager = DataRepository.Instance.BuddyList;
                // The duplicate lookup uses the number exactly as typed, before the filtering done
                // later in IsValidNumber.
                if (manager.FindBuddy(skypeNumber))
                {
                    // "%1 已经是您的好友了。"
                    alertNotification("SM-33", new string[] { skypeNumber });
                    return SkypeValidCode.ADD_PHONE_NUM_ALREADY_EXISTS;
                }
                return IsValidNumber(skypeNumber);
            }
        }
        

        /// <summary>
        /// 检验iSkoot拔号出号码是否已存在
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsLogicValidEditSkypeNumber(string skypeNumber, string oldSkypeNumber)
        {
            // Unlike IsLogicValidSkypeNumber, a lone '+' is not treated as empty here, and this
            // branch shows SM-22 rather than SM-21; such input is judged by IsValidNumber instead.
            if ((null == skypeNumber) || (skypeNumber.Trim().Length <= 0))
            {
                //"请输入正确的电话号码格式。"
                alertNotification("SM-22");
                return SkypeValidCode.PHONE_NUM_IS_NULL;
            }
            else if (skypeNumber.Equals(oldSkypeNumber))
                return SkypeValidCode.STATUS_OK;
            else
            {
                // This is reached only when the number differs from oldSkypeNumber under a
                // case-sensitive comparison, so keeping the current number skips the duplicate
                // lookup.
                ContactManager manager = DataRepository.Instance.BuddyList;
                if (manager.FindBuddy(skypeNumber))
                {
                    // "%1 已经是您的好友了。"
                    alertNotification("SM-33", new string[] { skypeNumber });
                    return SkypeValidCode.ADD_PHONE_NUM_ALREADY_EXISTS;
                }
                return IsValidNumber(skypeNumber);
            }
        }
		
		/// <summary>
        /// 检验iSkoot拔号出号码长度
        /// </summary>
        /// <returns>检验结果，成功为SkypeValidCode.STATUS_OK</returns>
        public static SkypeValidCode IsValidNumber(string iNumber)
        {
            if ((null == iNumber) || (iNumber.Trim().Length <= 0))
            {
                //"请输入电话号码。"
                alertNotification("SM-21");
                return SkypeValidCode.PHONE_NUM_IS_NULL;
            }
            else
            {
                // The pattern allows one optional leading '+', then only digits, spaces, the
                // characters - ( ) / . p P and a backslash. The C# literal holds two backslashes,
                // which the pattern reads as one literal backslash. For example, '+12 (34)
                // 5678-90' matches and '12a34' does not.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[+]{0,1}[-0-9 ()/.pP\\\\]*$");
                System.Text.RegularExpressions.Match match = reg.Match(iNumber);
                if (!match.Success)
                {
                    // A format failure also passes TELEPHONE_MIN as the message parameter, the
                    // same value used for the too-short alert.
                    alertNotification("SM-24", new string[]{TELEPHONE_MIN});
                    return SkypeValidCode.PHONE_NUM_UNAVAILABLE;
                }
                //contact不添加扩展号。
                string number = iNumber;
                // Length is judged on the value returned by FilterSkypeOutNumber, not on the typed
                // text.
                number = AltenoUtils.FilterSkypeOutNumber(number);
                // A leading '+' after trimming is removed before counting. For example, a filtered
                // '+12345678' becomes '12345678', which has 8 characters and is rejected as
                // shorter than 9.
                if (null != number && number.Trim().StartsWith("+"))
                    number = number.Trim().Substring(1);
                // When no '+' is removed the value is not trimmed, so any surrounding spaces it
                // still holds count toward the 9.
                if (number.Length < 9)
                {
                    alertNotification("SM-29", new string[]{TELEPHONE_MIN});
                    return SkypeValidCode.PHONE_NUM_TOO_SHORT;
                }																                
                return SkypeValidCode.STATUS_OK;
            }
        }
		
		 /// <summary>
        /// 警告
        /// </summary>
        /// <returns></returns>
        private static ClickStates alertNotification(string smNo, string[] strParms)
        {
            NotificationForm notificationForm = new NotificationForm();
            // A new form is made for every alert. ClickState is preset to CLICK_RIGHT, so that is
            // the value returned unless Alert changes it. Every caller in this class ignores the
            // returned value.
            notificationForm.ClickState = ClickStates.CLICK_RIGHT;
            notificationForm.Alert(smNo, strParms);
            return notificationForm.ClickState;
        }
        
        /// <summary>
        /// 警告
        /// </summary>
        /// <returns></returns>
        private static ClickStates alertNotification(string smNo)
        {
            // Used for messages without a %1 placeholder; it passes a null parameter array.
            return alertNotification(smNo, null);
        }

        /// <summary>
        /// 检验短信模板长度
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static SkypeValidCode CheckTemplateMsg(string msg)
        {
            // Blankness uses the trimmed text but the 100-character limit uses the raw length, so
            // 100 characters pass and 101 fail even if some are spaces. TEMPLATE_MSG_MAX only
            // supplies the alert text.
            if (null == msg || msg.Trim().Length <= 0)
            {
                //"请输入短信模板。"
                alertNotification("SM-81");
                return SkypeValidCode.TEMPLATE_MSG_IS_NULL;
            }
            else if (msg.Length > 100)
            {
                //"短信模板请不要超过%1个字符。"
                alertNotification("SM-82", new string[] { TEMPLATE_MSG_MAX });
                return SkypeValidCode.TEMPLATE_MSG_TOO_LONG;
            }
            else
                return SkypeValidCode.STATUS_OK;
        }

        /// <summary>
        /// 检验skypeout姓名是否为空
        /// </summary>
        /// <param name="numberOfName"></param>
        /// <returns></returns>
        public static SkypeValidCode IsSkypeOutNumberOfName(string numberOfName)
        {
            // What counts as empty is decided by AltenoUtils.IsEmpty, not by the trim checks used
            // elsewhere in this class.
            if (AltenoUtils.IsEmpty(numberOfName))
            {
                //请输入姓名
                alertNotification("SM-22");
                // Shares message SM-22 with the empty-number case of IsLogicValidEditSkypeNumber.
                return SkypeValidCode.SKYPEOUT_NUMBER_OF_NAME_IS_NULL;
            }
            return SkypeValidCode.STATUS_OK;
        }
    }
}
