using System;
using System.Windows.Forms;

using Alteno.Utils;
using Alteno.Form;
using Microsoft.WindowsCE.Forms;

namespace Alteno.Framework
{
	public class UIController
	{
		UIController()
		{
		}
		public static UIController Instance
		{
			get 
			{
				return uiContrl;
			}
		}
		public ProcessResult DoAction(BaseForm baseForm, string strActionName, Context context)
		{
			// The action name must be a class name in the Alteno.Action namespace. A type name
			// without an assembly name is looked up in the calling assembly and mscorlib only. An
			// unknown name gives null, and CreateInstance then throws.
			Type type = Type.GetType("Alteno.Action." + strActionName);
			// A new action object is created on every call. It needs a public parameterless
			// constructor and must implement IBaseAction, otherwise the cast throws
			// InvalidCastException.
			IBaseAction baseAction = (IBaseAction) Activator.CreateInstance(type);

			return baseAction.DoAction(baseForm, context);
		}

		#region Life Span Management
		private static UIController uiContrl = new UIController();
		#endregion
	}
}
