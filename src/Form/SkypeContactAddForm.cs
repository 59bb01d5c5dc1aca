using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Form
{
    /// <summary>
    /// Add-contact dialog: the contact's name and the message sent with the authorization request.
    /// The result goes to DataRepository.TempDataModel (SkypeName, FullName, AddMsg and ExeRlt OK
    /// or CANCEL), which the contact list reads after ShowDialog.
    /// </summary>
    public class SkypeContactAddForm : BaseForm
    {
        private const int margin = 8;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMsg;

        /// <summary>
        /// name pre-fills the name field; "" from the menu, the requested name from a link.
        /// </summary>
        public SkypeContactAddForm(string name)
        {
            InitializeComponent();
            LoadText();
            RefleshData(name);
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMsg = new System.Windows.Forms.TextBox();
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
            this.mainPanel.Controls.Add(this.txtName);
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.txtMsg);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(320, 200);
            // 
            // pictureBox1
            // 
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            // 
            // txtName
            // 
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtName.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // txtMsg
            // 
            this.txtMsg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.txtMsg.Enter += new System.EventHandler(this.TextBox_Enter);
            // 
            // SkypeContactAddForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.SkypeContactAddForm_Load);
        }
        #endregion

        private void LoadText()
        {
            this.Text = ResourceManager.Instance.GetResourceString("add_contact_title");
            pictureBox1.Image = ResourceManager.Instance.GetImage("img_add_skypename");
            lblHeader.Text = ResourceManager.Instance.GetResourceString("add_skypename_hdr");
            label1.Text = ResourceManager.Instance.GetResourceString("add_skypename_msg");
            label2.Text = ResourceManager.Instance.GetResourceString("add_im_contact_send_msg");
            menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_add");
            menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");
        }

        /// <summary>
        /// Fills the name and the default request message. The result starts as CANCEL, so closing
        /// the dialog any other way than Add adds nothing.
        /// </summary>
        public void RefleshData(string name)
        {
            txtName.Text = name;
            txtMsg.Text = ResourceManager.Instance.GetResourceString("add_im_contact_send_msg_default");
            DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.CANCEL;
        }

        private void SkypeContactAddForm_Load(object sender, EventArgs e)
        {
            ResLoaded = true;
            txtName.Focus();
            txtName.SelectionStart = txtName.Text.Length;
        }

        /// <summary>
        /// Add. The name must pass the name rules and be neither the user's own name (SM-55) nor a
        /// contact already in the list (SM-32); ValidUtils shows the notice.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            txtName.Text = name;
            if (ValidUtils.IsValidSkypeName(name, false) != SkypeValidCode.STATUS_OK
                || ValidUtils.IsLogicValidSkypeName(name) != SkypeValidCode.STATUS_OK)
            {
                txtName.Focus();
                txtName.SelectionStart = name.Length;
                return;
            }
            TempData data = DataRepository.Instance.TempDataModel;
            data.SkypeName = name;
            data.FullName = name;
            data.AddMsg = txtMsg.Text.Trim();
            // The OK result is written last, after all the fields are filled in.
            data.ExeRlt = ExeResult.OK;
            this.Close();
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.CANCEL;
            this.Close();
        }

        /// <summary>
        /// Enter and Down go to the next field, Enter on the message adds, Up goes back and Escape
        /// cancels.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && sender == txtMsg)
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
                y = PlaceField(g, label1, txtName, y, w);
                PlaceField(g, label2, txtMsg, y, w);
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
