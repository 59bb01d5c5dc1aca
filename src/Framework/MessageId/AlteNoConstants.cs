/*
 * Holds string keys for the login and contact URLs; the private constructor prevents instances.
 */
namespace Alteno.Framework.MessageId
{
    // for constant
    public sealed class AlteNoConstants
    {
        public const string LoginUrl = "LOGIN_URL";
        public const string ContactUrl = "CONTACT_URL";

        private AlteNoConstants()
        {
        }
    }
}
