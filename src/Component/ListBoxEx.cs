using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Alteno.Utils;

namespace Alteno.Component
{
	/// <summary>
	/// Owner-drawn list: rows of ItemHeight with an icon, a text and an optional second line,
	/// painted into an off-screen bitmap. Up/Down and taps move the selection, and the rows scroll
	/// so that the selection stays in view.
	/// </summary>
	public class ListBoxEx : Control
	{
		/// <summary>
		/// The rows of a ListBoxEx; adding a row makes the list its Parent.
		/// </summary>
		public class ItemCollection : CollectionBase
		{
			private ListBoxEx owner;

			internal ItemCollection(ListBoxEx owner)
			{
				this.owner = owner;
			}

			public int Add(ListItem item)
			{
				item.Parent = owner;
				int index = List.Add(item);
				owner.Invalidate();
				return index;
			}

			public ListItem this[int index]
			{
				get { return (ListItem)List[index]; }
			}
		}

		private const int SCROLL_WIDTH = 11;

		/// <summary>
		/// While set, OnPaint draws nothing.
		/// </summary>
		protected bool bStopDrawing = false;
		/// <summary>
		/// Surface of the off-screen bitmap; valid after base.OnPaint, and shown by Draw.
		/// </summary>
		protected Graphics gxOff;
		protected int itemHeight;
		protected int selectedIndex = -1;

		private int blankIndex = -1;
		private Bitmap offScreen;
		private VScrollBar vs;
		private ItemCollection items;
		private ArrayList imageList;
		private ArrayList backImageList;
		private Font subTextFont;
		private bool showLines = true;
		private bool showScrollbar = false;

		public ListBoxEx()
		{
			items = new ItemCollection(this);
			// Row height is 1.4 times the font height, as in DetailLineListView.
			itemHeight = (int)(Font.Height * 1.4);

			vs = new VScrollBar();
			vs.Visible = false;
			vs.SmallChange = 1;
			vs.ValueChanged += new EventHandler(ScrollValueChanged);
			Controls.Add(vs);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && gxOff != null)
				gxOff.Dispose();
			if (disposing && offScreen != null)
				offScreen.Dispose();
			base.Dispose(disposing);
		}

		#region Properties
		public ItemCollection Items
		{
			get { return items; }
		}

		public int ItemHeight
		{
			get { return itemHeight; }
			set
			{
				itemHeight = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Icons of the rows, indexed by ListItem.ImageIndex.
		/// </summary>
		public ArrayList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		/// <summary>
		/// Icons for the highlighted row, in the same order as ImageList.
		/// </summary>
		public ArrayList BackImageList
		{
			get { return backImageList; }
			set { backImageList = value; }
		}

		/// <summary>
		/// -1 means no selection. Setting it scrolls the row into view.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = value;
				EnsureVisible(value);
				Invalidate();
			}
		}

		/// <summary>
		/// The row under the last tap, or -1 when the tap fell below the last row.
		/// </summary>
		public int BlankIndex
		{
			get { return blankIndex; }
		}

		/// <summary>
		/// Font of the second line of a row whose item has no SubFont.
		/// </summary>
		public Font SubTextFont
		{
			get { return subTextFont; }
			set { subTextFont = value; }
		}

		/// <summary>
		/// Draws a separator line under each row.
		/// </summary>
		public bool ShowLines
		{
			get { return showLines; }
			set
			{
				showLines = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Shows the scroll bar while the rows do not fit.
		/// </summary>
		public bool ShowScrollbar
		{
			get { return showScrollbar; }
			set
			{
				showScrollbar = value;
				Invalidate();
			}
		}
		#endregion

		public void AddItem(ListItem item)
		{
			items.Add(item);
		}

		/// <summary>
		/// The colour drawn as transparent for an icon: that of its top-left pixel.
		/// </summary>
		public static Color GetMaskColor(Image image)
		{
			return ((Bitmap)image).GetPixel(0, 0);
		}

		/// <summary>
		/// Whole rows that fit in the client area, at least one.
		/// </summary>
		private int PageCount
		{
			get { return Math.Max(1, ClientSize.Height / itemHeight); }
		}

		/// <summary>
		/// The scroll bar's Value is the first row shown. It never leaves empty rows at the
		/// bottom: with 10 rows and 4 on a page, Value stays within 0..6.
		/// </summary>
		private void CalcVsBar()
		{
			int lastTop = Math.Max(0, items.Count - PageCount);
			vs.Maximum = Math.Max(0, items.Count - 1);
			vs.LargeChange = PageCount;
			vs.Visible = showScrollbar && items.Count > PageCount;
			if (vs.Value > lastTop)
				vs.Value = lastTop;
		}

		private void EnsureVisible(int index)
		{
			CalcVsBar();
			if (index < 0)
				return;
			if (index < vs.Value)
				vs.Value = index;
			else if (index >= vs.Value + PageCount)
				vs.Value = Math.Min(vs.Maximum, index - PageCount + 1);
		}

		private void ScrollValueChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#region Input
		/// <summary>
		/// Arrow keys belong to the list (and to the screens' KeyDown handlers), not to focus
		/// moves between controls.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down && selectedIndex < items.Count - 1)
				SelectedIndex = selectedIndex + 1;
			else if (e.KeyCode == Keys.Up && selectedIndex > 0)
				SelectedIndex = selectedIndex - 1;
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			int index = vs.Value + e.Y / itemHeight;
			blankIndex = index < items.Count ? index : -1;
			if (blankIndex != -1)
				SelectedIndex = index;
			Focus();
			base.OnMouseDown(e);
		}
		#endregion

		#region Paint
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			vs.Bounds = new Rectangle(ClientSize.Width - SCROLL_WIDTH - 1, 1, SCROLL_WIDTH, Math.Max(1, ClientSize.Height - 2));
			EnsureVisible(selectedIndex);
			Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// OnPaint covers the whole client area with the off-screen bitmap.
		}

