/*
 * Creates an account from the username and password held by a CreateAccountDialogForm, doing its
 * work in PostProcess after the empty PreProcess and DoProcess. It starts
 * AlteNoEngine.CreateAccount and shows a progress note that shares the same CancelPacker. The
 * click state ShowProcess returns then decides the result.
 */
using System;
using Alteno.Framework;
using Alteno.Form;
using Alteno.Engine;

namespace Alteno.Action
{
    public class CreateAccountDialogAction : Alteno.Framework.AbstractAction
    {
        public CreateAccountDialogAction()
        {
        }

        public override ProcessResult PreProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PostProcess(BaseForm form, Context context)
        {
            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            // The form must be a CreateAccountDialogForm. Any other type throws
            // InvalidCastException, which DoAction logs and reports as ProcessNG.
            string userName = ((CreateAccountDialogForm)form).Username;
            string password = ((CreateAccountDialogForm)form).Password;
            CancelPacker cp = new CancelPacker(DateTime.Now.Ticks, false);

            AlteNoEngine.Instance.CreateAccount(userName, password, form, cp);

            ClickStates result = form.ShowProcess(
                Alteno.Framework.ResourceManager.Instance.GetResourceString(
                "note_creating_acct", new string[] { userName }), cp);

            // CLICK_RIGHT makes DoAction return ProcessNG; every other click state counts as
            // success.
            if (result == ClickStates.CLICK_RIGHT)
            {
                return ProcessResult.ProcessNG;
            }

            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }
    }
}
