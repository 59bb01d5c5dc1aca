/*
 * Opens a one-to-one chat with the contact in the context's "contact" attribute, doing its work in
 * DoProcess. If ChatRoomList already has a history room for the trimmed SkypeName, that room is
 * reused and shown through ShowChatForm. Otherwise a chat is started in the engine, and a
 * temporary single-party room is built, added to the list and shown in the ChatForm from
 * FormManager. In both paths the calling form is cast to ContactsListForm: its timer is closed,
 * and it is hidden once the chat form is shown.
 */
using System;
using System.Collections;

using Alteno.Framework;
using Alteno.Form;
using Alteno.Model;
using Alteno.Utils;
using Alteno.Engine;
using System.Windows.Forms;

namespace Alteno.Action
{
    public class ChatAction : Alteno.Framework.AbstractAction
    {
        #region <<implements IBaseAction>>

        public ChatAction()
        {
        }

        public override ProcessResult PreProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        public override ProcessResult DoProcess(BaseForm form, Context context)
        {
            if (context == null)
            {
                return ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return ProcessResult.ProcessNG;
            }

            Alteno.Model.Contacts contact =
                (Alteno.Model.Contacts)context.GetAttribute("contact");

            // The trimmed SkypeName is both the lookup key for an existing room and the id of a
            // new room.
            string skypename = AltenoUtils.Trim(contact.SkypeName);

            ChatRoom targetChatRoom = DataRepository.Instance.ChatRoomList.GetHistoryChat(skypename);
            if (targetChatRoom == null)
            {
                // The engine chat is started and LastChatRoomId is recorded on the contact list
                // before the local room object exists.
                AlteNoEngine.Instance.StartChatRoom(skypename, form);

                ((Alteno.Form.ContactsListForm)form).CloseTimer();

                ((Alteno.Form.ContactsListForm)form).LastChatRoomId = skypename;

                targetChatRoom = new ChatRoom(skypename);
                targetChatRoom.IsTempChatRoom = true;
                targetChatRoom.Type = Alteno.Model.ChatRoom.ChatType.SINGLE_PARTY_CHAT;

                ContactManager cm = DataRepository.Instance.BuddyList;
                // If the SkypeName is not in the buddy list, a placeholder contact built from it
                // with status PENDING becomes the member instead.
                Contacts single = cm.FetchBuddy(skypename);
                if (null == single)
                {
                    single = new Contacts(skypename, skypename, "-1", PresenceStatus.Status.PENDING);
                }
                // A refused member ends the action with ProcessNG before the room is added to
                // ChatRoomList or any chat form is shown.
                if (!targetChatRoom.AddMember(single))
                {
                    return ProcessResult.ProcessNG;
                }

                DataRepository.Instance.ChatRoomList.AddRoom(targetChatRoom, true);

                ChatForm chatForm = (ChatForm)FormManager.Instance.GetBaseForm(typeof(Alteno.Form.ChatForm).ToString());
                chatForm.ChatRoom = targetChatRoom;
                chatForm.ReloadForm(true);
                chatForm.Show();
                ((ContactsListForm)form).Hide();

                // This path opens the focus timer, while the existing-room path through
                // ShowChatForm opens the regular timer.
                chatForm.NotifyOldMsg();
                chatForm.OpenFocusTimer();
            }
            else
            {
                targetChatRoom.IsDirty = false;

                if (targetChatRoom.IsHidden)
                {
                    // MaxChatSize is parsed with int.Parse, so a non-numeric setting throws and
                    // DoAction reports ProcessNG. Example: with a limit of 4 and 4 active rooms,
                    // HideOldestRoom runs before this hidden room is shown; with 3 active rooms it
                    // does not.
                    int roomCountLimitation =
                            int.Parse(ConfigManager.Instance.MaxChatSize);

                    ArrayList actived = DataRepository.Instance.ChatRoomList.GetActiveRoom();

                    if (null != actived && actived.Count >= roomCountLimitation)
                    {
                        DataRepository.Instance.ChatRoomList.HideOldestRoom();
                    }
                }

                String formName = typeof(Alteno.Form.ChatForm).ToString();

                ShowChatForm(form, formName, targetChatRoom);
            }

            return Alteno.Framework.ProcessResult.ProcessOk;
        }

        public override ProcessResult PostProcess(BaseForm form, Context context)
        {
            return ProcessResult.ProcessOk;
        }

        #endregion

        /// <summary>
        /// Shows an existing room. It closes the contact list's timer, points the ChatForm at the
        /// room and calls room.Show. It then drops the room's ReceiveMessages and RedChatMessages
        /// entries by ChatId, so ReloadForm runs after those entries are gone.
        /// </summary>
        private void ShowChatForm(BaseForm form, String formName, ChatRoom room)
        {
            ((ContactsListForm)form).CloseTimer();

            ChatForm chatForm =
                    (ChatForm)FormManager.Instance.GetBaseForm(formName);

            chatForm.ChatRoom = room;
            room.Show();
            DataRepository.Instance.ReceiveMessages.Remove(room.ChatId);
            DataRepository.Instance.RedChatMessages.Remove(room.ChatId);
            chatForm.ReloadForm(true);
            chatForm.OpenTimer();
            chatForm.Show();
            form.Hide();

            chatForm.NotifyOldMsg();
        }

        /// <summary>
        /// Returns the trimmed FullName, or the trimmed SkypeName when FullName is empty after
        /// trimming.
        /// </summary>
        private string GetFullName(Contacts contact)
        {
            string fullName = AltenoUtils.Trim(contact.FullName);
            if (AltenoUtils.IsEmpty(fullName))
            {
                fullName = AltenoUtils.Trim(contact.SkypeName);
            }

            return fullName;
        }
    }
}
