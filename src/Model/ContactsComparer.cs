using System;
using System.Collections;

namespace Alteno.Model
{
	///<summary>
	/// Orders Contacts by the name the lists show (FullName, or SkypeName when there is none),
	/// ignoring case; equal names fall back to SkypeName.
	///</summary>
	public class ContactsComparer : IComparer
	{
		public int Compare(Object x, Object y)
		{
			Contacts c1 = (Contacts) x;
			Contacts c2 = (Contacts) y;
			int result = String.Compare(DisplayName(c1), DisplayName(c2), true);
			if (result == 0)
				result = String.Compare(c1.SkypeName, c2.SkypeName, true);
			return result;
		}

		private static string DisplayName(Contacts c)
		{
			return c.FullName.Trim().Length > 0 ? c.FullName : c.SkypeName;
		}
	}
}
