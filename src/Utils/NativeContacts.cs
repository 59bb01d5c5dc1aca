/*
 * Mirrors named entries into the device's Pocket Outlook contacts and removes them again. Each
 * method opens its own OutlookSession, matches contacts by FirstName, logs and swallows any
 * exception, and disposes the session in finally. The static cacheNumberList remembers names
 * passed to AddAltenoSerice so DeletePhoneBookCache can remove their contacts later.
 * DelAltenoSerice drops a name from that list when it deletes the contact.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using Microsoft.WindowsMobile.PocketOutlook;

namespace Alteno.Utils
{
    public class NativeContacts
    {
        private NativeContacts()
        {

        }
        /// <summary>
        /// Shared by all calls; a linear search before each Add keeps every name in it at most
        /// once.
        /// </summary>
        private static IList cacheNumberList = new ArrayList();
        public static void AddAltenoSerice(String userName,String homeNumber,String workNumber)
        {
            Boolean isCache = false;
            // The name is cached before the empty-number check, so even a name given no numbers is
            // later looked up by DeletePhoneBookCache.
            foreach (String s in cacheNumberList)
            {
                if (s == userName)
                {
                    isCache = true;
                    break;
                }
            }
            if (!isCache)
                cacheNumberList.Add(userName);

            //homevoice, workvoice번호가 모두 없다면 addcontact하지 않는다.
            if (AltenoUtils.IsEmpty(homeNumber) && AltenoUtils.IsEmpty(workNumber))
                return;
            OutlookSession session = null;
            try
            {
                session = new OutlookSession();
                Contact lookuped = null;
                foreach (Contact contact in session.Contacts.Items)
                {
                    // The first contact whose FirstName matches is used; a contact with a null
                    // FirstName is passed over.
                    if (contact.FirstName != null && contact.FirstName.Equals(userName))
                    {
                        lookuped = contact;
                        break;
                    }
                }
                // No match creates a contact holding both numbers. A match is written back only
                // when its home or work number differs, so repeated calls with the same numbers
                // leave the store untouched.
                if (lookuped == null)
                {
                    Contact newContact = session.Contacts.Items.AddNew();
                    newContact.FirstName = userName;
                    newContact.HomeTelephoneNumber = homeNumber;
                    newContact.CompanyTelephoneNumber = workNumber;
                    newContact.Update();
                }
                else if (lookuped.CompanyTelephoneNumber != workNumber || lookuped.HomeTelephoneNumber != homeNumber)
                {
                    lookuped.HomeTelephoneNumber = homeNumber;
                    lookuped.CompanyTelephoneNumber = workNumber;
                    lookuped.Update();
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so the caller sees no error, and the name stays cached
                // even if the contact was not written.
                Logger.Log.Error("POutlook Access Exception:" + e.Message);
            }
            finally
            {
                if (session != null)
                {
                    try
                    {
                        session.Dispose();
                    }
                    catch (Exception e)
                    {
                        Logger.Log.Error("POutlook Access Exception:" + e.Message);
                    }
                }
            }

        }

        /// <summary>
        /// Deletes the first contact whose FirstName equals userName. The name leaves the cache
        /// only when such a contact was found.
        /// </summary>
        public static void DelAltenoSerice(String userName)
        {
            OutlookSession session = null;
            try
            {
                Contact deleteContact = null;
                session = new OutlookSession();
                for (int i = 0; i < session.Contacts.Items.Count; i++)
                {
                    Contact contact = session.Contacts.Items[i];
                    if (contact.FirstName != null && contact.FirstName.Equals(userName))
                    {
                        deleteContact = contact;
                        break;

                    }
                }
                if (deleteContact != null)
                {
                    deleteContact.Delete();
                    // ArrayList.Remove takes out the first equal entry and does nothing if the
                    // name is absent.
                    cacheNumberList.Remove(userName);
                }
            }
            catch (Exception e)
            {
                Logger.Log.Error("POutlook Access Exception:" + e.Message);
            }
            finally
            {
                if (session != null)
                {
                    try
                    {
                        session.Dispose();
                    }
                    catch (Exception e)
                    {
                        Logger.Log.Error("POutlook Access Exception:" + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the contacts of cached names and removes each matched name from the cache. Names
        /// with no matching contact stay cached, and an exception partway through leaves the
        /// remaining names cached too.
        /// </summary>
        public static void DeletePhoneBookCache()
        {
            OutlookSession session = null;
            try
            {
                session = new OutlookSession();
                // Removes each cached name's contact at most once. Items shifts after a Delete,
                // so i steps back to check the contact that moves into its place.
                for (int i = 0; i < session.Contacts.Items.Count; i++)
                {
                    Contact contact = session.Contacts.Items[i];
                    for (int k = 0; k < cacheNumberList.Count; k++)
                    {
                        if (contact.FirstName != null && contact.FirstName.Equals(cacheNumberList[k]))
                        {
                            contact.Delete();
                            cacheNumberList.RemoveAt(k);
                            i--;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log.Error("POutlook Access Exception:" + e.Message);
            }
            finally
            {
                if (session != null)
                {
                    try
                    {
                        session.Dispose();
                    }
                    catch (Exception e)
                    {
                        Logger.Log.Error("POutlook Access Exception:" + e.Message);
                    }
                }
            }
        }
    }
}
