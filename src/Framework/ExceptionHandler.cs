/*
 * Declares an empty class with only a parameterless constructor.
 */
using Alteno.Framework.MessageId;

namespace Alteno.Framework
{
    public class ExceptionHandler
    {
        public ExceptionHandler()
        {
        }
    }
}
