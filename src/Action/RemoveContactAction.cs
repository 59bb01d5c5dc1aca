/*
 * Removes the contact in the context's "contact" attribute after a confirmation prompt, doing its
 * work in PreProcess. The prompt is SM-3-1 with both names when the contact is not SKYPEOUT and
 * has a FullName, and SM-3-2 with only the SkypeName otherwise. On CLICK_LEFT the contact is
 * removed first from the ContactsListForm and then through AlteNoEngine.RemoveBuddy. Any other
 * click leaves it in place. ProcessOk is returned on every path past the null checks.
 */
using System;

using Alteno.Form;
using Alteno.Engine;
using Alteno.Model;
using Alteno.Utils;
using System.Windows.Forms;

namespace Alteno.Action
{
    public class RemoveContactAction : Alteno.Framework.AbstractAction
    {
        #region <<IBaseAction implementation>>
        public RemoveContactAction()
        {
        }

        public override Alteno.Framework.ProcessResult PreProcess(BaseForm form, Alteno.Framework.Context context)
        {
            if (context == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            Alteno.Model.Contacts contact =
                (Alteno.Model.Contacts)context.GetAttribute("contact");

            string fullName = contact.FullName;
            string skypeName = contact.SkypeName;

            // The status check comes first. For example, a SKYPEOUT contact with a FullName still
            // gets SM-3-2 with only its SkypeName.
            if (contact.Status != PresenceStatus.Status.SKYPEOUT)
            {
                if (AltenoUtils.IsEmpty(fullName))
                {
                    String[] args = { skypeName };
                    NotificationForm noti = alertNotification("SM-3-2", args);
                    if (noti.ClickState == ClickStates.CLICK_LEFT)
                    {
                        // The form is cast to ContactsListForm only after confirmation. Another
                        // form type throws at this point, after the prompt, and DoAction reports
                        // ProcessNG.
                        removeUIContact((ContactsListForm)form, contact);
                        AlteNoEngine.Instance.RemoveBuddy(contact,true,form);
                    }
                }
                else
                {
                    String[] args = { fullName, skypeName };
                    NotificationForm noti = alertNotification("SM-3-1", args);
                    if (noti.ClickState == ClickStates.CLICK_LEFT)
                    {
                        removeUIContact((ContactsListForm)form, contact);
                        AlteNoEngine.Instance.RemoveBuddy(contact,true,form);
                    }
                }
            }
            else
            {
                String[] args = { skypeName };
                NotificationForm noti = alertNotification("SM-3-2", args);
                if (noti.ClickState == ClickStates.CLICK_LEFT)
                {
                    removeUIContact((ContactsListForm)form, contact);
                    AlteNoEngine.Instance.RemoveBuddy(contact,true,form);
                }
            }

            return Alteno.Framework.ProcessResult.ProcessOk;
        }

        public override Alteno.Framework.ProcessResult PostProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return Alteno.Framework.ProcessResult.ProcessOk;
        }

        public override Alteno.Framework.ProcessResult DoProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return Alteno.Framework.ProcessResult.ProcessOk;
        }
        #endregion

        #region <<private method>>
        /// <summary>
        /// Display notification form
        /// </summary>
        /// <param name="smNo"> the number of SM message </param>
        /// <param name="strParms"> the parments displayed in notification form a array of string </param>
        /// <returns> notification form object </returns>
        private NotificationForm alertNotification(String smNo, String[] strParms)
        {
            // The caller reads ClickState from the returned form right after Alert returns.
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.Alert(smNo, strParms);

            return notificationForm;
        }

        /// <summary>
        /// Display notification form
        /// </summary>
        /// <param name="smNo"> the number of SM message </param>
        /// <returns> notification form object </returns>
        private NotificationForm alertNotification(String smNo)
        {
            // Works like the overload above but passes no message arguments to Alert.
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.Alert(smNo);

            return notificationForm;
        }

        /// <summary>
        /// Remove contact from UI
        /// </summary>
        /// <param name="form"> the contact list UI </param>
        /// <param name="contact"> the removed contact </param>
        private void removeUIContact(ContactsListForm form, Contacts contact)
        {
            // All three confirmation branches call this one wrapper around
            // ContactsListForm.RemoveContact.
            form.RemoveContact(contact);
        }
        #endregion

    }
}
