/*
 * Holds the string fields of a login reply on top of the status kept by ActionResponse. Each
 * property is a plain get/set over its backing field. IsFwdNumMatch is the only one that
 * interprets a value.
 */
namespace Alteno.Engine
{
    public class LoginResponse : ActionResponse
    {
        private string caption;
        private string url;
        private string inNum;
        private string inName;
        private string fwdNumMatch;
        private string upg;
        private string batt;

        public string Caption
        {
            set { caption = value; }
            get { return caption; }
        }

        public string Url
        {
            set { url = value; }
            get { return url; }
        }

        public string InNum
        {
            set { inNum = value; }
            get { return inNum; }
        }

        public string InName
        {
            set { inName = value; }
            get { return inName; }
        }

        public string FwdNumMatch
        {
            set { fwdNumMatch = value; }
            get { return fwdNumMatch; }
        }

        /// <summary>
        /// True only when FwdNumMatch is exactly "1" by ordinal comparison. Any other text,
        /// including " 1" or "true", gives false.
        /// </summary>
        public bool IsFwdNumMatch
        {
            get
            {
                // Reading this property writes "" into a null field, so FwdNumMatch returns ""
                // rather than null after the first read.
                if (null == fwdNumMatch)
                    fwdNumMatch = "";

                if (string.CompareOrdinal(fwdNumMatch, "1") == 0)
                    return true;

                return false;
            }
        }

        public string Upg
        {
            set { upg = value; }
            get { return upg; }
        }

        public string Batt
        {
            set { batt = value; }
            get { return batt; }
        }

        public LoginResponse(ResponseStatus status): base(status)
        {
        }
    }
}
