using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alteno.Component
{
	public partial class AltenoIconGrid
	{
		/// <summary>
		/// Emoticons are 19 pixels square; a cell adds IconMargin on each side.
		/// </summary>
		private const int ICON_SIZE = 19;

		public AltenoIconGrid()
		{
			vScroll = new VScrollBar();
			vScroll.Width = 10;
			vScroll.Visible = false;
			vScroll.ValueChanged += new EventHandler(vScrollcroll_ValueChanged);
			Controls.Add(vScroll);
		}

		/// <summary>
		/// The arrow keys move the focus between cells, not between controls.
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

		/// <summary>
		/// Lays the icons out in rows of as many cells as fit beside the scroll bar. With a
		/// 210-pixel grid, 10-pixel bar and 25-pixel cells that is 8 columns, so 30 icons take 4
		/// rows and the last row holds 6. The bar is shown while the rows are taller than the
		/// grid; its range has one spare row, which MoveFocus scrolls into.
		/// </summary>
		private void ArrangeIcon()
		{
			int count = alteNoGifList == null ? 0 : alteNoGifList.Count;
			cellsize = new Size(ICON_SIZE + 2 * iconMargin, ICON_SIZE + 2 * iconMargin);
			colCount = Math.Max(1, (Width - vScroll.Width) / cellsize.Width);
			rowCount = (count + colCount - 1) / colCount;
			lastLineColCount = count - (rowCount - 1) * colCount;
			// Rows that can show, counting a partly visible one at the bottom.
			paintrowCount = Height / cellsize.Height + 1;

			vScroll.Bounds = new Rectangle(Width - vScroll.Width, 0, vScroll.Width, Height);
			vScroll.SmallChange = cellsize.Height;
			vScroll.LargeChange = Math.Max(1, Height);
			vScroll.Maximum = (rowCount + 1) * cellsize.Height;
			vScroll.Visible = rowCount * cellsize.Height > Height;
			if (!vScroll.Visible)
				vScroll.Value = 0;
			Invalidate();
		}
	}
}
