/*
 * Every phase returns ProcessOk without using the form or context. DoAction on this action
 * therefore always returns ProcessOk.
 */
using System;
using Alteno.Framework;
using Alteno.Form;

namespace Alteno.Action
{
    public class SendChatMessageAction : Alteno.Framework.AbstractAction
    {
        public SendChatMessageAction()
        {
        }

        public override ProcessResult PostProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PreProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return ProcessResult.ProcessOk;
        }
    }
}
