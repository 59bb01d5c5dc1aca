/*
 * Holds one contact's identity, presence status and profile details as a plain data object with
 * property access. Only FullName, SkypeName and BuddyId are guaranteed non-null on read, because
 * their getters replace a null field with an empty string. Every other string property returns
 * whatever was last assigned, which is null until set. Either constructor can create an instance,
 * and both set the status, so Status always starts from an explicit value.
 */
using System;

namespace Alteno.Model
{
    public class Contacts
    {

        /*
         * Instance variables 
         * */
        private String buddyId;
        /// <summary>
        /// Both constructors assign this field: the parameterless one uses OFFLINE and the other
        /// uses its argument.
        /// </summary>
        private PresenceStatus.Status status;
        private String fullName;
        private String skypeName;
        private bool skypeOutFlag;
        private String moodMessage;
        private String mobile;
        private String home;
        private String office;
        private String homepage;
        private String birthDate;
        private String gender;
        private String countryOrRegion;
        private String stateOrProvince;
        private String city;
        private String language;
        private String aboutMe;

        /*
        *Getters and setters of instance variables
         * */
        public String FullName
        {
            // The null check writes the empty string back into the field. After the first read the
            // field itself is no longer null, even if null was passed to the setter or
            // constructor.
            get
            {
                //Never null
                if (fullName == null) fullName = "";
                return fullName;
            }

            set {
                this.fullName = value;
            }
        }
        public String SkypeName
        {
            get
            {
                //Never null
                if (skypeName == null) skypeName = "";
                return skypeName;
            }

            set
            {
                this.skypeName = value;
            }
        }
        public bool SkypeOutFlag
        {
            get
            {
                return skypeOutFlag;
            }

            set
            {
                this.skypeOutFlag = value;
            }
        }


        public String BuddyId
        {
            get
            {
                // No constructor path guarantees this field is non-null; the parameterless
                // constructor never assigns it. This getter is what turns that null into an empty
                // string for callers.
                if (buddyId == null) buddyId = "";

                return buddyId;
            }

            set
            {
                buddyId = value;
            }
        }

        public PresenceStatus.Status Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        public String MoodMessage
        {
            get
            {
                // Unlike the name and id getters, this and every profile property below pass null
                // straight through. Callers must handle null for any field that was never set.
                return moodMessage;
            }

            set
            {
                moodMessage = value;
            }
        }

        public String Mobile
        {
            get
            {
                return mobile;
            }

            set
            {
                mobile = value;
            }
        }
        public String Home
        {
            get
            {
                return home;
            }

            set
            {
                home = value;
            }
        }
        public String Office
        {
            get
            {
                return office;
            }

            set
            {
                office = value;
            }
        }
        public String Homepage
        {
            get
            {
                return homepage;
            }

            set
            {
                homepage = value;
            }
        }
        public String BirthDate
        {
            get
            {
                return birthDate;
            }

            set
            {
                birthDate = value;
            }
        }
        public String Gender
        {
            get
            {
                return gender;
            }

            set
            {
                gender = value;
            }
        }
        public String CountryOrRegion
        {
            get
            {
                return countryOrRegion;
            }

            set
            {
                countryOrRegion = value;
            }
        }
        public String StateOrProvince
        {
            get
            {
                return stateOrProvince;
            }

            set
            {
                stateOrProvince = value;
            }
        }
        public String City
        {
            get
            {
                return city;
            }

            set
            {
                city = value;
            }
        }
        public String Language
        {
            get
            {
                return language;
            }

            set
            {
                language = value;
            }
        }
        public String AboutMe
        {
            get
            {
                return aboutMe;
            }

            set
            {
                aboutMe = value;
            }
        }


        /**
         *Constructor
         * */
        public Contacts(String buddyName,
            String partnerFullName, String buddyId, PresenceStatus.Status status)
        {
            // The arguments are stored unchanged, so null names or id stay null in the fields
            // until the normalizing getters read them.
            this.skypeName = buddyName;
            this.fullName = partnerFullName;
            this.buddyId = buddyId;
            // Goes through the Status setter, which only assigns the field, so the result is the
            // same as writing status directly.
            this.Status = status;
        }

        public Contacts()
        {
            // Setting the names to "" here means their getters never need to substitute. buddyId
            // stays null and is normalized only when BuddyId is read.
            this.fullName = "";
            this.skypeName = "";
            this.status = PresenceStatus.Status.OFFLINE;
        }
    }
}
