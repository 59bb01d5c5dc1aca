#region Imports

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsCE.Forms;
using Alteno.Framework;
using Alteno.Engine;
using Alteno.Utils;

#endregion

namespace Alteno.Form
{
    public class SignInForm : BaseForm
    {
        public enum ActionType
        {
            NONE = 0,
            LOGIN_OK = 1,
            LOGIN_ERROR = 2,
            LOGIN_CHANGE_NUM = 3,
            HELP = 4,
            SESSION_UNAVAILABLE = 5,
            LOGIN_CANCEL = 6,
            UPDATE_APPLICATION = 7,
            PASSWORD_INVALIDATE = 8
        };

        #region Designer

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkBoxAuto;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem createAcctMenuItem;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.MenuItem helpMenuItem;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.MenuItem menuItemSeparator1;
        private System.Windows.Forms.MenuItem menuItemSeparator2;
        private System.Windows.Forms.PictureBox picBox_Logo;
        private System.Windows.Forms.Label lbl_name;
        private System.Windows.Forms.Label lbl_tag;

        private Object syncLock;

        #endregion

        #region Private Members

        private Alteno.Engine.ActionResponse response;
        public bool IsContinueProcess
        {
            get { return isContinueProcess; }
            set { isContinueProcess = value; }
        }
        private bool isContinueProcess = false;

        private ActionType actionType = ActionType.NONE;

        private System.Windows.Forms.Timer getBackFocusTimer;

        #endregion

        #region View Components

        private System.Windows.Forms.MainMenu mainMenu1;

        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel viewPanel;
        private vScrollBarEx.VScrollBarEx vScrollBarEx1;
        private Alteno.Component.RoundButton roundButton1;

        #endregion

        #region Constructor

