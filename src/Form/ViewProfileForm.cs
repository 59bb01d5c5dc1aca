using Alteno.Component;
using Alteno.Framework;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alteno.Form
{
    /// <summary>
    /// Summary description for ViewProfileForm.
    /// </summary>
    public class ViewProfileForm : Alteno.Form.BaseForm
    {
        private MenuItem callMenuItem;
        private Alteno.Component.RichViewer richViewer1;
        private MainMenu mainMenu1;
        private MenuItem nullMenuItem;
        private MenuItem doneMenuItem;
        private MenuItem changeStatusMenuItem;
        private MenuItem editProfileMenuItem;
        private MenuItem browseMenuItem;
        private MenuItem menuItem;

        public ViewProfileForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //
            //This is a required call by the designer.
            //
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.callMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem = new System.Windows.Forms.MenuItem();
            this.browseMenuItem = new System.Windows.Forms.MenuItem();
            this.editProfileMenuItem = new System.Windows.Forms.MenuItem();
            this.changeStatusMenuItem = new System.Windows.Forms.MenuItem();
            this.nullMenuItem = new System.Windows.Forms.MenuItem();
            this.doneMenuItem = new System.Windows.Forms.MenuItem();
            //
            // mainMenu1
            //
            this.mainMenu1.MenuItems.Add(this.callMenuItem);
            this.mainMenu1.MenuItems.Add(this.menuItem);
            //
            // callMenuItem
            //
            this.callMenuItem.Text = "Call";
            this.callMenuItem.Click += new System.EventHandler(this.callMenuItem_Click);
            //
            // menuItem
            //
            this.menuItem.MenuItems.Add(this.browseMenuItem);
            this.menuItem.MenuItems.Add(this.editProfileMenuItem);
            this.menuItem.MenuItems.Add(this.changeStatusMenuItem);
            this.menuItem.MenuItems.Add(this.doneMenuItem);
            this.menuItem.Text = "Menu";
            //
            // browseMenuItem
            //
            this.browseMenuItem.Text = "Browse";
            this.browseMenuItem.Click += new System.EventHandler(this.browseMenuItem_Click);
            //
            // editProfileMenuItem
            //
            this.editProfileMenuItem.Text = "Edit My Profile";
            this.editProfileMenuItem.Click += new System.EventHandler(this.editProfileMenuItem_Click);
            //
            // changeStatusMenuItem
            //
            this.changeStatusMenuItem.Text = "Change Online Status";
            this.changeStatusMenuItem.Click += new System.EventHandler(this.changeStatusMenuItem_Click);
            //
            // doneMenuItem
            //
            this.doneMenuItem.Text = "Done";
            this.doneMenuItem.Click += new System.EventHandler(this.doneMenuItem_Click);
            //
            // richViewer1
            //
            this.richViewer1 = new Alteno.Component.RichViewer();
            this.richViewer1.HeadIcon = new Alteno.Component.EmbededIcon(null, new System.Drawing.Point(11, 15));
            this.richViewer1.Location = new System.Drawing.Point(0, 0);
            this.richViewer1.RichTexts = null;
            this.richViewer1.Size = new System.Drawing.Size(169, 260);
            this.richViewer1.Text = "richViewer1";
            this.richViewer1.Title = null;
            this.Controls.Add(this.richViewer1);
            //
            // ViewProfileForm
            //
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Menu = this.mainMenu1;
            this.Text = "Skype Profile: Mr.Grimm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ViewProfileForm_KeyDown);
            this.Resize += new System.EventHandler(this.ViewProfileForm_Resize);
            this.Load += new System.EventHandler(this.ViewProfileForm_Load);
        }
        #endregion

        private void ViewProfileForm_Load(object sender, System.EventArgs e)
        {
            this.Text = "Skype Profile: Mr.Grimm";
            initForm();
            // Runs after InitializeComponent, so the localized strings replace the English menu
            // labels the designer set.
            loadMenuText(); 
        }

        /// <summary>
        /// Builds the profile body as styled spans: labels come from resources and values are
        /// appended after a space. Every span is built from the form's font name and size; only the
        /// style varies.
        /// </summary>
        void initForm()
        {
            string full_name = "Ben Grimm" + "\n";
            string nick_name = "Mr.Grimm" + "\n";
            string mood_text = "<Bashing heads!>" + "\n";
            string time = ResourceManager.Instance.GetResourceString("profile_time_lbl") + " 2:13 PM(GMT-5)" + "\n";
            string phone_home = "+1 212-555-9004" + "\n";
            string phone_mobile = "+1 212-555-9004" + "\n";
            string phone_office = "+1 212-555-9004" + "\n";
            string birthday = ResourceManager.Instance.GetResourceString("profile_birthdate_lbl") + " 13 May 1968" + "\n";
            string age = ResourceManager.Instance.GetResourceString("profile_age_lbl") + " 38" + "\n";
            string sex = ResourceManager.Instance.GetResourceString("profile_gender_lbl") + " male" + "\n";
            string language = ResourceManager.Instance.GetResourceString("profile_language_lbl") + " English" + "\n";
            string location = ResourceManager.Instance.GetResourceString("profile_location_lbl") + " New York,NY,USA" + "\n";
            string homepage = "http://www.fantastic4888888888888888888888888888888888888888888888888888888888888888888.com" + "\n";
            string friends = ResourceManager.Instance.GetResourceString("profile_friends_lbl") + " 11" + "\n";
            string about_me = ResourceManager.Instance.GetResourceString("profile_aboutme_lbl") + " Astronaut, adventurer, lover. I love crime fighting, fighting evil, and fighting period!";
            // The size must match the highest index used (18). Each entry is one span; a span that
            // ends in "\n" closes its line.
            RichString[] rstrArray = new RichString[19];
            rstrArray[0] = new RichString(full_name, new Font(this.Font.Name, this.Font.Size, FontStyle.Bold), this.ForeColor);
            rstrArray[1] = new RichString(nick_name, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[2] = new RichString(mood_text, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[3] = new RichString(time, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            // The label ends with a space and no newline, so the number in the next span follows
            // it on the same line.
            rstrArray[4] = new RichString(ResourceManager.Instance.GetResourceString("number_type_home_abbr") + " ", new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            // The fourth argument makes the span a link whose target is its own text, trailing
            // newline included. Underline and the Highlight colour mark it as selectable.
            rstrArray[5] = new RichString(phone_home, new Font(this.Font.Name, this.Font.Size, FontStyle.Underline), SystemColors.Highlight, phone_home);
            rstrArray[6] = new RichString(ResourceManager.Instance.GetResourceString("number_type_mobile_abbr") + " ", new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[7] = new RichString(phone_mobile, new Font(this.Font.Name, this.Font.Size, FontStyle.Underline), SystemColors.Highlight, phone_mobile);
            rstrArray[8] = new RichString(ResourceManager.Instance.GetResourceString("number_type_office_abbr") + " ", new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[9] = new RichString(phone_office, new Font(this.Font.Name, this.Font.Size, FontStyle.Underline), SystemColors.Highlight, phone_office);
            
            rstrArray[10] = new RichString(birthday, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[11] = new RichString(age, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[12] = new RichString(sex, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[13] = new RichString(language, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[14] = new RichString(location, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            // As with the phone numbers, the label and the link that follows share one line.
            rstrArray[15] = new RichString(ResourceManager.Instance.GetResourceString("profile_homepage_lbl") + " ", new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[16] = new RichString(homepage, new Font(this.Font.Name, this.Font.Size, FontStyle.Underline), SystemColors.Highlight, homepage);
            rstrArray[17] = new RichString(friends, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);
            rstrArray[18] = new RichString(about_me, new Font(this.Font.Name, this.Font.Size, FontStyle.Regular), this.ForeColor);

            // Replaces the designer's empty head icon with the info image drawn at an offset of
            // (12, 12).
            richViewer1.HeadIcon = new EmbededIcon(ResourceManager.Instance.GetImage("img_note_info"), new Point(12, 12));
            // The title is two points larger than the body text and bold.
            richViewer1.Title = new RichString(ResourceManager.Instance.GetResourceString("tos_title"), new Font(this.Font.Name, this.Font.Size + 2, FontStyle.Bold), this.ForeColor);
            richViewer1.RichTexts = rstrArray;

        }

        /// <summary>
        /// Menu text is set from resources here rather than in the designer. Keys missing from the
        /// resources show whatever GetResourceString returns for them.
        /// </summary>
        void loadMenuText()
        {
            callMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_call");
            menuItem.Text = ResourceManager.Instance.GetResourceString("cmd_menu");
            browseMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_browse");
            changeStatusMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_status_change");
            editProfileMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_profile_edit");
            doneMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_done");

        }

        private void ViewProfileForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Closes this screen; the Talk key comes here as well.
        /// </summary>
        private void callMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void menuItem_Popup(object sender, System.EventArgs e)
        {

        }

        private void browseMenuItem_Click(object sender, System.EventArgs e)
        {
        }

        private void editProfileMenuItem_Click(object sender, System.EventArgs e)
        {
            // ShowDialog blocks until the editor closes. The editor is then disposed here because
            // a form shown modally is not disposed when it closes.
            EditProfileForm editProfileForm = new EditProfileForm();
            editProfileForm.ShowDialog();
            editProfileForm.Dispose();
        }

        private void changeStatusMenuItem_Click(object sender, System.EventArgs e)
        {

        }

        private void doneMenuItem_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The device Talk key acts the same as the Call menu item.
        /// </summary>
        protected override void hook_TalkKeyPressed(object sender, System.EventArgs e)
        {
            callMenuItem_Click(sender,e);
        }

        /// <summary>
        /// The device End key is routed to the Done handler.
        /// </summary>
        protected override void hook_EndKeyPressed(object sender, System.EventArgs e)
        {
            doneMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Keeps the viewer three pixels smaller than the form's outer size in each direction. For
        /// example, a 320×200 form gives a 317×197 viewer.
        /// </summary>
        private void ViewProfileForm_Resize(object sender, System.EventArgs e)
        {
            richViewer1.Size = new Size(base.Size.Width - 3, base.Size.Height - 3);
        }
    }
}
