/*
 * Start screen where the user chooses between signing in to an existing account and creating a new
 * one. On load it fills the title, logo banner, instruction label, both buttons and the menu texts
 * from ResourceManager, then focuses the sign-in button. The portrait, landscape and Treo layout
 * overrides re-wrap the instruction text and stack logo, label and buttons top to bottom, each
 * placed from the previous control's Bottom. The two buttons and the form share one KeyDown
 * handler that moves focus and triggers the focused button, and the Continue menu does the same.
 * Help requests go to AlteNoEngine, and the reply comes back through the ProcessResponse
 * overloads, which close the progress display opened by ShowProcess.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Component;
using Alteno.Engine;
using Alteno.Utils;

namespace Alteno.Form
{
	public class SignInOrCreateAccountForm : BaseForm
	{
        /// <summary>
        /// Left inset of the instruction label in the portrait and Treo layouts.
        /// </summary>
        private const int portMargin = 8;
        /// <summary>
        /// Used both as the left inset of the buttons and as the amount cut from the label's width.
        /// Buttons at x=16 with width Parent.Width - 32 leave 16 pixels on each side.
        /// </summary>
        private const int landMargin = 16;

        private PictureBox pbxSplashLogo;
        private Label labInstruction;
        private MenuItem menuItemContinue;
        private MenuItem menuItemMenu;
        private MenuItem menuItemAbout;
        private MenuItem menuItemHelp;
        private MenuItem menuItemExit;
        private MenuItem menuItemSeparator;
        private RoundButton cmdSignIn;
        private RoundButton cmdCreateAccount;
        private MainMenu mainMenu1;
		
        public SignInOrCreateAccountForm()
		{

			InitializeComponent();
            
        }

        /// <summary>
        /// Only forwards to the base; this form disposes nothing of its own here.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemContinue = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.pbxSplashLogo = new System.Windows.Forms.PictureBox();
            this.labInstruction = new System.Windows.Forms.Label();
            this.cmdSignIn = new Alteno.Component.RoundButton();
            this.cmdCreateAccount = new Alteno.Component.RoundButton();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemContinue);
            this.mainMenu1.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemContinue
            // 
            this.menuItemContinue.Text = "Continue";
            this.menuItemContinue.Click += new System.EventHandler(this.menuItemContinue_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemAbout);
            this.menuItemMenu.MenuItems.Add(this.menuItemHelp);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator);
            this.menuItemMenu.MenuItems.Add(this.menuItemExit);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "About              ";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Text = "Help                        ";
            this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit                    ";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // pbxSplashLogo
            // 
            this.pbxSplashLogo.Location = new System.Drawing.Point(13, 14);
            this.pbxSplashLogo.Size = new System.Drawing.Size(200, 72);
            this.pbxSplashLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // labInstruction
            // 
            this.labInstruction.Location = new System.Drawing.Point(13, 101);
            this.labInstruction.Size = new System.Drawing.Size(200, 27);
            this.labInstruction.Text = "label1";
            this.labInstruction.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cmdSignIn
            // 
            this.cmdSignIn.FocusedColor = System.Drawing.Color.DeepSkyBlue;
            this.cmdSignIn.Location = new System.Drawing.Point(12, 144);
            this.cmdSignIn.NotFocusedColor = System.Drawing.Color.LightGray;
            this.cmdSignIn.Size = new System.Drawing.Size(201, 41);
            this.cmdSignIn.Text = "roundButton1";
            this.cmdSignIn.Click += new System.EventHandler(this.cmdSignIn_Click);
            this.cmdSignIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInOrCreateAccountForm_KeyDown);
            // 
            // cmdCreateAccount
            // 
            this.cmdCreateAccount.FocusedColor = System.Drawing.Color.DeepSkyBlue;
            this.cmdCreateAccount.Location = new System.Drawing.Point(13, 203);
            this.cmdCreateAccount.NotFocusedColor = System.Drawing.Color.LightGray;
            this.cmdCreateAccount.Size = new System.Drawing.Size(200, 41);
            this.cmdCreateAccount.Text = "roundButton2";
            this.cmdCreateAccount.Click += new System.EventHandler(this.cmdCreateAccount_Click);
            this.cmdCreateAccount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInOrCreateAccountForm_KeyDown);
            // 
            // SignInOrCreateAccountForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.cmdCreateAccount);
            this.Controls.Add(this.cmdSignIn);
            this.Controls.Add(this.labInstruction);
            this.Controls.Add(this.pbxSplashLogo);
            this.Menu = this.mainMenu1;
            this.Text = "SignInOrCreateAccountForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInOrCreateAccountForm_KeyDown);
            this.Load += new System.EventHandler(this.SignInOrCreateAccountForm_Load);

        }
        #endregion

        private void SignInOrCreateAccountForm_Load(object sender, System.EventArgs e)
        {
            // Localization
            this.Text = ResourceManager.Instance.GetResourceString("product_name_short");

            // Init
            System.Drawing.Image splashImg = ResourceManager.Instance.GetImage("logo_banner");
            this.pbxSplashLogo.Image = splashImg;
            // The logo box gets a fixed background colour behind the centred banner image.
            this.pbxSplashLogo.BackColor = Color.FromArgb(204, 153, 204);

            this.labInstruction.Text = ResourceManager.Instance.GetResourceString("sign_in_instructions");
            this.cmdSignIn.Text = ResourceManager.Instance.GetResourceString("cmd_account_has");
            this.cmdCreateAccount.Text = ResourceManager.Instance.GetResourceString("cmd_acct_create_new");
            // Replaces the designer's placeholder menu texts with localized ones.
            this.LoadMenuText();
            
            // ResLoaded is set last, after every localized text and image has been assigned.
            this.cmdSignIn.Focus();
            this.ResLoaded = true;
        }

        private void LoadMenuText()
        {
            this.menuItemContinue.Text = ResourceManager.Instance.GetResourceString("cmd_continue");
            this.menuItemMenu.Text = ResourceManager.Instance.GetResourceString("cmd_menu");
            // Trailing spaces are appended, matching the padding on the designer's menu texts.
            this.menuItemAbout.Text = ResourceManager.Instance.GetResourceString("cmd_about") + "             ";
            this.menuItemHelp.Text = ResourceManager.Instance.GetResourceString("cmd_help") + "             ";
            this.menuItemExit.Text = ResourceManager.Instance.GetResourceString("cmd_exit") + "             ";
        }

        protected override void SetUIforPortrait(int panelHeight)
        {
            // The Graphics object is only for measuring text and is disposed at the end. The label
            // is wrapped before its height is measured, and the buttons are placed after the
            // label, because each step reads the previous one's result. Example with Parent.Width
            // 240 and a measured label height of 30: logo 0–40, label at (8, 70) with width 224,
            // sign-in at (16, 130) with width 208, create-account at y=200.
            Graphics graphics = this.CreateGraphics();

            this.pbxSplashLogo.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 40);
            this.labInstruction.Text = WordWrap.GetWrappedText(new Size(this.labInstruction.Parent.Width - SignInOrCreateAccountForm.landMargin, this.labInstruction.Height), this.labInstruction.Text, this.labInstruction.Font, graphics);
            this.labInstruction.Bounds = new Rectangle(portMargin, this.pbxSplashLogo.Bottom + 30, this.labInstruction.Parent.Width - SignInOrCreateAccountForm.landMargin, (int)graphics.MeasureString(this.labInstruction.Text, this.labInstruction.Font).Height);
            this.cmdSignIn.Bounds = new System.Drawing.Rectangle(SignInOrCreateAccountForm.landMargin, this.labInstruction.Bottom + 30, this.cmdSignIn.Parent.Width - 32, 40);
            this.cmdCreateAccount.Bounds = new System.Drawing.Rectangle(SignInOrCreateAccountForm.landMargin, this.cmdSignIn.Bottom + 30, this.cmdCreateAccount.Parent.Width - 32, 40);

            graphics.Dispose();
        }

        /// <summary>
        /// Uses tighter 10-pixel gaps and wider insets than portrait. Example with Parent.Width
        /// 320: the label sits at x=16 with width 288, and both buttons sit at x=32 with width 256.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            Graphics graphics = this.CreateGraphics();

            this.pbxSplashLogo.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 40);
            this.labInstruction.Text = WordWrap.GetWrappedText(new Size(this.labInstruction.Parent.Width - 32, this.labInstruction.Height), this.labInstruction.Text, this.labInstruction.Font, graphics);
            this.labInstruction.Bounds = new Rectangle(SignInOrCreateAccountForm.landMargin, this.pbxSplashLogo.Bottom + 10, this.labInstruction.Parent.Width - 32, (int)graphics.MeasureString(this.labInstruction.Text, this.labInstruction.Font).Height);
            this.cmdSignIn.Bounds = new System.Drawing.Rectangle(32, this.labInstruction.Bottom + 10, this.cmdSignIn.Parent.Width - 64, 40);
            this.cmdCreateAccount.Bounds = new Rectangle(32, this.cmdSignIn.Bottom + 10, this.cmdCreateAccount.Parent.Width - 64, 40);

            graphics.Dispose();
        }

        /// <summary>
        /// Uses the portrait insets and widths but the landscape's 10-pixel vertical gaps.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            Graphics graphics = this.CreateGraphics();

            this.pbxSplashLogo.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 40);
            this.labInstruction.Text = WordWrap.GetWrappedText(new Size(this.labInstruction.Parent.Width - SignInOrCreateAccountForm.landMargin, this.labInstruction.Height), this.labInstruction.Text, this.labInstruction.Font, graphics);
            this.labInstruction.Bounds = new Rectangle(portMargin, this.pbxSplashLogo.Bottom + 10, this.labInstruction.Parent.Width - landMargin, (int)graphics.MeasureString(this.labInstruction.Text, this.labInstruction.Font).Height);
            this.cmdSignIn.Bounds = new System.Drawing.Rectangle(SignInOrCreateAccountForm.landMargin, this.labInstruction.Bottom + 10, this.cmdSignIn.Parent.Width - 32, 40);
            this.cmdCreateAccount.Bounds = new System.Drawing.Rectangle(SignInOrCreateAccountForm.landMargin, this.cmdSignIn.Bottom + 10, this.cmdCreateAccount.Parent.Width - 32, 40);

            graphics.Dispose();
        }

        #region UI Events
        /// <summary>
        /// Fetches the shared SignInForm from FormManager by its full type name, shows it with the
        /// cursor reset, then hides this form rather than closing it.
        /// </summary>
        private void cmdSignIn_Click(object sender, System.EventArgs e)
        {
            SignInForm signInForm = (SignInForm)FormManager.Instance.GetBaseForm("Alteno.Form.SignInForm");
            signInForm.Show();

            // Set the default cursor position
            signInForm.ResetCursorPosition();

            this.Hide();
        }

        private void cmdCreateAccount_Click(object sender, System.EventArgs e)
        {
            BaseForm baseForm = null;
            
            // The terms form is reset and shown modally, so the code below runs only after it
            // closes. A refusal leaves this screen as it is.
            baseForm = FormManager.Instance.GetBaseForm("Alteno.Form.TermsOfServiceForm");
            baseForm.ResetForm();
            baseForm.ShowDialog();
            if (((TermsOfServiceForm)baseForm).IsAgree == false)
                return;

            ((TermsOfServiceForm)baseForm).IsAgree = false;

            // Terms of service agreed, a new dialog is accessed for the "Create a New Account" screens.
            CreateAccountDialogForm createAccountDailogForm = (CreateAccountDialogForm)FormManager.Instance.GetBaseForm("Alteno.Form.CreateAccountDialogForm");
            // Names this form as the back target of the account-creation dialog.
            createAccountDailogForm.BackFormName = "Alteno.Form.SignInOrCreateAccountForm";
            createAccountDailogForm.BringToFront();
            createAccountDailogForm.Show();
            // Reset runs after Show, followed by ResetUI, so the dialog starts fresh each time it
            // is opened.
            createAccountDailogForm.ResetForm();
            createAccountDailogForm.ResetUI();

            this.Hide();
        }

        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            // A new About dialog is built for each click and disposed after its modal run. Focus
            // then returns to the sign-in button.
            AboutDialogForm aboutDialogForm = new AboutDialogForm();
            aboutDialogForm.BackFormName = "Alteno.Form.SignInOrCreateAccountForm";
            aboutDialogForm.ShowDialog();
            aboutDialogForm.Dispose();
            
            this.cmdSignIn.Focus();
        }

        private void menuItemHelp_Click(object sender, System.EventArgs e)
        {
            // One CancelPacker, stamped with the current tick count, is handed to both the engine
            // request and the progress display.
            CancelPacker canceler = new CancelPacker(System.DateTime.Now.Ticks, false);
            AlteNoEngine.Instance.FetchHelp(this, canceler);
            this.ShowProcess(ResourceManager.Instance.GetResourceString("note_launching_help"), canceler);
        }

        /// <summary>
        /// The help reply closes the progress and opens the help page.
        /// </summary>
        public override void ProcessResponse(HelpResponse helpResponse)
        {
            // The progress display always closes. The help page opens only when the reply is OK.
            CloseProcess();
            if (helpResponse.OK)
                HelpUtil.exec(helpResponse.WebUrl, null);
        }

        /// <summary>
        /// A help request that failed comes back here; the progress closes and the reason is shown.
        /// </summary>
        public override void ProcessResponse(ActionResponse serverResponse)
        {
            // The base handles the failure first. A session-expired status gets no alert here, and
            // any other status shows its message through Invoke on the form's UI thread.
            base.ProcessResponse(serverResponse);
            CloseProcess();
            if (serverResponse.Status != ActionResponse.ResponseStatus.SESSION_EXPIRED)
                this.Invoke(new EventHandler(delegate { new NotificationForm().AlertErrorMessage("", serverResponse.Message); }));
        }

        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            // Ends the whole application, not just this form.
            Application.Exit();
        }

        private void menuItemContinue_Click(object sender, System.EventArgs e)
        {
            // Acts only on whichever button has focus. With neither focused, Continue does
            // nothing.
            if (this.cmdSignIn.Focused)
                this.cmdSignIn_Click(sender, e);
            else if (this.cmdCreateAccount.Focused)
                this.cmdCreateAccount_Click(sender, e);
        }

        /// <summary>
        /// Attached to the form and to both buttons, so keys work wherever focus is. With only two
        /// buttons, Up and Down both just swap focus between them, and Enter activates the focused
        /// button. Each if tests a different key, so at most one branch runs per press.
        /// </summary>
        private void SignInOrCreateAccountForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
                if (cmdSignIn.Focused)
                    cmdCreateAccount.Focus();
                else if (cmdCreateAccount.Focused)
                    cmdSignIn.Focus();
            if (e.KeyCode == System.Windows.Forms.Keys.Down)
                if (cmdSignIn.Focused)
                    cmdCreateAccount.Focus();
                else if (cmdCreateAccount.Focused)
                    cmdSignIn.Focus();
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
                if (cmdSignIn.Focused)
                    cmdSignIn_Click(sender, e);
                else if (cmdCreateAccount.Focused)
                    cmdCreateAccount_Click(sender, e);
        }
        #endregion
	}
}
