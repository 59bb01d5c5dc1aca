/*
 * A WinForms control that shows emoticons in a grid of equal cells, painting the first frame of
 * each, and keeps one selected cell that the mouse and arrow keys move. Setting the emoticon list,
 * the icon margin or the scroll-bar width, and resizing the control, all call ArrangeIcon. OnPaint
 * works out the first visible row from the scroll offset and stores it in topRow and topPoint. The
 * focus and icon helpers then read those two fields to turn grid coordinates into pixel positions.
 * The selected cell's index, row times colCount plus column, picks both the frames and the sign
 * text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing ;
using System.Windows.Forms;
using Alteno.Framework ;



namespace Alteno.Component
{
	public partial class AltenoIconGrid : System.Windows.Forms.Control
	{
		/// <summary>
		/// Pixel size of one cell; every cell rectangle and icon position is a multiple of it.
		/// </summary>
		private System.Drawing.Size cellsize;
		private System.Drawing.Color focuscolor = System.Drawing.Color.Navy;
		private System.Drawing.Color gridlinecolor = System.Drawing.Color.Gainsboro ;

		private System.Windows.Forms.VScrollBar vScroll;

		private System.Collections.ArrayList alteNoGifList;

		private int colCount = 4;
		private int rowCount = 0;
		/// <summary>
		/// Number of occupied cells in the final row, used to keep the selection from moving past
		/// the last icon.
		/// </summary>
		private int lastLineColCount;

		private int paintrowCount;
		/// <summary>
		/// Grid row drawn at the top of the client area, set by GetFirstDrawRowIndex during
		/// painting.
		/// </summary>
		private int topRow;

		/// <summary>
		/// topPoint.Y is the pixel offset of topRow's top edge, zero or negative when that row is
		/// partly scrolled off. selectedPt holds the column in X and the absolute grid row in Y.
		/// </summary>
		private Point topPoint;
		private Point selectedPt;
		private int iconMargin = 3;
       
		public Size CellSize
		{
			get
			{
				return this.cellsize ;
			}
		}

		public int IconMargin
		{
			get
			{
				return this.iconMargin ;
			}

			set
			{
				// Zero or negative margins are ignored.
				if (value > 0 )
				{
					this.iconMargin = value ;
					this.ArrangeIcon() ;
				}
			}
		}

		public System.Drawing.Color FocusColor
		{
			get
			{
				return this.focuscolor ;
			}
			
			set
			{
				this.focuscolor = value ;
			}
		}

		public  System.Drawing.Color GridLineColor
		{
			get
			{
				return this.gridlinecolor;
			}
			
			set
			{
				this.gridlinecolor = value ;
			}
		}

		public Image [] CurFrames 
		{
			get
			{
				// For example, with 4 columns and selectedPt (1,2), the index is 2*4+1 = 9.
				int index = this.selectedPt.Y * this.colCount + this.selectedPt.X ;
				return ((ChatMessageGif) this.alteNoGifList[index]).Images ;
			}
		}

		public ArrayList AlteNoGifList
		{
			get
			{
				return this.alteNoGifList ;
			}

			// Each element of the value is the Image[] frames of one emoticon, as in
			// EmoticonsManager.EmotIconList; the grid keeps them wrapped as ChatMessageGif.
			set
			{
				this.alteNoGifList = new ArrayList() ;
				foreach (Image[] frames in value)
					this.alteNoGifList.Add(new ChatMessageGif(frames)) ;
				this.ArrangeIcon() ;
			}
		}
		public string EmotSign 
		{
			get
			{
				if (this.alteNoGifList != null)
				{
					int index = this.selectedPt.Y * this.colCount + this.selectedPt.X ;
					// The selected index is applied to EmoticonsManager.EmotNameList, so this
					// relies on that list being in the same order as alteNoGifList.
					string emotName = (string)EmoticonsManager.Instance.EmotNameList[index] ;
					string[] sign = (string[])EmoticonsManager.Instance.HsNameTable[emotName] ;
					// Returns the first registered sign for the emoticon, or an empty string when
					// it has none.
					if (sign.Length >0)
						return sign[0] ;
					else
						return "" ;
				}
				else
					return "" ;
			}
		}

		public int VScrollBarWidth
		{
			get
			{
				if (this.vScroll != null)
					return this.vScroll.Width ;
				else
					return 0 ;
			}

			set
			{
				// Widths below 2 are ignored, and nothing happens when there is no scroll bar.
				if (this.vScroll != null && value >=2)
				{
					this.vScroll.Width = value ;
					this.ArrangeIcon() ;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// With no icons, nothing is drawn, not even the border.
			if (this.alteNoGifList == null || this.alteNoGifList.Count <= 0) 
				return ;

			System.Drawing.Graphics gr = e.Graphics ;
			Rectangle rt = new Rectangle(0, 0, this.cellsize.Width, this.cellsize.Height) ;
			// Must run before the loop, because it sets the topRow and topPoint fields that
			// PaintGif and PaintFocus read.
			GetFirstDrawRowIndex() ;
			int index = this.colCount * this.topRow ;

			for (int j = 0; j < this.paintrowCount; j ++ )
			{
				for (int i = 0; i < this.colCount; i ++)
				{
					// This break leaves only the inner loop; later rows also stop at once, because
					// index never drops.
					if ( index >= this.alteNoGifList.Count )
					{
						break ;
					}
					rt.X = i * rt.Width  ;
					rt.Y = j * rt.Height + this.topPoint.Y ;
					gr.DrawRectangle(new Pen(this.gridlinecolor), rt) ;
					// selectedPt.Y is an absolute row, so topRow is subtracted to compare it with
					// the visible row j.
					if (  i  == this.selectedPt.X  && j == this.selectedPt.Y - this.topRow )
						this.PaintFocus() ;
					// Passes the absolute row, because PaintGif subtracts topRow again.
					this.PaintGif(i, j + this.topRow, false, gr) ;
					index ++ ;
				}

			}
			this.DrawBorder(gr) ;
		}

		private void PaintGif(int X, int Y, bool Animated, Graphics gp)
		{
			if (this.alteNoGifList == null || this.alteNoGifList.Count == 0)
                return ;
			int index = Y * this.colCount + X ;
			Image image ;
            
			// Animated steps the emoticon to its next frame; the calls in this control pass false,
			// so the first frame is drawn.
			if (Animated)
			{
				(this.alteNoGifList[index] as ChatMessageGif).Next() ;
				image = (this.alteNoGifList[index] as ChatMessageGif).CurImage ;
			}
			else
				image = (this.alteNoGifList[index] as ChatMessageGif).Images[0] ;

			int PointX = X * this.cellsize.Width + this.iconMargin ;
			// With cell height 25, margin 3, topRow 1 and topPoint.Y -5, row Y=2 gives
			// (2-1)*25-5+3 = 23.
			int PointY = (Y - this.topRow) * this.cellsize.Height + this.topPoint.Y + this.iconMargin;

			// Clears the icon's area first, so transparent parts of the image do not show what was
			// drawn there before.
			gp.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(PointX, 
				PointY, image.Width, image.Height)) ; 

			Utils.DrawTools.PaintForeground(image, PointX, PointY, gp) ;
		}

		private int GetFirstDrawRowIndex ()
		{
			int totalHeight = 0 ;
			// Stays -1 when the scroll value is at or past the total height of all rows; topPoint
			// is then left unchanged.
			int rowIndex = -1;
			for (int i = 0; i < this.rowCount; i ++)
			{
				totalHeight += this.cellsize.Height ;
				if (totalHeight > this.vScroll.Value)
				{
					rowIndex = i ;
					this.topPoint.X = 0 ;
					// With cell height 25 and scroll value 30, the loop stops at row 1 (total 50 >
					// 30), so topPoint.Y = 50-30-25 = -5.
					this.topPoint.Y = totalHeight - this.vScroll.Value - this.cellsize.Height ;
					break ;
				}
			}
			this.topRow = rowIndex ;
			return rowIndex ;
		}

		private void vScrollcroll_ValueChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		
		protected override void OnResize(System.EventArgs e)
		{
			this.ArrangeIcon() ; 
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			this.MoveFocus(e.KeyCode) ;
			base.OnKeyDown (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.Visible)
			{
				// Hit-testing uses fixed 25-pixel cells and adds the scroll offset, so y is the
				// absolute row; a click at Y=10 with scroll 30 gives 40/25 = row 1.
				int x = e.X / 25 ;
				int y = (e.Y + this.vScroll.Value ) / 25;
				if (this.alteNoGifList != null && x < this.colCount && y * this.colCount + x < this.alteNoGifList.Count)
				{
					// The erase must come before selectedPt changes, because EraseFocus draws at
					// the current selection.
					this.EraseFocus() ;
					this.selectedPt.X = x ;
					this.selectedPt.Y  = y ;
					this.PaintFocus() ;
				}
				base.OnMouseDown (e);
			}
		}
		private void EraseFocus ()
		{
			using ( Graphics gp = this.CreateGraphics() )
			{
				// Redraws the icon, then the outer grid line in the grid color and the inner line
				// in the back color, which removes both focus lines.
				this.PaintGif(this.selectedPt.X, this.selectedPt.Y, false, gp) ;
                gp.DrawRectangle(new Pen(this.gridlinecolor), new Rectangle(this.selectedPt.X * this.cellsize.Width,
					(this.selectedPt.Y - this.topRow) * this.cellsize.Height + this.topPoint.Y, 
					this.cellsize.Width, this.cellsize.Height)) ;
				gp.DrawRectangle(new Pen(this.BackColor), new Rectangle(this.selectedPt.X * this.cellsize.Width + 1,
					(this.selectedPt.Y - this.topRow ) * this.cellsize.Height + this.topPoint.Y + 1, 
					this.cellsize.Width - 2, this.cellsize.Height - 2)) ;
			}
		}
		private void PaintFocus ()
		{
			using ( Graphics gp = this.CreateGraphics() )
			{
				// Two nested rectangles make the focus frame two pixels thick.
				gp.DrawRectangle(new Pen(this.focuscolor), new Rectangle(this.selectedPt.X * this.cellsize.Width,
					(this.selectedPt.Y - this.topRow) * this.cellsize.Height + this.topPoint.Y, 
					this.cellsize.Width, this.cellsize.Height)) ;
				gp.DrawRectangle(new Pen(this.focuscolor), new Rectangle(this.selectedPt.X * this.cellsize.Width + 1,
					(this.selectedPt.Y - this.topRow) * this.cellsize.Height + this.topPoint.Y + 1, 
					this.cellsize.Width - 2, this.cellsize.Height - 2)) ;
			}
		}
		private void MoveFocus (Keys key)
		{
			switch (key)
			{
				case Keys.Up :
					if (this.selectedPt.Y > 0)
					{
						this.EraseFocus() ;
						this.selectedPt.Y -= 1 ; 
						this.PaintFocus() ;
					}
					break ;
				case Keys.Down :
					if (this.selectedPt.Y < this.rowCount - 1)
					{
						this.EraseFocus() ;
						this.selectedPt.Y += 1 ;
						// Moving down into a short last row pulls the column back; with 10 icons
						// in 4 columns the last row holds 2, so column 3 becomes 1.
						if (this.selectedPt.Y == this.rowCount - 1 && this.selectedPt.X > this.lastLineColCount - 1)
							this.selectedPt.X = this.lastLineColCount - 1 ;
						this.PaintFocus() ;

					}
					break ;
				case Keys.Left :
					if (this.selectedPt.X > 0)
					{
						this.EraseFocus() ;
						this.selectedPt.X -= 1 ; 
						this.PaintFocus() ;
					}
					break ;
				case Keys.Right :
					if (this.selectedPt.Y < this.rowCount - 1 )
					{
						if ( this.selectedPt.X < this.colCount - 1)
						{
							this.EraseFocus() ;
							this.selectedPt.X += 1 ; 
							this.PaintFocus() ;
						}
					}
					else
					{
						if ( this.selectedPt.X < this.lastLineColCount - 1)
						{
							this.EraseFocus() ;
							this.selectedPt.X += 1 ; 
							this.PaintFocus() ;
						}
					}
					break ;
			}
			// Scrolls up by one cell, but not below 0, once the selection reaches topRow. It
			// scrolls down by one cell when the selection is within two rows of the bottom and the
			// scroll bar is visible. A change of the scroll value reaches
			// vScrollcroll_ValueChanged, which repaints.
			if (this.selectedPt.Y <= this.topRow)
			{
				if (this.vScroll.Value != 0)
					if (this.vScroll.Value - this.cellsize.Height > 0)
						this.vScroll.Value = this.vScroll.Value - this.cellsize.Height ;
					else
						this.vScroll.Value = 0 ;
			}
			else if (this.selectedPt.Y - this.topRow >= this.paintrowCount - 2 && 
				this.vScroll.Visible == true)
				if (this.vScroll.Value + this.cellsize.Height < 
					(this.rowCount + 1) * this.CellSize.Height - this.vScroll.Height)
					this.vScroll.Value = this.vScroll.Value + this.cellsize.Height;
		}
		private void DrawBorder (System.Drawing.Graphics gr)
		{
			Rectangle rt = this.ClientRectangle ;
			// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the right
			// and bottom edges inside the client area.
			rt.Height -= 1 ;
			rt.Width -= 1 ;
			gr.DrawRectangle(new Pen(Color.Black, 1), rt) ;
		}
	}
}
