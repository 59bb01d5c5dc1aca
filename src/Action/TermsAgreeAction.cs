/*
 * An empty class: only a parameterless constructor, no state or behaviour.
 */
using System;
using Alteno.Framework;
using Alteno.Form;

namespace Alteno.Action
{
	public class TermsAgreeAction
	{
		public TermsAgreeAction()
		{
		}
	}
}
