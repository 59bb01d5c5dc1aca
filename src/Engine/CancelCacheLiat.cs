/*
 * An ordered, growable list of CancelPacker objects with indexed access, appending and removal.
 */
using System;
using System.Collections;
using Alteno.Utils;

namespace Alteno.Engine {
	/// <summary>
	/// Summary description for CancelCacheLiat.
	/// </summary>
	public class CancelCacheLiat {
		private ArrayList cacheList;

		public CancelCacheLiat() {
			cacheList = new ArrayList();
		}

		public CancelPacker this[int index] {
			get { return (CancelPacker)cacheList[index]; }
			set { cacheList[index] = value; }
		}

		public void Add(CancelPacker cp) {
			cacheList.Add(cp);
		}

		/// <summary>
		/// Removes the first element equal by reference, since CancelPacker keeps the default
		/// Equals; an absent object is ignored.
		/// </summary>
		public void Remove(Object obj) {
			cacheList.Remove(obj);
		}

		public void RemoveAt(int i) {
			cacheList.RemoveAt(i);
		}

		public int Count {
			get { return cacheList.Count; }
		}
	}
}
