/*
 * Leaves the chat room taken from the context's "chatRoom" attribute after the user confirms the
 * SM-54 notification, then moves from the ChatForm back to the contact list. Only CLICK_LEFT
 * continues. On confirmation the engine leaves the chat, the room is deleted from ChatRoomList and
 * the chat form's timer is closed. The contact list is then shown with its search panel disabled
 * and its navigation bar selected at index 3.
 */
using System;

using Alteno.Framework;
using Alteno.Form;
using Alteno.Model;
using Alteno.Utils;
using Alteno.Engine;
using System.Windows.Forms;

namespace Alteno.Action
{
    public class LeaveChatAction : Alteno.Framework.AbstractAction
    {
        #region <<IBaseAction implementation>>
        public LeaveChatAction()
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

            string chatRoomId = targetChatRoom.ChatRoomName;
            // An empty ChatRoomName is replaced by a name derived with GetChatRoomName, so the
            // prompt names the room.
            if (AltenoUtils.IsEmpty(chatRoomId))
            {
                chatRoomId = AltenoUtils.GetChatRoomName(targetChatRoom);
            }

            //confirm leave chat
            NotificationForm nf = new NotificationForm();

            nf.Alert("SM-54",new string[]{chatRoomId});

            // Any click state other than CLICK_LEFT leaves the room untouched, and the method
            // still returns ProcessOk.
            if (nf.ClickState == ClickStates.CLICK_LEFT)
            {
                // LeaveChat runs before DeleteRoom, so the engine gets the room while it is still
                // listed. The second argument is null.
                AlteNoEngine.Instance.LeaveChat(targetChatRoom, null);
                DataRepository.Instance.ChatRoomList.DeleteRoom(targetChatRoom.ChatId);

                ((ChatForm)form).CloseTimer();
                ContactsListForm clf =
                    (ContactsListForm)FormManager.Instance.GetBaseForm(typeof(Alteno.Form.ContactsListForm).ToString());
                // LastChatRoomId receives the ChatId of the room just left.
                clf.LastChatRoomId = targetChatRoom.ChatId;
                clf.Show();
                clf.OpenTimer();

                //show chat list some how...
                clf.FilterTextInputTextBox.Text = "";
                // The filter is cleared and quick search disabled before the navigation bar is
                // enabled, raised, focused and moved to index 3. Only then is IsRefreshNaviBar
                // set.
                clf.QuickSearchPanel.Enabled = false;
                clf.NaviBar.Enabled = true;
                clf.NaviBar.BringToFront();
                clf.NaviBar.Focus();
                clf.NaviBar.SelectedIndex = 3;
                clf.IsRefreshNaviBar = true;

                form.Hide();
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
