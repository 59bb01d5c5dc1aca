/*
 * Draws a contact list in which each contact has a main row with a status icon and its name, plus
 * a detail row in a smaller font showing the Skype name. It adds the same long-press detection as
 * the chat list. OnPaintDetailItem sends detail row 0 to OnPaintItem and row 1 to
 * PaintFocusedContactSkype, and both return the top of the next row. Status icons come from a
 * Hashtable shared by every instance, keyed by status and foreground flag, and are drawn with a
 * color key that hides their mask color. UpdateContactsItem swaps in a new ContactsList while
 * keeping the same contact selected by Skype name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Alteno.Utils;
using Microsoft.WindowsCE.Forms;
using Alteno.Model;

namespace Alteno.Component
{
    /// <summary>
	/// Combination of multi-items(ex: ListViewBox...) use on ContactsForm
	/// </summary>
    public class ContactsListView : DetailLineListView
    {
        // Listbox item String.
        private string noContentInfor;
        
        #region Defined Attributes
        /// <summary>
        /// Static, so every instance shares it: setting Font on one list changes the text font all
        /// lists draw with. The constructor and the Font setter both rebuild it.
        /// </summary>
        static private Font font;
        /// <summary>
        /// Font for the Skype-name row, at 80% of the main size truncated to whole points.
        /// </summary>
        private Font tittleFont;
        private SolidBrush hlSolidBrush;
        #endregion

        /// <summary>
        /// Shared icon cache keyed by status plus foreground flag. Each constructor replaces it
        /// with an empty table, so a new list drops the earlier entries.
        /// </summary>
        private static Hashtable cacheStatusImage = null;
        /// <summary>
        /// Pairs a status image with the ImageAttributes that make its mask color transparent, so
        /// both are built once and cached together.
        /// </summary>
        private struct BuddyStatusImage
        {
            public Image stateImage;
            public ImageAttributes ImageAttr;
        }

        /// <summary>
        /// One-shot long-press timer, enabled on press and disabled on release or by its own tick.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private Point tapPos;
        /// <summary>
        /// Set by the tick and cleared on the next press. It is still true after release, so click
        /// handling can tell long presses apart.
        /// </summary>
        private bool isLongTap;
        // This object is shared amongst threads, so in order to ensure
        // its thread safety we store it directly in the event object.
        private EventHandler longTapHandler;
       
        #region Singleton support

        public event EventHandler LongTap
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{longTapHandler = (EventHandler) System.Delegate.Combine(longTapHandler, value);}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { longTapHandler = (EventHandler) System.Delegate.Remove(longTapHandler, value); }
        }

        /// <summary>
        /// This Contact is IsLongTap Hit.
        /// </summary>
        public bool IsLongTap
        {
            get { return isLongTap; }
        }

        /// <summary>
        /// Get or Set tap position
        /// </summary>
        public Point TapPos
        {
            get
            {
                return tapPos;
            }
            set
            {
                tapPos = value;
            }
        }

        /// <summary>
        /// Set the long tap hold time in seconds.
        /// </summary>
        public float HoldTime
        {
            set
            {
                // Seconds to milliseconds with truncation: 0.75 gives 750.
                timer.Interval = (int)(value * 1000);
            }
        }

        /// <summary>
        /// No Content Information
        /// </summary>
        public string NoContentInfor
        {
            // Message that OnPaintNoContentItem centers in the control when there are no items.
            get
            {
                return noContentInfor;
            }
            set
            {
                noContentInfor = value;
            }
        }
        #endregion

        /// <summary>
		/// 设置字体和行间距(and tittle font).
		/// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;

                //  Text font
                font = new Font(this.Font.Name, this.Font.Size,	FontStyle.Regular); 
                //  Chief font.
                tittleFont = new Font(this.Font.Name, (int)(this.Font.Size * 0.8), FontStyle.Regular);     

                //  Set height of one item.
                using (Graphics gOffScreen = this.CreateGraphics())
                {
                    // Row height is the measured height of a string with an ascender and
                    // descenders, plus 40%: a 20-pixel line gives a 28-pixel row.
                    this.ItemHeight = (int) (gOffScreen.MeasureString("Ayg", this.Font).Height * 1.4 );
                    //  Set RealWidth for one chinese character.
                    maxCharWidth = (int) (gOffScreen.MeasureString("W", this.Font).Width + 0.5);
                }
                // Repaints with the new metrics.
                this.Invalidate();
            }
        }

        protected int selectedIndex = -1;

        /// <summary>
		/// 构造函数.
		/// </summary>
        public ContactsListView() : base()
        {
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Enabled = false;
            this.timer.Tick +=new EventHandler(timer_Tick); 
            // The default hold time is 600 ms.
            this.timer.Interval = 600;

            //  Defalut Selected ContactsChanged set it on designer.
            this.SelectedIndexChanged += new EventHandler(SelectedContactsChanged); 

            this.hlSolidBrush = new SolidBrush(SystemColors.Highlight);
            font = new Font(this.Font.Name, this.Font.Size,	FontStyle.Regular); 
            // Uses the same sizes the Font setter computes, so both fonts exist before the first
            // paint even if Font is never set.
            this.tittleFont = new Font(this.Font.Name, (int)(this.Font.Size * 0.8), FontStyle.Regular); 

            ContactsListView.cacheStatusImage = new Hashtable();
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            this.timer.Enabled = false;
            this.isLongTap = true;

            OnLongTap(e);
        }
        
        #region Paint Evert contacts item.
		/// <summary>
		/// Paint the everyone contacts item.
		/// </summary>
		/// <param name="gOffScreen"></param>
		/// <param name="drawIndx"></param>
		/// <param name="itemTop"></param>
		/// <returns></returns> 
		protected override int OnPaintItem(Graphics gOffScreen, int drawIndx, int itemTop)
        {
            Color itemColor;
            Contacts contacts = (Contacts)this.Items[drawIndx];
            // Draw Item Rectangle.
            if (drawIndx == this.SelectedIndex)
            {
                // The highlight spans the client width minus the scroll bar when it shows, or
                // minus 2 pixels when it does not, and starts one pixel below the row top.
                gOffScreen.FillRectangle(this.hlSolidBrush, 0, itemTop + 1, this.ClientSize.Width - (this.VScrollBar.Visible ? this.VScrollBar.Width : 2), this.ItemHeight);
                itemColor = SystemColors.HighlightText;
            }
            else
            {
                itemColor = this.ForeColor;
            }

            // Draw IMUser.
            int xPos = 1;
            int padding = 7;
            // The icon is a square of side itemHeight minus 7, inset 7 pixels from the row top.
            // With a 28-pixel row it is 21 by 21 at y = itemTop + 7.
            Rectangle statusRect = new Rectangle(xPos, itemTop + padding, itemHeight - padding, itemHeight - padding);
            ContactsListView.BuddyStatusImage currentBuff;
            if (drawIndx == this.SelectedIndex)
            {   // Highlight color item.
                // The selected row asks for the image with isForeground false and other rows ask
                // with true. Each combination is cached separately.
                currentBuff = GetMaskColorBuddyStateImage(contacts.Status, false);
            }
            else
            {
                currentBuff = GetMaskColorBuddyStateImage(contacts.Status, true);
            }
            Rectangle stateImageRect = new Rectangle(0, 0, currentBuff.stateImage.Width, currentBuff.stateImage.Height);
            // Drawing the whole source image into statusRect scales it to the square, and
            // ImageAttr makes its mask color transparent.
            gOffScreen.DrawImage(currentBuff.stateImage, statusRect, stateImageRect.X, stateImageRect.Y, stateImageRect.Width, stateImageRect.Height, GraphicsUnit.Pixel, currentBuff.ImageAttr);

            // Text starts after a slot as wide as the row is high, so names line up past the icon.
            xPos += itemHeight;

            // Draw Contact test.
            string outtext = "";
            // Falls back to the Skype name when no full name is set.
            if (!AltenoUtils.IsEmpty(contacts.FullName))
            {
                outtext = contacts.FullName;
            }
            else
            {
                outtext = contacts.SkypeName;
            }

            // The text box stops 20 pixels short of the scroll bar area.
            Rectangle itemRect = new Rectangle(xPos, itemTop + 7, this.ClientSize.Width - (this.VScrollBar.Visible ? this.VScrollBar.Width : 2) - xPos - 20, this.ItemHeight);

            // Quick overflow check using the wide-character width. For example, 20 characters at
            // 12 pixels is 240, so in a 180-pixel box the name goes to TrimOverstep to be
            // shortened; shorter strings are drawn as they are.
            if (((outtext.Length * this.maxCharWidth) > itemRect.Size.Width))
            {
                outtext = WordWrap.TrimOverstep(outtext, itemRect.Size.Width, this.maxCharWidth, font, gOffScreen);
            }

            gOffScreen.DrawString(outtext, font, new SolidBrush(itemColor), itemRect);

            // Returns the top of the next row, one ItemHeight below this one.
            itemTop = itemTop + this.ItemHeight;

            return itemTop;
        }

        /// <summary>
        /// paint detail item.
        /// skype name
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="drawIndx"></param>
        /// <param name="detailIndex"></param>
        /// <param name="itemTop"></param>
        /// <returns></returns>
        protected override int OnPaintDetailItem(Graphics gOffScreen, int drawIndx, int detailIndex, int itemTop)
        {
            // Row 0 is the contact's main row and row 1 its Skype name. Any other detailIndex
            // draws nothing and returns itemTop unchanged, so it takes no space.
            if (detailIndex == 0)
            {
                // Draw Normal item.
                itemTop = OnPaintItem(gOffScreen, drawIndx, itemTop);
            }
            else if (detailIndex == 1)
            {
                // Draw focus item skypename
                itemTop = PaintFocusedContactSkype(gOffScreen, drawIndx, itemTop);
            }
            return itemTop;
        }

        /// <summary>
        /// paint detail item skype name
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="drawIndx"></param>
        /// <param name="itemTop"></param>
        /// <returns></returns>
        protected int PaintFocusedContactSkype(Graphics gOffScreen, int drawIndx, int itemTop)
        {
            Color itemColor;
            Contacts contacts = (Contacts)this.Items[drawIndx];
            // Draw Item Rectangle.
            if (drawIndx == this.SelectedIndex)
            {
                gOffScreen.FillRectangle(this.hlSolidBrush, 0, itemTop + 1, this.ClientSize.Width - (this.VScrollBar.Visible ? this.VScrollBar.Width : 2), this.ItemHeight);
                itemColor = SystemColors.HighlightText;
            }
            else
            {
                itemColor = this.ForeColor;
            }

            // Draw IMUser.
            int xPos = 1;
			// Uses the same icon-width indent as the main row so the Skype name lines up under the
			// full name, although no icon is drawn here.
			xPos = xPos + itemHeight;

            // Draw Contact test.
            string realtext = "";
            // A null or blank Skype name leaves an empty line, which is still highlighted when
            // selected.
            if (contacts.SkypeName != null && contacts.SkypeName.Trim().Length > 0)
            {
                realtext = contacts.SkypeName;
            }

            // Starts three pixels further in than the main text, at the row top, with 10 pixels
            // spare at the right.
            Rectangle itemRect = new Rectangle(xPos + 3, itemTop, this.ClientSize.Width - (this.VScrollBar.Visible ? this.VScrollBar.Width : 2) - xPos - 10, this.ItemHeight);

            // Word wrap string via the rectangle size.
            if (((realtext.Length * this.maxCharWidth) > itemRect.Size.Width))
            {
                // Trimmed with tittleFont, the font it is drawn in, while the overflow check above
                // still uses maxCharWidth from the main font.
                realtext = WordWrap.TrimOverstep(realtext, itemRect.Size.Width, this.maxCharWidth, tittleFont, gOffScreen);
            }

            gOffScreen.DrawString(realtext, tittleFont, new SolidBrush(itemColor), itemRect);
            
            itemTop = itemTop + ItemHeight;

	        return itemTop;
        }

        /// <summary>
		/// No Content Item Information.
		/// </summary>
		/// <param name="gOffScreen"></param>
		protected override void OnPaintNoContentItem(Graphics gOffScreen)
        {
            // Draws only when the list is empty.
            if (this.Items.Count <= 0)
            {
                // Default paint.
                string outtext = this.NoContentInfor;
                int xPos = 0;
                Font tmpFont = new Font("Tahoma", 9, FontStyle.Regular);
                SizeF strFont = gOffScreen.MeasureString(outtext, tmpFont);
                // Centers the text horizontally: a 100-pixel message in a 240-pixel control starts
                // at x = 70.
                xPos = (int)((this.ClientSize.Width - strFont.Width) / 2);
                // Placed six pixels above one row height down from the top.
                Rectangle itemRect = new Rectangle(xPos, this.itemHeight - 6, (int)(strFont.Width), this.ItemHeight);
                gOffScreen.DrawString(outtext, tmpFont, new SolidBrush(this.ForeColor), itemRect);
            }
        }
        #endregion

        #region Interface OnMouseDown support.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.isLongTap = false;
            this.TapPos = new Point(e.X, e.Y);
            // Each press restarts the hold period.
            this.timer.Enabled = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Stopped before base handling, so a release within the hold time cancels the long
            // press.
            this.timer.Enabled = false;
            base.OnMouseUp(e);
        }

        protected void OnLongTap(EventArgs e)
        {
            if (longTapHandler != null)
            {
                longTapHandler(this, e);
            }
        }
        #endregion

        #region Interface SelectedContactsChanged support.
        /// <summary>
        /// 当列表选中的条目更改时.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void SelectedContactsChanged(object o, EventArgs e)
        {
        }
        #endregion

        #region Public Button for Form to Call

        #region Update
	   /// <summary>
       /// Update all ContactsItem.
       /// </summary>
       /// <param name="contactsList"></param>
       /// <returns></returns>
        public bool UpdateContactsItem(ContactsList contactsList)
        {
            // A null or empty list takes the else branch and clears the view.
            if (contactsList != null && contactsList.Count > 0)
            {
                int setIndex = 0;
                // Refresh Item list.
                //  Full fill items.
                if (this.Items != null && this.SelectedIndex >= 0)
                {
                    // This cast requires the current Items to be a ContactsList whenever there is
                    // a selection. The else branch stores a plain ArrayList but also sets
                    // SelectedIndex to -1.
                    ContactsList cl = (ContactsList)this.Items;
                    Contacts ci = null;
                    // A stale index past the end uses the last contact instead.
                    if (this.SelectedIndex >= this.Items.Count)
                    {
                        ci = (Contacts)cl[this.Items.Count - 1];
                    }
                    else
                    {
                        ci = (Contacts)cl[this.SelectedIndex];
                    }

                    // If no find index, will return -1.
                    setIndex = contactsList.searchContact(ci.SkypeName);
                    // if no return -1, recover index.
                    if (setIndex < 0)
                    {
                        // If the contact is gone, the old position is kept but clamped to the new
                        // last index: selection 5 with 3 new contacts gives 2.
                        setIndex = Math.Min(this.SelectedIndex, contactsList.Count - 1);
                    }
                }
                // With no previous selection, setIndex stays 0 and the first contact is selected.
                this.Items = contactsList;
                this.SelectedIndex = setIndex;
                // The scroll bar is recalculated for the new count before EnsureVisible scrolls to
                // the selection.
                this.CalcVsBar();
                this.EnsureVisible(this.SelectedIndex);
            }
            else
            {
                this.Items = new ArrayList();
                this.SelectedIndex = -1;
                this.EnsureVisible(this.SelectedIndex);
            }
            // Repaints in both branches, and the result is always true.
            this.Invalidate();

            return true;
        }
	    #endregion

        #endregion

        /// <summary>
        /// 根据状态码获取状态图片
        /// </summary>
        /// <param name="status">状态码</param>
        private BuddyStatusImage GetMaskColorBuddyStateImage(PresenceStatus.Status status, bool isForeground)
        {
            // The key joins the status name with "True" or "False", so each status has up to two
            // cached entries, one per isForeground value.
            string cacheKey = "" + status.ToString() + isForeground.ToString();
            if (ContactsListView.cacheStatusImage.ContainsKey(cacheKey))
            {
                return (BuddyStatusImage)ContactsListView.cacheStatusImage[cacheKey];
            }
            else
            {   // New one.
                BuddyStatusImage data = new BuddyStatusImage();
                data.stateImage = AltenoUtils.GetBuddyStateImage(status, isForeground);
                System.Drawing.Imaging.ImageAttributes att = new ImageAttributes();
                // SetColorKey with the same low and high color makes only pixels of exactly that
                // color transparent when drawn.
                Color maskColor = ListBoxEx.GetMaskColor(data.stateImage);
                att.SetColorKey(maskColor, maskColor);
                data.ImageAttr = att;
                
                // Stored on first use. Later calls for the same key return a copy of the struct
                // that holds the same image and attributes references, so the pair is shared.
                ContactsListView.cacheStatusImage[cacheKey] = data;
                return data;
            }
        }
	}
}
