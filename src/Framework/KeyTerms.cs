/*
 * Two const keys whose values contain a space and a parenthesised number, so any lookup must match
 * that exact text.
 */
namespace Alteno.Framework
{
    public class KeyTerms
    {
        public const string TOS_MSG_1 = "tos_msg (1)";
        public const string TOS_MSG_2 = "tos_msg (2)";
    }
}
