/*
 * Caches one form object per type name. GetBaseForm returns the cached form or else creates,
 * stores and returns one, building six known names directly and any other name by reflection. The
 * sign-in form entry survives Clear, and SetMainForm can register it first.
 */
using System;
using System.Collections;
using Alteno.Form;

namespace Alteno.Framework
{
	public class FormManager
	{
		private static FormManager formManager = new FormManager();

		private Hashtable formMapping = new Hashtable();

		private FormManager()
		{
		}

		public static FormManager Instance
		{
			get
			{
				return FormManager.formManager;
			}
		}

		public BaseForm GetBaseForm(string strFormName)
		{
			if(formMapping.ContainsKey(strFormName))
			{
				return (BaseForm)formMapping[strFormName];
			}
			else
			{
				BaseForm myBaseForm = null;
				if("Alteno.Form.ContactsListForm" == strFormName)
				{
					myBaseForm = new ContactsListForm();
				}
				else if("Alteno.Form.SignInForm" == strFormName)
				{
					myBaseForm = new SignInForm();
				}
				else if("Alteno.Form.CreateAccountDialogForm" == strFormName)
				{
					myBaseForm = new CreateAccountDialogForm();
				}
				else if("Alteno.Form.ChatForm" == strFormName)
				{
					myBaseForm = new ChatForm();
				}
                else if ("Alteno.Form.SignOutForm" == strFormName)
                {
                    myBaseForm = new SignOutForm();
                }
				else if("Alteno.Form.SignInOrCreateAccountForm" == strFormName)
				{
					myBaseForm = new SignInOrCreateAccountForm();
				}
				else
				{
					// Type.GetType must resolve the name; if it returns null, CreateInstance
					// throws ArgumentNullException.
					Type t = Type.GetType(strFormName);
					myBaseForm = (BaseForm)System.Activator.CreateInstance(t);
				}
				formMapping.Add(strFormName, myBaseForm);
				return myBaseForm;
			}
		}

		public void SetMainForm(BaseForm form)
		{
			// Registers the given form only when no sign-in form is mapped, so GetBaseForm then
			// returns it instead of creating a new one.
			if(formMapping["Alteno.Form.SignInForm"] == null)
			{
				formMapping.Add("Alteno.Form.SignInForm", form);
			}
		}

		public void Clear()
		{
			// Keeps the sign-in form across the clear; if none was mapped, null is stored under
			// its key.
			BaseForm backupForm = (BaseForm)formMapping["Alteno.Form.SignInForm"];
			formMapping.Clear();
			formMapping.Add("Alteno.Form.SignInForm", backupForm);
		}

		public void ClearSignInOrCreateAccountForm()
		{
			if(formMapping.ContainsKey("Alteno.Form.SignInOrCreateAccountForm"))
			{
				formMapping.Remove("Alteno.Form.SignInOrCreateAccountForm");
			}
		}
	}
}
