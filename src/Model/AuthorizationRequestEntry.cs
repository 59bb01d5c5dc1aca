/*
 * Holds one incoming authorization request. The constructor keeps the id and buddy name as given
 * but decodes the full name and text with UrlEncoder.DecodeWithUTF8, falling back to the raw buddy
 * name when the decoded full name is empty. Getters other than AuthId pass values through
 * AltenoUtils.Trim. AuthorizationRequests matches entries by AuthId and sets IsDirty when
 * FetchAuthorizationRequest hands one out.
 */
using System;

using Alteno.Utils;
using Alteno.WLan;

namespace Alteno.Model
{
    public class AuthorizationRequestEntry
    {

        private string authId;
        private string buddyName;
        private string buddyFullName;
        private string authTxt;

        private bool isDirty;
        
        public string AuthId
        {
            get
            {
                return authId;
            }
        }

        public string BuddyName
        {
            get
            {
                return AltenoUtils.Trim(buddyName);
            }
        } 

        public string BuddyFullName 
        {
            get
            {
                return AltenoUtils.Trim(buddyFullName);
            }
        }

        public string AuthTxt
        {
            get
            {
                return AltenoUtils.Trim(authTxt);
            }
        }

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
            }
        }

        public AuthorizationRequestEntry(string authorizationAuthId, string authorizationBuddyName, string authorizationBuddyFullName, string authorizationAuthTxt)
        {
            this.authId = authorizationAuthId;
            this.buddyName = authorizationBuddyName;
            this.buddyFullName = UrlEncoder.DecodeWithUTF8(authorizationBuddyFullName);
            this.authTxt = UrlEncoder.DecodeWithUTF8(authorizationAuthTxt);
            this.isDirty = false;

            // Tested after decoding, so an encoded value that decodes to empty also falls back to
            // the buddy name.
            if (AltenoUtils.IsEmpty(buddyFullName))
            {
                this.buddyFullName = authorizationBuddyName;
            }
        }

    }
}