		/// <summary>
		/// Paints the visible rows and a border into gxOff and shows it. Subclasses may draw more
		/// into gxOff after this and call Draw again.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (bStopDrawing)
				return;
			if (offScreen == null || offScreen.Size != ClientSize)
			{
				if (gxOff != null)
					gxOff.Dispose();
				if (offScreen != null)
					offScreen.Dispose();
				offScreen = new Bitmap(ClientSize.Width, ClientSize.Height);
				gxOff = Graphics.FromImage(offScreen);
			}
			CalcVsBar();
			gxOff.Clear(BackColor);
			int width = ClientSize.Width - (vs.Visible ? SCROLL_WIDTH + 1 : 0);
			for (int i = vs.Value, y = 0; i < items.Count && y < ClientSize.Height; i++, y += itemHeight)
				PaintItem(i, new Rectangle(0, y, width, itemHeight));
			gxOff.DrawRectangle(Pens.Black, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			Draw(e);
		}

		/// <summary>
		/// Copies the off-screen bitmap to the screen.
		/// </summary>
		protected void Draw(PaintEventArgs e)
		{
			e.Graphics.DrawImage(offScreen, 0, 0);
		}

		/// <summary>
		/// One row: highlight when selected, the icon centred at the left, then Text, with SubText
		/// on a second line when the item has one.
		/// </summary>
		private void PaintItem(int index, Rectangle row)
		{
			ListItem item = items[index];
			bool selected = index == selectedIndex;
			if (selected)
			{
				using (SolidBrush highlight = new SolidBrush(SystemColors.Highlight))
					gxOff.FillRectangle(highlight, row);
			}

			ArrayList images = (selected && backImageList != null) ? backImageList : imageList;
			int x = 3;
			if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Count && images[item.ImageIndex] != null)
			{
				Image image = (Image)images[item.ImageIndex];
				DrawTools.PaintForeground(image, x, row.Y + (row.Height - image.Height) / 2, gxOff);
				x += image.Width + 3;
			}

			string subText = item.SubText;
			Font subFont = item.SubFont != null ? item.SubFont : (subTextFont != null ? subTextFont : Font);
			int textHeight = (int)gxOff.MeasureString("Ayg", Font).Height;
			int subHeight = String.IsNullOrEmpty(subText) ? 0 : (int)gxOff.MeasureString("Ayg", subFont).Height;
			int y = row.Y + (row.Height - textHeight - subHeight) / 2;
			using (StringFormat oneLine = new StringFormat(StringFormatFlags.NoWrap))
			{
				oneLine.Trimming = StringTrimming.EllipsisCharacter;
				using (SolidBrush textBrush = new SolidBrush(selected ? SystemColors.HighlightText : ForeColor))
					gxOff.DrawString(item.Text, Font, textBrush, new RectangleF(x, y, row.Right - x, row.Bottom - y - subHeight), oneLine);
				if (subHeight > 0)
				{
					using (SolidBrush subBrush = new SolidBrush(selected ? SystemColors.HighlightText : SystemColors.GrayText))
						gxOff.DrawString(subText, subFont, subBrush, new RectangleF(x, y + textHeight, row.Right - x, row.Bottom - y - textHeight), oneLine);
				}
			}
			if (showLines)
				gxOff.DrawLine(Pens.Gainsboro, row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);
		}
		#endregion
	}
}
