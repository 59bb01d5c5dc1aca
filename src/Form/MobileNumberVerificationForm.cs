/*
 * Dialog that asks the user for a mobile number and whether to receive mobile calls. On load it
 * fills its texts from ResourceManager, sets the yes/no choice from ConfigManager.ForwardEnabled
 * and prefills the number from ConfigManager.ShowNumber, or from the SIM when that is missing.
 * Closing through the left command checks the trimmed number with ValidUtils.IsValidNumber and
 * cancels the close if the check fails. On success it stores the number in MobileNumber, then
 * refreshes and shows the ContactsListForm. The three SetUIfor overrides lay out the same vertical
 * stack of controls for portrait, landscape and Treo screens and share the wt and ht fields as
 * scratch values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
    public class MobileNumberVerificationForm : BaseForm
	{
	/// <summary>
	/// Left margin in portrait and Treo layouts; widths there are parent width minus landMargin,
	/// which leaves 8 pixels on each side.
	/// </summary>
	private const int portMargin = 8;
	/// <summary>
	/// Left margin in landscape; landscape widths subtract 32, which leaves 16 pixels on each side.
	/// </summary>
	private const int landMargin = 16;
		/// <summary>
		/// Backing field for MobileNumber, written only after a number passes validation in the
		/// Closing handler.
		/// </summary>
		private string number;        
        private System.Windows.Forms.PictureBox imgNoteQuestion;
        private System.Windows.Forms.Label verifyMobileNumberTitle;
        private System.Windows.Forms.Label mobileNumberLbl;
        private System.Windows.Forms.Label receiveMobileCallsLbl;
        private System.Windows.Forms.TextBox mobileNumberTextBox;
        /// <summary>
        /// True from the end of Load until the user first picks the second combo entry, so the
        /// SM-75 alert is shown at most once per load.
        /// </summary>
        bool isFrist=false;
        /// <summary>
        /// Set just around the inner Close call in the Closing handler, so a nested Closing skips
        /// validation and does not navigate a second time.
        /// </summary>
        private bool closeConfirmed = false;
        private System.Windows.Forms.ComboBox receiveComboBox;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;


        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel mainPanel;
        private vScrollBarEx.VScrollBarEx vScrollBarEx1;
        private System.Windows.Forms.MainMenu mainMenu1;
        IntPtr contactListFormHwnd = (IntPtr)0;
        public IntPtr ContactListFormHwnd
        {
            get { return contactListFormHwnd; }
            set { contactListFormHwnd = value; }
        }
        /// <summary>
        /// Scratch height shared by the layout methods; each GetWrappedText call receives whatever
        /// value ht held before it, which on the very first layout is 0.
        /// </summary>
        int ht = 0;
        int wt = 0;

		/// <summary>
		/// ClickState is set to CLICK_LEFT before the controls exist, so a close that happens
		/// before any command is chosen still goes through number validation.
		/// </summary>
		public MobileNumberVerificationForm()
		{
            Logger.Log.Debug("Start Show Page (Mobile Number Verification Dialog)");
			ClickState = ClickStates.CLICK_LEFT;
			InitializeComponent();
			DoLayout();
		}

		public string MobileNumber
        {
			get { return number; }
			set { number = value; }
		}

        public ComboBox ReceiveComboBox
        {
            get { return receiveComboBox; }
        }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree: every input sits in panel1, and panel1 and the scroll bar sit
		/// in mainPanel. The scroll bar is bound to panel1 so it can scroll the content when
		/// mainPanel is shorter. The SetUIfor methods overwrite the fixed bounds set here, and the
		/// menu texts stay empty until Load fills them.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();            
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.imgNoteQuestion = new System.Windows.Forms.PictureBox();
            this.verifyMobileNumberTitle = new System.Windows.Forms.Label();
            this.mobileNumberLbl = new System.Windows.Forms.Label();
            this.receiveMobileCallsLbl = new System.Windows.Forms.Label();
            this.mobileNumberTextBox = new System.Windows.Forms.TextBox();
            this.receiveComboBox = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.vScrollBarEx1 = new vScrollBarEx.VScrollBarEx();

            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);            
            this.menuItem1.Text = "";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);            
            this.menuItem2.Text = "";            

            this.imgNoteQuestion.Location = new System.Drawing.Point(17, 15);
            this.imgNoteQuestion.Size = new System.Drawing.Size(48, 48);

            this.verifyMobileNumberTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.verifyMobileNumberTitle.Location = new System.Drawing.Point(75, 20);
            this.verifyMobileNumberTitle.Size = new System.Drawing.Size(225, 25);
            this.verifyMobileNumberTitle.ParentChanged += new System.EventHandler(this.verifyMobileNumberTitle_ParentChanged);
            
            this.mobileNumberLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.mobileNumberLbl.Location = new System.Drawing.Point(20, 60);
            this.mobileNumberLbl.Size = new System.Drawing.Size(280, 20);

            this.receiveMobileCallsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.receiveMobileCallsLbl.Location = new System.Drawing.Point(20, 120);
            this.receiveMobileCallsLbl.Size = new System.Drawing.Size(280, 20);

            this.mobileNumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.mobileNumberTextBox.Location = new System.Drawing.Point(6, 97);
            this.mobileNumberTextBox.Size = new System.Drawing.Size(280, 20);
            this.mobileNumberTextBox.LostFocus += new System.EventHandler(this.mobileNumber_LostFocus);
            this.mobileNumberTextBox.GotFocus += new System.EventHandler(this.mobileNumber_GotFocus);
            this.mobileNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mobileNumberTextBox_KeyPress);
            this.mobileNumberTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MobileNumberVerificationForm_KeyDown);

            this.receiveComboBox.Location = new System.Drawing.Point(20, 156);
            this.receiveComboBox.Size = new System.Drawing.Size(280, 22);
            this.receiveComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MobileNumberVerificationForm_KeyDown);

            this.panel1.Controls.Add(imgNoteQuestion);

            this.panel1.Controls.Add(verifyMobileNumberTitle);
            this.panel1.Controls.Add(mobileNumberLbl);
            this.panel1.Controls.Add(mobileNumberTextBox);
            this.panel1.Controls.Add(receiveMobileCallsLbl);
            this.panel1.Controls.Add(receiveComboBox);

            this.panel1.Location = new Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(320, 200);

            this.mainPanel.Controls.Add(vScrollBarEx1);
            this.mainPanel.Controls.Add(this.panel1);
            
            this.mainPanel.Location = new Point(0, 0);            
            this.mainPanel.Size = new System.Drawing.Size(320, 188);

            this.vScrollBarEx1.Location = new System.Drawing.Point(310, 0);
            this.vScrollBarEx1.PanelBindings = panel1;
            this.vScrollBarEx1.Size = new System.Drawing.Size(10, 185);

			this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(mainPanel);
            this.Menu = mainMenu1;
            this.MinimizeBox = false;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.MobileNumberVerificationForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MobileNumberVerificationForm_Closing);
        }

		private void MobileNumberVerificationForm_Load(object sender, System.EventArgs e)
        {
            // Texts and the image are loaded here rather than in InitializeComponent; the layout
            // methods read imgNoteQuestion.Image, so it must be set before they run.
            this.imgNoteQuestion.Image = ResourceManager.Instance.GetImage("img_note_question");
            this.verifyMobileNumberTitle.Text = ResourceManager.Instance.GetResourceString("verify_mobile_number_title");
            this.verifyMobileNumberTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.mobileNumberLbl.Text = ResourceManager.Instance.GetResourceString("mobile_number_lbl");
            this.receiveMobileCallsLbl.Text = ResourceManager.Instance.GetResourceString("receive_mobile_calls_lbl");

            this.menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_continue");

            // Item order matters: index 0 is "no" and index 1 is "yes", because ForwardEnabled is
            // used directly as the index below and index 1 triggers the alert.
            this.receiveComboBox.Items.Add(ResourceManager.Instance.GetResourceString("option_no"));
            this.receiveComboBox.Items.Add(ResourceManager.Instance.GetResourceString("option_yes"));
            this.receiveComboBox.SelectedIndex = ConfigManager.Instance.ForwardEnabled;
            this.receiveComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // A null, empty or "+0" stored number counts as unset, and the SIM address is used
            // instead.
            string number = ConfigManager.Instance.ShowNumber;
            if ((number == null) || (number.Equals("")) || (number.Equals("+0")))
                number = Alteno.Utils.Sim.Sim.GetPhoneNumber().Address;
            this.mobileNumberTextBox.Text = number;
            this.mobileNumberTextBox.Focus();

            // The handler is attached only after SelectedIndex has been set from config, so the
            // initial assignment does not raise the alert.
            receiveComboBox.SelectedIndexChanged += new EventHandler(ReceiveComboBox_SelectedIndexChanged);
            isFrist = true;

            // Flags the resources as loaded for BaseForm.
            this.ResLoaded = true;
        }

        private void ReceiveComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Fires only when "yes" (index 1) is chosen while isFrist is still true; later changes
            // just refocus the combo.
            if (receiveComboBox.SelectedIndex == 1 && isFrist)
            {
                NotificationForm nForm = new NotificationForm();
                nForm.Alert("SM-75");
                isFrist = false;
            }
            receiveComboBox.Focus();
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
		{
         	// Setting CLICK_LEFT makes the Closing handler validate and save the number; if
         	// validation fails, the close is cancelled.
         	ClickState = ClickStates.CLICK_LEFT;
			this.Close();
		}

        private void verifyMobileNumberTitle_ParentChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Sends a native message to the window that has focus, which is the text box, and then
        /// moves the caret after the last character.
        /// </summary>
        private void mobileNumber_GotFocus(object sender, System.EventArgs e)
        {
            IntPtr hWnd = Alteno.Utils.NativeMethods.GetFocus();
            Alteno.Utils.NativeMethods.SendMessage(hWnd, 0x00DE, 0, 2); ;
            mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length;
        }

        private void mobileNumber_LostFocus(object sender, System.EventArgs e)
        {
            // Moves the caret back to the start of the number when focus leaves.
            mobileNumberTextBox.SelectionStart = 0;

        }

        /// <summary>
        /// A nonzero panelHeight shrinks mainPanel by that height while panel1 keeps the full form
        /// height, so the scroll bar, reset to the top, can scroll the hidden part. With zero, both
        /// panels span the screen width and the scroll bar is hidden.
        /// </summary>
        protected override void SetUIforPortrait(int panelHeight)
        {
            Graphics g = this.CreateGraphics();
            if (panelHeight != 0)
            {
                this.vScrollBarEx1.Value = 0;
                this.vScrollBarEx1.Visible = true;
                panel1.Bounds = new Rectangle(this.Left, 0, this.Width - 10, this.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, this.ClientSize.Width, this.ClientSize.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                panel1.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }
            imgNoteQuestion.Bounds = new Rectangle(portMargin, 15, imgNoteQuestion.Image.Width, imgNoteQuestion.Image.Height);
            // Title starts right after the icon; its width is the parent width minus twice the
            // icon width minus 8. For example, a 310-pixel panel1 with a 48-pixel icon gives 310 −
            // 96 − 8 = 206.
            verifyMobileNumberTitle.Bounds = new Rectangle(imgNoteQuestion.Right, 25, verifyMobileNumberTitle.Parent.Width - (2 * imgNoteQuestion.Width) - 8, imgNoteQuestion.Height - 10);
            ////////////////////////////////////////////////////////////////
            wt = verifyMobileNumberTitle.Parent.Width - landMargin;
            // The label text is wrapped to width wt, and the wrapped result is measured so the
            // label's height fits however many lines the resource string needs.
            string message = WordWrap.GetWrappedText(new Size(wt, ht), mobileNumberLbl.Text, mobileNumberLbl.Font, g);
            ht = (int)g.MeasureString(message, mobileNumberLbl.Font).Height;
            mobileNumberLbl.Bounds = new Rectangle(portMargin, verifyMobileNumberTitle.Bottom + 30, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            // The text box height is the measured height of the sample "NoYes" in the combo font
            // plus 5 pixels; it is placed 15 pixels below the label.
            mobileNumberTextBox.Bounds = new Rectangle(portMargin, mobileNumberLbl.Bottom + 15, verifyMobileNumberTitle.Parent.Width - landMargin, ht + 5);
            ////////////////////////////////////////////////////////////////
            string message2 = WordWrap.GetWrappedText(new Size(wt, ht), receiveMobileCallsLbl.Text, receiveMobileCallsLbl.Font, g);
            ht = (int)g.MeasureString(message2, receiveMobileCallsLbl.Font).Height;
            receiveMobileCallsLbl.Bounds = new Rectangle(portMargin, mobileNumberTextBox.Bottom + 20, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            // The combo is sized from the same "NoYes" measurement without the extra 5 pixels and
            // closes the stack 15 pixels below its label.
            receiveComboBox.Bounds = new Rectangle(portMargin, receiveMobileCallsLbl.Bottom + 15, verifyMobileNumberTitle.Parent.Width - landMargin, ht);
            g.Dispose();
        }

        /// <summary>
        /// Same steps as the portrait layout, but with a 16-pixel left margin, 32 pixels taken off
        /// every width, the title 30 pixels from the top with 15 pixels less than the icon height,
        /// and 10 to 15 pixel gaps.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            Graphics g = this.CreateGraphics();

            if (panelHeight != 0)
            {
                this.vScrollBarEx1.Value = 0;
                this.vScrollBarEx1.Visible = true;
                panel1.Bounds = new Rectangle(this.Left, 0, this.Width - 10, this.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, this.ClientSize.Width, this.ClientSize.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                panel1.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }


            imgNoteQuestion.Bounds = new Rectangle(landMargin, 15, imgNoteQuestion.Image.Width, imgNoteQuestion.Image.Height);
            verifyMobileNumberTitle.Bounds = new Rectangle(imgNoteQuestion.Right, 30, verifyMobileNumberTitle.Parent.Width - (2 * imgNoteQuestion.Width) - landMargin - 10, imgNoteQuestion.Height - 15);
            ////////////////////////////////////////////////////////////////
            wt = verifyMobileNumberTitle.Parent.Width - 32;
            string message = WordWrap.GetWrappedText(new Size(wt, ht), mobileNumberLbl.Text, mobileNumberLbl.Font, g);
            ht = (int)g.MeasureString(message, mobileNumberLbl.Font).Height;
            mobileNumberLbl.Bounds = new Rectangle(landMargin, verifyMobileNumberTitle.Bottom + 15, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            mobileNumberTextBox.Bounds = new Rectangle(landMargin, mobileNumberLbl.Bottom + 10, verifyMobileNumberTitle.Parent.Width - 32, ht + 5);
            ////////////////////////////////////////////////////////////////
            string message2 = WordWrap.GetWrappedText(new Size(wt, ht), receiveMobileCallsLbl.Text, receiveMobileCallsLbl.Font, g);
            ht = (int)g.MeasureString(message2, receiveMobileCallsLbl.Font).Height;
            receiveMobileCallsLbl.Bounds = new Rectangle(landMargin, mobileNumberTextBox.Bottom + 10, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            receiveComboBox.Bounds = new Rectangle(landMargin, receiveMobileCallsLbl.Bottom + 10, verifyMobileNumberTitle.Parent.Width - 32, ht);
            g.Dispose();
        }

        /// <summary>
        /// Like portrait, but when panelHeight is nonzero the panels are sized from the screen
        /// working area instead of the form, and every gap below the title is 10 pixels.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            Graphics g = this.CreateGraphics();

            if (panelHeight != 0)
            {
                this.vScrollBarEx1.Value = 0;
                this.vScrollBarEx1.Visible = true;
                // panel1 takes the full working-area height while mainPanel loses panelHeight,
                // which is the difference the scroll bar covers.
                panel1.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.WorkingArea.Width - 10, Screen.PrimaryScreen.WorkingArea.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                panel1.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                mainPanel.Bounds = new Rectangle(this.Left, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }

            imgNoteQuestion.Bounds = new Rectangle(portMargin, 15, imgNoteQuestion.Image.Width, imgNoteQuestion.Image.Height);
            verifyMobileNumberTitle.Bounds = new Rectangle(imgNoteQuestion.Right, 25, verifyMobileNumberTitle.Parent.Width - (2 * imgNoteQuestion.Width) - 8, imgNoteQuestion.Height - 10);
            ////////////////////////////////////////////////////////////////
            wt = verifyMobileNumberTitle.Parent.Width - landMargin;
            string message = WordWrap.GetWrappedText(new Size(wt, ht), mobileNumberLbl.Text, mobileNumberLbl.Font, g);
            ht = (int)g.MeasureString(message, mobileNumberLbl.Font).Height;
            mobileNumberLbl.Bounds = new Rectangle(portMargin, verifyMobileNumberTitle.Bottom + 10, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            mobileNumberTextBox.Bounds = new Rectangle(portMargin, mobileNumberLbl.Bottom + 10, verifyMobileNumberTitle.Parent.Width - landMargin, ht + 5);
            ////////////////////////////////////////////////////////////////
            string message2 = WordWrap.GetWrappedText(new Size(wt, ht), receiveMobileCallsLbl.Text, receiveMobileCallsLbl.Font, g);
            ht = (int)g.MeasureString(message2, receiveMobileCallsLbl.Font).Height;
            receiveMobileCallsLbl.Bounds = new Rectangle(portMargin, mobileNumberTextBox.Bottom + 10, wt, ht);
            ////////////////////////////////////////////////////////////////
            ht = (int)g.MeasureString("NoYes", receiveComboBox.Font).Height;
            receiveComboBox.Bounds = new Rectangle(portMargin, receiveMobileCallsLbl.Bottom + 10, verifyMobileNumberTitle.Parent.Width - landMargin, ht);
            g.Dispose();
        }

		/// <summary>
		/// Validation runs only for a CLICK_LEFT close that is not already confirmed; any other
		/// ClickState closes without checking or saving the number.
		/// </summary>
		private void MobileNumberVerificationForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if (ClickState == ClickStates.CLICK_LEFT && !closeConfirmed)
            {
                Logger.Log.Debug("page (Mobile Number Verification Dialog) is closed");
                // The trimmed text is written back, so the box shows exactly the value that is
                // validated and stored.
                mobileNumberTextBox.Text = mobileNumberTextBox.Text.Trim();
                string number = this.mobileNumberTextBox.Text;

                SkypeValidCode code = ValidUtils.IsValidNumber(number);
                // Any result other than STATUS_OK cancels the close and returns focus to the
                // number, so the dialog stays open until the input passes.
                if (code != SkypeValidCode.STATUS_OK)
                {
                    e.Cancel = true;
                    this.mobileNumberTextBox.Focus();
                    return;
                }

                // The contact list is looked up by its full type name and cast; it is refreshed
                // and shown before this dialog closes.
                ContactsListForm contactForm = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                contactForm.BringToFront();
                contactForm.RefleshData();
                contactForm.Show();

                MobileNumber = number;
                ClickState = ClickStates.CLICK_LEFT;
                // Close is called from inside the Closing handler, and closeConfirmed stops any
                // nested Closing from repeating this block. The flag is cleared afterwards so a
                // later close validates again.
                closeConfirmed = true;
                this.Close();
                closeConfirmed = false;

                // The focus timer is opened and the list shown again after this dialog has closed.
                contactForm.OpenFocusTimer();
                contactForm.Show();
            }
		}

        private void MobileNumberVerificationForm_KeyDown(object sender, KeyEventArgs e)
        {

            // Up always leaves focus on the text box, whichever of the two inputs had it.
            if (e.KeyCode == Keys.Up)
            {
                if (this.mobileNumberTextBox.Focused)
                {
                    this.mobileNumberTextBox.Focus();
                }
                else if (this.receiveComboBox.Focused)
                {
                    this.mobileNumberTextBox.Focus();
                }
            }
            if (e.KeyCode == Keys.Down)
            {
                if (this.mobileNumberTextBox.Focused)
                {
                    this.receiveComboBox.Focus();
                }
            }

            // Applies only on a square screen with the input panel disabled. Back, Up, Down and
            // Delete return unhandled so they keep their usual effect. E, R, T append 1–3, D, F, G
            // append 4–6 and X, C, V append 7–9, each with the caret moved to the end. Every other
            // key is marked handled.
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width && !InputPanel1.Enabled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Back:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Delete:
                        return;
                    // The letter returns unhandled, but the KeyPress filter drops it because it is
                    // not an allowed character, so only the appended digit stays.
                    case Keys.E:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "1";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.R:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "2";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.T:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "3";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.D:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "4";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.F:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "5";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.G:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "6";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.X:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "7";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.C:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "8";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;
                    case Keys.V:
                        mobileNumberTextBox.Text = mobileNumberTextBox.Text + "9";
                        mobileNumberTextBox.SelectionStart = mobileNumberTextBox.Text.Length; 
                        return;

                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Allowed characters: backspace (char 8), the digits, and &amp; ( \ + - . /. Any other
        /// character is marked handled and never reaches the text box.
        /// </summary>
        private void mobileNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)8:
                    break;

                case '&':
                    break;
                case '(':
                    break;
                case (char)92:
                    break;
                case '+':
                    break;
                case '-':
                    break;
                case '.':
                    break;
                case '/':
                    break;
                case '0':
                    break;
                case '1':
                    break;

                case '2':
                    break;

                case '3':
                    break;
                case '4':
                    break;
                case '5':
                    break;
                case '6':
                    break;
                case '7':
                    break;

                case '8':
                    break;

                case '9':
                    break;
           
                default:
                    e.Handled = true;
                    break;
            }
        }
 
	}
}
