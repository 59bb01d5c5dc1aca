using System;
using System.Drawing;
using System.Windows.Forms;

using vScrollBarEx;

namespace Alteno.Form
{
    /// <summary>
    /// Base of the message screens: an icon at the top left, the title beside it and the content
    /// below, on a panel that scrolls when the text is taller than the screen. Subclasses set
    /// pbx_icon.Image, title and content and supply the soft keys. The layout is made by DoLayout
    /// and again on Load, so values set after DoLayout still show.
    /// </summary>
    public class MsgScrollForm : BaseForm
    {
        private const int MARGIN = 10;
        private const int SCROLL_WIDTH = 10;

        protected PictureBox pbx_icon;
        protected string title;
        protected string content;

        private Panel mainPanel;
        private Panel viewPanel;
        private Label titleLabel;
        private Label contentLabel;
        private VScrollBarEx vScrollBarEx1;

        public MsgScrollForm()
        {
            pbx_icon = new PictureBox();
            pbx_icon.SizeMode = PictureBoxSizeMode.AutoSize;
            titleLabel = new Label();
            titleLabel.Font = new Font(defaultFont.Name, defaultFont.Size, FontStyle.Bold);
            contentLabel = new Label();
            viewPanel = new Panel();
            vScrollBarEx1 = new VScrollBarEx();
            vScrollBarEx1.PanelBindings = viewPanel;
            // The bar sizes itself to its parent, so both sit in a panel of the client size.
            mainPanel = new Panel();
            mainPanel.Controls.Add(vScrollBarEx1);
            mainPanel.Controls.Add(viewPanel);
            Controls.Add(mainPanel);
            // The keys reach OnKeyDown and the subclasses' KeyDown handlers on the form even
            // when a control has the focus.
            KeyPreview = true;
            Load += new EventHandler(MsgScrollForm_Load);
        }

        /// <summary>
        /// Only the setter is used (before the balance notice); the value changes nothing here.
        /// </summary>
        public bool IsSpecialPrcs { protected get; set; }

        private void MsgScrollForm_Load(object sender, EventArgs e)
        {
            DoLayout();
        }

        /// <summary>
        /// Up and Down scroll the content by a step.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
                vScrollBarEx1.Page_Up();
            else if (e.KeyCode == Keys.Down)
                vScrollBarEx1.Page_Down();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Places the icon (if it has an image), the title to its right and the content below
        /// both, each label as tall as its wrapped text, and sets the scroll bar to the panel.
        /// pbx_icon may have been replaced by a subclass, so the panel is refilled each time.
        /// </summary>
        public override void DoLayout()
        {
            base.DoLayout();
            using (Graphics g = CreateGraphics())
            {
                int width = ClientSize.Width - SCROLL_WIDTH;
                viewPanel.Controls.Clear();
                viewPanel.Controls.Add(pbx_icon);
                viewPanel.Controls.Add(titleLabel);
                viewPanel.Controls.Add(contentLabel);

                pbx_icon.Location = new Point(MARGIN, MARGIN);
                pbx_icon.Visible = pbx_icon.Image != null;
                int left = pbx_icon.Visible ? pbx_icon.Right + MARGIN : MARGIN;
                titleLabel.Text = title;
                titleLabel.Bounds = new Rectangle(left, MARGIN, width - left - MARGIN,
                    (int)g.MeasureString(titleLabel.Text, titleLabel.Font, width - left - MARGIN).Height + 2);

                int top = Math.Max(titleLabel.Bottom, pbx_icon.Visible ? pbx_icon.Bottom : 0) + MARGIN;
                contentLabel.Text = content;
                contentLabel.Bounds = new Rectangle(MARGIN, top, width - 2 * MARGIN,
                    (int)g.MeasureString(contentLabel.Text, contentLabel.Font, width - 2 * MARGIN).Height + 2);

                mainPanel.Bounds = ClientRectangle;
                viewPanel.Bounds = new Rectangle(0, 0, width, Math.Max(ClientSize.Height, contentLabel.Bottom + MARGIN));
                vScrollBarEx1.Value = 0;
                vScrollBarEx1.Visible = true;
                vScrollBarEx1.Bounds = new Rectangle(width, 0, SCROLL_WIDTH, ClientSize.Height);
                vScrollBarEx1.SetScrollState();
            }
        }
    }
}
