using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Form
{
    /// <summary>
    /// Edits the ten chat templates, stored as ConfigManager.ChatTemplate1..9 and ChatTemplate0
    /// and shown in that order, each field labelled with its digit. Done checks every template
    /// and saves them all; Cancel keeps the stored ones. The chat screen reads them back through
    /// DataRepository.CopyTemplateFromReg.
    /// </summary>
    public class EditTemplatesDialog : BaseForm
    {
        private const int margin = 8;
        private const int count = 10;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label[] labels;
        private System.Windows.Forms.TextBox[] textBoxes;

        public EditTemplatesDialog()
        {
            InitializeComponent();
            this.Text = ResourceManager.Instance.GetResourceString("templates_edit_title");
            menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_done");
            menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");

            DataRepository.Instance.CopyTemplateFromReg();
            ArrayList templates = DataRepository.Instance.ChatTemplates;
            for (int i = 0; i < count; i++)
                textBoxes[i].Text = (string)templates[i];
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.labels = new System.Windows.Forms.Label[count];
            this.textBoxes = new System.Windows.Forms.TextBox[count];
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
            // labels, textBoxes: one row per template, digits 1..9 then 0
            // 
            for (int i = 0; i < count; i++)
            {
                this.labels[i] = new System.Windows.Forms.Label();
                this.labels[i].Text = ((i + 1) % 10).ToString();
                this.textBoxes[i] = new System.Windows.Forms.TextBox();
                this.textBoxes[i].KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
                this.textBoxes[i].Enter += new System.EventHandler(this.TextBox_Enter);
                this.mainPanel.Controls.Add(this.labels[i]);
                this.mainPanel.Controls.Add(this.textBoxes[i]);
            }
            // 
            // mainPanel
            // 
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(320, 200);
            // 
            // EditTemplatesDialog
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.EditTemplatesDialog_Load);
        }
        #endregion

        private void EditTemplatesDialog_Load(object sender, EventArgs e)
        {
            ResLoaded = true;
            textBoxes[0].Focus();
        }

        /// <summary>
        /// Done. The first empty template (SM-81) or one over 100 characters (SM-82) gets the
        /// focus and nothing is saved; ValidUtils shows the notice.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < count; i++)
            {
                textBoxes[i].Text = textBoxes[i].Text.Trim();
                if (ValidUtils.CheckTemplateMsg(textBoxes[i].Text) != SkypeValidCode.STATUS_OK)
                {
                    textBoxes[i].Focus();
                    return;
                }
            }
            ConfigManager config = ConfigManager.Instance;
            config.ChatTemplate1 = textBoxes[0].Text;
            config.ChatTemplate2 = textBoxes[1].Text;
            config.ChatTemplate3 = textBoxes[2].Text;
            config.ChatTemplate4 = textBoxes[3].Text;
            config.ChatTemplate5 = textBoxes[4].Text;
            config.ChatTemplate6 = textBoxes[5].Text;
            config.ChatTemplate7 = textBoxes[6].Text;
            config.ChatTemplate8 = textBoxes[7].Text;
            config.ChatTemplate9 = textBoxes[8].Text;
            config.ChatTemplate0 = textBoxes[9].Text;
            this.Close();
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enter and Down go to the next template, Enter on the last one is Done, Up goes back and
        /// Escape cancels.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && sender == textBoxes[count - 1])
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
        /// One row per template, the digit left of its field, in a panel that leaves panelHeight
        /// free at the bottom for the input panel and scrolls.
        /// </summary>
        private void Arrange(int panelHeight)
        {
            mainPanel.AutoScrollPosition = new Point(0, 0);
            mainPanel.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - panelHeight);
            int w = mainPanel.Width - SystemInformation.VerticalScrollBarWidth - 2 * margin;
            int y = margin;
            for (int i = 0; i < count; i++)
            {
                labels[i].Bounds = new Rectangle(margin, y + 2, 16, textBoxes[i].Height);
                textBoxes[i].Bounds = new Rectangle(labels[i].Right + 2, y, w - 18, textBoxes[i].Height);
                y = textBoxes[i].Bottom + 4;
            }
        }
    }
}
