using System;
using System.Collections;

namespace Alteno.Model
{
	/// <summary>
	/// The buddy list: Contacts kept unique by SkypeName, which every lookup matches ignoring
	/// case. Adding or removing raises DataRepository.HasChangeContact, or HasChangeSkypeOut for a
	/// phone-out entry, because the contact list redraws only when one of them is set.
	/// </summary>
	public class ContactManager
	{
		private ArrayList contacts = ArrayList.Synchronized(new ArrayList(10));

		/// <summary> The live synchronized list of Contacts (read and replaced by IniFile).</summary>
		public ArrayList ContactList
		{
			get { return contacts; }
			set { contacts = value; }
		}

		/// <summary> Adds a buddy unless one with the same SkypeName is already listed.</summary>
		public virtual void AddBuddy(Contacts buddy, bool isSort)
		{
			if (buddy == null)
				return;
			lock (contacts.SyncRoot)
			{
				if (IndexOf(buddy.SkypeName) >= 0)
					return;
				contacts.Add(buddy);
				if (isSort)
					Sort();
			}
			MarkChanged(buddy);
		}

		public virtual void AddBuddyList(ArrayList buddies, bool isSort)
		{
			lock (contacts.SyncRoot)
			{
				for (int i = 0; i < buddies.Count; i++)
					AddBuddy((Contacts) buddies[i], false);
				if (isSort)
					Sort();
			}
		}

		/// <summary> Removes the buddy with this SkypeName, if listed.</summary>
		public virtual void RemoveBuddy(string skypeName)
		{
			Contacts buddy;
			lock (contacts.SyncRoot)
			{
				int index = IndexOf(skypeName);
				if (index < 0)
					return;
				buddy = (Contacts) contacts[index];
				contacts.RemoveAt(index);
			}
			MarkChanged(buddy);
		}

		/// <summary> The buddy with this SkypeName, or null.</summary>
		public virtual Contacts FetchBuddy(string name)
		{
			lock (contacts.SyncRoot)
			{
				int index = IndexOf(name);
				return index < 0 ? null : (Contacts) contacts[index];
			}
		}

		public virtual bool FindBuddy(string name)
		{
			return FetchBuddy(name) != null;
		}

		public virtual Contacts FetchBuddyAt(int index)
		{
			return (Contacts) contacts[index];
		}

		public virtual int FetchSize()
		{
			return contacts.Count;
		}

		/// <summary> Empties the list and raises both change flags.</summary>
		public virtual void ClearList()
		{
			contacts.Clear();
			DataRepository.Instance.HasChangeContact = true;
			DataRepository.Instance.HasChangeSkypeOut = true;
		}

		/// <summary> Sorts by display name (see ContactsComparer).</summary>
		public virtual void Sort()
		{
			contacts.Sort(0, contacts.Count, new ContactsComparer());
		}

		/// <summary> A new manager sharing the Contacts objects, so sorting it leaves this order alone.</summary>
		public virtual ContactManager Clone()
		{
			return Transform(contacts);
		}

		/// <summary> A new manager holding a copy of the given list of Contacts.</summary>
		public virtual ContactManager Transform(ArrayList members)
		{
			ContactManager manager = new ContactManager();
			lock (members.SyncRoot)
				manager.contacts.AddRange(members);
			return manager;
		}

		/// <summary> Adds the buddies of a cached list that are not listed yet.</summary>
		public virtual void PopulateList(ContactManager cached)
		{
			AddBuddyList(cached.Clone().ContactList, true);
		}

		/// <summary> Raises both change flags, so the contact list shows the (cached) list.</summary>
		public virtual void MarkListCached()
		{
			DataRepository.Instance.HasChangeContact = true;
			DataRepository.Instance.HasChangeSkypeOut = true;
		}

		/// <summary>
		/// A snapshot for one tab of the contact list: 0 all buddies, 1 the online ones (see
		/// IsOnline), 2 the phone-out entries.
		/// </summary>
		public virtual ContactsList CopyArrayListToContactsList(int tabIndex)
		{
			ContactsList list = new ContactsList();
			lock (contacts.SyncRoot)
			{
				foreach (Contacts contact in contacts)
				{
					if (tabIndex == 0 || (tabIndex == 1 && IsOnline(contact.Status)) ||
						(tabIndex == 2 && IsPhoneOut(contact.Status)))
						list.Add(contact);
				}
			}
			return list;
		}

		/// <summary>
		/// Reachable for chat: online, "call me", away, not available or do not disturb, on a PC or
		/// a mobile. Invisible, forwarded, voicemail, offline, pending and blocked buddies are not.
		/// </summary>
		private static bool IsOnline(PresenceStatus.Status status)
		{
			switch (status)
			{
				case PresenceStatus.Status.ONLINE:
				case PresenceStatus.Status.ONLINE_MOBILE:
				case PresenceStatus.Status.SKYPE_ME:
				case PresenceStatus.Status.AWAY:
				case PresenceStatus.Status.AWAY_MOBILE:
				case PresenceStatus.Status.NOT_AVAILABLE:
				case PresenceStatus.Status.NOT_AVAILABLE_MOBILE:
				case PresenceStatus.Status.DO_NOT_DISTURB:
					return true;
				default:
					return false;
			}
		}

		private static bool IsPhoneOut(PresenceStatus.Status status)
		{
			return status == PresenceStatus.Status.SKYPEOUT || status == PresenceStatus.Status.SKYPEOUT_OFFLINE ||
				status == PresenceStatus.Status.SKYPEOUT_BLOCKED;
		}

		private int IndexOf(string skypeName)
		{
			for (int i = 0; i < contacts.Count; i++)
			{
				if (String.Compare(((Contacts) contacts[i]).SkypeName, skypeName, true) == 0)
					return i;
			}
			return -1;
		}

		private static void MarkChanged(Contacts buddy)
		{
			if (IsPhoneOut(buddy.Status))
				DataRepository.Instance.HasChangeSkypeOut = true;
			else
				DataRepository.Instance.HasChangeContact = true;
		}
	}
}
