using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Engine;
using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
    /// <summary>
    /// "Create a new account" screen: a name, a password and the password again. Create runs
    /// CreateAccountDialogAction, which starts the engine and waits on a progress dialog; the
    /// engine's replies close that dialog. A new account goes on to the contact list, Cancel
    /// returns to BackFormName. The instance is cached, so callers reset it after Show.
    /// </summary>
    public class CreateAccountDialogForm : BaseForm
    {
        private const int margin = 8;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtRetype;

        private string backFormName;

        /// <summary>
        /// The engine's final reply, set on the engine's thread and read once the progress dialog
        /// has closed; it stays null when the user cancels the progress.
        /// </summary>
        private ActionResponse response;

        public CreateAccountDialogForm()
        {
            InitializeComponent();
            LoadText();
        }

        /// <summary>
        /// Full type name of the form that Cancel returns to.
        /// </summary>
        public string BackFormName
        {
            get { return backFormName; }
            set { backFormName = value; }
        }

        /// <summary> Read by CreateAccountDialogAction. </summary>
        public string Username
        {
            get { return txtUserName.Text; }
        }

        /// <summary> Read by CreateAccountDialogAction. </summary>
        public string Password
        {
            get { return txtPassword.Text; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRetype = new System.Windows.Forms.TextBox();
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
            // mainPanel
            // 
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Controls.Add(this.pictureBox1);
            this.mainPanel.Controls.Add(this.lblHeader);
            this.mainPanel.Controls.Add(this.label1);
            this.mainPanel.Controls.Add(this.txtUserName);
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.txtPassword);
            this.mainPanel.Controls.Add(this.label3);
            this.mainPanel.Controls.Add(this.txtRetype);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(320, 188);
            // 
            // pictureBox1
            // 
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            // 
            // txtUserName
            // 
            this.txtUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtUserName.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // txtPassword
            // 
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtPassword.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // txtRetype
            // 
            this.txtRetype.PasswordChar = '*';
            this.txtRetype.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtRetype.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // CreateAccountDialogForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 188);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.CreateAccountDialogForm_Load);
        }
        #endregion

        private void LoadText()
        {
            this.Text = ResourceManager.Instance.GetResourceString("product_name_short");
            pictureBox1.Image = ResourceManager.Instance.GetImage("img_create_acct");
            lblHeader.Text = ResourceManager.Instance.GetResourceString("create_acct_msg");
            label1.Text = ResourceManager.Instance.GetResourceString("user_name_lbl");
            label2.Text = ResourceManager.Instance.GetResourceString("password_lbl");
            label3.Text = ResourceManager.Instance.GetResourceString("password_retype_lbl");
            menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_create_acct");
            menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");
        }

        private void CreateAccountDialogForm_Load(object sender, EventArgs e)
        {
            // Lets BaseForm lay the screen out now and whenever the input panel changes.
            ResLoaded = true;
        }

        /// <summary>
        /// Create. Each check shows its own notice: the name and password rules in ValidUtils, an
        /// empty retype (SM_93) and a retype that differs (SM-17). Then the account is created; the
        /// action returns once the progress dialog has closed.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            txtUserName.Text = txtUserName.Text.Trim();
            if (ValidUtils.IsValidSkypeName(Username, true) != SkypeValidCode.STATUS_OK)
            {
                txtUserName.Focus();
                return;
            }
            if (ValidUtils.IsValidSkypePassword(Password) != SkypeValidCode.STATUS_OK)
            {
                txtPassword.Focus();
                return;
            }
            if (txtRetype.Text.Length == 0)
            {
                new NotificationForm().Alert(SMNumber.SM_93);
                txtRetype.Focus();
                return;
            }
            if (ValidUtils.IsSkypePassMatch(Password, txtRetype.Text) != SkypeValidCode.STATUS_OK)
            {
                txtRetype.Text = "";
                txtRetype.Focus();
                return;
            }

            // As with a manual sign-in, auto login is off so that the new password gets stored.
            ConfigManager.Instance.IsAutoLogin = "N";
            response = null;
            UIController.Instance.DoAction(this, "CreateAccountDialogAction", null);
            if (response == null)
                return;

            string[] name = new string[] { Username };
            if (response.OK)
            {
                ConfigManager.Instance.Username = Username;
                ConfigManager.Instance.LastLoginUser = Username;
                ConfigManager.Instance.InitUserInfo(Username, Password, "");
                new NotificationForm().Alert(SMNumber.SM_16, name);
                ShowContactListForm();
            }
            else if (response.Status == ActionResponse.ResponseStatus.ACCOUNT_ALREADY_EXISTS)
            {
                new NotificationForm().Alert(SMNumber.SM_18, name);
                txtUserName.Focus();
            }
            else
            {
                new NotificationForm().AlertErrorMessage("", response.Message);
            }
        }

        /// <summary>
        /// Cancel: back to the form that opened this one.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            BaseForm form = FormManager.Instance.GetBaseForm(BackFormName);
            form.Show();
            form.ResetGetFouse();
            this.Hide();
        }

        /// <summary>
        /// Enter and Down go to the next field, Enter on the last one creates, Up goes back and
        /// Escape cancels.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && sender == txtRetype)
                menuItem1_Click(sender, e);
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down)
                mainPanel.SelectNextControl((Control)sender, true, true, false, false);
            else if (e.KeyCode == Keys.Up)
                mainPanel.SelectNextControl((Control)sender, false, true, false, false);
            else if (e.KeyCode == Keys.Escape)
                menuItem2_Click(sender, e);
        }

        /// <summary>
        /// The sign-in replies as in SignInForm: IN_PROGRESS goes on to the first contact list, and
        /// the final reply is kept and closes the progress dialog. An expired session is handled by
        /// the base form.
        /// </summary>
        public override void ProcessResponse(LoginResponse loginResponse)
        {
            if (loginResponse.Status == ActionResponse.ResponseStatus.BTL_IN_PROGRESS)
                return;
            if (loginResponse.Status == ActionResponse.ResponseStatus.IN_PROGRESS)
            {
                AlteNoEngine.Instance.RefreshFrist(this, loginResponse.CancelPacker);
                return;
            }
            response = loginResponse;
            CloseProcess();
        }

        public override void ProcessResponse(ActionResponse actionResponse)
        {
            base.ProcessResponse(actionResponse);
            if (actionResponse.Status == ActionResponse.ResponseStatus.IN_PROGRESS
                || actionResponse.Status == ActionResponse.ResponseStatus.SESSION_EXPIRED)
                return;
            response = actionResponse;
            CloseProcess();
        }

        /// <summary>
        /// Opens the contact list for the new account, as SignInForm does after a manual sign-in.
        /// </summary>
        private void ShowContactListForm()
        {
            Model.DataRepository.Instance.SelfInfo.Status = Model.PresenceStatus.Status.ONLINE;

            string targetForm = ActionMappingManager.Instance.GetActionMapping("PAGE_NAME_CREATE_ACCOUNT_DIALOG", "YES", "");
            ContactsListForm contactsListForm = (ContactsListForm)FormManager.Instance.GetBaseForm(targetForm);
            contactsListForm.Show();
            this.Hide();

            contactsListForm.RefleshData();
            contactsListForm.ShowConfirmPhone();
            contactsListForm.ResetForm();
        }

        public override void ResetForm()
        {
            txtUserName.Text = "";
            txtPassword.Text = "";
            txtRetype.Text = "";
            txtUserName.Focus();
        }

        public void ResetUI()
        {
            Arrange(0);
        }

        /// <summary>
        /// Keeps the field that gets the focus in view.
        /// </summary>
        private void TextBox_Enter(object sender, EventArgs e)
        {
            mainPanel.ScrollControlIntoView((Control)sender);
        }

        protected override void SetUIforPortrait(int panelHeight)
        {
            Arrange(panelHeight);
        }

        protected override void SetUIforLandscape(int panelHeight)
        {
            Arrange(panelHeight);
        }

        protected override void SetUIforTreo(int panelHeight)
        {
            Arrange(panelHeight);
        }

        /// <summary>
        /// Icon and header on top, then each label above its field, in a panel that leaves
        /// panelHeight free at the bottom for the input panel and scrolls when it is too short.
        /// </summary>
        private void Arrange(int panelHeight)
        {
            using (Graphics g = CreateGraphics())
            {
                mainPanel.AutoScrollPosition = new Point(0, 0);
                mainPanel.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - panelHeight);
                int w = mainPanel.Width - SystemInformation.VerticalScrollBarWidth - 2 * margin;

                pictureBox1.Location = new Point(margin, margin);
                int hw = w - pictureBox1.Width - margin;
                lblHeader.Bounds = new Rectangle(pictureBox1.Right + margin, margin, hw,
                    (int)g.MeasureString(lblHeader.Text, lblHeader.Font, hw).Height + 2);

                int y = Math.Max(pictureBox1.Bottom, lblHeader.Bottom) + margin;
                y = PlaceField(g, label1, txtUserName, y, w);
                y = PlaceField(g, label2, txtPassword, y, w);
                PlaceField(g, label3, txtRetype, y, w);
            }
        }

        private int PlaceField(Graphics g, Label label, TextBox box, int y, int w)
        {
            label.Bounds = new Rectangle(margin, y, w, (int)g.MeasureString(label.Text, label.Font, w).Height + 2);
            box.Bounds = new Rectangle(margin, label.Bottom + 2, w, box.Height);
            return box.Bottom + margin;
        }
    }
}
