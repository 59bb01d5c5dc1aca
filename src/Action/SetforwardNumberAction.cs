/*
 * Sends a forward-number setting to the engine in PostProcess. The new number comes from the
 * context's "fwdNumber" attribute, and the current number and enabled flag come from
 * ConfigManager.
 */
using System;
using Alteno.Framework;
using Alteno.Engine;

namespace Alteno.Action
{
    public class SetforwardNumberAction : Alteno.Framework.AbstractAction
    {
        public SetforwardNumberAction()
        {
        }

        public override ProcessResult PreProcess(Form.BaseForm form, Alteno.Framework.Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PostProcess(Form.BaseForm form, Alteno.Framework.Context context)
        {
            if (context == null)
            {
                return ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            String fwdNumber = (String)context.GetAttribute("fwdNumber");

            // ForwardEnabled becomes a bool by comparison with 1, so any other value, such as 0 or
            // 2, passes false.
            AlteNoEngine.Instance.SetFwdNumber(ConfigManager.Instance.ForwardNumber, fwdNumber,
                 ConfigManager.Instance.ForwardEnabled == 1 ? true : false, form);

            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(Form.BaseForm form, Alteno.Framework.Context context)
        {
            return ProcessResult.ProcessOk;
        }
    }
}
