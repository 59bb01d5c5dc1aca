/*
 * Holds only a parameterless constructor, with no other members or state.
 */
using System;
using Alteno.Utils;

namespace Alteno.Action
{
    public class TimeSplashAction
    {
        public TimeSplashAction()
        {
        }
    }
}
