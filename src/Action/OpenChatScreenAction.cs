/*
 * Opens an existing chat room from the context's "chatRoom" attribute in the ChatForm from
 * FormManager, doing its work in PreProcess. The room is looked up in ChatRoomList by ChatId only
 * to clear its IsDirty flag, and the context's room object is the one shown. The calling form's
 * timer is closed, and that form is hidden only when it is not a ChatForm, so a calling ChatForm
 * stays visible.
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
    public class OpenChatScreenAction : Alteno.Framework.AbstractAction
    {
        #region IBaseAction implementation
        public OpenChatScreenAction()
        {
        }

        public override ProcessResult PostProcess(Form.BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult PreProcess(Form.BaseForm form, Context context)
        {
            if (context == null)
            {
                return ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            string formName = typeof(Alteno.Form.ChatForm).ToString();

            Alteno.Model.ChatRoom targetChatRoom =
                (Alteno.Model.ChatRoom)context.GetAttribute("chatRoom");

            ChatRoom targetRoom =
                DataRepository.Instance.ChatRoomList.FetchChatRoom(targetChatRoom.ChatId);

            // IsDirty is cleared on the listed room, which is the one FetchChatRoom returns for
            // the context room's ChatId.
            targetRoom.IsDirty = false;

            ShowChatForm(form, formName, targetChatRoom);

            return ProcessResult.ProcessOk;

        }

        public override ProcessResult DoProcess(Form.BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }
        #endregion

        #region private method

        private void ShowChatForm(BaseForm form, String formName, ChatRoom room)
        {
            // BaseForm.CloseTimer is called without a cast, so any form type works here, unlike
            // ChatAction, which casts to ContactsListForm.
            form.CloseTimer();

            ChatForm chatForm =
                    (ChatForm)FormManager.Instance.GetBaseForm(formName);

            chatForm.ChatRoom = room;
            // Entries for this ChatId are removed from ReceiveMessages and RedChatMessages before
            // ReloadForm. Unlike ChatAction, room.Show() is not called here.
            DataRepository.Instance.ReceiveMessages.Remove(room.ChatId);
            DataRepository.Instance.RedChatMessages.Remove(room.ChatId);
            chatForm.ReloadForm(true);
            chatForm.OpenTimer();
            chatForm.Show();
            if (!(form is ChatForm))
            {
                form.Hide();
            }

            chatForm.NotifyOldMsg();
        }

        #endregion
    }
}
