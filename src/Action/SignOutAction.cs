/*
 * The pre-processing step shows a sign-out dialog modally and disposes it once it closes. It
 * returns ProcessOk in every case. The other two steps do nothing.
 */
using System;
using Alteno.Form;
using Alteno.Framework;

namespace Alteno.Action
{
    public class SignOutAction : AbstractAction
    {
        public SignOutAction()
        {
        }

        public override ProcessResult PreProcess(BaseForm form, Context context)
        {
            SignOutForm deciedForm = new SignOutForm(SignOutForm.FormType.SIGN_OUT);
            // Blocks until the dialog closes; its DialogResult is ignored.
            deciedForm.ShowDialog();
            deciedForm.Dispose();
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
    }
}
