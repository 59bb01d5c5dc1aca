using System;
using System.Collections;

namespace Alteno.Model
{
	///<summary>
	/// Orders ChatEvents by Timestamp, oldest first. Received entries with the same time keep the
	/// order in which they arrived, which a plain ArrayList.Sort would not promise.
	///</summary>
	public class MessagesComparator : IComparer
	{
		public int Compare(Object x, Object y)
		{
			ChatEvent e1 = (ChatEvent) x;
			ChatEvent e2 = (ChatEvent) y;
			int result = e1.Timestamp.CompareTo(e2.Timestamp);
			if (result == 0 && e1 is ReceiveMessageList.ReceiveMessageEntry && e2 is ReceiveMessageList.ReceiveMessageEntry)
				result = ((ReceiveMessageList.ReceiveMessageEntry) e1).Sequence.CompareTo(((ReceiveMessageList.ReceiveMessageEntry) e2).Sequence);
			return result;
		}
	}
}
