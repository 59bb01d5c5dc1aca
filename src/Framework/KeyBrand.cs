/*
 * Defines string constants only; callers write KeyBrand.X in place of the literal text. Because
 * they are const, the compiler copies each value into every place that uses it, so a changed value
 * takes effect only in code rebuilt against this class.
 */
namespace Alteno.Framework
{
    public class KeyBrand
    {
        public const string COPYRIGHT_SHORT = "copyright_short";
        public const string IM_SERVICE_DISCLAIMER = "im_service_disclaimer";
        public const string IM_SERVICE_TRADEMARK_INFO = "im_service_trademark_info";
        public const string PRODUCT_NAME_LONG = "product_name_long";
        public const string PRODUCT_NAME_SHORT = "product_name_short";
        public const string PRODUCT_TAG_LINE = "product_tag_line";
        public const string PRODUCT_TRADEMARK_INFO = "product_trademark_info";
        public const string PRODUCT_VERSION_MKT = "product_version_mkt";
        public const string SKYPE_SVC_NAME = "skype_svc_name";
        public const string SKYPEOUT_SVC_NAME = "skypeout_svc_name";


        /// <summary>
        /// Same field name and value as KeyNonBrand.CMD_IPM_OPTIONS, so both fields name one key;
        /// editing either value alone makes them diverge.
        /// </summary>
        public const string CMD_IPM_OPTIONS = "cmd_ipm_options";
        public const string IMP_TITLE = "imp_title";

        /// <summary>
        /// The ten template values are zero-padded to two digits: a key built from index 7 must
        /// read chat_template_07, since chat_template_7 matches none of these.
        /// </summary>
        public const string CHAT_TEMPLATE_01 = "chat_template_01";
        public const string CHAT_TEMPLATE_02 = "chat_template_02";
        public const string CHAT_TEMPLATE_03 = "chat_template_03";
        public const string CHAT_TEMPLATE_04 = "chat_template_04";
        public const string CHAT_TEMPLATE_05 = "chat_template_05";
        public const string CHAT_TEMPLATE_06 = "chat_template_06";
        public const string CHAT_TEMPLATE_07 = "chat_template_07";
        public const string CHAT_TEMPLATE_08 = "chat_template_08";
        public const string CHAT_TEMPLATE_09 = "chat_template_09";
        public const string CHAT_TEMPLATE_10 = "chat_template_10";
        
    }
}
