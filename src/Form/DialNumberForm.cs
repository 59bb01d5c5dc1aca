/*
 * A Windows Mobile dialog collects a phone number to dial, typed into a filtered text box or
 * picked from the contacts or SIM phonebook, and hands it on through
 * DataRepository.Instance.TempDataModel. The call menu item, the Talk key and Enter set ClickState
 * and close the form. DialNumberForm_Closing then validates the number, cancels the close on a bad
 * number, and stores a "+"-prefixed number with ExeResult.OK. The cancel menu item and the End key
 * store ExeResult.CANCEL instead. Three layout overrides place the same controls for portrait,
 * landscape and Treo screens and share the ht and wt scratch fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Forms;

using Alteno.Component;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

using Alteno.Utils.Sim;
using Clipboard = Alteno.Utils.Clipboard;

namespace Alteno.Form
{
    /// <summary>
    /// DialNumberDialog 的摘要描述。
    /// </summary>
    public class DialNumberForm : BaseForm
    {
        #region field

        /// <summary>
        /// Height scratch value shared by the three layout methods; it is never reset, so the first
        /// word-wrap call in each layout receives the height left by the previous call (0 only on
        /// the very first layout).
        /// </summary>
        private int ht = 0;
        /// <summary>
        /// Width scratch value reused in the layout methods for the wrap width of each label in
        /// turn.
        /// </summary>
        private int wt = 0;
        /// <summary>
        /// Left offset for controls in the portrait and Treo layouts; also subtracted from label1's
        /// width there.
        /// </summary>
        private const int portMargin = 8;
        /// <summary>
        /// Width reduction for label2 and the text box in portrait and Treo, and the left offset
        /// for controls in landscape.
        /// </summary>
        private const int landMargin = 16;
        #endregion

        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private TextBox textBox1;
        private Panel mainPanel;
        private Panel viewPanel;
        private vScrollBarEx.VScrollBarEx vScrollBarEx1;
        private ContextMenu contextMenu1;
        private MenuItem menuItemCopy;
        private MenuItem menuItemCut;
        private MenuItem menuItemPaste;
        private RoundButton addressBookButton;
        private MainMenu mainMenu1;

        public DialNumberForm()
        {
            Logger.Log.Debug("Start Show Page (Dial Number Dialog)");
            // CLICK_OK is the starting state; DialNumberForm_Closing reads it as "closed without
            // choosing call" and treats an empty box as a cancel.
            ClickState = ClickStates.CLICK_OK;
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
            DoLayout();      
        }

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer-sized controls and wires the handlers; the menu items start with
        /// blank text until LoadMenuText fills them. textBox1 and addressBookButton share
        /// button_Click for KeyDown, so arrow and Enter handling works from either control.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.vScrollBarEx1 = new vScrollBarEx.VScrollBarEx();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.addressBookButton = new Alteno.Component.RoundButton();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(57, 29);
            this.label1.Size = new System.Drawing.Size(250, 22);
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 63);
            this.label2.Size = new System.Drawing.Size(304, 26);
            this.label2.Text = "label2";
            // 
            // textBox1
            // 
            this.textBox1.ContextMenu = this.contextMenu1;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.textBox1.Location = new System.Drawing.Point(3, 96);
            this.textBox1.Size = new System.Drawing.Size(304, 20);
            this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
            this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.button_KeyPress);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.menuItemCopy);
            this.contextMenu1.MenuItems.Add(this.menuItemCut);
            this.contextMenu1.MenuItems.Add(this.menuItemPaste);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemCut
            // 
            this.menuItemCut.Text = "Cut";
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Text = "Paste";
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.vScrollBarEx1);
            this.mainPanel.Controls.Add(this.viewPanel);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(320, 188);
            // 
            // vScrollBarEx1
            // 
            this.vScrollBarEx1.Location = new System.Drawing.Point(310, 0);
            this.vScrollBarEx1.PanelBindings = this.viewPanel;
            this.vScrollBarEx1.Size = new System.Drawing.Size(10, 185);
            // 
            // viewPanel
            // 
            this.viewPanel.Controls.Add(this.addressBookButton);
            this.viewPanel.Controls.Add(this.pictureBox1);
            this.viewPanel.Controls.Add(this.label1);
            this.viewPanel.Controls.Add(this.label2);
            this.viewPanel.Controls.Add(this.textBox1);
            this.viewPanel.Location = new System.Drawing.Point(0, 0);
            this.viewPanel.Size = new System.Drawing.Size(310, 188);
            // 
            // addressBookButton
            // 
            this.addressBookButton.FocusedColor = System.Drawing.Color.DeepSkyBlue;
            this.addressBookButton.Location = new System.Drawing.Point(15, 132);
            this.addressBookButton.NotFocusedColor = System.Drawing.Color.LightGray;
            this.addressBookButton.Size = new System.Drawing.Size(200, 42);
            this.addressBookButton.Text = "Select from address book ";
            this.addressBookButton.Click += new System.EventHandler(this.addressBookButton_Click);
            this.addressBookButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_Click);
            // 
            // DialNumberForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Load += new System.EventHandler(this.DialNumberForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DialNumberForm_Closing);
        }	
        #region event handle
		private void DialNumberForm_Load(object sender, System.EventArgs e)
		{
            // Bold monospace 17pt font, applied only to label1 below.
            Font fontDialNumberDialog = new Font(FontFamily.GenericMonospace, 17, FontStyle.Bold);
			using (Graphics g = CreateGraphics())
			{
                this.Text = ResourceManager.Instance.GetResourceString("product_name_short");
                pictureBox1.Image = ResourceManager.Instance.GetImage("img_dial_dlg");
                label1.Text = ResourceManager.Instance.GetResourceString("skypeout_svc_name");
                label1.TextAlign = ContentAlignment.TopLeft;
                label1.Font = fontDialNumberDialog;
                label2.Text = ResourceManager.Instance.GetResourceString("enter_phoneout_msg");

			    // The menu items were left blank in InitializeComponent, so the soft-key labels
			    // appear only once Load has run.
			    LoadMenuText();
			    ResLoaded = true;
			}
		}

		/// <summary>
		/// Lets through only backspace, Enter, the characters \ + - . / and the digits 0 to 9;
		/// every other character gets Handled = true and is not inserted. Enter also triggers the
		/// call path through menuItem1_Click.
		/// </summary>
		private void button_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//Filtering the characters that is used for skypeout
			switch(e.KeyChar)
			{
				/*		Backspace		*/		case '\b': break;
				/*		Enter Key		*/		case '\r': menuItem1_Click(sender,e); break;
				case '\\': break;	/*		'\'				*/
				case '+': break;	/*		'+'				*/
				case '-': break;	/*		'-'				*/
				case '.': break;	/*		'.'				*/
				case '/': break;	/*		'/'				*/
				/*		Number			*/   
				case '0': break;	/*		'0'				*/
				case '1': break;	/*		'1'				*/
				case '2': break;	/*		'2'				*/
				case '3': break;	/*		'3'				*/
				case '4': break;	/*		'4'				*/
				case '5': break;	/*		'5'				*/
				case '6': break;	/*		'6'				*/
				case '7': break;	/*		'7'				*/
				case '8': break;	/*		'8'				*/
				case '9': break;	/*		'9'				*/
					
				default : e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// KeyDown handler for both textBox1 and addressBookButton; with only two focusable items,
		/// Up and Down both just swap focus between them.
		/// </summary>
		private void button_Click(object sender, System.Windows.Forms.KeyEventArgs e)
		{			
			//Key indicator
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Up: 
					if (textBox1.Focused) addressBookButton.Focus();
                    else if (addressBookButton.Focused) textBox1.Focus();
                    break;
                case System.Windows.Forms.Keys.Down:
					if (textBox1.Focused) addressBookButton.Focus();
                    else if (addressBookButton.Focused) textBox1.Focus();
                    break;
                // Enter acts on whichever control has focus: it starts the call from the text box,
                // or opens the contact picker from the button.
                case System.Windows.Forms.Keys.Enter:
					if (textBox1.Focused) menuItem1_Click(sender, e);
                    else if (addressBookButton.Focused) addressBookButton_Click(sender, e);
                    break;
                case System.Windows.Forms.Keys.Back:
                    break;
                case System.Windows.Forms.Keys.Right:
                    break;
            }

            // 數字鍵盤的數字,在win mobile下，已自動處理
            // 在IPAQ hw6915 sdk wm5 上，無法直接模擬VK_NUMPAD 1 ，只能以上的處理方法
            if ((Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width) && !(InputPanel1.Enabled))
			{
				// Runs only on a square screen with InputPanel1 not enabled; the keys E R T, D F G
				// and X C V map to the digits 1 to 9 in keypad order. For example, pressing R then
				// T appends "23". The letter itself is still rejected by button_KeyPress, so only
				// the digit lands in the box.
				switch (e.KeyCode)
				{
                    case System.Windows.Forms.Keys.E:
                        textBox1.Text += "1";
                        // Each digit is appended at the end of the text whatever the caret
                        // position was, so the caret is moved to the end to follow it.
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.R:
                        textBox1.Text += "2";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.T:
                        textBox1.Text += "3";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.D:
                        textBox1.Text += "4";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.F:
                        textBox1.Text += "5";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.G:
                        textBox1.Text += "6";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.X:
                        textBox1.Text += "7";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.C:
                        textBox1.Text += "8";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.V:
                        textBox1.Text += "9";
                        textBox1.SelectionStart = textBox1.Text.Length;
                        break;
                    case System.Windows.Forms.Keys.Delete:
                        break;
                    case System.Windows.Forms.Keys.Back:
                        break;
                    // Any other key gets Handled = true while this square-screen mapping is
                    // active; Delete and Back are left alone so that editing still works.
                    default: e.Handled = true; break;
				}
			}
		}
        /// <summary>
        /// Only marks the call choice and closes; validation, the "+" prefix and storing the number
        /// all happen in DialNumberForm_Closing, which may cancel this close.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            ClickState = ClickStates.CLICK_LEFT;
            this.Close();
        }

        /// <summary>
        /// Asks the keyboard hook for both special keys so that the two overrides below receive
        /// Talk and End.
        /// </summary>
        protected override void CaptureKeys()
        {
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
        }

        /// <summary>
        /// Talk behaves like the call menu item.
        /// </summary>
        protected override void hook_TalkKeyPressed(Object sender, System.EventArgs e)
        {
            this.menuItem1_Click(sender, e);
        }

        /// <summary>
        /// End behaves like the cancel menu item.
        /// </summary>
        protected override void hook_EndKeyPressed(object sender, System.EventArgs e)
        {
            this.menuItem2_Click(sender, e);
        }

        /// <summary>
        /// ExeRlt is set to CANCEL before Close, and CLICK_RIGHT makes DialNumberForm_Closing skip
        /// validation entirely.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.CANCEL;
            ClickState = ClickStates.CLICK_RIGHT;
            this.Close();
        }

		/// <summary>
		/// Creates a NotificationForm, calls Alert with a message key and its parameters, and
		/// returns the form to the caller.
		/// </summary>
		private NotificationForm alertNotification(string smNo, string [] strParms)
		{
			NotificationForm alert = new NotificationForm();			
			alert.Alert(smNo,strParms);
			
			return alert;
		}

		/// <summary>
		/// Same as the overload above but without message parameters.
		/// </summary>
		private NotificationForm alertNotification(string smNo)
		{
			NotificationForm alert = new NotificationForm();			
			alert.Alert(smNo);
			
			return alert;
		}

		/// <summary>
		/// Resets the dialog for reuse by clearing the number and putting focus back in the text
		/// box.
		/// </summary>
		public override void RefleshData()
		{	
			textBox1.Text = "";
			textBox1.Focus();
		}

		private void textBox1_GotFocus(object sender, System.EventArgs e)
		{
            // Sends message 0xDE with wParam 0 and lParam 2 to whichever native window currently
            // has focus, then puts the caret at the end of the text.
            IntPtr handle = NativeMethods.GetFocus();
            NativeMethods.SendMessage(handle, 0xDE, 0, 2);
            textBox1.SelectionStart = textBox1.Text.Length;
        }

        private void textBox1_LostFocus(object sender, System.EventArgs e)
        {
            // Moves the caret back to the start when focus leaves, so the start of a long number
            // is visible.
            textBox1.SelectionStart = 0;  
        }
        #endregion
        #region UI
        /// <summary>
        /// Reads pictureBox1.Image for its size, so the image must already be set
        /// (DialNumberForm_Load assigns it) before this runs.
        /// </summary>
        protected override void SetUIforPortrait(int panelHeight)
        {
            Graphics g = CreateGraphics();

            //to set the scrollbar control, calculate the total height of all controls
            if (panelHeight != 0)
            {
                //set the scrollbar to default
                vScrollBarEx1.Value = 0;

                // With a nonzero panelHeight, mainPanel is shortened by that amount while
                // viewPanel keeps the full client height. The 10-pixel scrollbar on the right then
                // scrolls the part of viewPanel that is hidden.
                vScrollBarEx1.Visible = true;
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width - 10, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width, this.ClientSize.Height - panelHeight);
                this.vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0,
                    10, this.ClientSize.Height - panelHeight);

                vScrollBarEx1.SetScrollState();
            }
            else
            {
                // With panelHeight 0 both panels span the full screen width and the scrollbar is
                // hidden.
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                   Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }
            pictureBox1.Bounds = new Rectangle(
                portMargin, 40,
                pictureBox1.Image.Width, pictureBox1.Image.Height);

            // label1 takes the width to the right of the picture; for example, a 240-wide form
            // with a 48-wide image gives wt = 240 - 48 - 8 = 184.
            wt = this.Width - pictureBox1.Width - portMargin;
            string text = WordWrap.GetWrappedText(new Size(wt, ht), label1.Text, label1.Font, g);
            ht = (int)g.MeasureString(text, label1.Font).Height;
            // label1 is bottom-aligned with the picture, so a label that wraps to more lines grows
            // upward from pictureBox1.Bottom.
            label1.Bounds = new Rectangle(pictureBox1.Right,
                pictureBox1.Bottom - ht,
                wt, ht);

            // label2 spans the form width less 16, for example 240 - 16 = 224, and sits 15 pixels
            // below label1.
            wt = this.Width - landMargin;
            string text1 = WordWrap.GetWrappedText(new Size(wt, ht), label2.Text, label2.Font, g);
            ht = (int)g.MeasureString(text1, label2.Font).Height;
            label2.Bounds = new Rectangle(portMargin,
                        label1.Bottom + 15,
                        wt, ht);

            // The text box and button widths come from their parent panel, so they shrink by 10
            // when the scrollbar takes the right edge.
            textBox1.Bounds = new Rectangle(portMargin,
                label2.Bottom + 15,
                textBox1.Parent.Width - landMargin, 20);

            addressBookButton.Bounds = new Rectangle(
                landMargin,
                textBox1.Bottom + 15,
                addressBookButton.Parent.Width - 32, 40);

            g.Dispose();
        }

        /// <summary>
        /// Landscape variant with wider margins (16 on the left), smaller vertical gaps (8 and 10),
        /// and the button inset by 32 on each side.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            Graphics g = this.CreateGraphics();

            //to set the scrollbar control, calculate the total height of all controls
            if (panelHeight != 0)
            {
                //set the scrollbar to default
                vScrollBarEx1.Value = 0;

                vScrollBarEx1.Visible = true;
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width - 10, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width, this.ClientSize.Height - panelHeight);
                this.vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0,
                    10, this.ClientSize.Height - panelHeight);

                vScrollBarEx1.SetScrollState();
            }
            else
            {
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                   Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }

            pictureBox1.Bounds = new Rectangle(
                landMargin, 20,
                pictureBox1.Image.Width, pictureBox1.Image.Height);

            // Unlike the other layouts, label1 here is wrapped to its current Size, while its new
            // width is set afterwards to the form width less the picture width less 16.
            string text = WordWrap.GetWrappedText(label1.Size, label1.Text, label1.Font, g);
            ht = (int)g.MeasureString(text, label1.Font).Height;
            label1.Bounds = new Rectangle(pictureBox1.Right,
                pictureBox1.Bottom - ht,
                this.Width - pictureBox1.Width - landMargin, ht);

            wt = this.Width - 32;
            string text1 = WordWrap.GetWrappedText(new Size(wt, ht), label2.Text, label2.Font, g);
            ht = (int)g.MeasureString(text1, label2.Font).Height;
            label2.Bounds = new Rectangle(landMargin,
                label1.Bottom + 8,
                wt, ht);

            textBox1.Bounds = new Rectangle(landMargin,
                label2.Bottom + 10,
                textBox1.Parent.Width - 32, 20);

            addressBookButton.Bounds = new Rectangle(32, 
                textBox1.Bottom + 10,
                addressBookButton.Parent.Width - 64, 40);

            g.Dispose();
        }

        /// <summary>
        /// Treo variant: portrait margins and widths, with the picture 20 pixels from the top and
        /// gaps of 8 and 10 as in landscape.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            Graphics g = this.CreateGraphics();
            //to set the scrollbar control, calculate the total height of all controls
            if (panelHeight != 0)
            {
                //set the scrollbar to default
                vScrollBarEx1.Value = 0;

                vScrollBarEx1.Visible = true;
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width - 10, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                    this.ClientSize.Width, this.ClientSize.Height - panelHeight);
                this.vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0,
                    10, this.ClientSize.Height - panelHeight);

                vScrollBarEx1.SetScrollState();
            }
            else
            {
                this.viewPanel.Bounds = new Rectangle(0, 0,
                    Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                this.mainPanel.Bounds = new Rectangle(0, 0,
                   Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }
            pictureBox1.Bounds = new Rectangle(
                portMargin, 20,
                pictureBox1.Image.Width, pictureBox1.Image.Height);

            wt = this.Width - pictureBox1.Width - portMargin;
            // Same sizing as portrait: for example, a 240-wide form with a 48-wide image gives
            // label1 a wrap width of 184.
            string text = WordWrap.GetWrappedText(new Size(wt, ht), label1.Text, label1.Font, g);
            ht = (int)g.MeasureString(text, label1.Font).Height;
            label1.Bounds = new Rectangle(pictureBox1.Right,
                pictureBox1.Bottom - ht,
                wt, ht);

            wt = this.Width - landMargin;
            string text1 = WordWrap.GetWrappedText(new Size(wt, ht), label2.Text, label2.Font, g);
            ht = (int)g.MeasureString(text1, label2.Font).Height;
            label2.Bounds = new Rectangle(portMargin,
                        label1.Bottom + 8,
                        wt, ht);

            textBox1.Bounds = new Rectangle(portMargin,
                label2.Bottom + 10,
                textBox1.Parent.Width - landMargin, 20);

            addressBookButton.Bounds = new Rectangle(landMargin,
                textBox1.Bottom + 10,
                addressBookButton.Parent.Width - 32, 40);

            g.Dispose();
        }
        #endregion

        private void DialNumberForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Logger.Log.Debug("Page(Dial Number Dialog) is closed");
            // Trimming here means leading and trailing spaces never reach validation or storage.
            textBox1.Text = textBox1.Text.Trim();
            if (ClickState == ClickStates.CLICK_OK || ClickState == ClickStates.CLICK_LEFT)
            {
                // An empty box counts as a cancel only for CLICK_OK; after an explicit call
                // (CLICK_LEFT) even empty text goes through validation.
                if (ClickState == ClickStates.CLICK_OK && textBox1.Text.Equals(""))
                {
                    DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.CANCEL;
                }
                else
                {
                    string num = textBox1.Text;
                    // Any code other than STATUS_OK keeps the dialog open.
                    SkypeValidCode isValid = ValidUtils.IsLogicValidSkypeNumber(num);
                    if (isValid != SkypeValidCode.STATUS_OK)
                    {
                        // The close is cancelled and ClickState is reset to CLICK_OK, so a later
                        // close without pressing call is again read as "closed without choosing
                        // call".
                        e.Cancel = true;
                        ClickState = ClickStates.CLICK_OK;
                        textBox1.Focus();
                        textBox1.SelectionStart = textBox1.Text.Trim().Length;
                    }
                    else
                    {
                        // Numbers are stored in international form; for example, "441234" becomes
                        // "+441234", while "+441234" is kept as it is.
                        if (!num.StartsWith("+")) num = "+" + num;
                        // FullName is cleared so that no earlier contact name stays paired with
                        // this number.
                        DataRepository.Instance.TempDataModel.FullName = "";
                        DataRepository.Instance.TempDataModel.SkypeName = num;
                        DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.OK;
                    }
                }                
            }
        }

        /// <summary>
        /// Fills the soft-key captions from resources; DialNumberForm_Load calls it.
        /// </summary>
        private void LoadMenuText()
        {
            this.menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_call");
            this.menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");
        }

        /// <summary>
        /// Uses the Alteno.Utils.Clipboard alias, not the Windows Forms clipboard.
        /// </summary>
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            string txt = textBox1.SelectedText;
            Clipboard.SetText(txt);
        }

        private void menuItemCut_Click(object sender, System.EventArgs e)
        {
            string txt = textBox1.SelectedText;
            Clipboard.SetText(txt);
            // Replacing the selection with an empty string removes it, which completes the cut.
            textBox1.SelectedText = "";
        }

        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            // The caret position is saved before Text is replaced, because setting Text moves the
            // caret.
            int position = textBox1.SelectionStart;
            textBox1.Text = Clipboard.PasteTextSuitable(Clipboard.GetText(), textBox1);
            // The caret moves forward by the raw clipboard length; for example, a caret at 3 with
            // clipboard "12345" ends at 8.
            textBox1.SelectionStart = position + Clipboard.GetText().Length;
        }

        /// <summary>
        /// Paste is enabled only when the clipboard holds text; Copy and Cut only when a non-empty
        /// selection exists.
        /// </summary>
        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            if (!Clipboard.ContainsText()) menuItemPaste.Enabled = false;
            else menuItemPaste.Enabled = true;
            if ((textBox1.SelectedText == null) || (textBox1.SelectedText.Length == 0))
            {
                menuItemCopy.Enabled = false;
                menuItemCut.Enabled = false;
            }
            else
            {
                menuItemCopy.Enabled = true;
                menuItemCut.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the user pick a number from the address book. Any exception clears the box,
        /// refocuses it and logs the message.
        /// </summary>
        private void addressBookButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                ChooseContactDialog dlg = new ChooseContactDialog();
                dlg.RequiredProperties = new ContactProperty[] { ContactProperty.MobileTelephoneNumber };
                dlg.Title = "Select user to dial number";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Get the selected contact.
                    Contact contact = dlg.SelectedContact;
                    // A null SelectedContact with an OK result is handled as a SIM entry:
                    // SelectedContactName is matched by name against the SIM phonebook.
                    if (contact == null)
                    {
                        string num = AltenoUtils.Trim(dlg.SelectedContactName);
                        Phonebook pbg = new Phonebook(new Alteno.Utils.Sim.Sim(), PhonebookStorage.SIM);
                        int cnt = pbg.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            PhonebookEntry pbe = pbg[i];
                            if (pbe != null)
                            {
                                // Names are compared after AltenoUtils.Trim and ToLower, so
                                // differences in case and surrounding spacing do not matter. The
                                // first match wins and its Address becomes the number.
                                if (num.ToLower().Equals(AltenoUtils.Trim(pbe.Text).ToLower()) == true)
                                {
                                    // Marks the number as coming from the phonebook; the same flag
                                    // is set for a contact's number below.
                                    DataRepository.Instance.IsPhoneBookNum = true;
                                    textBox1.Text = pbe.Address;
                                    textBox1.Focus();
                                    return;
                                }
                            }
                        }
                        // No SIM entry matched the name, so the box is cleared rather than left
                        // with an old number.
                        textBox1.Text = "";
                        textBox1.Focus();
                        return;
                    }

                    // show contact dialog
                    ChooseContactDialog secondDlg = new ChooseContactDialog();
                    secondDlg.SelectedContact = contact;
                    secondDlg.ChoosePropertyOnly = true;
                    secondDlg.ChoosePropertyText = "Select the phone number that you want to use";
                    secondDlg.RequiredProperties = new ContactProperty[] { ContactProperty.MobileTelephoneNumber };
                    System.Windows.Forms.DialogResult result = secondDlg.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        DataRepository.Instance.IsPhoneBookNum = true;
                        textBox1.Text = secondDlg.SelectedPropertyValue;
                        textBox1.Focus();
                    }
                    else if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        textBox1.Text = "";
                        textBox1.Focus();
                    }
                }
                else
                    textBox1.Focus();
            }
            catch (Exception ex)
            {
                textBox1.Text = "";
                textBox1.Focus();
                Logger.Log.Error("error==" + ex.Message);
            }
        }
    }
}
