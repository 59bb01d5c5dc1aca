/*
 * Declares a class with only an empty constructor, not derived from AbstractAction.
 */
namespace Alteno.Framework
{
    public class IsFirstLaunchAction
    {
        public IsFirstLaunchAction()
        {
        }
    }
}
