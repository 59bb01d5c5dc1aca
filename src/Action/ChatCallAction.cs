/*
 * Starts a call from a chat room taken from the context's "chatRoom" attribute, doing its work in
 * DoProcess. Nothing happens for a room with no participants. A single-party room calls its first
 * participant directly. A multi-party room first shows ContactSelectForm modally, then reads
 * DataRepository's TempDataModel and calls it if its ExeRlt is OK. In each case a call is placed
 * only when AltenoUtils.CallWifi() returns true, and ProcessOk is returned whether or not a call
 * was made.
 */
using System;

using Alteno.Form;
using Alteno.Engine;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Action
{
    public class ChatCallAction : Alteno.Framework.AbstractAction
    {
        #region <<IBaseAction implementation>>
        public ChatCallAction()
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

            Alteno.Model.ChatRoom currentChatRoom =
                (Alteno.Model.ChatRoom)context.GetAttribute("chatRoom");

            if (currentChatRoom.FetchParticipantsSize() > 0)
            {
                if (currentChatRoom.Type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
                {
                    // The shown name falls back from FullName to SkypeName. If both are empty, the
                    // note gets an empty string.
                    string username = "";
                    Alteno.Model.Contacts contact = currentChatRoom.FetchParticipants().FetchBuddyAt(0);
                    if (!AltenoUtils.IsEmpty(contact.FullName))
                    {
                        username = contact.FullName;
                    }
                    else if (!AltenoUtils.IsEmpty(contact.SkypeName))
                    {
                        username = contact.SkypeName;
                    }

                    CancelPacker cp = new CancelPacker(DateTime.Now.Ticks, false);

                    if (AltenoUtils.CallWifi())
                    {
                        // The participant is passed to Call unchanged, and the same CancelPacker
                        // goes to ShowProcess so both work with one object.
                        Alteno.Engine.AlteNoEngine.Instance.Call(
                            contact, form, cp, false);

                        form.ShowProcess(
                            Alteno.Framework.ResourceManager.Instance.GetResourceString(
                                "note_calling", new string[] { username }), cp);
                    }
                }
                else if (currentChatRoom.Type == ChatRoom.ChatType.MULTI_PARTY_CHAT)
                {
                    ContactSelectForm csf = new ContactSelectForm();
                    csf.ChatRoom = currentChatRoom;
                    // ShowDialog blocks until the selection form closes, so TempDataModel is read
                    // only after that. Dispose then releases the form.
                    csf.ShowDialog();
                    csf.Dispose();

                    Alteno.Model.TempData tempDataModel =
                        DataRepository.Instance.TempDataModel;

                    // A null TempDataModel or an ExeRlt other than OK means no call is made, and
                    // the method still returns ProcessOk.
                    if (tempDataModel != null && tempDataModel.ExeRlt == Alteno.Model.ExeResult.OK)
                    {
                        CancelPacker cp = new CancelPacker(DateTime.Now.Ticks, false);

                        if (AltenoUtils.CallWifi())
                        {
                            // TempDataModel itself is passed to Call as the target.
                            Alteno.Engine.AlteNoEngine.Instance.Call(tempDataModel,
                                form, cp, false);

                            // The note names FullName when it is present, otherwise SkypeName.
                            if (AltenoUtils.IsEmpty(tempDataModel.FullName))
                            {
                                form.ShowProcess(
                                    Alteno.Framework.ResourceManager.Instance.GetResourceString(
                                    "note_calling", new string[] { tempDataModel.SkypeName }), cp);
                            }
                            else
                            {
                                form.ShowProcess(
                                    Alteno.Framework.ResourceManager.Instance.GetResourceString(
                                    "note_calling", new string[] { tempDataModel.FullName }), cp);
                            }
                        }
                    }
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
