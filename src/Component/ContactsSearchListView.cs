/*
 * Draws contacts into an off-screen Graphics and keeps the list's items and selection in step with
 * a new contact list. OnPaintDetailItem sends detail row 0 to OnPaintItem (full name, or the Skype
 * name when the full name is empty) and row 1 to PaintFocusedContactSkype (Skype name in a smaller
 * font). Each painter returns the top of the next row, so rows stack one ItemHeight apart. An
 * empty list draws the NoContentInfor text instead, and UpdateContactsItem swaps in new data while
 * trying to keep the same contact selected.
 */
namespace Alteno.Component
{		
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
    using Alteno.Model;
    using System.Collections;
    using Alteno.Utils;

	public class ContactsSearchListView : DetailLineListView
	{
        private string noContentInfor;

        public string NoContentInfor
        {
            get { return noContentInfor; }
            set { noContentInfor = value; }
        }

        /// <summary>
        /// Shared by every instance and built once, on the first paint, from the control's Font at
        /// that moment; it is never rebuilt, so later Font changes do not reach the name rows.
        /// </summary>
        private static Font font = null;
        protected int selectedIndex    = -1;

        public ContactsSearchListView()
            : base()
		{
            this.SelectedIndexChanged += new EventHandler(SelectedContactsChanged);
		}

        /// <summary>
        /// Paints the name row for item drawIndx at itemTop and returns itemTop + ItemHeight for
        /// the caller's next row.
        /// </summary>
        protected override int OnPaintItem(Graphics gOffScreen, int drawIndx, int itemTop)
        {
            if (font == null)
                font = new Font(this.Font.Name, this.Font.Size, FontStyle.Regular);

            Color itemTextColor;
            Contacts c = (Contacts)this.Items[drawIndx];

            if (drawIndx == this.SelectedIndex)
            {
                // The highlight stops short of the vertical scrollbar when it is visible;
                // otherwise it leaves a 2-pixel margin at the right edge.
                gOffScreen.FillRectangle(new SolidBrush(SystemColors.Highlight), 0, itemTop + 1,
                    this.ClientSize.Width - ((this.VScrollBar.Visible) ? this.VScrollBar.Width : 2), this.ItemHeight);
                itemTextColor = SystemColors.HighlightText;
            }
            else
                itemTextColor = this.ForeColor;

            int itemIconX = 1;
            int itemIconY = 1;
            ImageAttributes imageAttr = new ImageAttributes();

            Rectangle dstImageRect = new Rectangle(itemIconX, itemTop + itemIconY, itemHeight - itemIconY, itemHeight - itemIconY);
            // Text starts after a square column one itemHeight wide, so with itemHeight 20 the x
            // becomes 21.
            itemIconX += this.itemHeight;   //Update x position for Text

            //Draw Text
            string itemText = "";
            if (!AltenoUtils.IsEmpty(c.FullName))
                itemText = c.FullName;
            else
                itemText = c.SkypeName;

            // With ClientSize.Width 240, a visible 13-pixel scrollbar and itemIconX 21, the text
            // box starts at 24 and is 240 - 13 - 21 - 10 = 196 pixels wide.
            Rectangle itemRect = new Rectangle(itemIconX+3, itemTop,
                this.ClientSize.Width - ((this.VScrollBar.Visible) ? this.VScrollBar.Width : 2) - itemIconX - 10, this.ItemHeight);
            itemText = TruncateText(itemText, itemRect, font, gOffScreen);
            gOffScreen.DrawString(itemText, font, new SolidBrush(itemTextColor), itemRect);
            itemTop += this.ItemHeight;
            return itemTop;
        }

        protected override int OnPaintDetailItem(Graphics gOffScreen, int drawIndx, int detailIndex, int itemTop)
        {
            switch (detailIndex)
            {
                case 0:
                    itemTop = this.OnPaintItem(gOffScreen, drawIndx, itemTop);
                    break;
                case 1:
                    //Draw the description of the focused item
                    itemTop = PaintFocusedContactSkype(gOffScreen, drawIndx, itemTop);
                    break;
            }
            return itemTop;
        }

