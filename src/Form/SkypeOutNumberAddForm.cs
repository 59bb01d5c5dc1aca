using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Form
{
    /// <summary>
    /// Adds a phone-out contact (Contact null) or edits one (Contact set): a number and a name.
    /// After ShowDialog the caller reads EditContact: null on cancel, else a new phone-out entry
    /// with the number as SkypeName.
    /// </summary>
    public class SkypeOutNumberAddForm : BaseForm
    {
        private const int margin = 8;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtName;

        private Contacts contact;
        private Contacts editContact;

        public SkypeOutNumberAddForm()
        {
            InitializeComponent();
            LoadText();
        }

        /// <summary>
        /// The entry to edit, or null to add a new one; RefleshData shows it.
        /// </summary>
        public Contacts Contact
        {
            get { return contact; }
            set { contact = value; }
        }

        /// <summary>
        /// The saved entry: the number as typed in SkypeName, the name in FullName and the status
        /// SKYPEOUT; an edited entry keeps its BuddyId. Null when the dialog was cancelled.
        /// </summary>
        public Contacts EditContact
        {
            get { return editContact; }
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
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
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
            this.mainPanel.Controls.Add(this.txtNumber);
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.txtName);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(320, 200);
            // 
            // pictureBox1
            // 
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            // 
            // txtNumber
            // 
            this.txtNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtNumber.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // txtName
            // 
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtName.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // SkypeOutNumberAddForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.SkypeOutNumberAddForm_Load);
        }
        #endregion

        private void LoadText()
        {
            pictureBox1.Image = ResourceManager.Instance.GetImage("img_add_skypeout");
            label1.Text = ResourceManager.Instance.GetResourceString("enter_phoneout_msg");
            label2.Text = ResourceManager.Instance.GetResourceString("add_phoneout_name_msg");
            menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_save");
            menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");
        }

        /// <summary>
        /// Shows the add or the edit texts and fills the fields from Contact.
        /// </summary>
        public override void RefleshData()
        {
            bool isAdd = (contact == null);
            this.Text = ResourceManager.Instance.GetResourceString(isAdd ? "add_skypeout_title" : "edit_skypeout_title");
            lblHeader.Text = ResourceManager.Instance.GetResourceString(isAdd ? "add_phoneout_hdr" : "edit_phoneout_hdr");
            txtNumber.Text = isAdd ? "" : contact.SkypeName;
            txtName.Text = isAdd ? "" : contact.FullName;
            editContact = null;
        }

        private void SkypeOutNumberAddForm_Load(object sender, EventArgs e)
        {
            ResLoaded = true;
            txtNumber.Focus();
            txtNumber.SelectionStart = txtNumber.Text.Length;
        }

        /// <summary>
        /// Save. A new number must be valid and not in the list yet (SM-21, SM-24, SM-29, SM-33);
        /// an edited one may keep its old value (empty: SM-22). The name must not be empty.
        /// ValidUtils shows the notice.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            string number = txtNumber.Text.Trim();
            txtNumber.Text = number;
            SkypeValidCode code = (contact == null)
                ? ValidUtils.IsLogicValidSkypeNumber(number)
                : ValidUtils.IsLogicValidEditSkypeNumber(number, contact.SkypeName);
            if (code != SkypeValidCode.STATUS_OK)
            {
                txtNumber.Focus();
                txtNumber.SelectionStart = number.Length;
                return;
            }
            string name = txtName.Text.Trim();
            if (ValidUtils.IsSkypeOutNumberOfName(name) != SkypeValidCode.STATUS_OK)
            {
                txtName.Focus();
                return;
            }
            editContact = new Contacts(number, name, (contact == null) ? "-1" : contact.BuddyId, PresenceStatus.Status.SKYPEOUT);
            this.Close();
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            editContact = null;
            this.Close();
        }

        /// <summary>
        /// Enter and Down go to the next field, Enter on the name saves, Up goes back and Escape
        /// cancels.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && sender == txtName)
                menuItem1_Click(sender, e);
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down)
                mainPanel.SelectNextControl((Control)sender, true, true, false, false);
            else if (e.KeyCode == Keys.Up)
                mainPanel.SelectNextControl((Control)sender, false, true, false, false);
            else if (e.KeyCode == Keys.Escape)
                menuItem2_Click(sender, e);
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
                y = PlaceField(g, label1, txtNumber, y, w);
                PlaceField(g, label2, txtName, y, w);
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
