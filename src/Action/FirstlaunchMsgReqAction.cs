/*
 * Shows the welcome form modally during PreProcess and then returns ProcessOk from every phase.
 */
using System;

using Alteno.Form;

namespace Alteno.Action
{
    public class FirstlaunchMsgReqAction : Alteno.Framework.AbstractAction
    {
        #region <<implements IBaseAction>>
        public FirstlaunchMsgReqAction()
        {
        }

        public override Alteno.Framework.ProcessResult PreProcess(BaseForm form, Alteno.Framework.Context context)
        {
            String formName = "";
            // The form name comes from the action mapping for "SPLASH" and "YES" with an empty
            // third key. FormManager turns that name into the BaseForm shown.
            formName = Alteno.Framework.ActionMappingManager.Instance.
                GetActionMapping("SPLASH", "YES", "");
            BaseForm welcomeForm = Alteno.Framework.FormManager.Instance.GetBaseForm(formName);
            // ShowDialog blocks until the welcome form closes, so DoAction continues only
            // afterward.
            welcomeForm.ShowDialog();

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
    }
}
