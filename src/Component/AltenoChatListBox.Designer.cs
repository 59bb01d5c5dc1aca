using System;
using System.Drawing;
using System.Windows.Forms;

using Alteno.Utils;

namespace Alteno.Component
{
	public partial class AltenoChatListBox
	{
		/// <summary>
		/// Message text is measured and drawn without GDI+ padding and with its trailing spaces,
		/// so the pieces of a line around its links join up.
		/// </summary>
		private static StringFormat messageFormat = CreateMessageFormat();

		public AltenoChatListBox()
		{
			listItems = new ItemCollection(this);
			vScroll = new VScrollBar();
			vScroll.Visible = false;
			vScroll.ValueChanged += new EventHandler(vScrollcroll_ValueChanged);
			Controls.Add(vScroll);
			GotFocus += new EventHandler(AltenoChatListBox_GotFocus);
			LostFocus += new EventHandler(AltenoChatListBox_LostFocus);
		}

		private static StringFormat CreateMessageFormat()
		{
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			return format;
		}

		/// <summary>
		/// Draws item index with its top-left corner at point: the title band (sender and time),
		/// then the laid-out lines and emoticons below it. Link parts are underlined in the link
		/// colour, and the focused link is highlighted while the list has the focus. Each line
		/// with a link gets its link boxes in HttpRectangle and joins httpFocusedItemList.
		/// </summary>
		private void PaintItem(int index, Point point, Graphics g)
		{
			ChatListItem item = listItems[index];
			AltenoChatListBoxItemStyle style = item.ItemStyle;
			using (SolidBrush titleBack = new SolidBrush(style.TitleBackColor))
				g.FillRectangle(titleBack, point.X, point.Y, item.Width, item.TitleHeight);
			using (SolidBrush titleFore = new SolidBrush(style.TitleForeColor))
				g.DrawString(GetOmittedString(new Size(item.Width, item.TitleHeight), item.Title, style.TitleFont, g),
					style.TitleFont, titleFore, point.X, point.Y);

			int top = point.Y + item.TitleHeight;
			foreach (object output in item.OutputMessageList)
			{
				ChatMessageGif gif = output as ChatMessageGif;
				if (gif != null)
					DrawTools.PaintForeground(gif.Images[0], point.X + gif.Location.X, top + gif.Location.Y, g);
				else
					PaintMessage((ChatMessage)output, point.X, top, style, g);
			}
		}

		/// <summary>
		/// Draws one line as plain pieces and link pieces. A link piece runs from HttpStart to
		/// HttpEnd inclusive (int.MaxValue: to the end of the line); slots with link number 0 are
		/// unused.
		/// </summary>
		private void PaintMessage(ChatMessage message, int left, int top, AltenoChatListBoxItemStyle style, Graphics g)
		{
			int x = left + message.Location.X;
			int y = top + message.Location.Y;
			string text = message.Text;
			int done = 0;
			using (SolidBrush plain = new SolidBrush(style.MessageForeColor))
			{
				if (message.HasHttp)
				{
					httpFocusedItemList.Add(message);
					for (int i = 0; i < message.HttpInedx.Length; i++)
					{
						if (message.HttpInedx[i] == 0)
							continue;
						int start = message.HttpStart[i];
						// A link that runs on to the next line ends here at the line's end; the tap and
						// Enter handlers join its parts by link number, reading HttpEnd.
						int end = message.HttpEnd[i] = Math.Min(message.HttpEnd[i], text.Length - 1);
						g.DrawString(text.Substring(done, start - done), style.MessageFont, plain, x + Measure(text.Substring(0, done), style.MessageFont, g), y, messageFormat);

						string link = text.Substring(start, end + 1 - start);
						Rectangle box = new Rectangle(x + Measure(text.Substring(0, start), style.MessageFont, g), y,
							Measure(link, style.HttpMessageFont, g), message.Size.Height);
						message.HttpRectangle[i] = box;
						bool focused = Focused && message.HttpInedx[i] == httpFocusedIndex;
						if (focused)
						{
							using (SolidBrush back = new SolidBrush(style.HttpBackColor))
								g.FillRectangle(back, box);
						}
						using (SolidBrush linkBrush = new SolidBrush(focused ? style.HttpFocusColor : style.HttpForeColor))
							g.DrawString(link, style.HttpMessageFont, linkBrush, box.X, y, messageFormat);
						done = end + 1;
					}
				}
				g.DrawString(text.Substring(done), style.MessageFont, plain, x + Measure(text.Substring(0, done), style.MessageFont, g), y, messageFormat);
			}
		}

		private static int Measure(string text, Font font, Graphics g)
		{
			return (int)g.MeasureString(text, font, int.MaxValue, messageFormat).Width;
		}
	}
}
