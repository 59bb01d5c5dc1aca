using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alteno.Component
{
	/// <summary>
	///    DrawItemEventArgs.cs
	/// 	
	///    This instance structure contains arguments for the DrawItem
	///    event that occurs when an OwnerDrawn list box is redrawn.
	/// 
	///     --------------------------
	///     |       Bounds           |
	///     |     |--------------|   |
	///     |     | BackColor    |   |
	///     |     | ForeColor    |   |
	///     |     | index        |   |
	///     |     | state        |   |
	///     |     |--------------|   |
	///     |     | Graphics     |   |
	///     |     | font         |   |
	///     |     |--------------|   |
	///     --------------------------
	/// 
	/// </summary>
	public class DrawItemEventArgs : System.EventArgs
	{
		/// <summary>
		/// Arguments for an owner-drawn list item; all values are fixed at construction.
		/// </summary>
		private Color backColor;
		private Color foreColor;
		private Font font;
		private int index; // item index
		private Graphics graphics;
		private Rectangle rect;
		private DrawItemState state;	// item state

		/// 
	    ///  	Constructs a new instance of DrawItemEventArgs
	    /// 
		public DrawItemEventArgs(
			Graphics graphics,
			Font font,
			Rectangle rect,
			int index,
			DrawItemState state,
			Color foreColor,
			Color backColor
			) 
		{
			this.graphics	= graphics;
			this.font		= font;
			this.rect		= rect;
			this.index		= index;
			this.state		= state;
			this.foreColor 	= foreColor;
			this.backColor 	= backColor;
		}

		/// 
	    ///  	Constructs the default instance of DrawItemEventArgs
	    /// 
		public DrawItemEventArgs(
			Graphics graphics,
			Font font,
			Rectangle rect,
			int index,
			DrawItemState state
			) 
		{
			this.graphics	= graphics;
			this.font		= font;
			this.rect		= rect;
			this.index		= index;
			this.state		= state;
			// Without explicit colours, system control text on a window background is used.
			this.foreColor 	= SystemColors.ControlText;
			this.backColor 	= SystemColors.Window;
		}
	    
		
			
		/// <summary>
		/// Gets the bounding Rectangle of the item being drawn.
		/// </summary>
		public Rectangle Bounds{
			get{ return rect; }
		}
		
		
		/// <summary>
		/// Draws the background of the item being drawn using the specified
		/// background Color.
		/// </summary>
		public virtual void DrawBackground(){
			
			Brush brush;
			
			// Only an exact Selected state gets the highlight, because this is an equality test
			// and not a flag test, so combined states fall back to backColor.
			if ( this.state == DrawItemState.Selected )
				brush = new SolidBrush(SystemColors.Highlight);
			else
				brush = new SolidBrush( this.backColor );
			
			// The fill is shifted one pixel right and one pixel down, and is one pixel shorter.
			// For bounds (0,0,100,20) it fills (1,1,100,19), which keeps the top pixel row clear.
			Rectangle erase = new Rectangle(rect.X+1, rect.Y, rect.Width, rect.Height-1);
			erase.Y += 1;
			
			graphics.FillRectangle( brush, erase );

			// The brush is disposed here, but if FillRectangle throws, it is not.
			brush.Dispose();
		}
		
		/// <summary>
		/// Draws the background of the item being drawn using the specified
		/// background Color.
		/// </summary>
		public virtual void DrawBackground( Color color ){
			
			Brush brush = new SolidBrush( color );
			
			// This fill uses the same inset as the parameterless overload so that both backgrounds
			// cover the same area.
			Rectangle erase = new Rectangle(rect.X+1, rect.Y, rect.Width, rect.Height-1);
			erase.Y += 1;
			
			graphics.FillRectangle( brush, erase );

			brush.Dispose();
		}		
		
		/// <summary>
		/// Draws a focus rectangle around the item being drawn.
		/// </summary>
		public virtual void DrawFocusRectangle(){
			
            Rectangle recta = this.rect;

            // Removes one pixel of width and then one more from each side. Bounds of width 100 at
            // x 0 become x 1, width 97, so the outline stays inside the item.
            recta.Width -= 1;
            recta.Inflate(-1, 0);
            //adjust size
            graphics.DrawRectangle( new Pen(SystemColors.Highlight), recta );

            
		}
		
		/// <summary>
		/// Gets the state of the item being drawn.
		/// </summary>
		public DrawItemState State{
			get{ return this.state; }
		}
		
		/// <summary>
		/// Gets the graphics context.
		/// </summary>
		public Graphics Graphics{
			get{ return this.graphics; }
		}
		
		/// <summary>
		/// Gets the index value of the item being drawn.
		/// </summary>
		public int Index{
			get{ return this.index; }
		}
		
		/// <summary>
		/// Gets the font being used to render the item.
		/// </summary>
		public Font Font{
			get{ return this.font; }
		}
		
		/// <summary>
		/// Gets the background color specified for the item.
		/// </summary>
		public Color BackColor{
			get{ return this.backColor; }
		}
		
		/// <summary>
		/// Gets the foreground color specified for the item.
		/// </summary>
		public Color ForeColor{
			get{ return this.foreColor; }
		}
	}//eof class

}//eof namespace
