using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Alteno.Component
{
	/// <summary>
	/// A button drawn as a rounded bar with its text centred, filled with FocusedColor while it has
	/// the focus and with NotFocusedColor otherwise.
	/// </summary>
	public class RoundButton : Button
	{
		private Color focusedColor = Color.DeepSkyBlue;
		private Color notFocusedColor = Color.LightGray;

		public Color FocusedColor
		{
			get { return focusedColor; }
			set
			{
				focusedColor = value;
				Invalidate();
			}
		}

		public Color NotFocusedColor
		{
			get { return notFocusedColor; }
			set
			{
				notFocusedColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The corners are quarter circles of a third of the height, on the parent's background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(Parent != null ? Parent.BackColor : BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int d = Math.Max(2, Height * 2 / 3);
			using (GraphicsPath path = new GraphicsPath())
			using (SolidBrush fill = new SolidBrush(Focused ? focusedColor : notFocusedColor))
			using (SolidBrush textBrush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				path.AddArc(0, 0, d, d, 180, 90);
				path.AddArc(Width - d - 1, 0, d, d, 270, 90);
				path.AddArc(Width - d - 1, Height - d - 1, d, d, 0, 90);
				path.AddArc(0, Height - d - 1, d, d, 90, 90);
				path.CloseFigure();
				g.FillPath(fill, path);
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(Text, Font, textBrush, new RectangleF(0, 0, Width, Height), format);
			}
		}
	}
}
