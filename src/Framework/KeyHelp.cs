/*
 * Holds five const string keys, each value being its field name in lower case.
 */
namespace Alteno.Framework
{
    public class KeyHelp
    {
        public const string HELP_DEFAULT = "help_default";
        public const string HELP_CONTACTS = "help_contacts";
        public const string HELP_CHAT = "help_chat";
        public const string HELP_SIGNIN = "help_signin";
        public const string HELP_CREATE_ACCT = "help_create_acct";
    }
}
