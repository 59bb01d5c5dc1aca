/*
 * Carries the outcome of an engine action: a ResponseStatus code, a message text built from that
 * status when the object is constructed, and optional extra payload, request state and cancel
 * object set afterwards by callers. Message text comes from LocaleString, which maps just two
 * statuses to templates. The FetchMessage overloads then splice fill-in values into the {0} and
 * {1} placeholders with plain substring joins rather than String.Format. For every other status
 * the message ends up empty.
 */
using System;
using System.Resources;
using Microsoft.WindowsMobile.Forms;
using Alteno.Utils;
namespace Alteno.Engine
{
    public class ActionResponse
    {
        /// <summary>
        /// Request state assigned by callers; neither constructor sets it.
        /// </summary>
        private PrepareUrl.HttpStates repuestState;

        public PrepareUrl.HttpStates RepuestState
        {
            get { return repuestState; }
            set { repuestState = value; }
        }

        public ActionResponse(ResponseStatus paramStatus)
        {
            status = paramStatus;
            // The one-argument FetchMessage does no substitution, so MEMBER_ADDED_TO_CHAT yields
            // the literal template "{0} add member {1}".
            message = FetchMessage(paramStatus);
        }

        public ActionResponse(ResponseStatus paramStatus, string extraInfo)
        {
            status = paramStatus;
            // Only {0} is filled here and {1} stays literal: CHAT_TOPIC_CHANGED with "X" gives "X
            // has changed the chat topic to {1}".
            message = FetchMessage(paramStatus, extraInfo);
        }

        /// <summary>
        /// Values start at 1, so a default (zero) ResponseStatus matches no named member.
        /// </summary>
        public enum ResponseStatus
        {
            STATUS_OK = 1,
            STATUS_ERROR = 2,
            NOT_LOGGED_IN = 3,
            CANT_ADD_SELF = 4,
            ALREADY_EXISTS = 5,
            DOESNT_EXISTS = 6,
            SKYPENAME_TOO_SHORT = 7,
            SKYPENAME_TOO_LONG = 8,
            SKYPENAME_HAS_SPACES = 9,
            SKYPENAME_FIRST_CHAR_ERROR = 10,
            ACCOUNT_ALREADY_EXISTS = 11,
            WRONG_USER_PASSWORD = 12,
            OPTIONAL_UPGARDE = 13,
            FORCED_UPGARDE = 14,
            IN_PROGRESS = 15,
            SKYPEPASSWORD_TOO_SHORT = 16,
            SKYPEPASSWORD_TOO_LONG = 17,
            SERVER_URL_NOT_SET = 18,
            ADD_CONTACT_FAILED = 19,
            PHONE_NUM_TOO_SHORT = 20,
            PHONE_CALL_FAILED = 21,
            NO_NETWORK_CONNECTION = 22,
            CANCEL_LOGIN = 23,
            CANCEL_CALL = 24,
            CANNOT_CALL_PENDING_BUDDY = 25,
            MEMBER_ADDED_TO_CHAT = 26,
            CHAT_TOPIC_CHANGED = 27,
            SESSION_UNAVAILABLE = 28,
            SIGN_IN_NO_NETWORK_CONNECTION = 29,
            SESSION_EXPIRED = 30,
            BTL_IN_PROGRESS = 31,
            TIME_OUT = 32,
            USERNAME_PASSWORD_INVALIDATE =33


        }

        private string message;
        private ResponseStatus status;
        private object extMessage;
        private CancelPacker cancelPacker;

        public CancelPacker CancelPacker
        {
            get { return cancelPacker; }
            set { cancelPacker = value; }
        }

        // Public members are accessible from anywhere.
        public virtual bool OK
        {
            // True only for STATUS_OK, so every other status counts as not OK. Subclasses may
            // override this.
            get
            {
                if (status == ResponseStatus.STATUS_OK)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Each placeholder is replaced at its first occurrence only. {1} is searched after {0} has
        /// been filled, so a firstFillIn containing "{1}" is itself what gets replaced. Example:
        /// CHAT_TOPIC_CHANGED with "X" and "Y" gives "X has changed the chat topic to Y". A null
        /// fill-in concatenates as empty text.
        /// </summary>
        public static string FetchMessage(ResponseStatus status, string firstFillIn, string secondFillIn)
        {
            string value = "";
            string pattern = "";
            int index = -1;

            value = LocaleString(status);

            // Statuses without a template return "" here, before any placeholder search.
            if (value == null || value.Length == 0)
                return "";

            pattern = "{0}";
            index = value.IndexOf(pattern);
            if (index != -1)
                value = value.Substring(0, index) + firstFillIn + value.Substring(index + pattern.Length);

            pattern = "{1}";
            index = value.IndexOf(pattern);
            if (index != -1)
                value = value.Substring(0, index) + secondFillIn + value.Substring(index + pattern.Length);

            return value;
        }

        private static string FetchMessage(ResponseStatus status, string fillIn)
        {
            string value = LocaleString(status);
            if (value == null || value.Length == 0)
                return "";
            string pattern = "{0}";
            int index = value.IndexOf(pattern);
            if (index != -1)
                value = value.Substring(0, index) + fillIn + value.Substring(index + pattern.Length);
            return value;
        }

        private static string FetchMessage(ResponseStatus status)
        {
            string value = LocaleString(status);
            // Makes the result "" whenever AltenoUtils.IsEmpty reports the template as empty.
            if (AltenoUtils.IsEmpty(value))
                value = "";
            return value;
        }

        public static string LocaleString(ResponseStatus status)
        {
            string returnStr = "";
            // Only the two chat statuses have templates; every other status, including STATUS_OK
            // and the error codes, falls to the default branch and gets "".
            switch (status)
            {
                case ResponseStatus.CHAT_TOPIC_CHANGED:
                    returnStr = "{0} has changed the chat topic to {1}";
                    break;

                case ResponseStatus.MEMBER_ADDED_TO_CHAT:
                    returnStr = "{0} add member {1}";
                    break;

                default:
                    returnStr = "";
                    break;

            }
            // Each branch above assigns a non-null literal, so this line leaves the value
            // unchanged.
            returnStr = (returnStr == null || returnStr.Length==0) ? "" : returnStr;

            return returnStr;
        }

        /// <summary>
        /// Settable within the assembly and by subclasses, so the text built in the constructor can
        /// be replaced later.
        /// </summary>
        protected internal string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        protected internal ResponseStatus Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Untyped payload; callers must know what type they stored and cast it back.
        /// </summary>
        public object ExtMessage
        {
            get { return this.extMessage; }
            set { this.extMessage = value; }
        }
    }
}
