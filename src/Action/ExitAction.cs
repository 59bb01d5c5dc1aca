/*
 * Shows a modal SignOutForm of type EXIT when the action starts, with the calling form set as its
 * BsForm, and then returns ProcessOk from every phase.
 */
using System;

using Alteno.Framework;
using Alteno.Form;

namespace Alteno.Action
{
    public class ExitAction : Alteno.Framework.AbstractAction
    {
        #region <<implements IBaseAction>>

        public ExitAction()
        {
        }

        public override ProcessResult PreProcess(BaseForm form, Context context)
        {
            SignOutForm signOut = new SignOutForm(SignOutForm.FormType.EXIT);
            signOut.BsForm = form;
            // ShowDialog blocks, so PreProcess returns only after the sign-out form closes. What
            // happens in that form does not change the result.
            signOut.ShowDialog();
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PostProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        #endregion

        #region private method

        /// <summary>
        /// Builds a NotificationForm, calls Alert with the given message number and returns the
        /// form, so a caller can read its state afterward.
        /// </summary>
        private NotificationForm alertNotification(String smNo)
        {
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.Alert(smNo);

            return notificationForm;
        }
        #endregion
    }
}
