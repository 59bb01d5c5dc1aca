/*
 * A scrolling list control that paints its rows into an off-screen bitmap and copies that bitmap
 * onto the screen, with the scroll bar's Value as the first visible row. The selected row is
 * expanded into detail lines, and subclasses draw every row through the virtual OnPaint hooks,
 * each of which returns the top for the next row. Mouse and key input set SelectedIndex, then call
 * EnsureVisible to scroll, then Invalidate to repaint. CalcVsBar works out the page size from the
 * client height, keeping one row free for the detail line, and picks which bitmap serves as the
 * off-screen buffer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alteno.Component
{
	/// <summary>
	/// Summary description for DetailLineListView.
	/// </summary>
	public class DetailLineListView : IMEControl
	{ 
		/// <summary>
		/// Stays -1 until the constructor measures the font.
		/// </summary>
		protected int itemHeight = -1;
        protected const int DRAW_OFFSET = 1;
        protected const int SCROLL_WIDTH = 11;

		private System.ComponentModel.IContainer components;
		protected Bitmap offScreen=null;
		protected VScrollBar vs = null;
		protected ArrayList items=null;
		/// <summary>
		/// The number of extra detail lines drawn below the selected row; the constructor sets it
		/// to 1. Mouse hit-testing uses it to map clicks that land below the selection.
		/// </summary>
		private int detailLineNum = 0;

        protected int selectedIndex = -1;

		private SolidBrush bcSolidBrush;

		/// <summary>
		/// Follows selectedIndex after each accepted set, and becomes -1 when a value past the end
		/// is rejected.
		/// </summary>
		protected int blankIndex = -1;
		protected Bitmap scrollBitmap;
		protected Bitmap noScrollBitmap;
		protected int maxCharWidth = 0;
		private Pen blackPen;
		/// <summary>
		/// Lets OnResize skip rebuilding the bitmaps when the size has not changed.
		/// </summary>
		private Size oldClientSize;

		public DetailLineListView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			vs = new VScrollBar();
			vs.Parent = this;
			vs.Visible = false;
			vs.SmallChange = 1;
			vs.ValueChanged += new EventHandler(ScrollValueChanged);

			items = new ArrayList();
			detailLineNum = 1;

			Graphics g = this.CreateGraphics();
			// 1.4 times the measured height of a sample string, so a 14-pixel measurement gives
			// (int)19.6 = 19.
			this.ItemHeight = (int)(g.MeasureString("Ayg", this.Font).Height * 1.4);
			// The width of "W" rounded to the nearest pixel, used as the widest-character
			// estimate.
			maxCharWidth = (int)((g.MeasureString("W", this.Font).Width)+0.5);
			g.Dispose();

			bcSolidBrush = new SolidBrush(this.BackColor);
			// Both bitmaps are narrower and shorter than the client area to leave room for the
			// one-pixel frame drawn by OnPaintBackground; the scroll version also leaves room for
			// the scroll bar.
			scrollBitmap = new Bitmap(this.ClientSize.Width - SCROLL_WIDTH - 1, this.ClientSize.Height - 2);
			noScrollBitmap = new Bitmap(this.ClientSize.Width - 1, this.ClientSize.Height - 2);
			blackPen = new Pen(Color.Black);
			// Must run after ItemHeight and both bitmaps are set, because it divides by ItemHeight
			// and picks one of the bitmaps.
			CalcVsBar();
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			if( disposing && offScreen != null )
				offScreen.Dispose();
			
			if (disposing && vs != null)
				vs.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion 
		public ArrayList Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}
		protected Bitmap OffScreen
		{
			get
			{
				return offScreen;
			}
		}
		protected VScrollBar VScrollBar
		{
			get
			{
				return vs;
			}
		}
		/// <summary>
		/// Returns 1 while a row is selected and 0 otherwise, which is the number of rows set aside
		/// for its detail line.
		/// </summary>
		protected int GetDisplayDetailLineNum()
		{
			int displayDetailLineNum;
			if (SelectedIndex < 0)
			{
				displayDetailLineNum = 0;
			}
			else
			{
				displayDetailLineNum = 1;
			}
			return displayDetailLineNum;
		}
		public event EventHandler SelectedIndexChanged;
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			
			// Maps the click to a row, for example Value 5, ItemHeight 20 and Y 65 give row 8.
			int index = vs.Value + e.Y / this.ItemHeight;
			// While the selection is on screen, its detail line takes up a row. With SelectedIndex
			// 6, a click on row 7 (the detail line) gives 6 and keeps the selection, and a click
			// on row 8 gives 7.
			if (!(SelectedIndex < vs.Value ||
				SelectedIndex >= vs.Value + vs.LargeChange))
			{
				if (index >= (SelectedIndex + detailLineNum))
				{
					SelectedIndex = index - detailLineNum;
				}
				else
				{
					SelectedIndex = index;
				}
			}
			else
			{
				SelectedIndex = index;
			}
			
			this.EnsureVisible(SelectedIndex);
			this.Focus();

			this.Invalidate();
			base.OnMouseDown(e);
		}
		public int BlankIndex
		{
			get
			{
				return blankIndex;
			}
		}
		public int SelectedIndex 
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Values past the last item are dropped and only clear blankIndex. Handlers run
				// before blankIndex is updated, and OnSelectedIndexChanged is not called from
				// here. vs.Maximum lags behind a new Items list (under Mono it stays -1 after an
				// empty one), so the first item of a new list could not be selected.
				if (value < items.Count)
				{
					selectedIndex = value;
					if (SelectedIndexChanged != null)
						SelectedIndexChanged(this, System.EventArgs.Empty);
					this.blankIndex = selectedIndex;
				}
				else
				{
					this.blankIndex = -1;
				}
			}
		}
		protected void ScrollValueChanged(object o, EventArgs e) 
		{
			this.Invalidate();
		}
		/// <summary>
		/// CalcVsBar and OnMouseDown divide by this value, so it must be positive.
		/// </summary>
		public virtual int ItemHeight
		{
			get
			{
				return itemHeight;
			}
			set
			{
				itemHeight = value;
			}
		}
		public virtual void EnsureVisible(int index) 
		{
			// Sets the range from the current item count first, so that DrawCount reflects the
			// current list.
			vs.Maximum = items.Count - 1;
			// Mono lowers Minimum and Value to -1 for an empty list and keeps them there, and throws where the
			// phone's scroll bar keeps Value in range; painting starts at row Value.
			vs.Minimum = Math.Min(0, vs.Maximum);
			// Scrolls up so that index becomes the top row, or down so that it becomes the last
			// drawn row. For example, Value 0, DrawCount 5 and index 7 give Value 3.
			if (index < vs.Value)
				vs.Value = Math.Max(vs.Minimum, index);
			else
				if (index >= vs.Value + this.DrawCount)
			{
				vs.Value = Math.Min(vs.Maximum, index - this.DrawCount + 1);
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode) 
			{
				case Keys.Down:
					// Moves one row, clamped to the list; nothing changes when the selection is
					// already at the end.
					if (SelectedIndex <= vs.Maximum)
					{
						int index = SelectedIndex;
						index = Math.Min(this.Items.Count - 1, index + 1 );
						if (index == SelectedIndex)
							break;
						else
						{
							SelectedIndex = index;
							this.EnsureVisible(SelectedIndex);
						}
					}
					break;
				case Keys.Up:
					if (SelectedIndex >= vs.Minimum)
					{
						int index = SelectedIndex;
						index = Math.Max(0, index - 1);
						if (index == SelectedIndex)
							break;
						else
						{
							SelectedIndex = index;
							this.EnsureVisible(SelectedIndex);
						}
					}
					break;
				// Moves a page, clamped to the scroll range. With Maximum 20, SelectedIndex 18 and
				// DrawCount 5, the result is 20.
				case Keys.Next:
					SelectedIndex = Math.Min(vs.Maximum, SelectedIndex + DrawCount);
					this.EnsureVisible(SelectedIndex);
					break;
				case Keys.Prior:
					SelectedIndex = Math.Max(vs.Minimum, SelectedIndex - DrawCount);
					this.EnsureVisible(SelectedIndex);
					break;
				case Keys.Home:
					SelectedIndex = 0;
					this.EnsureVisible(SelectedIndex);
					break;
				case Keys.End:
					SelectedIndex = items.Count - 1;
					this.EnsureVisible(SelectedIndex);
					break;
			}
			
			this.Invalidate();
			base.OnKeyDown (e);
		}
		/// <summary>
		/// Shorter than a page near the end of the list. For example, Maximum 9, Value 7 and
		/// LargeChange 5 give 3 rows.
		/// </summary>
		protected int DrawCount
		{
			get
			{
				if (vs.Value + vs.LargeChange > vs.Maximum)
					return vs.Maximum - vs.Value + 1;
				else
					return vs.LargeChange;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			if (oldClientSize.Width == this.ClientSize.Width && oldClientSize.Height == this.ClientSize.Height)
			{
				return;
			}
			if (scrollBitmap != null)
			{
				scrollBitmap.Dispose();
				scrollBitmap = null;
			}
			if (noScrollBitmap != null)
			{
				noScrollBitmap.Dispose();
				noScrollBitmap = null;
			}

			scrollBitmap = new Bitmap(this.ClientSize.Width - SCROLL_WIDTH - 1, this.ClientSize.Height - 2);
			noScrollBitmap = new Bitmap(this.ClientSize.Width - 2, this.ClientSize.Height - 2);
			oldClientSize = this.ClientSize;
			CalcVsBar();

			// Puts the scroll bar at the right edge, inside the frame.
			vs.Bounds = new Rectangle(this.ClientSize.Width - SCROLL_WIDTH - 1, 1, SCROLL_WIDTH, this.ClientSize.Height - 2);
			this.Invalidate();
			GC.Collect();
		}
		protected void CalcVsBar()
		{
			int itemCount;

			// Counts the rows that fit, minus the reserved detail row, so a height of 200 with
			// ItemHeight 19 gives 10 - 1 = 9.
			itemCount = this.ClientSize.Height / ItemHeight - GetDisplayDetailLineNum();

			// The scroll bar appears only when the items do not fit; otherwise the page covers all
			// of them.
			if (items.Count > itemCount)
			{
				vs.LargeChange = itemCount;
                vs.Visible = true;
			}
			else
			{
				vs.LargeChange = items.Count;
				vs.Visible = false;
			}

			// The choice depends on visibility, so this has to come after the bitmaps are rebuilt.
			if (vs.Visible)
				offScreen = scrollBitmap;
			else
				offScreen = noScrollBitmap;
			vs.Maximum = items.Count-1;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics offGraphics = Graphics.FromImage(this.OffScreen);
			offGraphics.FillRectangle(bcSolidBrush, ClientRectangle); 
			
			int itemTop = 0;
			int jdxEnd;

			// When the selection is visible, its detail line fills the reserved row. When it is
			// not, one extra ordinary row is drawn in that space.
			if (this.SelectedIndex >= VScrollBar.Value &&
				this.SelectedIndex < VScrollBar.Value + this.DrawCount)
				jdxEnd = DrawCount;
			else
				jdxEnd = this.DrawCount + this.GetDisplayDetailLineNum();
		
			int idxEnd = Math.Min(this.Items.Count,VScrollBar.Value + jdxEnd);

			// Mono leaves Value at -1 once a list is emptied (a quick search with no match), and there is no row -1.
			for (int idx = Math.Max(0, VScrollBar.Value); idx < idxEnd; idx ++)
			{
                // The selected row gets the background hook, then detailLineNum + 1 detail hooks,
                // and each hook advances itemTop.
                if (idx == SelectedIndex)
                {
                    this.OnPaintDetailBackground(offGraphics, idx, itemTop);
                    for (int jdx = 0; jdx <= detailLineNum; jdx++)
                    {
                        itemTop = OnPaintDetailItem(offGraphics, idx, jdx, itemTop);
                    }
                }
                else
                {
                    itemTop = this.OnPaintItem(offGraphics, idx, itemTop);
                }
			}
			// Called after the loop, only for an empty list.
			if (this.Items.Count <= 0)
				this.OnPaintNoContentItem(offGraphics);

			// The offset of 1 places the image inside the frame.
			e.Graphics.DrawImage(this.OffScreen, DRAW_OFFSET, DRAW_OFFSET);
			
			offGraphics.Dispose();
		}
		/// <summary>
		/// The base hooks draw nothing and return itemTop unchanged; overrides are expected to
		/// return the top of the next row.
		/// </summary>
		protected virtual int OnPaintItem(Graphics gOffScreen, int drawIndx, int itemTop)
		{	
			return itemTop;
		}
		protected virtual int OnPaintDetailBackground(Graphics gOffScreen, int drawIndx, int itemTop)
		{	
			return itemTop;
		}
		protected virtual int OnPaintDetailItem(Graphics gOffScreen, int drawIndx, int detailIndex, int itemTop)
		{	
			return itemTop;
		}
		protected virtual void OnPaintNoContentItem(Graphics gOffScreen)
		{	
		}
		/// <summary>
		/// Draws only the one-pixel black frame, because the off-screen image covers the interior.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(blackPen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
		}
		/// <summary>
		/// Picks black text when R+G+B is above 256 and white otherwise; Color.Empty gives black.
		/// For example, (200,50,10) sums to 260 and gives black, while (0,0,255) sums to 255 and
		/// gives white.
		/// </summary>
		protected Color CalcTextColor(Color backgroundColor)
		{
			if (backgroundColor.Equals(Color.Empty))
				return Color.Black;
			int factor = backgroundColor.R + backgroundColor.G + backgroundColor.B;
			if (factor > 256)
				return Color.Black;
			else
				return Color.White;
		}
	}
}
