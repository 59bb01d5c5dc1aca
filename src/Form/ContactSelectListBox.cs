/*
 * A list box that, when it has no items, draws NoContentInfor centred in its client area on top of
 * the base painting.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Alteno.Form
{
	public class ContactSelectListBox : Alteno.Component.ListBoxEx
	{
		private string noContentInfor;
		public string NoContentInfor
		{
			get { return noContentInfor; }
			set { noContentInfor = value; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (this.Items.Count == 0)
			{
				string content = this.NoContentInfor;

				int x = 0;
				int y;

				SizeF messageBoxSize = new SizeF();
				messageBoxSize = e.Graphics.MeasureString(content, this.Font);
				x = (int)((this.ClientSize.Width - messageBoxSize.Width) / 2);
				y = (int)((this.ClientSize.Height - messageBoxSize.Height) / 2);
				// The box is centred on the measured text, but its height is ItemHeight. For
				// example, a 320×185 client with 100×14 text gives x=110, y=85.
				Rectangle rect = new Rectangle(x, y, (int)messageBoxSize.Width, this.ItemHeight);

				e.Graphics.DrawString(content, this.Font, new SolidBrush(this.ForeColor), rect);
			}
		}
	}
}