        public SignInForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.createAcctMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.aboutMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkBoxAuto = new System.Windows.Forms.CheckBox();
            this.lbl_tag = new System.Windows.Forms.Label();
            this.picBox_Logo = new System.Windows.Forms.PictureBox();
            this.lbl_name = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.vScrollBarEx1 = new vScrollBarEx.VScrollBarEx();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.roundButton1 = new Alteno.Component.RoundButton();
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
            this.menuItem2.MenuItems.Add(this.createAcctMenuItem);
            this.menuItem2.MenuItems.Add(this.menuItemSeparator1);
            this.menuItem2.MenuItems.Add(this.aboutMenuItem);
            this.menuItem2.MenuItems.Add(this.helpMenuItem);
            this.menuItem2.MenuItems.Add(this.menuItemSeparator2);
            this.menuItem2.MenuItems.Add(this.exitMenuItem);
            this.menuItem2.Text = "";
            // 
            // createAcctMenuItem
            // 
            this.createAcctMenuItem.Text = "cmd_create_acct";
            this.createAcctMenuItem.Click += new System.EventHandler(this.createAcctMenuItem_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Text = "-";
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Text = "cmd_about";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Text = "cmd_help";
            this.helpMenuItem.Click += new System.EventHandler(this.helpMenuItem_Click);
            // 
            // menuItemSeparator2
            // 
            this.menuItemSeparator2.Text = "-";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Text = "cmd_exit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Size = new System.Drawing.Size(90, 25);
            this.label1.Visible = false;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(0, 0);
            this.txtUserName.Size = new System.Drawing.Size(180, 21);
            this.txtUserName.Visible = false;
            this.txtUserName.LostFocus += new System.EventHandler(this.TextBox_LostFocus);
            this.txtUserName.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInForm_KeyDown);
            this.txtUserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SignInForm_KeyPress);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Size = new System.Drawing.Size(90, 25);
            this.label2.Visible = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(0, 0);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(180, 21);
            this.txtPassword.Visible = false;
            this.txtPassword.LostFocus += new System.EventHandler(this.TextBox_LostFocus);
            this.txtPassword.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInForm_KeyDown);
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SignInForm_KeyPress);
            // 
            // chkBoxAuto
            // 
            this.chkBoxAuto.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.chkBoxAuto.Location = new System.Drawing.Point(0, 0);
            this.chkBoxAuto.Size = new System.Drawing.Size(240, 20);
            this.chkBoxAuto.Visible = false;
            // 
            // lbl_tag
            // 
            this.lbl_tag.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lbl_tag.ForeColor = System.Drawing.Color.Black;
            this.lbl_tag.Location = new System.Drawing.Point(0, 0);
            this.lbl_tag.Size = new System.Drawing.Size(240, 22);
            this.lbl_tag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picBox_Logo
            // 
            this.picBox_Logo.Location = new System.Drawing.Point(0, 0);
            this.picBox_Logo.Size = new System.Drawing.Size(100, 40);
            this.picBox_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // lbl_name
            // 
            this.lbl_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular);
            this.lbl_name.ForeColor = System.Drawing.Color.Black;
            this.lbl_name.Location = new System.Drawing.Point(0, 0);
            this.lbl_name.Size = new System.Drawing.Size(240, 22);
            this.lbl_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.viewPanel.Controls.Add(this.roundButton1);
            this.viewPanel.Controls.Add(this.label2);
            this.viewPanel.Controls.Add(this.lbl_name);
            this.viewPanel.Controls.Add(this.txtUserName);
            this.viewPanel.Controls.Add(this.txtPassword);
            this.viewPanel.Controls.Add(this.chkBoxAuto);
            this.viewPanel.Controls.Add(this.picBox_Logo);
            this.viewPanel.Controls.Add(this.label1);
            this.viewPanel.Location = new System.Drawing.Point(0, 0);
            this.viewPanel.Size = new System.Drawing.Size(310, 188);
            // 
            // roundButton1
            // 
            this.roundButton1.FocusedColor = System.Drawing.Color.DeepSkyBlue;
            this.roundButton1.Location = new System.Drawing.Point(3, 66);
            this.roundButton1.NotFocusedColor = System.Drawing.Color.LightGray;
            this.roundButton1.Size = new System.Drawing.Size(158, 49);
            this.roundButton1.Text = "roundButton1";
            this.roundButton1.Click += new System.EventHandler(this.roundButton1_Click);
            this.roundButton1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInForm_KeyDown);
            // 
            // SignInForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 188);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.SignInForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SignInForm_KeyDown_1);

        }
		#endregion

        #region Events

		private void SignInForm_Load(object sender, System.EventArgs e)
		{
            this.Text = Framework.ResourceManager.Instance.GetResourceString("product_name_short");

            Image logo = Framework.ResourceManager.Instance.GetImage("logo_banner");
            String strProductName = Framework.ResourceManager.Instance.GetResourceString("product_name_long");
            String strUserName = Framework.ResourceManager.Instance.GetResourceString("user_name_lbl");
            String strPassword = Framework.ResourceManager.Instance.GetResourceString("password_lbl");
            String strSignin = Framework.ResourceManager.Instance.GetResourceString("signin_auto_lbl");

            picBox_Logo.Image = logo;
            picBox_Logo.Size = logo.Size;
            picBox_Logo.BackColor = System.Drawing.Color.FromArgb(204, 153, 204);
            lbl_name.Text = strProductName;
            
            label1.Text = strUserName;
            label2.Text = strPassword;
            chkBoxAuto.Text = strSignin;
            roundButton1.Text = Framework.ResourceManager.Instance.GetResourceString("cmd_acct_create_new");


            LoadMenuText();

            // syncLock is created here, not in the constructor, so it exists only after Load.
            syncLock = new Object();
            txtUserName.Focus();
            // The caret goes to the end of the restored name so typing appends to it.
            txtUserName.Text = ConfigManager.Instance.LastUsername;
            txtUserName.SelectionStart = txtUserName.Text.Length;

            label2.Visible = true;
            txtUserName.Visible = true;
            txtPassword.Visible = true;
            chkBoxAuto.Visible = true;
            label1.Visible = true;

            // This can replace the name with LastLoginUser and move focus to the password when
            // that field is empty.
            ResetCursorPosition();

			// ResLoaded is set only after all resource texts are assigned.
			ResLoaded = true;

            //如果是第一次执行，将使用Splash执行登陆   

            if (ConfigManager.Instance.FirstTime == null || (ConfigManager.Instance.FirstTime == ""))
            {
                // The first run defaults to automatic sign-in.
                this.chkBoxAuto.Checked = true;
                string aTargetForm = ActionMappingManager.Instance.GetActionMapping("MAIN", "YES", "");
                BaseForm baseForm = FormManager.Instance.GetBaseForm(aTargetForm);
                baseForm.ShowDialog();
                this.BeginInvoke(new MethodInvoker(this.Hide));

                // FirstTime is still empty, so the first-run form was left without completing. The
                // application exits instead of showing sign-in.
                if (ConfigManager.Instance.FirstTime == null || (ConfigManager.Instance.FirstTime == ""))
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                else
                {
                    if (ConfigManager.Instance.OldSessionId != null && ConfigManager.Instance.OldSessionId.Trim().Length >= 0)
                    {
                        ConfigManager.Instance.SessionId = ConfigManager.Instance.OldSessionId;
                    }
                }
            }

            // With auto sign-in, the saved password is filled in and the contact list opens at
            // once, without a server round trip from this form. Username and Password are copied
            // from the last values after that.
            if (ConfigManager.Instance.IsAutoLogin == "Y")
            {
                txtPassword.Text = ConfigManager.Instance.LastPassword;
                this.chkBoxAuto.Checked = true;
                ShowContactListForm();

                ConfigManager.Instance.Username = ConfigManager.Instance.LastUsername;
                ConfigManager.Instance.Password = ConfigManager.Instance.LastPassword;
            }

            // The static flag is consumed once. It is cleared so later loads do not minimise
            // again.
            if (isAotuMinimized == true)
            {
                NativeMethods.ShowWindow(NativeMethods.FindWindow(null, this.Text), 6);
                isAotuMinimized = false;
            }
		}

		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_sign_in");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_menu");

			createAcctMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_create_acct");
			aboutMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_about");
			helpMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_help");
			exitMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_exit");
		}

        private void menuItem1_Click(object sender, System.EventArgs e)
		{
            // Manual sign-in turns auto login off before the request. A successful login sets it
            // again from the checkbox.
            isContinueProcess = true;
            ConfigManager.Instance.IsAutoLogin = "N";

            // The trimmed text is written back to the boxes, because LOGIN_OK later saves the box
            // contents and not these locals.
            txtUserName.Text = txtUserName.Text.Trim();
            string username = txtUserName.Text;
            txtPassword.Text = txtPassword.Text.Trim();
            string password = txtPassword.Text;
            // An invalid name or password returns silently. No request is sent.
            if (ValidUtils.IsValidSkypeName(username, false) != SkypeValidCode.STATUS_OK)
            {
                return;
            }
            if (ValidUtils.IsValidSkypePassword(password) != SkypeValidCode.STATUS_OK)
            {
                return;
            }

            string forward = ConfigManager.Instance.ForwardNumber;
            Alteno.Utils.PhoneAddress phoneAddr = Alteno.Utils.Sim.Sim.GetPhoneNumber();
            // With no forward number stored, or the value "+0", the SIM's own number is used as
            // both the forward and the shown number.
            if (forward == null || forward == "" || forward == "+0")
            {
                ConfigManager.Instance.ForwardNumber = phoneAddr.Address;
                ConfigManager.Instance.ShowNumber = phoneAddr.Address;
            }
            DoLogin(username, password);
        }

        private void signInMenuItem_Click(object sender, System.EventArgs e)
        {
            this.menuItem1_Click(sender, e);
        }

        private void createAcctMenuItem_Click(object sender, System.EventArgs e)
        {  
            string targetForm = ActionMappingManager.Instance.GetActionMapping("SPLASH", "YES", "");
            BaseForm splashForm = FormManager.Instance.GetBaseForm(targetForm);
            splashForm.ResetForm();
            splashForm.ShowDialog();

            // IsAgree is false when the terms were declined, and the user stays here. It is reset
            // after acceptance so the next create-account attempt asks again.
            if (((TermsOfServiceForm)splashForm).IsAgree == false)
            {
                ResetCursorPosition();
            }
            else
            {
                ((TermsOfServiceForm)splashForm).IsAgree = false;
                targetForm = ActionMappingManager.Instance.GetActionMapping("SIGNIN", "PAGE_NAME_CREATE_ACCOUNT_DIALOG", "");
                CreateAccountDialogForm createAccountDialogForm = (CreateAccountDialogForm)FormManager.Instance.GetBaseForm(targetForm);
                // BackFormName tells the dialog which form to return to.
                createAccountDialogForm.BackFormName = "Alteno.Form.SignInForm";
                createAccountDialogForm.BringToFront();
                createAccountDialogForm.Show();
                // The dialog is reset after Show, so the reset applies to a form that is already
                // created and visible.
                createAccountDialogForm.ResetForm();
                createAccountDialogForm.ResetUI();
                this.Hide();
            }
        }

        private void aboutMenuItem_Click(object sender, System.EventArgs e)
        {
			AboutDialogForm aboutDialogForm = new AboutDialogForm();
			aboutDialogForm.BackFormName = "Alteno.Form.SignInForm";
            aboutDialogForm.ShowDialog();
			ResetCursorPosition();

			// The about form is created anew each time, so it is disposed once its modal run ends.
			aboutDialogForm.Dispose();
        }

        private void helpMenuItem_Click(object sender, System.EventArgs e)
        {

            // The current tick count keys this cancel packer. The same packer goes to the fetch
            // and to the progress display, so cancelling the progress can stop the fetch.
            CancelPacker cancelPacker = new CancelPacker(DateTime.Now.Ticks, false);
            AlteNoEngine.Instance.FetchHelp(this, cancelPacker);

			ShowProcess(ResourceManager.Instance.GetResourceString("note_launching_help"), cancelPacker);
			ResetCursorPosition();
        }

		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			textBox.SelectionStart = textBox.Text.Length;
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			textBox.SelectionStart = 0;
		}

		private void SignInForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter on the button creates an account. Otherwise focus goes to the first empty
            // field, and sign-in runs only when both fields hold non-blank text.
            if (e.KeyCode == Keys.Enter)
            {
                if (roundButton1.Focused)
                {
                    createAcctMenuItem_Click(sender, e);
                }
                else if (txtUserName.Text == null || txtUserName.Text.Trim().Length <= 0)
                {
                    txtUserName.Focus();
                }
                else if (txtPassword.Text == null || txtPassword.Text.Trim().Length <= 0)
                {
                    txtPassword.Focus();
                }
                else
                {
                    menuItem1_Click(null, null);
                }
            }
            // Up moves through name, password, auto box, button. Up on the name keeps it, and Down
            // on the button does nothing.
            if (e.KeyCode == Keys.Up)
            {
                if (txtUserName.Focused)
                {
                    txtUserName.Focus();
                }
                else if (txtPassword.Focused)
                {
                    txtUserName.Focus();
                }
                else if (chkBoxAuto.Focused)
                {
                    txtPassword.Focus();
                }
                else if (roundButton1.Focused)
                {
                    chkBoxAuto.Focus();
                }
            }
            if (e.KeyCode == Keys.Down)
            {
                if (txtUserName.Focused)
                {
                    txtPassword.Focus();
                }
                else if (txtPassword.Focused)
                {
                    chkBoxAuto.Focus();
                }
                else if (chkBoxAuto.Focused)
                {
                    roundButton1.Focus();
                }
            }
        }

        private void SignInForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
                                   
        }

        /// <summary>
        /// Backspace (8) or Escape (27) in a focused field that is empty navigates back, as the
        /// system shell does. The check covers both key-press and key-down events.
        /// </summary>
        private void FormHide(EventArgs e)
        {
            bool isworking = false;

            if (txtUserName.Focused == true && txtUserName.Text.Length == 0)
            {
                isworking = true;
            }
            if (txtPassword.Focused == true && txtPassword.Text.Length == 0)
            {
                isworking = true;
            }

            if (isworking == true && e is KeyPressEventArgs)
            {
                if (((KeyPressEventArgs)e).KeyChar == (char)8 || ((KeyPressEventArgs)e).KeyChar == (char)27)
                {
                    NativeMethods.SHNavigateBack();
                }
            }
            if (isworking == true && e is KeyEventArgs)
            {
                if (((KeyEventArgs)e).KeyCode == Keys.Back || ((KeyEventArgs)e).KeyCode == Keys.Escape)
                {
                    NativeMethods.SHNavigateBack();
                }
            }

        }

        public override void ProcessResponse(LoginResponse loginResponse)
        {
            if (!AltenoUtils.IsEmpty(loginResponse.Url))
            {
                actionType = ActionType.UPDATE_APPLICATION;
                // actionType and response must be set before Invoke, because DoCallback reads only
                // these fields and runs on the form's thread.
                response = loginResponse;
                // A non-empty Url means an update is offered. It is handled before the status is
                // checked, so an update offer always wins over any login status in the same
                // response.
                this.Invoke(new EventHandler(DoCallback));
                return;
            }

            // BTL_IN_PROGRESS is ignored. No callback runs, so the progress display stays open.
            if (loginResponse.Status == ActionResponse.ResponseStatus.BTL_IN_PROGRESS)
            {
                return;
            }
            
            if (loginResponse.Status == ActionResponse.ResponseStatus.IN_PROGRESS)
            {
                // IN_PROGRESS continues the login with the same cancel packer, so cancelling the
                // progress still applies to the follow-up request.
                AlteNoEngine.Instance.RefreshFrist(this, loginResponse.CancelPacker);

                return;
            }
            
            if (loginResponse.Status == ActionResponse.ResponseStatus.SESSION_UNAVAILABLE)
            {
                actionType = ActionType.SESSION_UNAVAILABLE;
                response = loginResponse;
                this.Invoke(new EventHandler(DoCallback));
                return;
            }

            if(loginResponse.Status == ActionResponse.ResponseStatus.CANCEL_LOGIN)
            {
                actionType = ActionType.LOGIN_CANCEL;
                response = loginResponse;
                this.Invoke(new EventHandler(DoCallback));
                return;
            }

            // Any status not handled above is reported as a login error with the response message.
            actionType = ActionType.LOGIN_ERROR;
            response = loginResponse;
            this.Invoke(new EventHandler(DoCallback));
        }

        public override void ProcessResponse(ActionResponse actionResponse)
        {
			// The base handling runs first, before this form reacts to the result.
			base.ProcessResponse(actionResponse);
			
			// Success does not store the response. The LOGIN_OK branch reads the typed name and
			// password instead.
			if (actionResponse.OK)
            {
                actionType = ActionType.LOGIN_OK;
                this.Invoke(new EventHandler(DoCallback));
                return;
            }

			if (actionResponse.Status == ActionResponse.ResponseStatus.IN_PROGRESS)
            {
                return;
            }

            if (actionResponse.Status == ActionResponse.ResponseStatus.USERNAME_PASSWORD_INVALIDATE)
            {
                actionType = ActionType.PASSWORD_INVALIDATE;
                response = actionResponse;
                this.Invoke(new EventHandler(DoCallback));
                return;
            }

            actionType = ActionType.LOGIN_ERROR;
			response = actionResponse;
			this.Invoke(new EventHandler(DoCallback));
        }

		public override void ProcessResponse(HelpResponse helpResponse)
		{
			actionType = ActionType.HELP;
			response = helpResponse;
			this.Invoke(new EventHandler(DoCallback));
        }
		
		#endregion

        public void DoCallback(object o, EventArgs e)
        {
            switch (actionType)
            {
                // Runs on the UI thread through Invoke. The UPDATE_APPLICATION and LOGIN_OK
                // branches return early. They skip the reset of actionType to NONE and the
                // CloseProcess call at the end; ShowContactListForm closes the progress for
                // LOGIN_OK.
                case ActionType.UPDATE_APPLICATION:
                    if (UpgradeApplication((LoginResponse)response))
                    {
                        // The user accepted or continued past the update offer, so the login
                        // resumes and the progress window is brought back to the front.
                        AlteNoEngine.Instance.RefreshFrist(this, response.CancelPacker);

                        this.Invoke(new EventHandler(ShowProcessToFront));
                    }
                    else
                    {
                        CloseProcess();
                    }
                    
                    return;
                case ActionType.LOGIN_OK:
                    ConfigManager.Instance.Username = this.txtUserName.Text;
                    ConfigManager.Instance.LastLoginUser = this.txtUserName.Text;

                    //保存登陆用户的信息
                    ConfigManager.Instance.InitUserInfo(this.txtUserName.Text,this.txtPassword.Text,"");      
              
                    // This runs before IsAutoLogin is updated, so ShowContactListForm sees the
                    // earlier value. A manual sign-in has already set it to "N" in
                    // menuItem1_Click, so the contact list then asks to confirm the phone even
                    // when auto sign-in is checked now.
                    ShowContactListForm();
                    
                    // The checkbox choice only takes effect for the next start of the form.
                    if (chkBoxAuto.Checked)
                    {
                        ConfigManager.Instance.IsAutoLogin = "Y";
                    }
                    else
                    {
                        ConfigManager.Instance.IsAutoLogin = "N";
                    }
                    return;
                case ActionType.LOGIN_ERROR:
                    IsContinueProcess = false;
                    NotificationForm notiForm = new NotificationForm();
                    notiForm.AlertErrorMessage("", response.Message);
                   break;
                case ActionType.PASSWORD_INVALIDATE:
                    IsContinueProcess = false;
                    // The rejected password is cleared so the user must type it again.
                    this.txtPassword.Text = "";
                    NotificationForm notifForm = new NotificationForm();
                    notifForm.Alert("SM-40");
                    break;
                case ActionType.LOGIN_CANCEL:
                    txtUserName.Focus();
                    this.txtPassword.Text = "";
                    // After a cancel, auto sign-in is turned off so the next start does not retry
                    // the login on its own.
                    this.chkBoxAuto.Checked = false;
                    break;
                case ActionType.HELP:
                    HelpUtil.exec(((HelpResponse)response).WebUrl, null);
                    break;
                case ActionType.NONE:
                    break;
                default:
                    ConfigManager.Instance.IsAutoLogin = "N";
                    NotificationForm notificationForm = new NotificationForm();
                    notificationForm.AlertErrorMessage("", response.Message);
                    break;
            }

            actionType = ActionType.NONE;
            CloseProcess();
        }

        private void ShowProcessToFront(object o, EventArgs e)
        {
            if (process != null)
            {
                process.Active();
                process.BringToFront();
                process.Capture = true;
                process.Focus();
            }
        }

        private void DoLogin(String userName, String password)
        {
            Framework.Context context = new Framework.Context();
            context.SetAttribute("userName", userName);
            context.SetAttribute("password", password);
            UIController.Instance.DoAction(this, "SignInAction", context);
        }

        private void ShowContactListForm()
        {
            Model.DataRepository.Instance.SelfInfo.Status = Model.PresenceStatus.Status.ONLINE;

            string targetForm = ActionMappingManager.Instance.GetActionMapping("SIGNIN", "YES", "");
            ContactsListForm contactsListForm = (ContactsListForm)FormManager.Instance.GetBaseForm(targetForm);
            contactsListForm.Show();

            CloseProcess();
            this.BeginInvoke(new MethodInvoker(this.Hide));

            //刷新联系人列表
            contactsListForm.RefleshData();
           
            if (ConfigManager.Instance.IsAutoLogin != "Y")
            {
                contactsListForm.ShowConfirmPhone();
                contactsListForm.ResetForm();
            }
            else
            {
                contactsListForm.OpenFocusTimer();
            }
        }

        public override void ResetForm()
        {
            this.txtPassword.Text = "";
            this.txtPassword.Focus();

            this.chkBoxAuto.Checked = false;

            // The timer polls every 50 ms until the password box really has focus, then stops and
            // disposes itself. A single Focus call can be lost while another form is still
            // closing.
            getBackFocusTimer = new System.Windows.Forms.Timer();
            getBackFocusTimer.Tick += new System.EventHandler(timer_Tick);
            getBackFocusTimer.Interval = 50;
            getBackFocusTimer.Enabled = true;
            
            // Pending messages are handled first, so ResetCursorPosition sees the cleared password
            // box.
            System.Windows.Forms.Application.DoEvents();
            ResetCursorPosition();
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (this.txtPassword.Focused == false)
            {
                this.BringToFront();
                this.txtPassword.Focus();
            }
            else
            {
                getBackFocusTimer.Enabled = false;
                getBackFocusTimer.Dispose();
            }
        }

        public override void ResetGetFouse()
        {
            this.BringToFront();
            // Yield to pending messages so BringToFront takes effect before the focus moves to the
            // user name.
            System.Windows.Forms.Application.DoEvents();
            this.txtUserName.Focus();
            ResetCursorPosition();
        }
        
        public void ResetCursorPosition()
        {
            // A stored last login user always overrides the typed name.
            string username = Framework.ConfigManager.Instance.LastLoginUser;
            if (username != null && username.Trim().Length > 0)
            {
                txtUserName.Text = username;
            }

            string un = this.txtUserName.Text;
            string pw = this.txtPassword.Text;

            // With a name present and an empty password, focus goes to the password. Otherwise it
            // goes to the name with the caret at its end.
            if (un != null && un.Trim().Length > 0)
            {
                if (pw.Equals(""))
                {
                    this.txtPassword.Focus();
                }
                else
                {
                    this.txtUserName.Focus();
                    this.txtUserName.SelectionStart = this.txtUserName.Text.Length;
                }
            }
            else
            {
                this.txtUserName.Focus();
                if (this.txtUserName.Text != null)
                {
                    this.txtUserName.SelectionStart = this.txtUserName.Text.Length;
                }
            }
        }

         #region Updatgrade
        /**
        * 检测是否升级
        */
        private bool UpgradeApplication(LoginResponse response)
        {
            // Returns the upgrade form's ContinueStates. False means the user cancelled, and the
            // caller closes the progress.
            bool isContinue = false;
            UpgradeForm alteNoUpgradeForm = new UpgradeForm();
            alteNoUpgradeForm.InitText(response);
            alteNoUpgradeForm.ShowDialog();
            isContinue = alteNoUpgradeForm.ContinueStates;//有取消按钮
            alteNoUpgradeForm.Dispose();
            return isContinue;
        }
        #endregion

        private void SignInForm_KeyDown_1(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
            }
            if (e.KeyCode == Keys.Down)
            {
            }
            if (e.KeyCode == Keys.Left)
            {
            }
            if (e.KeyCode == Keys.Right)
            {
            }
            if (e.KeyCode == Keys.Enter)
            {
            }
        }

        #region Setting UIs

        /// <summary>
        /// A non-zero panelHeight means a soft input panel covers the bottom. mainPanel shrinks by
        /// that height while viewPanel keeps the full client height, so the 10 px scroll bar can
        /// scroll the hidden part. For example, height 188 with a panel of 80 gives a 108 px
        /// visible area.
        /// </summary>
        protected override void SetUIforPortrait(Int32 panelHeight)
        {
            Graphics graphics = this.CreateGraphics();

            //ボタン分のソフトパネル以外
            if (panelHeight != 0)
            {
                // The scroll position is reset to the top before the bounds change, so the
                // recalculated layout starts unscrolled.
                vScrollBarEx1.Value = 0;
                vScrollBarEx1.Visible = true;

                viewPanel.Bounds = new Rectangle(0, 0, ClientSize.Width - 10, ClientSize.Height);
                mainPanel.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0, 10, ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                // With no panel, the scroll bar is hidden and both panels span the full screen
                // width.
                viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }       

            //Logo
            picBox_Logo.Bounds = new Rectangle(0, 0, ClientSize.Width, picBox_Logo.Image.Height);
            picBox_Logo.BackColor = System.Drawing.Color.FromArgb(204, 153, 204);

            //ここから、幅と高さの位置計算
            lbl_name.Bounds = new Rectangle((ClientSize.Width - 200) / 2, picBox_Logo.Bottom + 15, 200, 
                (int)graphics.MeasureString(WordWrap.GetWrappedText(new Size(200, 1), lbl_name.Text, lbl_name.Font, graphics),
                    lbl_name.Font).Height);

            // "Apg" covers ascender and descender height, so the label height fits any text in
            // this font.
            label1.Bounds = new Rectangle(20, lbl_name.Bottom + 20,
                (int)graphics.MeasureString(label1.Text, label1.Font).Width + 10, (int)graphics.MeasureString("Apg", label1.Font).Height);
            txtUserName.Bounds = new Rectangle((ClientSize.Width - 200) / 2, label1.Bottom + 3, 200, txtUserName.Height);

            label2.Bounds = new Rectangle(txtUserName.Left, txtUserName.Bottom + 10, label2.Width, label1.Height);
            txtPassword.Bounds = new Rectangle((ClientSize.Width - 200) / 2, label2.Bottom + 3, 200, txtPassword.Height);

            chkBoxAuto.Bounds = new Rectangle(label1.Left, txtPassword.Bottom + 10, chkBoxAuto.Width, chkBoxAuto.Height);
            // The button is centred on its parent, viewPanel, which is 10 px narrower than the
            // client while the scroll bar shows.
            roundButton1.Bounds = new Rectangle((roundButton1.Parent.Width - 200) / 2, chkBoxAuto.Bottom + 10, 200, 40);

            graphics.Dispose();
        }

        protected override void SetUIforLandscape(Int32 panelHeight)
        {
            Graphics graphics = this.CreateGraphics();

            //ボタン分のソフトパネル以外
            if (panelHeight != 0)
            {
                vScrollBarEx1.Value = 0;
                vScrollBarEx1.Visible = true;

                viewPanel.Bounds = new Rectangle(0, 0, ClientSize.Width - 10, ClientSize.Height);

                mainPanel.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0, 10, ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }       

            //Logo
            picBox_Logo.Bounds = new Rectangle(0, 0, ClientSize.Width, picBox_Logo.Image.Height);
            picBox_Logo.BackColor = System.Drawing.Color.FromArgb(204, 153, 204);

            lbl_name.Bounds = new Rectangle((ClientSize.Width - 300) / 2, picBox_Logo.Bottom + 5, 300, 
                (int)graphics.MeasureString(WordWrap.GetWrappedText(new Size(300, 1), lbl_name.Text, lbl_name.Font, graphics),
                    lbl_name.Font).Height);

            // In landscape, labels and fields share rows. The field starts 4 px right of the label
            // and ends 10 px before the client edge, since 14 = 4 + 10.
            label1.Bounds = new Rectangle(10, lbl_name.Bottom + 10,
                (int)graphics.MeasureString(label1.Text, label1.Font).Width + 4, (int)graphics.MeasureString("SkypeName", label1.Font).Height);
            txtUserName.Bounds = new Rectangle(label1.Right + 4, label1.Top, ClientSize.Width - label1.Right - 14, txtUserName.Height);

            label2.Bounds = new Rectangle(label1.Left, txtUserName.Bottom + 4,
                (int)graphics.MeasureString(label2.Text, label2.Font).Width, label1.Height);
            txtPassword.Bounds = new Rectangle(txtUserName.Left, label2.Top, txtUserName.Width, txtUserName.Height);

            chkBoxAuto.Bounds = new Rectangle(label1.Left, txtPassword.Bottom + 2, chkBoxAuto.Width, chkBoxAuto.Height);
            roundButton1.Bounds = new Rectangle((roundButton1.Parent.Width - 240) / 2, chkBoxAuto.Bottom + 4, 240, 35);
            

            graphics.Dispose();
        }

        protected override void SetUIforTreo(Int32 panelHeight)
        {
            Graphics graphics = this.CreateGraphics();

            //ボタン分のソフトパネル以外
            if (panelHeight != 0)
            {
                vScrollBarEx1.Value = 0;
                vScrollBarEx1.Visible = true;

                viewPanel.Bounds = new Rectangle(0, 0, ClientSize.Width - 10, ClientSize.Height);

                mainPanel.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - panelHeight);
                vScrollBarEx1.Bounds = new Rectangle(ClientSize.Width - 10, 0, 10, ClientSize.Height - panelHeight);
                vScrollBarEx1.SetScrollState();
            }
            else
            {
                viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, ClientSize.Height);
                vScrollBarEx1.Visible = false;
            }

            //Logo
            picBox_Logo.Bounds = new Rectangle(0, 0, ClientSize.Width, picBox_Logo.Image.Height);
            picBox_Logo.BackColor = System.Drawing.Color.FromArgb(204, 153, 204);

            lbl_name.Bounds = new Rectangle((ClientSize.Width - 200) / 2, picBox_Logo.Bottom + 5, 200,
                (int)graphics.MeasureString(WordWrap.GetWrappedText(new Size(200, 1), lbl_name.Text, lbl_name.Font, graphics),
                    lbl_name.Font).Height);

            label1.Bounds = new Rectangle(10, lbl_name.Bottom + 10,
                (int)graphics.MeasureString(label1.Text, label1.Font).Width + 4, (int)graphics.MeasureString("SkypeName", label1.Font).Height);
            txtUserName.Bounds = new Rectangle(label1.Right + 4, label1.Top, ClientSize.Width - label1.Right - 14, txtUserName.Height);

            label2.Bounds = new Rectangle(label1.Left, txtUserName.Bottom + 4,
                (int)graphics.MeasureString(label2.Text, label2.Font).Width, label1.Height);
            txtPassword.Bounds = new Rectangle(txtUserName.Left, label2.Top, txtUserName.Width, txtUserName.Height);

            chkBoxAuto.Bounds = new Rectangle(label1.Left, txtPassword.Bottom + 4, Width - chkBoxAuto.Left, chkBoxAuto.Height);
            roundButton1.Bounds = new Rectangle((roundButton1.Parent.Width - 200) / 2, chkBoxAuto.Bottom + 4, 200, 35);

            graphics.Dispose();
        }


        #endregion


        public void ResetUI()
        {
            // A square screen uses the Treo layout, a taller one portrait, otherwise landscape.
            // Passing 0 lays out without a soft input panel.
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
            {
                SetUIforTreo(0);
            }
            else if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
            {
                SetUIforPortrait(0);
            }
            else
            {
                SetUIforLandscape(0);

            }
        }

        /// <summary>
        /// A static flag, so it can be set before this form exists. Load reads it and then clears
        /// it.
        /// </summary>
        public static bool isAotuMinimized = false;

        private void roundButton1_Click(object sender, EventArgs e)
        {
            this.createAcctMenuItem_Click(sender, e);
        }      

    }
}