        protected int PaintFocusedContactSkype(Graphics gOffScreen, int drawIndx, int itemTop)
        {
            // Casting to int drops the fraction, so a 9pt control font gives a 7pt detail font; a
            // new Font is built on every call.
            Font ft = new Font(this.Font.Name, (int)(this.Font.Size*0.8), FontStyle.Regular);
            Color itemTextColor;
            Contacts c = (Contacts)this.Items[drawIndx];

            if (drawIndx == this.SelectedIndex)
            {
                gOffScreen.FillRectangle(new SolidBrush(SystemColors.Highlight), 0, itemTop + 1,
                    this.ClientSize.Width - ((this.VScrollBar.Visible) ? this.VScrollBar.Width : 2), this.ItemHeight);
                itemTextColor = SystemColors.HighlightText;
            }
            else
                itemTextColor = this.ForeColor;

            int itemIconX = 1;

            //Update x position for Text
            itemIconX += this.itemHeight;   

            //Draw Text
            string itemText = "";
            // When the Skype name is null or empty the row draws only its background, and
            // TruncateText returns the empty string unchanged.
            if (c.SkypeName != null && !c.SkypeName.Equals(""))
                itemText = c.SkypeName;

            Rectangle itemRect = new Rectangle(itemIconX + 3, itemTop,
                this.ClientSize.Width - ((this.VScrollBar.Visible) ? this.VScrollBar.Width : 2) - itemIconX - 10, this.ItemHeight);
            itemText = TruncateText(itemText, itemRect, ft, gOffScreen);
            gOffScreen.DrawString(itemText, ft, new SolidBrush(itemTextColor), itemRect);
            itemTop += this.ItemHeight;
            return itemTop;
        }

        protected override void OnPaintNoContentItem(Graphics gOffScreen)
        {
            if (this.Items.Count <= 0)
            {
                String strNoContent = this.NoContentInfor;
                int x = 0;

                SizeF strNoContentSize = new SizeF();
                Font ft = new Font("Tahoma", 9, FontStyle.Regular);
                strNoContentSize = gOffScreen.MeasureString(strNoContent, ft);

                // Centres the message horizontally; text wider than the client area gives a
                // negative x. The message sits one item height below the top.
                x = (int)((this.ClientSize.Width - strNoContentSize.Width) / 2);
                Rectangle noContentRect = new Rectangle(x, this.itemHeight, (int)strNoContentSize.Width, this.ItemHeight);

                gOffScreen.DrawString(strNoContent, ft, new SolidBrush(this.ForeColor), noContentRect);
            }
        }

        private string TruncateText(string text, RectangleF rect, Font font, Graphics gOffScreen)
        {
            string result = text;
            if (String.IsNullOrEmpty(text))
                return result;
            int truncatefrom;
            SizeF fitSize = new SizeF();
            fitSize = gOffScreen.MeasureString(text, font);
            // Estimates how many characters fit by assuming every character is equally wide.
            // Example: width 100, measured 150, 30 characters gives ceil(20) = 20, which is less
            // than 30, so the result is the first 17 characters plus "...".
            truncatefrom = (int)Math.Ceiling((rect.Width / fitSize.Width) * text.Length);
            if (truncatefrom < text.Length)
            {
                // Makes room for the three-dot suffix, and Math.Max keeps the length from going
                // below zero when very little fits.
                truncatefrom = Math.Max(0, truncatefrom - 3);
                result = result.Substring(0, truncatefrom);
                result += "...";

            }
            return result;
        }


        protected void SelectedContactsChanged(object o, EventArgs e)
        {
            if (this.SelectedIndex >= 0 && this.Items != null && this.SelectedIndex < this.Items.Count)
            {
            }
        }

        /// <summary>
        /// Returns true on every path. A null or empty list clears the items and the selection.
        /// </summary>
        public bool UpdateContactsItem(Alteno.Model.ContactsList contactsList)
        {
            if (contactsList != null && contactsList.Count > 0)
            {
                int index = 0;
                if (this.Items != null)
                {
                    if (this.SelectedIndex >= 0)
                    {
                        // Clamps a stale selection to the last current item before reading it.
                        if (this.SelectedIndex >= this.Items.Count)
                            this.SelectedIndex = this.Items.Count - 1;

                        // This path needs Items to hold a ContactsList whenever a selection
                        // exists.
                        ContactsList a = (ContactsList)this.Items;
                        Contacts c = (Contacts)a[this.SelectedIndex];

                        // Looks for the selected contact in the new list by its Skype name. If it
                        // is missing, the old position is kept but clamped, so an old index of 5
                        // with 3 new contacts selects 2. With no prior selection the index stays
                        // 0.
                        index = contactsList.searchContact(c.SkypeName);
                        if ( index < 0 )
                            index = Math.Min(this.SelectedIndex, (contactsList.Count-1));
                    }
                }

                this.Items = contactsList;              
                this.SelectedIndex = index;
                // Scrolls so the chosen row shows. Repainting is skipped while the control lacks
                // focus.
                this.EnsureVisible(this.SelectedIndex);
                if (this.Focused)
                    this.Refresh();
            }
            else
            {
                // The empty list is a plain ArrayList, so a ContactsList is no longer held until
                // the next non-empty update.
                this.Items = new ArrayList();
                this.SelectedIndex = -1;
                this.EnsureVisible(this.SelectedIndex);
                if (this.Focused)
                    this.Refresh();
            }
            return true;
        }

    }
}
