/*
 * Removes the chat room taken from the context's "chatRoom" attribute after a confirmation prompt,
 * doing its work in DoProcess. A single-party room is confirmed with SM-4 and deleted only from
 * local data. A multi-party room is confirmed with SM-54 and is also left through the engine
 * before deletion. In both cases the room's ReceiveMessages and RedChatMessages entries are
 * removed, keyed by ChatId. Rooms of any other type are ignored, and ProcessOk is returned
 * whatever the user chooses.
 */
using System;
using System.Collections.Generic;

using Alteno.Framework;
using Alteno.Form;
using Alteno.Model;
using Alteno.Utils;
using Alteno.Engine;
using System.Windows.Forms;

namespace Alteno.Action
{
    public class RemoveChatAction : Alteno.Framework.AbstractAction
    {
        #region <<ibaseaction implementation>>

        public RemoveChatAction()
        {
        }

        public override Alteno.Framework.ProcessResult PreProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return Alteno.Framework.ProcessResult.ProcessOk;
        }

        public override Alteno.Framework.ProcessResult DoProcess(BaseForm form, Alteno.Framework.Context context)
        {
            if (context == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            Alteno.Model.ChatRoom targetChatRoom =
                (Alteno.Model.ChatRoom)context.GetAttribute("chatRoom");

            // ChatId keys every removal; ChatRoomName is used only for the prompt text.
            String chatRoomId = targetChatRoom.ChatId;

            if (targetChatRoom.Type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
            {
                // The name is trimmed here, whereas the multi-party branch uses ChatRoomName
                // untrimmed.
                string chatRoomName = AltenoUtils.Trim(targetChatRoom.ChatRoomName);

                if (AltenoUtils.IsEmpty(chatRoomName))
                {
                    chatRoomName = AltenoUtils.GetChatRoomName(targetChatRoom);
                }

                //confirm delete chat
                string[] smArgs = { "\"", chatRoomName, "\"" };
                NotificationForm nf = new NotificationForm();
                // ClickState is preset to CLICK_LEFT before Alert, so the delete goes ahead if
                // Alert leaves ClickState unchanged.
                nf.ClickState = ClickStates.CLICK_LEFT;
                nf.Alert("SM-4", smArgs);
                if (nf.ClickState == ClickStates.CLICK_LEFT)
                {
                    DataRepository.Instance.ReceiveMessages.Remove(chatRoomId);
                    DataRepository.Instance.RedChatMessages.Remove(chatRoomId);
                    DataRepository.Instance.ChatRoomList.DeleteRoom(chatRoomId);
                }
            }
            else if (targetChatRoom.Type == ChatRoom.ChatType.MULTI_PARTY_CHAT)
            {
                string chatRoomId2 = targetChatRoom.ChatRoomName;
                if (AltenoUtils.IsEmpty(chatRoomId2))
                {
                    chatRoomId2 = AltenoUtils.GetChatRoomName(targetChatRoom);
                }

                //confirm leave chat
                NotificationForm nf2 = new NotificationForm();
                nf2.ClickState = ClickStates.CLICK_LEFT;
                nf2.Alert("SM-54", new string[] { chatRoomId2 });

                if (nf2.ClickState == ClickStates.CLICK_LEFT)
                {
                    // Message entries are removed first, then the engine leaves the chat, then the
                    // room is deleted from ChatRoomList.
                    DataRepository.Instance.ReceiveMessages.Remove(chatRoomId);
                    DataRepository.Instance.RedChatMessages.Remove(chatRoomId);
                    AlteNoEngine.Instance.LeaveChat(targetChatRoom, null);
                    DataRepository.Instance.ChatRoomList.DeleteRoom(chatRoomId);
                }
            }



            return Alteno.Framework.ProcessResult.ProcessOk;
        }

        public override Alteno.Framework.ProcessResult PostProcess(BaseForm form, Alteno.Framework.Context context)
        {
            return Alteno.Framework.ProcessResult.ProcessOk;
        }
        #endregion
    }
}
