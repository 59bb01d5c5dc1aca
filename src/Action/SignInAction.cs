/*
 * Starts a sign-in during the pre-processing step. It reads the user name and password from the
 * context and passes them to the engine's Login, together with a new contact manager and a
 * CancelPacker. If the sign-in form still wants to continue, it then shows a progress note that
 * uses the same CancelPacker. The post and main steps do nothing and report success.
 */
using System;
using System.Windows.Forms;

using Alteno.Engine;
using Alteno.Form;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Action
{
    public class SignInAction : AbstractAction
    {
        public SignInAction()
        {
        }

        public override ProcessResult PreProcess(BaseForm form, Context context)
        {
            // A null context or form returns ProcessNG before anything is read.
            if (context == null)
            {
                return ProcessResult.ProcessNG;
            }
            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            Object userNameObj = context.GetAttribute("userName");
            Object passwordObj = context.GetAttribute("password");
            // `as string` gives null for a missing or non-string attribute, and Login receives
            // that null.
            string userName = userNameObj as string;
            string password = passwordObj as string;
            ContactManager contactManager = new ContactManager();

            // The current tick count becomes the packer's event id, which is logged below.
            CancelPacker netCancel = new CancelPacker(DateTime.Now.Ticks, false);
            Logger.Log.Debug("Sign In Action Add CancelPacker: " + netCancel.IsCancel + "   " + netCancel.EventId);

            AlteNoEngine.Instance.Login(userName, password, contactManager, form, netCancel, false);

            // The cast throws InvalidCastException if the form is not a SignInForm.
            if (((SignInForm)form).IsContinueProcess)
            {
                // The progress note takes the name from ConfigManager, not from the context.
                string username = ConfigManager.Instance.Username;
                form.ShowProcess(ResourceManager.Instance.GetResourceString("note_signing_in", new string[] { username }), netCancel);
            }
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
