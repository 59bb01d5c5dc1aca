/*
 * Draws an animated progress strip: a left cap, a right cap, grey border lines along the top and
 * bottom, and a row of diamond images that grows between them. A timer, started in the constructor
 * with a one-second interval, advances currentIndex and invalidates the control. OnPaint draws
 * currentIndex diamonds into contentBitmap and copies that bitmap to the screen. OnResize snaps
 * the size, sets max and allocates contentBitmap, which OnPaint relies on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;

namespace Alteno.Component
{
    public class ProcessEx : Control
    {
        /// <summary>
        /// Number of grey lines on each of the top and bottom edges; it is also the y offset of the
        /// diamonds and half of the extra height around them.
        /// </summary>
        public const int LINE_COUNT = 2;
        private Pen linePen;
        private Timer timer;
        private Image leftImage, rightImage, diamondsImage;
        private Bitmap contentBitmap;
        private int max;
        private int currentIndex;

        public ProcessEx()
        {
            max = 10;
            currentIndex = 0;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            leftImage = Alteno.Framework.ResourceManager.Instance.GetImage("img_progressbarleft");
            rightImage = Alteno.Framework.ResourceManager.Instance.GetImage("img_progressbarright");
            diamondsImage = Alteno.Framework.ResourceManager.Instance.GetImage("img_line");

            //------------[Tick]-----------
            this.timer = new Timer();
            this.timer.Interval = 1000;
            this.timer.Enabled = true;
            this.timer.Tick += new EventHandler(timer_Tick);

            this.linePen = new Pen(Color.Gray);
        }

        #region Methods
        /// <summary>
        /// Pauses the timer
        /// </summary>
        public void CLoseTimer()
        {
            // Only the timer stops; currentIndex keeps its value, so the strip stays at its last
            // count.
            timer.Enabled = false;
        }

        /// <summary>
        /// Occurs when the timer ticks
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected void timer_Tick(object o,
            System.EventArgs e)
        {

            currentIndex++;
            // The count cycles through 1 to max. With max 6 it goes 1, 2, ..., 6, 1, so after the
            // first tick the strip never shows zero diamonds.
            if (currentIndex > max)
                currentIndex = 1;

            Invalidate();
         }
        #endregion

        #region Events
        protected override void OnResize(EventArgs e)
        {
            int iDelta;
            // A width that does not exceed both caps plus one diamond is set to exactly that
            // minimum.
            if (Size.Width > diamondsImage.Width + leftImage.Width + rightImage.Width)
            {
                // The width is trimmed so the space between the caps holds a whole number of
                // diamonds: with caps of 10 and a 20-pixel diamond, width 125 gives (125 - 20) %
                // 20 = 5, so the width becomes 120.
                iDelta = (Size.Width - leftImage.Width - rightImage.Width) % diamondsImage.Width;

                if (iDelta > 0)
                    this.Size = new Size(Size.Width - iDelta, Size.Height);

            }
            else
                this.Size = new Size(diamondsImage.Width + leftImage.Width + rightImage.Width, Size.Height);

            // The height is kept at no less than the diamond height plus two border lines on each
            // side, e.g. 16 + 4 = 20.
            if (Size.Height < diamondsImage.Height + LINE_COUNT*2)
                this.Size = new Size(Size.Width, diamondsImage.Height + LINE_COUNT*2);

            // max counts diamonds across the whole width, caps included: 120 / 20 = 6.
            max = Size.Width / diamondsImage.Width;
            // The bitmap is rebuilt on every resize, at the snapped width and the fixed strip
            // height rather than the control height.
            contentBitmap = new Bitmap(Size.Width, diamondsImage.Height + LINE_COUNT*2);

            base.OnResize(e);
        }

            protected override void OnPaint(PaintEventArgs e)
        {
            using (Graphics gx_temp = Graphics.FromImage(contentBitmap))
            {
                gx_temp.FillRectangle(new SolidBrush(Color.White), 0, 0, contentBitmap.Width, contentBitmap.Height);
                gx_temp.DrawImage(leftImage, 0, 0);

                for(int i = 0; i < LINE_COUNT; i ++)
                {
                    gx_temp.DrawLine(linePen, leftImage.Width, i, contentBitmap.Width - rightImage.Width, i);
                    // Line i from the top and line i from the bottom, so LINE_COUNT lines appear
                    // on each edge.
                    gx_temp.DrawLine(linePen, leftImage.Width, contentBitmap.Height - i - 1, contentBitmap.Width - rightImage.Width, contentBitmap.Height - i - 1);
                }

                // Diamonds are laid left to right from the end of the left cap, one diamond width
                // apart, and the right cap is drawn over them afterwards.
                for (int i = 0; i < currentIndex; i++)
                    gx_temp.DrawImage(diamondsImage, leftImage.Width + diamondsImage.Width * i, LINE_COUNT);
               
                gx_temp.DrawImage(rightImage, contentBitmap.Width - rightImage.Width, 0);
            }
            e.Graphics.DrawImage(contentBitmap, 0, 0);
            base.OnPaint(e);
        }
        #endregion

        #region Properties
        /// <summary>
        /// set delegate to timer tick 
        /// </summary>
        private System.EventHandler TimerTick
        {
            // Each assignment adds another handler to the timer.
            set { this.timer.Tick += value; }
        }

        /// <summary>
        /// Gets or sets whether the lapse timer is enabled
        /// </summary>
        public bool TimerEnabled
        {
            get { return this.timer.Enabled; }
            set { this.timer.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets lapse timer interval in milliseconds
        /// </summary>
        public int TimerInterval
        {
            get { return this.timer.Interval; ; }
            set { this.timer.Interval = value; }
        }
        #endregion
    }
}
