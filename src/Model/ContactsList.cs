using System;
using System.Collections;

namespace Alteno.Model
{
	/// <summary>
	/// A snapshot of Contacts handed to the contact list views, which hold it as their Items
	/// ArrayList and cast it back.
	/// </summary>
	public class ContactsList : ArrayList
	{
		/// <summary> Index of the contact with this SkypeName (case ignored), or -1.</summary>
		public int searchContact(string skypeName)
		{
			for (int i = 0; i < Count; i++)
			{
				if (String.Compare(((Contacts) this[i]).SkypeName, skypeName, true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Quick search: a new list of the contacts whose full name or SkypeName contains the key.
		/// The caller passes the key in lower case; an empty key keeps every contact.
		/// </summary>
		public ContactsList GetContactsBySearchKey(string lowerCaseKey)
		{
			ContactsList result = new ContactsList();
			for (int i = 0; i < Count; i++)
			{
				Contacts contact = (Contacts) this[i];
				if (contact.FullName.ToLower().IndexOf(lowerCaseKey, StringComparison.Ordinal) >= 0 ||
					contact.SkypeName.ToLower().IndexOf(lowerCaseKey, StringComparison.Ordinal) >= 0)
					result.Add(contact);
			}
			return result;
		}
	}
}
