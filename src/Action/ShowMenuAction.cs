/*
 * Holds only an empty constructor and does not derive from AbstractAction.
 */
using System;

namespace Alteno.Action
{
    public class ShowMenuAction
    {
        public ShowMenuAction()
        {
        }
    }
}
