/*
 * Persists the buddy list to an XML cache file next to the executing module and reads it back.
 * SaveToInitFile takes ContactManager.ContactList and the current Username, Save writes a user
 * element and one contact element per entry, and each name goes through Encoding.Default,
 * RC2CryptoServiceProvider.Instance.EncryptValue and BytesToString; Load reverses those steps.
 * LoadFromInitFile loads with LastUsername and installs the result as a synchronized list on the
 * buddy list, empty when nothing could be loaded. Failures are written to Logger and turned into
 * false or null rather than thrown.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;
using System.IO;
using Alteno.Model;
using Alteno.Utils.Cryptography;

namespace Alteno.Utils
{
    public class IniFile
    {

        private const String SUFFIX = ".ini";
        private const String TAG_CONTACTS = "contacts";
        private const String TAG_CONTACT = "contact";
        private const String ATT_SKYPENAME = "skypename";
        private const String ATT_FULLNAME = "fullName";
        private const String TAG_USER = "user";
        private const String FILE_NAME = "CacheBuddyList";
        private const String TAG_TOP = "alteno";

        /// <summary>
        /// The path is the executing module's folder combined with FILE_NAME and SUFFIX.
        /// </summary>
        private static String GetConfigFileName(String skypeName)
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            return Path.Combine(Path.GetDirectoryName(location), FILE_NAME + SUFFIX);


        }

        /// <summary>
        /// Returns true when the file is already absent or was deleted, and false after logging if
        /// File.Delete throws.
        /// </summary>
        private static bool Delete(String skypeName)
        {
            bool result = false;

            String initfile = GetConfigFileName(skypeName);
            if (!File.Exists(initfile))
            {
                return true;
            }
            try
            {
                File.Delete(initfile);
                result = true;
            }
            catch (Exception e)
            {
                Logger.Log.Error("Delete Cache Contacts File :" + e.Message);
            }

            return result;

        }

        /// <summary>
        /// Builds the whole document in memory and calls doc.Save only at the end, so an exception
        /// while encrypting or enumerating leaves any existing file untouched; the error is logged
        /// and false returned.
        /// </summary>
        private static Boolean Save(String skypeName, IList contacts)
        {
            Boolean result = false;
            String initfile = GetConfigFileName(skypeName);
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement(TAG_TOP);
                doc.AppendChild(root);

                XmlElement user = doc.CreateElement(TAG_USER);
                // The user name is stored encrypted so Load can reject a cache written under a
                // different account.
                user.SetAttribute(ATT_SKYPENAME, BytesToString(RC2CryptoServiceProvider.Instance.EncryptValue(System.Text.Encoding.Default.GetBytes(skypeName))));
                root.AppendChild(user);

                XmlElement contact_list = doc.CreateElement(TAG_CONTACTS);
                root.AppendChild(contact_list);
                // Each item must be a Contacts; any other element type makes the cast throw and
                // the save fail.
                for (IEnumerator iter = contacts.GetEnumerator(); iter.MoveNext(); )
                {
                    Contacts contact = (Contacts)iter.Current;
                    XmlElement contact_ele = createContactEle(doc, contact);
                    contact_list.AppendChild(contact_ele);
                }

                doc.Save(initfile);
                result = true;
            }
            catch (Exception e)
            {
                Logger.Log.Error("Cache Contacts File :" + e.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Empty or null names get no attribute at all; GetAttribute then returns an empty string
        /// on load, which GetContactFromNode skips.
        /// </summary>
        private static XmlElement createContactEle(XmlDocument doc, Contacts c)
        {
            XmlElement newEntry = doc.CreateElement(TAG_CONTACT);
            if (c.SkypeName != null && c.SkypeName.Length > 0)
                newEntry.SetAttribute(ATT_SKYPENAME, BytesToString(RC2CryptoServiceProvider.Instance.EncryptValue(System.Text.Encoding.Default.GetBytes(c.SkypeName))));

            if (c.FullName != null && c.FullName.Length > 0)
                newEntry.SetAttribute(ATT_FULLNAME, BytesToString(RC2CryptoServiceProvider.Instance.EncryptValue(System.Text.Encoding.Default.GetBytes(c.FullName))));
            return newEntry;
        }

        public static IList Load(String skypeName)
        {
            String initfile = GetConfigFileName(skypeName);
            if (!File.Exists(initfile)) return null;
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // file.
            doc.XmlResolver = null;
            XmlNode contactsNode;
            ArrayList dataArr = null;
            try
            {
                doc.Load(initfile);
                XmlNodeList userNodes = doc.GetElementsByTagName(TAG_USER);
                XmlElement useEle = (XmlElement)userNodes.Item(0);
                // A file without a user element is treated like a missing cache.
                if (useEle == null) return null;
                String userSkyName = useEle.GetAttribute(ATT_SKYPENAME);
                // A missing skypename attribute comes back as an empty string; Split yields one
                // empty part, Byte.Parse throws, and the catch below logs and returns null.
                byte[] sName = RC2CryptoServiceProvider.Instance.DecryptValue(StringToBytes(userSkyName));
                String deUserSkyName = System.Text.Encoding.Default.GetString(sName, 0, sName.Length);
                // Names must match exactly by ordinal string equality, so a cache saved for
                // another user is ignored and null returned.
                if (deUserSkyName != skypeName)
                {
                    return null;
                }

                XmlNodeList nodeList = doc.GetElementsByTagName(TAG_CONTACT);
                dataArr = new ArrayList();
                for (int i = 0; i < nodeList.Count; ++i)
                {
                    contactsNode = nodeList.Item(i);

                    Contacts contact = GetContactFromNode(contactsNode);

                    dataArr.Add(contact);
                }
            }
            catch (Exception e)
            {
                Logger.Log.Error("Cache Contacts File is broken. message = " + e.Message);
                return null;
            }
            return dataArr;

        }

        /// <summary>
        /// A skype name starting with "+" gets status SKYPEOUT; every other field keeps the
        /// Contacts defaults. Decryption failures propagate to Load, which discards the whole list.
        /// </summary>
        private static Contacts GetContactFromNode(XmlNode node)
        {
            XmlElement eachcontact = (XmlElement)node;
            Contacts contact = new Contacts();
            String temp = eachcontact.GetAttribute(ATT_SKYPENAME);
            if (temp != null && temp.Trim().Length > 0)
            {
                byte[] s = RC2CryptoServiceProvider.Instance.DecryptValue(StringToBytes(temp));
                contact.SkypeName = System.Text.Encoding.Default.GetString(s, 0, s.Length);
                if (contact.SkypeName.StartsWith("+")) contact.Status = PresenceStatus.Status.SKYPEOUT;
            }
            temp = eachcontact.GetAttribute(ATT_FULLNAME);
            if (temp != null && temp.Trim().Length > 0)
            {
                byte[] d = RC2CryptoServiceProvider.Instance.DecryptValue(StringToBytes(temp));
                contact.FullName = System.Text.Encoding.Default.GetString(d, 0, d.Length);
            }
            return contact;
        }

        private static XmlNode GetChildNode(XmlNode aNode, String aName)
        {
            if (aName == "")
            {
                return null;
            }
            else if (!aNode.HasChildNodes)
            {
                return null;
            }

            foreach (XmlNode node in aNode.ChildNodes)
            {
                XmlNode curNode = node;

                //return a certain node
                if (curNode.Name == aName)
                {
                    return curNode;
                }
            }
            return null;
        }

        public static void SaveToInitFile()
        {
            Alteno.Model.ContactManager cm = Alteno.Model.DataRepository.Instance.BuddyList;
            String key = Alteno.Framework.ConfigManager.Instance.Username;
            Save(key, cm.ContactList);
        }

        public static bool ExitSaveInitFile()
        {
            SaveToInitFile();
            return true;
        }

        /// <summary>
        /// Loads with LastUsername while SaveToInitFile and ClearInitFile use Username; the file is
        /// accepted only if its stored name equals LastUsername.
        /// </summary>
        public static void LoadFromInitFile()
        {


            Alteno.Model.ContactManager cm = Alteno.Model.DataRepository.Instance.BuddyList;
            String key = Alteno.Framework.ConfigManager.Instance.LastUsername;
            ArrayList contacts = (ArrayList)Load(key);
            if (contacts == null)
            {
                cm.ContactList = ArrayList.Synchronized(new ArrayList());
            }
            else
            {
                // Wrapping with ArrayList.Synchronized shares the loaded list; the change flags
                // are raised and the list sorted only when a cache was actually read.
                cm.ContactList = ArrayList.Synchronized(contacts);
                Alteno.Model.DataRepository.Instance.HasChangeContact = true;
                Alteno.Model.DataRepository.Instance.HasChangeSkypeOut = true;
                cm.Sort();
            }

        }

        public static void ClearInitFile()
        {
            String key = Alteno.Framework.ConfigManager.Instance.Username;
            Delete(key);
        }

        /// <summary>
        /// Writes each byte in decimal separated by commas, e.g. bytes 3, 250, 7 become "3,250,7";
        /// an empty array gives an empty string.
        /// </summary>
        private static String BytesToString(byte[] arr)
        {
            if (arr == null) return null;
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                result.Append(arr[i]);
                if (i != (arr.Length - 1)) result.Append(",");
            }
            return result.ToString();
        }

        /// <summary>
        /// Reverses BytesToString: "3,250,7" gives bytes 3, 250, 7. Any part that is empty,
        /// non-numeric or above 255 makes Byte.Parse throw.
        /// </summary>
        private static byte[] StringToBytes(String str)
        {
            if (str == null) return null;
            String[] str_arr = str.Split(',');
            byte[] result = null;
            if (str_arr != null)
            {
                result = new byte[str_arr.Length];
                for (int i = 0; i < str_arr.Length; i++)
                    result[i] = Byte.Parse(str_arr[i]);
            }
            return result;
        }
    }
}
