/*
 * Shows a contact search screen in one of two states, held in the field j. While j is 0, a
 * Searching label, a Stop soft-key menu and a bouncing progress bar are shown; once j is 1, the
 * result list and the full menu replace them. The Load handler applies whichever state j holds,
 * setting the menu and building the progress bar picture boxes. Two timers hand control back and
 * forth to slide the bar block between the track ends, and Stop switches the form to the results
 * state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Alteno.Component;
using Alteno.Framework;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Alteno.Form
{
    /// <summary>
    /// Summary description for Results Form.
    /// </summary>
    public class SearchResultsForm : BaseForm
    {
        /// <summary>
        /// Loaded once per type from the shared resource manager and reused by every instance of
        /// the form.
        /// </summary>
        private static Image IMG_QUICK_SEARCH_CONTACTS = ResourceManager.Instance.GetImage("img_quick_search_contacts");
        private static Image IMG_PROGRESSBARLEFT = ResourceManager.Instance.GetImage("img_progressbarleft");
        private static Image IMG_PROGRESSBARRIGHT = ResourceManager.Instance.GetImage("img_progressbarright");
        private static Image IMG_LINE = ResourceManager.Instance.GetImage("img_line");
        private Panel headPanel;    
        private PictureBox searchPictureBox;
        private PictureBox progressBarLeft;
        private PictureBox progressBarRight;
        private PictureBox barPictureBox;
        private Label searchValueLabel;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuMenuItem;
        private MenuItem viewProfileMenuItem;
        private MenuItem searchAgainMenuItem;
        private MenuItem stopSearchMenuItem;
        private MenuItem stopMenuItem;
        private MenuItem doneMenuItem;
        private Panel panel1;
        private Label label1;
        private ContactsSearchListView contactsSearchListView1;
        private MainMenu mainMenu1;
        private Panel progressBarPanel;
        private Timer ToRightTimer;
        private Timer toLeftTimer;
        private MainMenu mainMenu2;
        /// <summary>
        /// State flag read by the Load handler and loadMenu: 0 while the search runs, 1 after it is
        /// stopped; only DoCallBack sets it.
        /// </summary>
        private int j=0;

        public SearchResultsForm()
        {
            InitializeComponent();
        }       

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuMenuItem = new System.Windows.Forms.MenuItem();
            this.viewProfileMenuItem = new System.Windows.Forms.MenuItem();
            this.searchAgainMenuItem = new System.Windows.Forms.MenuItem();
            this.stopSearchMenuItem = new System.Windows.Forms.MenuItem();
            this.doneMenuItem = new System.Windows.Forms.MenuItem();
            this.mainMenu2 = new System.Windows.Forms.MainMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.stopMenuItem = new System.Windows.Forms.MenuItem();
            this.headPanel = new System.Windows.Forms.Panel();
            this.searchValueLabel = new System.Windows.Forms.Label();
            this.searchPictureBox = new System.Windows.Forms.PictureBox();
            this.progressBarPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contactsSearchListView1 = new Alteno.Component.ContactsSearchListView();
            this.label1 = new System.Windows.Forms.Label();
            this.ToRightTimer = new System.Windows.Forms.Timer();
            this.toLeftTimer = new System.Windows.Forms.Timer();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuMenuItem);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuMenuItem
            // 
            this.menuMenuItem.MenuItems.Add(this.viewProfileMenuItem);
            this.menuMenuItem.MenuItems.Add(this.searchAgainMenuItem);
            this.menuMenuItem.MenuItems.Add(this.stopSearchMenuItem);
            this.menuMenuItem.MenuItems.Add(this.doneMenuItem);
            this.menuMenuItem.Text = "";
            // 
            // viewProfileMenuItem
            // 
            this.viewProfileMenuItem.Text = "";
            // 
            // searchAgainMenuItem
            // 
            this.searchAgainMenuItem.Text = "";
            // 
            // stopSearchMenuItem
            // 
            this.stopSearchMenuItem.Text = "";
            // 
            // doneMenuItem
            // 
            this.doneMenuItem.Text = "";    
            // 
            // mainMenu2
            // 
            this.mainMenu2.MenuItems.Add(this.menuItem2);
            this.mainMenu2.MenuItems.Add(this.stopMenuItem);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "";
            // 
            // stopMenuItem
            // 
            this.stopMenuItem.Text = "";
            this.stopMenuItem.Click += new System.EventHandler(this.stopMenuItem_Click);
            // 
            // headPanel
            // 
            this.headPanel.Controls.Add(this.progressBarPanel);
            this.headPanel.Controls.Add(this.searchPictureBox);
            this.headPanel.Controls.Add(this.searchValueLabel);
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Size = new System.Drawing.Size(320, 60);
            // 
            // searchValueLabel
            // 
            this.searchValueLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.searchValueLabel.Location = new System.Drawing.Point(55, 4);
            this.searchValueLabel.Size = new System.Drawing.Size(110, 23);
            this.searchValueLabel.Text = "<Search Value>";
            // 
            // searchPictureBox
            // 
            this.searchPictureBox.Location = new System.Drawing.Point(24, 4);
            this.searchPictureBox.Size = new System.Drawing.Size(25, 25);
            // 
            // progressBarPanel
            // 
            this.progressBarPanel.Location = new System.Drawing.Point(0, 30);
            this.progressBarPanel.Size = new System.Drawing.Size(320, 30);
            this.progressBarPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.progressBarPanel_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.contactsSearchListView1);
            this.panel1.Location = new System.Drawing.Point(0, 60);
            this.panel1.Size = new System.Drawing.Size(320, 118);
            // 
            // contactsSearchListView1
            // 
            this.contactsSearchListView1.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.contactsSearchListView1.ItemHeight = 22;
            this.contactsSearchListView1.Location = new System.Drawing.Point(0, 0);
            this.contactsSearchListView1.Size = new System.Drawing.Size(320, 118);
            this.contactsSearchListView1.Text = "contactsSearchListView1";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(75, 41);
            this.label1.Size = new System.Drawing.Size(168, 27);
            this.label1.Text = "Searching..........";
            // 
            // ToRightTimer
            // 
            this.ToRightTimer.Enabled = true;
            this.ToRightTimer.Tick += new System.EventHandler(this.ToRightTimer_Tick);
            this.toLeftTimer.Tick += new System.EventHandler(this.toLeftTimer_Tick);
            // 
            // SearchResultForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 213);
            this.Controls.Add(this.headPanel);
            this.Controls.Add(this.panel1);
            this.Load += new System.EventHandler(this.SearchResultForm_Load);
        }
        #endregion

        private void menuItem1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on the form's Load event and again from DoCallBack, so each step here must suit
        /// either value of j.
        /// </summary>
        private void SearchResultForm_Load(object sender, EventArgs e)
        {
            this.loadMenu();
            searchPictureBox.Image = IMG_QUICK_SEARCH_CONTACTS;
            // With j at 1 the list replaces the label and takes focus, so keys move through the
            // results at once.
            if (j == 1)
            {
                label1.Visible = false;
                contactsSearchListView1.Visible = true;
                contactsSearchListView1.Focus();
            }
            else
            {
                contactsSearchListView1.Visible = false;
                label1.Visible = true;              
            }
            searchValueLabel.BringToFront();   
            ProgressPaint();
          
        }
        /// <summary>
        /// Menu text is loaded before a menu is attached; mainMenu2 holds the Stop soft key used
        /// during the search, and mainMenu1 holds the add-contact and Menu entries used afterwards.
        /// </summary>
        private void loadMenu() {
            LoadMenuText();
            if(j==0)
                this.Menu = mainMenu2;
            else
                this.Menu = mainMenu1;
        }
        /// <summary>
        /// The title joins two resource strings with one space between them; the view profile entry
        /// is left blank.
        /// </summary>
        private void LoadMenuText()
        {
            this.Text = ResourceManager.Instance.GetResourceString("product_formatted_titled");
            this.Text = this.Text + " " + ResourceManager.Instance.GetResourceString("search_profile_title");
            menuMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_menu");
            menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_contact_add_sh");
            viewProfileMenuItem.Text = "";
            searchAgainMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_search_again");
            stopSearchMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_search_stop");
            stopMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_search_stop_sh");
            doneMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_done");
        }

        /// <summary>
        /// Setting j to 1 before re-running the Load handler makes loadMenu pick mainMenu1 and
        /// shows the list instead of the Searching label.
        /// </summary>
        private void DoCallBack(object o, EventArgs e)
        {
            j = 1;
            SearchResultForm_Load(o, e);  
        }
        /// <summary>
        /// Builds the track: end caps 4 pixels wide at x 56 and x 260, and an 11-pixel block at x
        /// 60, the left end of the rails drawn in progressBarPanel_Paint and the left stop the
        /// timers test for.
        /// </summary>
        private void ProgressPaint() {
            
            progressBarLeft = new PictureBox();
            progressBarPanel.Controls.Add(progressBarLeft);
            progressBarLeft.Location = new Point(56, 1);
            progressBarLeft.Size = new Size(4, 16);
            progressBarLeft.Image = IMG_PROGRESSBARLEFT;
            
            progressBarRight = new PictureBox();
            progressBarPanel.Controls.Add(progressBarRight);
            progressBarRight.Location = new Point(260, 1);
            progressBarRight.Size = new Size(4, 16);
            progressBarRight.Image = IMG_PROGRESSBARRIGHT;

            barPictureBox = new PictureBox();
            progressBarPanel.Controls.Add(barPictureBox);
            barPictureBox.Location = new Point(60, 3);
            barPictureBox.Size = new Size(11, 12);
            barPictureBox.Image = IMG_LINE;            
        }

        /// <summary>
        /// Both timers are disabled so neither tick handler can re-enable the other after the panel
        /// is hidden.
        /// </summary>
        private void stopMenuItem_Click(object sender, System.EventArgs e) {
            progressBarPanel.Hide();            
            toLeftTimer.Enabled = false;
            ToRightTimer.Enabled = false;             
            // Invoke runs DoCallBack on the thread that owns the form, which is the thread
            // handling this click.
            this.Invoke(new EventHandler(DoCallBack));
        }

        /// <summary>
        /// Draws two 2-pixel dark gray rails, at y 1-2 and y 16-17, spanning x 60 to 260 between
        /// the end caps.
        /// </summary>
        private void progressBarPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        { 
            e.Graphics.DrawLine(new Pen(Color.DarkGray), 60, 1, 260, 1);
            e.Graphics.DrawLine(new Pen(Color.DarkGray), 60, 2, 260, 2);
            e.Graphics.DrawLine(new Pen(Color.DarkGray), 60, 16, 260, 16);
            e.Graphics.DrawLine(new Pen(Color.DarkGray), 60, 17, 260, 17);
        }

        /// <summary>
        /// Moves the block 5 pixels per tick while its left edge is in 60..249. Starting at 60, it
        /// reaches 250 after 38 ticks, and the next tick stops this timer and starts toLeftTimer
        /// instead of moving.
        /// </summary>
        private void ToRightTimer_Tick(object sender, System.EventArgs e)
        {
            if (barPictureBox.Left >= 60 && barPictureBox.Left < 250)
                barPictureBox.Left = barPictureBox.Left + 5;
            else
            {
                ToRightTimer.Enabled = false;
                toLeftTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors ToRightTimer_Tick: from 250 it steps left 5 pixels per tick down to 60, and the
        /// next tick hands back to ToRightTimer. The block thus bounces between x 60 and x 250,
        /// with one idle tick at each end.
        /// </summary>
        private void toLeftTimer_Tick(object sender, System.EventArgs e)
        {
            if (barPictureBox.Left > 60 && barPictureBox.Left <= 250)
                barPictureBox.Left = barPictureBox.Left - 5;
            else
            {
                toLeftTimer.Enabled = false;
                ToRightTimer.Enabled = true;
            }
        }

    }
}
