/*
 * Shows a modal text prompt chosen by a key. The key picks a set of resource keys from a static
 * table, and InputQuery turns them into softkey texts, a title, a body and an icon. It then builds
 * the controls inside a scrollable panel, shows the dialog and disposes the form once the dialog
 * returns. Enter or the left softkey closes with CLICK_LEFT, and the Closing handler then copies
 * the text box into TextValue. The right softkey, or Escape while the box is empty, closes with
 * CLICK_RIGHT and leaves TextValue as it was. The portrait, landscape and Treo overrides only move
 * controls that InputQuery has already created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using Alteno.Framework;
using Alteno.Utils;
using Microsoft.WindowsCE.Forms;
using vScrollBarEx;


namespace Alteno.Form
{
    /// <summary>
    /// An instance serves a single query, because the private InputQuery disposes the form after
    /// ShowDialog returns.
    /// </summary>
    public class TextInputQueryForm : BaseForm
    {
        /// <summary>
        /// Before the dialog opens, this value fills the input box. After a left-softkey or Enter
        /// close, it holds the edited text.
        /// </summary>
        public string TextValue
        {
            get { return textValue; }
            set { textValue = value; }
        }

        const int portMargin = 8;
        /// <summary>
        /// In landscape this is the left inset of the icon, body and input box. In portrait it is
        /// the amount taken off the title, body and input box widths.
        /// </summary>
        const int landMargin = 16;

        /// <summary>
        /// Scratch height shared by the layout methods: it holds the title's measured height first,
        /// then the body's.
        /// </summary>
        private int ht1 = 0;

        /// <summary>
        /// ClickState starts as CLICK_LEFT. A close that goes through neither softkey handler
        /// therefore still counts as a left click, and the Closing handler keeps the text.
        /// </summary>
        public TextInputQueryForm()
        {
            ClickState = ClickStates.CLICK_LEFT;
            InitializeComponent();
        }

        /// <summary>
        /// Passes null parameters, so the body string is fetched without arguments and TextValue is
        /// not seeded from them.
        /// </summary>
        public void InputQuery(string key)
        {
            InputQuery(key, null);
        }

        /// <summary>
        /// An unknown key makes the Hashtable return null, and the unboxing cast to the struct then
        /// throws. Only the body lookup receives paramMes. The call blocks until the dialog closes.
        /// Example: InputQuery("SM-9", new[] { "Lunch" }) sets textValue to "Lunch", so the box
        /// opens showing Lunch with the caret at the end.
        /// </summary>
        public void InputQuery(string key, string[] paramMes)
        {
            TextInputQueryStruct tistruct = (TextInputQueryStruct)ht[key];
            string lskText = ResourceManager.Instance.GetResourceString(tistruct.LskItemKey);
            string rskText = ResourceManager.Instance.GetResourceString(tistruct.RskItemKey);
            string messageTitle = ResourceManager.Instance.GetResourceString(tistruct.MessageTitleKey);
            string messageBody = ResourceManager.Instance.GetResourceString(tistruct.MessageBodyKey, paramMes);
            // Seeds the "textValue" member with the current value.
            if (key.CompareTo("SM-9") == 0 && paramMes != null && paramMes.Length > 0)
                textValue = paramMes[0];
            // The image is used without a check below (icon.Size), so the key's IconBoxKey must
            // resolve to an image.
            Image icon = ResourceManager.Instance.GetImage(tistruct.IconBoxKey);
            InputQuery(lskText, rskText, messageTitle, messageBody, icon);
        }

        /// <summary>
        /// Adds nothing and only forwards to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the whole control tree on every call, and g measures the text during layout.
        /// ShowDialog blocks here, and Dispose runs once it returns.
        /// </summary>
        private void InputQuery(string lskText, string rskText, string messageTitleTx, string messageBodyTx, Image icon)
        {
            using (Graphics g = CreateGraphics())
            {
                panel1 = new Panel();
                mainPanel = new Panel();
                vScrollBarEx1 = new VScrollBarEx();
                mainMenu = new MainMenu();

                // Set Left SoftKey button text 
                lskItem = new MenuItem();
                // For blank or whitespace text the item is still added, so the menu always has two
                // entries, but it gets no text and no click handler. Enter and Escape still reach
                // the handlers through button_KeyPress.
                if (lskText != null && lskText.Trim().Length > 0)
                {
                    lskItem.Text = lskText;
                    lskItem.Click += new EventHandler(lskItem_Click);
                }

                // Set Right SoftKey button text 
                rskItem = new MenuItem();
                if (rskText != null && rskText.Trim().Length > 0)
                {
                    rskItem.Text = rskText;
                    rskItem.Click += new EventHandler(rskItem_Click);
                }

                // Adding right and left Softkey to main menu
                mainMenu.MenuItems.Add(lskItem);
                mainMenu.MenuItems.Add(rskItem);
                Menu = mainMenu;

                // IconBox
                iconBox = new PictureBox();
                iconBox.SizeMode = PictureBoxSizeMode.StretchImage;
                // Sizing the box to the image makes StretchImage draw it unscaled.
                iconBox.ClientSize = icon.Size;
                iconBox.Image = icon;
                iconBox.Location = new Point(15, 10);
                
                // messageTitle
                messageTitle = new Label();
                messageTitle.Location = new Point(70, 30);
                // The title gets room for two lines of its measured height, for example 13 px
                // becomes 26 px. Its width leaves 90 px for the icon column and the right edge,
                // and the text is then wrapped to fit that size.
                messageTitle.Size = new Size(ClientSize.Width - 90,
                    2 * (int)g.MeasureString(messageTitleTx, messageTitle.Font).Height);
                messageTitle.Text = WordWrap.GetWrappedText(messageTitle.Size, messageTitleTx,
                    messageTitle.Font, g);

                // messageBody
                messageBody = new Label();
                // The body starts 10 px below whichever is lower, the title or the icon.
                messageBody.Location = new Point(15, (messageTitle.Bottom > iconBox.Bottom)
                    ? messageTitle.Bottom + 10 : iconBox.Bottom + 10);
                // The body gets room for four lines of measured height and is wrapped the same way
                // as the title.
                messageBody.Size = new Size(ClientSize.Width - 20,
                    4 * (int)g.MeasureString(messageBodyTx, messageBody.Font).Height);
                messageBody.Text = WordWrap.GetWrappedText(messageBody.Size, messageBodyTx,
                    messageBody.Font, g);

                // inputBox
                inputBox = new TextBox();
                inputBox.Font = new Font("Segoe Condensed", 9, FontStyle.Regular);
                inputBox.Location = new Point(8, 120);
                inputBox.Size = new Size(290, 24);
                inputBox.KeyPress += new KeyPressEventHandler(button_KeyPress);
                // The box is seeded with the current textValue, and the next line puts the caret
                // after the last character.
                inputBox.Text = textValue;
                inputBox.SelectionStart = inputBox.Text.Length;
                inputBox.GotFocus+=new EventHandler(inputBox_GotFocus);
                inputBox.LostFocus+=new EventHandler(inputBox_LostFocus);
                inputBox.Enabled = true;
                inputBox.BringToFront();
                // The Load handler calls Focus again while the form opens.
                inputBox.Focus();

                // Adding controls to this.
                panel1.Controls.Add(inputBox);
                panel1.Controls.Add(iconBox);
                panel1.Controls.Add(messageTitle);
                panel1.Controls.Add(messageBody);

                panel1.Location = new Point(0, 0);
                // panel1 is 200 px high and sits inside mainPanel, which is 188 px high and clips
                // it. vScrollBarEx1 is bound to panel1 through PanelBindings.
                panel1.Size = new Size(320, 200);

                mainPanel.Controls.Add(vScrollBarEx1);
                mainPanel.Controls.Add(panel1);
                mainPanel.Location = new Point(0, 0);
                mainPanel.Size = new Size(320, 188);

                vScrollBarEx1.Location = new Point(310, 0);
                vScrollBarEx1.PanelBindings = panel1;
                vScrollBarEx1.Size = new Size(10, 185);

                // Adding controls to this.
                ClientSize = new Size(320, 200);
                Controls.Add(mainPanel);

                // Bypassing the "Load" Event. 
                ResLoaded = true;

                // Showing form.
                ShowDialog();
                // By this point the Closing handler has copied the text, so the caller can still
                // read TextValue after disposal.
                Dispose();

            } // using
        }

        /// <summary>
        /// Built once when the type initializes. Each entry maps a query key to the resource keys
        /// for the icon, title, body, left softkey and right softkey.
        /// </summary>
        static Hashtable ht = InitHashtable();

        PictureBox iconBox;
        Label messageTitle;
        Label messageBody;
        // inputBox
        TextBox inputBox;
        /// <summary>
        /// screenTitle is filled in Load. textValue backs TextValue.
        /// </summary>
        string screenTitle, textValue;

        // Main Menu        
        MainMenu mainMenu;

        // Buttons
        MenuItem lskItem, rskItem;

        Panel panel1;
        Panel mainPanel;
        private VScrollBarEx vScrollBarEx1;

        /// <summary>
        /// Sets a provisional 320x220 size and caption; InputQuery later sets ClientSize to
        /// 320x200. It also wires Load and Closing, and these handlers rely on the controls
        /// InputQuery creates.
        /// </summary>
        private void InitializeComponent()
        {
            ClientSize = new Size(320, 220);
            this.Text = "alteNo";

            Load += new EventHandler(TextInputQueryForm_Load);
            Closing += new CancelEventHandler(TextInputQueryForm_Closing);
        }
        /// <summary>
        /// Replaces the caption with a resource string and focuses the input box, which exists
        /// because InputQuery builds it before ShowDialog.
        /// </summary>
        private void TextInputQueryForm_Load(object sender, EventArgs e)
        {
            screenTitle = ResourceManager.Instance.GetResourceString("product_name_short");
            this.Text = screenTitle;
            inputBox.Focus();
        }

        /// <summary>
        /// Escape cancels only when the box is focused and empty, so with text in it Escape falls
        /// through and does nothing. Enter always confirms. Both call the click handlers directly,
        /// so they work even when a softkey has no text.
        /// </summary>
        private void button_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // if key is "Escape"
                case '\x1B':
                    if (inputBox.Focused && string.Equals(inputBox.Text, ""))
                        rskItem_Click(sender, e);
                    break;
                // if key is "Enter"
                case '\r':
                    lskItem_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Records the left choice before Close, because Close raises Closing, and that handler
        /// decides from ClickState whether to save the text.
        /// </summary>
        private void lskItem_Click(object sender, EventArgs e)
        {
            ClickState = ClickStates.CLICK_LEFT;
            Close();
        }

        /// <summary>
        /// CLICK_RIGHT makes the Closing handler skip the copy, so TextValue keeps its value from
        /// before the dialog.
        /// </summary>
        private void rskItem_Click(object sender, EventArgs e)
        {
            ClickState = ClickStates.CLICK_RIGHT;
            Close();
        }
        /// <summary>
        /// Registers the only key in the table. The arguments follow the order icon, title, body,
        /// left softkey, right softkey.
        /// </summary>
        private static Hashtable InitHashtable()
        {
            Hashtable ht = new Hashtable();
            ht.Add("SM-9", getTextInputTypes("img_note_info",
                "", "query_chat_set_topic", "cmd_save", "cmd_cancel"));
            return ht;
        }


        /// <summary>
        /// Copies the five resource keys into a new struct, field by field in parameter order.
        /// </summary>
        private static TextInputQueryStruct getTextInputQueryStruct(string paramIconBoxKey,
            string paramMessageTitleKey, string paramMessageBodyKey,
            string paramLskItemKey, string paramRskItemKey)
        {
            TextInputQueryStruct qstruct = new TextInputQueryStruct();
            qstruct.IconBoxKey = paramIconBoxKey;
            qstruct.MessageTitleKey = paramMessageTitleKey;
            qstruct.MessageBodyKey = paramMessageBodyKey;
            qstruct.LskItemKey = paramLskItemKey;
            qstruct.RskItemKey = paramRskItemKey;
            return qstruct;
        }

        /// <summary>
        /// Same mapping as getTextInputQueryStruct; this is the one InitHashtable uses.
        /// </summary>
        private static TextInputQueryStruct getTextInputTypes(string paramIconBoxKey,
            string paramMessageTitleKey, string paramMessageBodyKey,
            string paramLskItemKey, string paramRskItemKey)
        {
            TextInputQueryStruct qstruct = new TextInputQueryStruct();
            qstruct.IconBoxKey = paramIconBoxKey;
            qstruct.MessageTitleKey = paramMessageTitleKey;
            qstruct.MessageBodyKey = paramMessageBodyKey;
            qstruct.LskItemKey = paramLskItemKey;
            qstruct.RskItemKey = paramRskItemKey;
            return qstruct;
        }

        /// <summary>
        /// Portrait resize
        /// </summary>
        /// <param name="panelHeight"></param>
        protected override void SetUIforPortrait(int panelHeight)
        {
            using (Graphics g = CreateGraphics())
            {
                // A nonzero panelHeight shrinks the visible area and turns scrolling on, starting
                // from the top. Example: with ClientSize 320x200 and panelHeight 60, mainPanel
                // becomes 320x140 and the bar sits at x 310, 10x140. Zero uses full screen width
                // and hides the bar.
                if (panelHeight != 0)
                {
                    vScrollBarEx1.Value = 0;
                    vScrollBarEx1.Visible = true;

                    panel1.Bounds = new Rectangle(Left, 0, Width - 10, Height);

                    mainPanel.Bounds = new Rectangle(Left, 0, ClientSize.Width, ClientSize.Height - panelHeight);

                    vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0, 10, ClientSize.Height - panelHeight);

                    vScrollBarEx1.SetScrollState();
                }
                else
                {
                    panel1.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                    mainPanel.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);

                    vScrollBarEx1.Visible = false;
                }
                // Places the icon 8 px in and 20 px below its parent's top. The other controls are
                // placed relative to the icon's edges.
                iconBox.Bounds = new Rectangle(8, iconBox.Parent.Top + 20, iconBox.Image.Width,
                    iconBox.Image.Height);


                // Measures the already wrapped text, so its line breaks count toward the height.
                ht1 = (int)g.MeasureString(messageTitle.Text, messageTitle.Font).Height;

                // The title sits right of the icon with its bottom aligned to the icon's bottom.
                // Example: an icon at y 20 with height 48 ends at 68, so a 13 px title starts at y
                // 55.
                messageTitle.Bounds = new Rectangle(iconBox.Right,
                   iconBox.Bottom - ht1,
                    iconBox.Parent.Width - iconBox.Width - landMargin,
                    ht1);

                ht1 = (int)g.MeasureString(messageBody.Text, messageBody.Font).Height;

                // The body starts 5 px below the icon, and the input box, fixed at 20 px high,
                // starts 5 px below the body.
                messageBody.Bounds = new Rectangle(8, iconBox.Bottom + 5,
                    iconBox.Parent.Width - landMargin,
                    ht1);

                inputBox.Bounds = new Rectangle(8, messageBody.Bottom + 5,
                    iconBox.Parent.Width - landMargin,
                    20);

            }//using
        }

        protected override void SetUIforLandscape(int panelHeight)
        {
            // Same steps as portrait, but with a 16 px inset, the icon 15 px below the top and
            // widths reduced by 32.
            using (Graphics g = CreateGraphics())
            {
                if (panelHeight != 0)
                {
                    vScrollBarEx1.Value = 0;
                    vScrollBarEx1.Visible = true;

                    panel1.Bounds = new Rectangle(Left, 0, Width - 10, Height);

                    mainPanel.Bounds = new Rectangle(Left, 0, ClientSize.Width, ClientSize.Height - panelHeight);

                    vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0,
                        10, ClientSize.Height - panelHeight);

                    vScrollBarEx1.SetScrollState();
                }
                else
                {
                    panel1.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                    mainPanel.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);

                    vScrollBarEx1.Visible = false;
                }

                iconBox.Bounds = new Rectangle(landMargin, iconBox.Parent.Top + 15, iconBox.Image.Width,
                     iconBox.Image.Height);


                ht1 = (int)g.MeasureString(messageTitle.Text, messageTitle.Font).Height;

                messageTitle.Bounds = new Rectangle(iconBox.Right,
                   iconBox.Bottom - ht1,
                    iconBox.Parent.Width - iconBox.Width - 32,
                    ht1);

                ht1 = (int)g.MeasureString(messageBody.Text, messageBody.Font).Height;

                messageBody.Bounds = new Rectangle(landMargin, iconBox.Bottom + 5,
                    iconBox.Parent.Width - 32,
                    ht1);

                inputBox.Bounds = new Rectangle(landMargin, messageBody.Bottom + 5,
                    iconBox.Parent.Width - 32,
                    20);

            }//using
        }

        /// <summary>
        /// Holds the five resource keys for one query. As a value type, it is copied out of the
        /// Hashtable when InputQuery unboxes it.
        /// </summary>
        public struct TextInputQueryStruct
        {
            private string iconBoxKey;
            private string messageTitleKey;
            private string messageBodyKey;
            private string lskItemKey;
            private string rskItemKey;

            public string IconBoxKey
            {
                get { return iconBoxKey; }
                set { iconBoxKey = value; }
            }
            public string MessageTitleKey
            {
                get { return messageTitleKey; }
                set { messageTitleKey = value; }
            }
            public string MessageBodyKey
            {
                get { return messageBodyKey; }
                set { messageBodyKey = value; }
            }
            public string LskItemKey
            {
                get { return lskItemKey; }
                set { lskItemKey = value; }
            }
            public string RskItemKey
            {
                get { return rskItemKey; }
                set { rskItemKey = value; }
            }
        }
               

        /// <summary>
        /// Resize for Treo phones.
        /// </summary>
        /// <param name="panelHeight"></param>
        protected override void SetUIforTreo(int panelHeight)
        {
            // Same steps as portrait, but with the icon 15 px below the top and an input box 22 px
            // high.
            using (Graphics g = CreateGraphics())
            {
                if (panelHeight != 0)
                {
                    vScrollBarEx1.Value = 0;
                    vScrollBarEx1.Visible = true;

                    panel1.Bounds = new Rectangle(Left, 0, Width - 10, Height);

                    mainPanel.Bounds = new Rectangle(Left, 0, ClientSize.Width, ClientSize.Height - panelHeight);

                    vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0,
                        10, ClientSize.Height - panelHeight);

                    vScrollBarEx1.SetScrollState();
                }
                else
                {
                    panel1.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                    mainPanel.Bounds = new Rectangle(Left, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);

                    vScrollBarEx1.Visible = false;
                }
                iconBox.Bounds = new Rectangle(8, iconBox.Parent.Top + 15, iconBox.Image.Width, iconBox.Image.Height);


                ht1 = (int)g.MeasureString(messageTitle.Text, messageTitle.Font).Height;

                messageTitle.Bounds = new Rectangle(iconBox.Right,
                   iconBox.Bottom - ht1,
                    iconBox.Parent.Width - iconBox.Width - 16,
                    ht1);

                ht1 = (int)g.MeasureString(messageBody.Text, messageBody.Font).Height;
                
                messageBody.Bounds = new Rectangle(8, iconBox.Bottom + 5, iconBox.Parent.Width - 16, ht1);

                inputBox.Bounds = new Rectangle(8, messageBody.Bottom + 5, iconBox.Parent.Width - 16, 22);

            }//using


        }

        /// <summary>
        /// NativeMethods.GetFocus returns the native handle of the control that now has focus, and
        /// the message below is sent to that handle.
        /// </summary>
        private void inputBox_GotFocus(object sender, EventArgs e)
        {
            // Set the input mode of the focused control.
            IntPtr hwndKP1 = NativeMethods.GetFocus();
            NativeMethods.SendMessage(hwndKP1, 0xde, 0x00, 0x02);
            // Move the caret to the end of the text.
            inputBox.SelectionStart = inputBox.Text.Length;
        }

        /// <summary>
        /// Resets the caret to the start; GotFocus moves it back to the end the next time the box
        /// gains focus.
        /// </summary>
        private void inputBox_LostFocus(object sender, EventArgs e)
        {
            inputBox.SelectionStart = 0;
        }

        /// <summary>
        /// Only a left-click close copies the box into TextValue; any other ClickState leaves it
        /// unchanged.
        /// </summary>
        private void TextInputQueryForm_Closing(object sender, CancelEventArgs e)
        {
            if (ClickState == ClickStates.CLICK_LEFT)
            {
                TextValue = inputBox.Text;
            }
        }


    }
}
