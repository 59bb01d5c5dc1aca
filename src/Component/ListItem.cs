using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alteno.Component
{
	/// <summary>
	/// One row of a ListBoxEx: a text, an optional second line, and the index of its icon in the
	/// list's ImageList. Parent is set when the row is added to a list.
	/// </summary>
	public class ListItem
	{
		private string text = "";
		private int imageIndex;
		private Font subFont;
		private Control parent;

		public ListItem()
		{
		}

		public virtual string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Second line drawn under Text; a plain row has none.
		/// </summary>
		public virtual string SubText
		{
			get { return null; }
		}

		public virtual int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		public Control Parent
		{
			get { return parent; }
			internal set { parent = value; }
		}

		/// <summary>
		/// The owning list's font.
		/// </summary>
		public Font Font
		{
			get { return parent.Font; }
		}

		public Font SubFont
		{
			get { return subFont; }
			set { subFont = value; }
		}
	}
}
