/*
 * Changes the topic of the chat room in the context's "chatRoom" attribute, doing its work in
 * DoProcess. The user is asked for a new topic through the SM-9 text query, which gets the current
 * topic as its argument. The engine is called only on CLICK_LEFT and only when the trimmed answer
 * differs from the trimmed current topic.
 */
using System;

using Alteno.Framework;
using Alteno.Form;
using Alteno.Model;
using Alteno.Utils;
using Alteno.Engine;

namespace Alteno.Action
{
    public class SetTopicAction : Alteno.Framework.AbstractAction
    {
        #region <<IBaseAction implementation>>
        public SetTopicAction()
        {
        }

        public override ProcessResult PreProcess(Form.BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(Form.BaseForm form, Context context)
        {
            if (context == null)
            {
                return ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            ChatRoom targetChatRoom =
                (ChatRoom)context.GetAttribute("chatRoom");

            String chatRoomId = targetChatRoom.ChatId;

            // Example: the topic " Plans " trims to "Plans", and an answer of "Plans  " also trims
            // to "Plans". CompareOrdinal returns 0, so nothing is sent.
            String sub = AltenoUtils.Trim(targetChatRoom.Topic);

            String[] smArgs = { sub };
            TextInputQueryForm tiq = new TextInputQueryForm();
            tiq.InputQuery("SM-9", smArgs);
            if (tiq.ClickState == ClickStates.CLICK_LEFT)
            {
                string newTopic = AltenoUtils.Trim(tiq.TextValue);

                if (0 != string.CompareOrdinal(sub, newTopic))
                {
                    // ResetTopic(true) runs right after ChangeChatTopic. The form must be a
                    // ChatForm for the cast to succeed.
                    AlteNoEngine.Instance.ChangeChatTopic(targetChatRoom, newTopic, form);
                    ((ChatForm)form).ResetTopic(true);
                }
            }

            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PostProcess(Form.BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }
        #endregion
    }
}
