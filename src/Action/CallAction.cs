/*
 * Starts a call through AlteNoEngine to the contact stored under the "contact" attribute of the
 * context, doing all its work in PreProcess. DoProcess and PostProcess only return ProcessOk, so
 * AbstractAction.DoAction still finishes with success. A call is placed only when
 * AltenoUtils.CallWifi() returns true; otherwise nothing happens and ProcessOk is still returned.
 * The engine call and the progress note get the same CancelPacker. The note shown depends on
 * whether the contact has status SKYPEOUT and on which of its names are filled.
 */
using System;

using Alteno.Form;
using Alteno.Engine;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Action
{
    public class CallAction : Alteno.Framework.AbstractAction
    {
        #region <<IBaseAction implementation>>
        public CallAction()
        {
        }

        public override Alteno.Framework.ProcessResult PreProcess(BaseForm form, Alteno.Framework.Context context)
        {
            // A null context or form returns ProcessNG from PreProcess, which stops DoAction
            // before DoProcess or PostProcess run.
            if (context == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            if (form == null)
            {
                return Alteno.Framework.ProcessResult.ProcessNG;
            }

            Alteno.Model.Contacts contact =
                (Alteno.Model.Contacts)context.GetAttribute("contact");

            // The first value is the current tick count. This one object is handed to both the
            // engine call and ShowProcess below.
            CancelPacker cp = new CancelPacker(DateTime.Now.Ticks, false);

            if (AltenoUtils.CallWifi())
            {
                if (contact.Status == PresenceStatus.Status.SKYPEOUT)
                {
                    string dialNumber = AltenoUtils.Trim(contact.FullName);
                    string skypeOutNumber = AltenoUtils.Trim(contact.SkypeName);
                    // Both names are trimmed before the ordinal comparison. For example, FullName
                    // " 555 " and SkypeName "555" count as equal and take this branch, as does an
                    // empty FullName.
                    if (AltenoUtils.IsEmpty(dialNumber)
                        || string.CompareOrdinal(dialNumber, skypeOutNumber) == 0)
                    {
                        // A substitute contact with status ONLINE is built from the same names.
                        // The call is then made by SkypeName with it instead of with the SKYPEOUT
                        // contact itself.
                        Contacts tempContact = new Contacts(contact.SkypeName,
                            contact.FullName,
                            "",
                            Alteno.Model.PresenceStatus.Status.ONLINE);

                        Alteno.Engine.AlteNoEngine.Instance.Call(contact.SkypeName,
                            form, tempContact, cp, false);

                        form.ShowProcess(
                            Alteno.Framework.ResourceManager.Instance.GetResourceString(
                            "note_calling", new string[] { skypeOutNumber }), cp);
                    }
                    else
                    {
                        // Here FullName holds a number different from SkypeName, so the original
                        // contact is called and the note names both values.
                        Alteno.Engine.AlteNoEngine.Instance.Call(contact, form, cp, false);

                        form.ShowProcess(
                            Alteno.Framework.ResourceManager.Instance.GetResourceString(
                            "note_calling_phoneout",
                            new string[] { dialNumber, skypeOutNumber }), cp);
                    }

                }
                else
                {
                    // The shown name falls back from FullName to SkypeName to BuddyId. These
                    // values are not trimmed, unlike in the SKYPEOUT branch.
                    string nameInfo = contact.FullName;
                    if (AltenoUtils.IsEmpty(nameInfo))
                    {
                        nameInfo = contact.SkypeName;
                        if (AltenoUtils.IsEmpty(nameInfo))
                        {
                            nameInfo = contact.BuddyId;
                        }
                    }

                    Alteno.Engine.AlteNoEngine.Instance.Call(contact, form, cp, false);

                    form.ShowProcess(
                       Alteno.Framework.ResourceManager.Instance.GetResourceString(
                            "note_calling", new string[] { nameInfo }), cp);
                }
            }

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
