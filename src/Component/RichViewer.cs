/*
 * Shows a scrollable column of styled text runs with an optional head icon and title above them,
 * and opens a run's URL when that run is clicked. Setting HeadIcon, Title or RichTexts, or
 * resizing the control, calls SetControls. SetControls runs FormatText, which lays each RichString
 * out as RichStringBlock entries in objectlist in content coordinates and computes totalheight,
 * and then shows or hides the scroll bar. OnPaint and OnMouseDown map content coordinates to the
 * screen by subtracting the scroll value. EmbededIcon and RichString hold the inputs, and
 * RichStringBlock adds a position and size to a run.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

using Alteno.Utils;
using Alteno.Framework;

namespace Alteno.Component
{
    public class RichViewer : Control
    {
        #region attribute variable

        RichString richTitle;
        RichString[] richTextArray;
        EmbededIcon headIcon = null;
        /// <summary>
        /// Spacing in pixels: the horizontal gap between the icon and the title, the top offset of
        /// a title shown alone, and the gap above the text.
        /// </summary>
        private int titleMargin = 15;
        /// <summary>
        /// RichStringBlock entries in reading order, rebuilt by each FormatText call and read by
        /// OnPaint and OnMouseDown.
        /// </summary>
        ArrayList objectlist = new ArrayList();
        VScrollBar vScrollBar = new VScrollBar();
        /// <summary>
        /// Content height from the last layout; SetControls compares it with Height to decide
        /// whether the scroll bar is shown.
        /// </summary>
        private int totalheight = 0;

        #endregion

        #region Constructor
        public RichViewer()
        {
            // Every change of scroll value repaints, since all drawing offsets depend on it.
            vScrollBar.ValueChanged += new EventHandler(vScrollBar_ValueChanged);
            Controls.Add(vScrollBar);
        }

        #endregion

        #region EventProperty
        void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
        public int ScrollBarValue
        {
            get { return this.vScrollBar.Value; }
            set { this.vScrollBar.Value = value; }
        }

        #endregion

        #region Properties

        public EmbededIcon HeadIcon
        {
            get
            {
                return headIcon;
            }
            set
            {
                headIcon = value;
                // Each of these setters lays the content out again at once, so setting all three
                // runs three layouts.
                SetControls();
            }
        }
        public RichString Title
        {
            get
            {
                return richTitle;
            }
            set
            {
                richTitle = value;
                SetControls();
            }
        }

        public RichString[] RichTexts
        {
            get
            {
                return richTextArray;
            }
            set
            {
                richTextArray = value;
                SetControls();
            }
        }
        #endregion


        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Draw

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Size size = new Size(0, 0);
            if (headIcon != null && headIcon.Image != null)
            {
                // The icon is drawn only if part of it lies below the top edge after scrolling:
                // with icon y 0, height 50 and scroll 60, 0 - 60 + 50 = -10, so it is skipped.
                if (headIcon.Location.Y - vScrollBar.Value + headIcon.Image.Height > 0)
                {
                    // alignCenter
                    if (headIcon.AlignCenter)
                    {
                        // A centred icon gets a full-width band in a fixed colour behind it, as
                        // tall as the image and scrolled with the content.
                        Brush bgBrush = new SolidBrush(Color.FromArgb(204, 153, 204));
                        Rectangle region = new Rectangle(0, -vScrollBar.Value, Width - vScrollBar.Width, headIcon.Image.Height);
                        pe.Graphics.FillRectangle(bgBrush, region);
                        pe.Graphics.DrawImage(headIcon.Image, (Width - headIcon.Image.Width) / 2, headIcon.Location.Y - vScrollBar.Value);
                    }
                    else
                    {
                        pe.Graphics.DrawImage(headIcon.Image, headIcon.Location.X, headIcon.Location.Y - vScrollBar.Value);
                    }
                }
            }
            if (richTitle != null)
            {

                size.Width = (int)pe.Graphics.MeasureString(richTitle.Text, richTitle.Font).Width;
                // Measuring a fixed sample gives a line height that does not depend on the title's
                // own characters.
                size.Height = (int)pe.Graphics.MeasureString("Aqy", richTitle.Font).Height;

                if (headIcon != null && headIcon.Image != null)
                {
                    if (headIcon.Location.Y - vScrollBar.Value + headIcon.Image.Height > 0)
                    {
                        // Beside the icon, the title starts titleMargin after it and is
                        // bottom-aligned with it: with icon y 0, height 50 and a 14-pixel line, it
                        // is drawn at y 36.
                        pe.Graphics.DrawString(richTitle.Text, richTitle.Font, new SolidBrush(richTitle.ForeColor),
                            headIcon.Location.X + headIcon.Image.Width + titleMargin,
                            headIcon.Location.Y - vScrollBar.Value + headIcon.Image.Height - size.Height);
                    }
                }
                else
                {
                    // Without an icon, the title is centred horizontally and drawn titleMargin
                    // below the top, if it is still visible after scrolling.
                    if (size.Height - vScrollBar.Value + titleMargin > 0)
                    {
                        pe.Graphics.DrawString(richTitle.Text, richTitle.Font, new SolidBrush(richTitle.ForeColor),
                        (Width - size.Width) / 2,
                        titleMargin - vScrollBar.Value);
                    }
                }
            }
            for (int i = 0; i < objectlist.Count; i++)
            {
                RichStringBlock rtb = (RichStringBlock)objectlist[i];
                // Layout adds blocks with non-decreasing Y, so the first block starting at or
                // below the bottom edge ends all drawing.
                if (rtb.Y - vScrollBar.Value >= Height)
                    return;
                // Blocks cut off at the top are still drawn, and the text is drawn 3 pixels right
                // of the block's X.
                if (rtb.Y - vScrollBar.Value + rtb.Height > 0)
                    pe.Graphics.DrawString(rtb.Text, rtb.Font, new SolidBrush(rtb.ForeColor), rtb.X + 3, rtb.Y - vScrollBar.Value);
            }
        }
        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SetControls();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down move by one SmallChange step, which is 13 pixels once the bar is set up.
            if (e.KeyCode == Keys.Up)
                Page_Up();
            else if (e.KeyCode == Keys.Down)
                Page_Down();
            base.OnKeyDown(e);
        }
        private void Page_Up()
        {
            if (vScrollBar.Value != 0)
            {
                // The value is clamped at 0: from 10 with a step of 13, it becomes 0 rather than
                // -3.
                if (vScrollBar.Value - vScrollBar.SmallChange > 0)
                    vScrollBar.Value -= vScrollBar.SmallChange;
                else
                    vScrollBar.Value = 0;

            }
        }
        private void Page_Down()
        {
            if (vScrollBar.Value != vScrollBar.Maximum)
            {
                // Scrolling stops at Maximum minus the bar height: with Maximum 500 and height
                // 200, from 290 a step gives 290 + 200 + 13 = 503, which is not below 500, so the
                // value becomes 300.
                if (vScrollBar.Value + vScrollBar.Height + vScrollBar.SmallChange < vScrollBar.Maximum)
                    vScrollBar.Value += vScrollBar.SmallChange;
                else if (vScrollBar.Maximum - vScrollBar.Height > 0)
                    vScrollBar.Value = vScrollBar.Maximum - vScrollBar.Height;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            for (int i = 0; i < objectlist.Count; i++)
            {
                RichStringBlock rtb = (RichStringBlock)objectlist[i];
                // Hit testing uses the block's rectangle shifted by the scroll value; only blocks
                // with a non-empty Url count, and the first match wins.
                if (rtb.IsUrl && PointInRect(new Point(e.X, e.Y), new Rectangle(rtb.X, rtb.Y - vScrollBar.Value, rtb.Width, rtb.Height)))
                {
                    if (rtb.Url.StartsWith("http://") == true || rtb.Url.StartsWith("https://") == true)
                        HelpUtil.exec(rtb.Url, null);
                    else
                        HelpUtil.exec("http://" + rtb.Url, null);
                    break;
                }
            }
        }
        private bool PointInRect(Point pt, Rectangle rect)
        {
            // All four edges count as inside: a point exactly at X + Width is a hit.
            return !(pt.X<rect.X | pt.Y<rect.Y | pt.X > rect.X + rect.Width | pt.Y > (rect.Y + rect.Height));
        }

        #region SetControlsAndResize

        protected void SetControls()
        {
            // The bar width is fixed first because the layout width subtracts it along with a
            // 3-pixel margin.
            vScrollBar.Width = 10;
            // This first layout assumes the bar is shown; if the content then fits, the else
            // branch lays it out again at the wider width.
            FormatText(new Size(this.Width - vScrollBar.Width - 3, this.Height), CreateGraphics());
            if (Height < totalheight)
            {
                vScrollBar.Height = Height;
                vScrollBar.Left = Width - vScrollBar.Width;
                // The scroll bar is positioned in this control's client coordinates, so its top
                // is 0.
                vScrollBar.Top = 0;
                vScrollBar.SmallChange = 13;
                // LargeChange equals the visible height and Maximum equals the content height, so
                // a page step moves one screen of content.
                vScrollBar.LargeChange = vScrollBar.Height;
                vScrollBar.Maximum = totalheight;
                vScrollBar.Show();
            }
            else
            {
                // This layout leaves out only the 3-pixel margin, since the bar is hidden.
                Size size = new Size(Size.Width - 3, Size.Height);
                FormatText(size, CreateGraphics());
                vScrollBar.Hide();
                // The value is reset to 0 so that, with the bar hidden, the content is drawn from
                // the top.
                vScrollBar.Value = 0;
            }
            Invalidate();
        }

        /// <summary>
        /// Lays out richTextArray left to right within size.Width, measuring with gp. reletiveLoc
        /// is the running pen position in content coordinates, and it only moves downward.
        /// </summary>
        private void FormatText(Size size, Graphics gp)
        {
            string text;
            string[] words;
            int fontHeight = 0;
            int spaceWid = 0;
            RichString rts = null;
            RichStringBlock rtb = null;
            Size mysize = new Size(0, 0);
            Point reletiveLoc = new Point(0, 0);

            if (headIcon != null && headIcon.Image != null)
            {
                if (headIcon.AlignCenter)
                {
                    // A centred icon is forced to (0, 0); OnPaint then centres it horizontally on
                    // its own.
                    headIcon.Location = new Point(0, 0);
                }
                // Text starts titleMargin below the icon's bottom; a title drawn beside the icon
                // takes no extra room.
                reletiveLoc.Y = headIcon.Location.Y + headIcon.Image.Height + titleMargin;
            }
            else if (richTitle != null)
            {
                // With only a title, text starts after one title line and two margins, e.g. 14 + 2
                // * 15 = 44.
                reletiveLoc.Y = (int)gp.MeasureString("Aqy", richTitle.Font).Height + titleMargin * 2;
            }


            objectlist.Clear();
            // With no texts, objectlist stays empty and totalheight keeps its value from the
            // previous layout.
            if (richTextArray == null)
                return;

            for (int i = 0; i < richTextArray.Length; i++)
            {
                rts = richTextArray[i];
                fontHeight = (int)gp.MeasureString("Aqy", rts.Font).Height;
                spaceWid = (int)gp.MeasureString(" ", rts.Font).Width;
                //If can fit in the rest width, using a line
                if (reletiveLoc.X + (int)gp.MeasureString(rts.Text, rts.Font).Width <= size.Width)
                {
                    rtb = new RichStringBlock(rts);
                    rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);

                    rtb.Size = new Size((int)gp.MeasureString(rts.Text, rts.Font).Width, fontHeight);

                    objectlist.Add(rtb);

                    // A centred run that fits is re-centred on the layout width and then ends the
                    // line: width 200 and run 80 give X = (200 - 3 - 80) / 2 = 58.
                    if (rtb.AlignCenter)
                    {
                        rtb.X = (size.Width - 3 - rtb.Width) / 2;
                        reletiveLoc.X = 0;
                        reletiveLoc.Y = reletiveLoc.Y + fontHeight;
                    }
                    else if (reletiveLoc.X + rtb.Size.Width + spaceWid < size.Width && !rtb.Text.EndsWith("" + WordWrap.LineSeparator))
                    {
                        // The next run starts one space width later on the same line, unless that
                        // would reach the width or this run ends with WordWrap.LineSeparator.
                        reletiveLoc.X = reletiveLoc.X + rtb.Size.Width + spaceWid;
                    }
                    else
                    {
                        reletiveLoc.X = 0;
                        reletiveLoc.Y = reletiveLoc.Y + fontHeight;
                    }
                }
                else  //need to be wrapped.
                {
                    // The width left on the current line is passed along with the full size, and
                    // the wrapped result is split on WordWrap.LineSeparator into pieces.
                    mysize.Width = size.Width - reletiveLoc.X;
                    text = WordWrap.GetWrappedText(size, mysize, rts.Text, rts.Font,  gp);
                    words = text.Split(new char[] { WordWrap.LineSeparator });
                    if (rts.AlignCenter) //new line
                    {
                        // Centred wrapped text gets one block per piece, each centred on the
                        // control's Width rather than the layout width, and the pen stays on the
                        // last piece's line.
                        for (int k = 0; k < words.Length; k++)
                        {
                            rtb = new RichStringBlock(rts);
                            rtb.Text = words[k];
                            rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                            if (rtb.AlignCenter)
                            {
                                reletiveLoc.X = (Width - 3 - rtb.Width) / 2;
                            }
                            rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);

                            objectlist.Add(rtb);
                            if (k != words.Length - 1)
                            {
                                reletiveLoc.X = 0;
                                reletiveLoc.Y = reletiveLoc.Y + fontHeight;
                            }
                        }
                    }
                    else if (words.Length == 2)
                    {
                        // With two pieces, the first finishes the current line and the second
                        // starts the next line at x 0.
                        string strFirst = words[0];
                        string strSecond = words[words.Length - 1];

                        rtb = new RichStringBlock(rts);
                        rtb.Text = strFirst;
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                        objectlist.Add(rtb);

                        reletiveLoc.X = 0;
                        reletiveLoc.Y = reletiveLoc.Y + fontHeight;
                        rtb = new RichStringBlock(rts);
                        rtb.Text = strSecond;
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                        objectlist.Add(rtb);



                    }
                    else if (words.Length > 2)
                    {
                        string strFirst = words[0];
                        string strSecond = words[words.Length - 1];
                        // The middle block keeps the inner separators and one trailing separator:
                        // writing the separator as |, the text ab|cd|ef gives Substring(3, 8 - 2 -
                        // 2 - 1) = cd|.
                        string strThird = text.Substring(strFirst.Length + 1, text.Length - strFirst.Length - strSecond.Length - 1);

                        rtb = new RichStringBlock(rts);
                        rtb.Text = strFirst;
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                        objectlist.Add(rtb);
                        reletiveLoc.X = 0;
                        reletiveLoc.Y = reletiveLoc.Y + rtb.Size.Height;

                        rtb = new RichStringBlock(rts);
                        rtb.Text = strThird;
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        // The middle block spans the full layout width and one line height per
                        // middle piece, e.g. 3 pieces of 14 pixels give a height of 42.
                        rtb.Size = new Size(size.Width, fontHeight * (words.Length - 2));
                        objectlist.Add(rtb);
                        reletiveLoc.X = 0;
                        reletiveLoc.Y = reletiveLoc.Y + rtb.Size.Height;

                        rtb = new RichStringBlock(rts);
                        rtb.Text = strSecond;
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                        objectlist.Add(rtb);

                    }
                    else if (words.Length == 1)
                    {
                        rtb = new RichStringBlock(rts);
                        rtb.Text = words[0];
                        rtb.Location = new Point(reletiveLoc.X, reletiveLoc.Y);
                        rtb.Size = new Size((int)gp.MeasureString(rtb.Text, rts.Font).Width, fontHeight);
                        objectlist.Add(rtb);
                    }

                    // Continues after the last block placed. A single piece is placed as one
                    // block on the current line.
                    if (rtb != null)
                    {
                        // An empty last piece, or one that leaves no room for a following space,
                        // moves the pen to the next line.
                        if (reletiveLoc.X + rtb.Size.Width + spaceWid < size.Width && rtb.Text != "")
                        {
                            reletiveLoc.X = reletiveLoc.X + rtb.Size.Width + spaceWid;
                        }
                        else
                        {
                            reletiveLoc.X = 0;
                            reletiveLoc.Y = reletiveLoc.Y + fontHeight;
                        }
                    }
                }
            }

            // One more line height is added so the last line is counted. fontHeight is that of the
            // last RichString, or 0 for an empty array.
            this.totalheight = reletiveLoc.Y + fontHeight;
        }
        #endregion
    }

    /// <summary>
    /// Image and position for RichViewer's head icon. Location is in content coordinates, and the
    /// layout resets it to (0, 0) when AlignCenter is set.
    /// </summary>
    public class EmbededIcon
    {
        private System.Drawing.Image image;
        private Point iconPos;
        private bool alignCenter;

        public EmbededIcon(Image image)
        {
            this.image = image;
        }

        public EmbededIcon(Image image, Point location)
        {
            this.image = image;
            this.iconPos = location;
        }

        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }
        public Point Location
        {
            get
            {
                return this.iconPos;
            }
            set
            {
                this.iconPos = value;
            }
        }
        public bool AlignCenter
        {
            get
            {
                return this.alignCenter;
            }
            set
            {
                alignCenter = value;
            }
        }
    }

    /// <summary>
    /// One styled run of text for RichViewer; a non-empty Url makes it clickable.
    /// </summary>
    public class RichString
    {
        bool alignCenter = false;
        string text;
        System.Drawing.Font font;
        System.Drawing.Color foreColor;
        string url;
        public bool AlignCenter
        {
            get
            {
                return this.alignCenter;
            }
            set
            {
                this.alignCenter = value;
            }
        }
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }
        public Font Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }
        public Color ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;
            }
        }

        /// <summary>
        /// True for any non-null, non-empty Url; no format check is made here.
        /// </summary>
        public bool IsUrl
        {
            get
            {
                if (url != "" && url != null)
                    return true;
                else
                    return false;
            }
        }
        public string Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        public RichString() { }
        public RichString(string text, Font font, Color foreColor)
        {
            this.text = text;
            this.font = font;
            this.foreColor = foreColor;
        }
        public RichString(string text, Font font, Color foreColor, string url)
        {
            this.text = text;
            this.font = font;
            this.foreColor = foreColor;
            this.url = url;
        }
        public RichString(string text, Font font, Color foreColor, string url, bool alignCenter)
        {
            this.text = text;
            this.font = font;
            this.foreColor = foreColor;
            this.url = url;
            this.alignCenter = alignCenter;
        }
    }

    /// <summary>
    /// A run of a RichString placed by RichViewer's layout, at Location and of Size in content
    /// coordinates.
    /// </summary>
    public class RichStringBlock : RichString
    {
        private Point location;
        private Size size;

        /// <summary>
        /// Copies the run's text, font, colour, URL and centring; Location and Size stay empty
        /// until the layout sets them.
        /// </summary>
        public RichStringBlock(RichString rs)
            : base(rs.Text, rs.Font, rs.ForeColor, rs.Url, rs.AlignCenter)
        {
        }

        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// X has a setter because the layout re-centres a block horizontally after placing it; Y
        /// changes only through Location.
        /// </summary>
        public int X
        {
            get { return location.X; }
            set { location.X = value; }
        }

        public int Y
        {
            get { return location.Y; }
        }

        public int Width
        {
            get { return size.Width; }
        }

        public int Height
        {
            get { return size.Height; }
        }
    }
}
