using System.Drawing;
using System.Windows.Forms;
using System;
using Alteno.Framework;
using Alteno.Utils;
using vScrollBarEx;

namespace Alteno.Form
{
    /// <summary>
    /// Profile editing screen: a 312x634 panel of fields is scrolled inside a 200-pixel-high client
    /// area by the bound scroll bar.
    /// </summary>
    public class EditProfileForm : BaseForm
    {
        private Panel panel1;
        private System.Windows.Forms.Label moodMsgLabel;
        private System.Windows.Forms.TextBox moodMsgTextBox;
        
        /// <summary>
        /// Bound to panel1 through PanelBindings, so its Value moves the panel; the focus handlers
        /// rely on this to bring a field into view.
        /// </summary>
        private vScrollBarEx.VScrollBarEx vScrollBarEx1;
        private System.Windows.Forms.Label fullNameLabel;
        private System.Windows.Forms.TextBox fullNameTextBox;
        private System.Windows.Forms.Label mobileLabel;
        private System.Windows.Forms.TextBox mobileTextBox;
        private System.Windows.Forms.Label homeLabel;
        private System.Windows.Forms.TextBox homeTextBox;
        private System.Windows.Forms.Label officeLabel;
        private System.Windows.Forms.TextBox officeTextBox;
        private System.Windows.Forms.Label homepageLabel;
        private System.Windows.Forms.TextBox homePageTextBox;
        private System.Windows.Forms.Label birthdayLabel;
        private System.Windows.Forms.ComboBox dayComboBox;
        private System.Windows.Forms.ComboBox monthComboBox;
        private System.Windows.Forms.ComboBox yearComboBox;
        private System.Windows.Forms.Label genderLabel;
        private System.Windows.Forms.ComboBox genderComboBox;
        private System.Windows.Forms.Label countryLabel;
        private System.Windows.Forms.ComboBox countryComboBox;
        private System.Windows.Forms.Label stateLabel;
        private System.Windows.Forms.TextBox stateTextBox;
        private System.Windows.Forms.Label cityLabel;
        private System.Windows.Forms.TextBox cityTextBox;
        private System.Windows.Forms.Label languageLabel;
        private System.Windows.Forms.ComboBox laguageComboBox;
        private System.Windows.Forms.Label aboutMeLabel;
        private System.Windows.Forms.TextBox aboutMeTextBox;
       
        
        private System.Windows.Forms.MenuItem lskMenuItem;
        private System.Windows.Forms.MenuItem rskMenuItem;
       private System.Windows.Forms.MainMenu mainMenu1; 
        public EditProfileForm()
            : base()
        {
            InitializeComponent();
         
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.moodMsgLabel = new System.Windows.Forms.Label();
            this.moodMsgTextBox = new System.Windows.Forms.TextBox();
            this.fullNameLabel = new System.Windows.Forms.Label();
            this.fullNameTextBox = new System.Windows.Forms.TextBox();
            this.mobileTextBox = new System.Windows.Forms.TextBox();
            this.mobileLabel = new System.Windows.Forms.Label();
            this.homeTextBox = new System.Windows.Forms.TextBox();
            this.homeLabel = new System.Windows.Forms.Label();
            this.officeTextBox = new System.Windows.Forms.TextBox();
            this.officeLabel = new System.Windows.Forms.Label();
            this.homePageTextBox = new System.Windows.Forms.TextBox();
            this.homepageLabel = new System.Windows.Forms.Label();
            this.birthdayLabel = new System.Windows.Forms.Label();
            this.dayComboBox = new System.Windows.Forms.ComboBox();
            this.monthComboBox = new System.Windows.Forms.ComboBox();
            this.yearComboBox = new System.Windows.Forms.ComboBox();
            this.genderComboBox = new System.Windows.Forms.ComboBox();
            this.genderLabel = new System.Windows.Forms.Label();
            this.countryComboBox = new System.Windows.Forms.ComboBox();
            this.countryLabel = new System.Windows.Forms.Label();
            this.stateTextBox = new System.Windows.Forms.TextBox();
            this.stateLabel = new System.Windows.Forms.Label();
            this.cityTextBox = new System.Windows.Forms.TextBox();
            this.cityLabel = new System.Windows.Forms.Label();
            this.laguageComboBox = new System.Windows.Forms.ComboBox();
            this.languageLabel = new System.Windows.Forms.Label();
            this.aboutMeTextBox = new System.Windows.Forms.TextBox();
            this.aboutMeLabel = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lskMenuItem = new System.Windows.Forms.MenuItem();
            this.rskMenuItem = new System.Windows.Forms.MenuItem();
          
            this.vScrollBarEx1 = new vScrollBarEx.VScrollBarEx();
           // 
            // panel1
            // 
            this.panel1.Controls.Add(this.aboutMeLabel);
            this.panel1.Controls.Add(this.aboutMeTextBox);
            this.panel1.Controls.Add(this.languageLabel);
            this.panel1.Controls.Add(this.laguageComboBox);
            this.panel1.Controls.Add(this.cityLabel);
            this.panel1.Controls.Add(this.cityTextBox);
            this.panel1.Controls.Add(this.stateLabel);
            this.panel1.Controls.Add(this.stateTextBox);
            this.panel1.Controls.Add(this.countryLabel);
            this.panel1.Controls.Add(this.countryComboBox);
            this.panel1.Controls.Add(this.genderLabel);
            this.panel1.Controls.Add(this.genderComboBox);
            this.panel1.Controls.Add(this.yearComboBox);
            this.panel1.Controls.Add(this.monthComboBox);
            this.panel1.Controls.Add(this.dayComboBox);
            this.panel1.Controls.Add(this.birthdayLabel);
            this.panel1.Controls.Add(this.homepageLabel);
            this.panel1.Controls.Add(this.homePageTextBox);
            this.panel1.Controls.Add(this.officeLabel);
            this.panel1.Controls.Add(this.officeTextBox);
            this.panel1.Controls.Add(this.homeLabel);
            this.panel1.Controls.Add(this.homeTextBox);
            this.panel1.Controls.Add(this.mobileLabel);
            this.panel1.Controls.Add(this.mobileTextBox);
            this.panel1.Controls.Add(this.fullNameTextBox);
            this.panel1.Controls.Add(this.fullNameLabel);
            this.panel1.Controls.Add(this.moodMsgTextBox);
            this.panel1.Controls.Add(this.moodMsgLabel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(312, 634);
            // 
            // moodMsgLabel
            // 
            this.moodMsgLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.moodMsgLabel.Location = new System.Drawing.Point(5, 5);
            this.moodMsgLabel.Size = new System.Drawing.Size(152, 21);
            
            this.moodMsgLabel.Text = "Mood Message:";
            // 
            // moodMsgTextBox
            // 
            this.moodMsgTextBox.Location = new System.Drawing.Point(5, 26);
            this.moodMsgTextBox.Size = new System.Drawing.Size(304, 24);
            
            this.moodMsgTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // fullNameLabel
            // 
            this.fullNameLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.fullNameLabel.Location = new System.Drawing.Point(5, 55);
            this.fullNameLabel.Size = new System.Drawing.Size(152, 20);
            
            this.fullNameLabel.Text = "Full Name:";
            // 
            // fullNameTextBox
            // 
            this.fullNameTextBox.Location = new System.Drawing.Point(5, 75);
            this.fullNameTextBox.Size = new System.Drawing.Size(304, 24);
            this.fullNameTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // mobileTextBox
            // 
            this.mobileTextBox.Location = new System.Drawing.Point(5, 125);
            this.mobileTextBox.Size = new System.Drawing.Size(304, 24);
            this.mobileTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // mobileLabel
            // 
            this.mobileLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.mobileLabel.Location = new System.Drawing.Point(5, 105);
            this.mobileLabel.Size = new System.Drawing.Size(152, 20);
            
            this.mobileLabel.Text = "Mobile:";
            // 
            // homeTextBox
            // 
            this.homeTextBox.Location = new System.Drawing.Point(5, 175);
            this.homeTextBox.Size = new System.Drawing.Size(304, 24);
            this.homeTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // homeLabel
            // 
            this.homeLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.homeLabel.Location = new System.Drawing.Point(5, 155);
            this.homeLabel.Size = new System.Drawing.Size(152, 20);
            
            this.homeLabel.Text = "Home:";
            // 
            // officeTextBox
            // 
            this.officeTextBox.Location = new System.Drawing.Point(5, 225);
            this.officeTextBox.Size = new System.Drawing.Size(304, 24);
            this.officeTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // officeLabel
            // 
            this.officeLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.officeLabel.Location = new System.Drawing.Point(5, 205);
            this.officeLabel.Size = new System.Drawing.Size(152, 20);
            
            this.officeLabel.Text = "Office:";
            // 
            // homePageTextBox
            // 
            this.homePageTextBox.Location = new System.Drawing.Point(5, 275);
            this.homePageTextBox.Size = new System.Drawing.Size(304, 24);
            this.homePageTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // homepageLabel
            // 
            this.homepageLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.homepageLabel.Location = new System.Drawing.Point(5, 255);
            this.homepageLabel.Size = new System.Drawing.Size(152, 20);
            
            this.homepageLabel.Text = "Homepage:";
            // 
            // birthdayLabel
            // 
            this.birthdayLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.birthdayLabel.Location = new System.Drawing.Point(5, 305);
            this.birthdayLabel.Size = new System.Drawing.Size(152, 20);
            
            this.birthdayLabel.Text = "Birth Date:";
            // 
            // dayComboBox
            // 
            this.dayComboBox.Location = new System.Drawing.Point(5, 325);
            this.dayComboBox.Size = new System.Drawing.Size(93, 24);
            this.dayComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // monthComboBox
            // 
            this.monthComboBox.Location = new System.Drawing.Point(125, 325);
            this.monthComboBox.Size = new System.Drawing.Size(76, 24);
            this.monthComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // yearComboBox
            // 
            this.yearComboBox.Location = new System.Drawing.Point(231, 325);
            this.yearComboBox.Size = new System.Drawing.Size(78, 24);
            this.yearComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            this.yearComboBox.SelectedValueChanged += new EventHandler(yearComboBox_SelectedValueChanged);
            // 
            // genderComboBox
            // 
            this.genderComboBox.Location = new System.Drawing.Point(5, 370);
            this.genderComboBox.Size = new System.Drawing.Size(93, 24);
            this.genderComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // genderLabel
            // 
            this.genderLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.genderLabel.Location = new System.Drawing.Point(5, 350);
            this.genderLabel.Size = new System.Drawing.Size(152, 20);
            
            this.genderLabel.Text = "Gender:";
            // 
            // countryComboBox
            // 
            this.countryComboBox.Items.Add("China");
            this.countryComboBox.Items.Add("America");
            this.countryComboBox.Items.Add("England");
            this.countryComboBox.Location = new System.Drawing.Point(5, 415);
            this.countryComboBox.Size = new System.Drawing.Size(93, 24);
            this.countryComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // countryLabel
            // 
            this.countryLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.countryLabel.Location = new System.Drawing.Point(5, 395);
            this.countryLabel.Size = new System.Drawing.Size(152, 20);
            
            this.countryLabel.Text = "Country/Region:";
            // 
            // stateTextBox
            // 
            this.stateTextBox.Location = new System.Drawing.Point(5, 460);
            this.stateTextBox.Size = new System.Drawing.Size(304, 24);
            this.stateTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // stateLabel
            // 
            this.stateLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.stateLabel.Location = new System.Drawing.Point(5, 440);
            this.stateLabel.Size = new System.Drawing.Size(152, 20);
            
            this.stateLabel.Text = "State/Province:";
            // 
            // cityTextBox
            // 
            this.cityTextBox.Location = new System.Drawing.Point(5, 505);
            this.cityTextBox.Size = new System.Drawing.Size(304, 24);
            this.cityTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // cityLabel
            // 
            this.cityLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.cityLabel.Location = new System.Drawing.Point(5, 485);
            this.cityLabel.Size = new System.Drawing.Size(152, 20);
            
            this.cityLabel.Text = "City:";
            // 
            // laguageComboBox
            // 
            this.laguageComboBox.Location = new System.Drawing.Point(5, 550);
            this.laguageComboBox.Size = new System.Drawing.Size(93, 24);
            this.laguageComboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // languageLabel
            // 
            this.languageLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.languageLabel.Location = new System.Drawing.Point(5, 530);
            this.languageLabel.Size = new System.Drawing.Size(152, 20);
            
            this.languageLabel.Text = "Language:";
            // 
            // aboutMeTextBox
            // 
            this.aboutMeTextBox.Location = new System.Drawing.Point(5, 595);
            this.aboutMeTextBox.Size = new System.Drawing.Size(304, 24);
            this.aboutMeTextBox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // aboutMeLabel
            // 
            this.aboutMeLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.aboutMeLabel.Location = new System.Drawing.Point(5, 575);
            this.aboutMeLabel.Size = new System.Drawing.Size(152, 20);
            
            this.aboutMeLabel.Text = "About Me:";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.lskMenuItem);
            this.mainMenu1.MenuItems.Add(this.rskMenuItem);
            // 
            // lskMenuItem
            // 
            this.lskMenuItem.Text = "Done";
            this.lskMenuItem.Click +=new EventHandler(lskMenuItem_Click);
            // 
            // rskMenuItem
            // 
            
            this.rskMenuItem.Text = "Cancel";
            this.rskMenuItem.Click += new EventHandler(rskMenuItem_Click);
       // 
            // vScrollBarEx1
            // 
            this.vScrollBarEx1.Location = new System.Drawing.Point(312, 0);
            this.vScrollBarEx1.PanelBindings = this.panel1;
            this.vScrollBarEx1.Size = new System.Drawing.Size(8, 200);
            // 
            // EditProfileForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            
            this.Controls.Add(this.vScrollBarEx1);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Text = "Skype Profile: SampleUser";
            this.KeyUp += new KeyEventHandler(EditProfileForm_KeyUp);
            this.KeyDown += new KeyEventHandler(EditProfileForm_KeyDown);
            this.Load += new EventHandler(EditProfileForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(EditProfileForm_KeyPress);
        }

        /// <summary>
        /// Labels and combo items are filled before the scroll range is set and the first field is
        /// focused.
        /// </summary>
        private void EditProfileForm_Load(object sender, EventArgs e)
        {
            showForm();
            loadMenuText();
            
            // The panel and scroll position are reset before Maximum is set, so the new range
            // starts from the top.
            this.panel1.Top = 0;
            this.vScrollBarEx1.Value = 0;
            // The range is the panel height less the form height plus a 10-pixel margin, minus
            // one. For example, a 634 panel and a height of 200 give 634 - 200 + 10 - 1 = 443.
            this.vScrollBarEx1.Maximum = panel1.Height - this.Height + 10 - 1;
            this.vScrollBarEx1.SmallChange = 20;
            // Focusing here fires textBox_GotFocus, so the scroll range has to be set first.
            this.moodMsgTextBox.Focus();
        }
        private void loadMenuText()
        {
            this.lskMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_done");
            this.rskMenuItem.Text =ResourceManager.Instance.GetResourceString("cmd_cancel");
        }
        private void showForm()
        {
              
            this.moodMsgLabel.Text = ResourceManager.Instance.GetResourceString("profile_mood_msg_lbl");
            this.fullNameLabel.Text = ResourceManager.Instance.GetResourceString("profile_full_name_lbl");
            this.mobileLabel.Text = ResourceManager.Instance.GetResourceString("number_type_mobile");
            this.homeLabel.Text = ResourceManager.Instance.GetResourceString("number_type_home");
            this.officeLabel.Text = ResourceManager.Instance.GetResourceString("number_type_office");
            this.homepageLabel.Text = ResourceManager.Instance.GetResourceString("profile_homepage_lbl");
            this.birthdayLabel.Text = ResourceManager.Instance.GetResourceString("profile_birthdate_lbl");
            this.genderLabel.Text = ResourceManager.Instance.GetResourceString("profile_gender_lbl");
            this.countryLabel.Text = ResourceManager.Instance.GetResourceString("profile_country_lbl");
            this.stateLabel.Text = ResourceManager.Instance.GetResourceString("profile_state_prov_lbl");
            this.cityLabel.Text = ResourceManager.Instance.GetResourceString("profile_city_hdr");
            this.languageLabel.Text = ResourceManager.Instance.GetResourceString("profile_language_lbl");
            this.aboutMeLabel.Text = ResourceManager.Instance.GetResourceString("profile_aboutme_lbl");
            this.genderComboBox.Items.Add(ResourceManager.Instance.GetResourceString("option_male"));
            this.genderComboBox.Items.Add(ResourceManager.Instance.GetResourceString("option_female"));
            // Like the date boxes below, the gender box starts on its first entry.
            this.genderComboBox.SelectedIndex = 0;
            // Index 0 of each date box is a placeholder that later code compares against by text.
            // Days 1 to 9 are zero-padded strings and 10 and up are ints, so Text reads as two
            // digits either way and int.Parse accepts both.
            this.dayComboBox.Items.Add("DD");
            for (int i = 1; i <= 31; i++)
            {
                if (i < 10)
                {
                    string day = "0" + i.ToString();
                    this.dayComboBox.Items.Add(day);
                }
                else
                    this.dayComboBox.Items.Add(i);
            }
            this.dayComboBox.SelectedIndex = 0;
            this.monthComboBox.Items.Add("MM");
            for (int i = 1; i < 13; i++)
            {
                if (i < 10)
                {
                    string month = "0" + i.ToString();
                    this.monthComboBox.Items.Add(month);
                }
                else
                    this.monthComboBox.Items.Add(i);
            }
            this.monthComboBox.SelectedIndex = 0;
            this.yearComboBox.Items.Add("YYYY");
            int year = DateTime.Today.Year;
            // Years run from 1900 through the current year, after the "YYYY" placeholder.
            for (int i = 1900; i <= year; i++)
            {

                this.yearComboBox.Items.Add(i);
            }
            this.yearComboBox.SelectedIndex = 0;
        }
        private void EditProfileForm_KeyDown(object sender, KeyEventArgs e)
        {
            
        }
        private void textBox_GotFocus(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // panel1.Top is zero or negative while scrolled, so -panel1.Top is the first visible
            // row in panel coordinates. A field above it scrolls up by the gap plus 22 pixels. For
            // example, with Top -300 and a field at 275, Value drops by 300 - 275 + 22 = 47. A
            // field whose bottom lies past Height - panel1.Top scrolls down by the overflow plus
            // 2.
            if (textBox.Top < -panel1.Top)
                this.vScrollBarEx1.Value -= -textBox.Top - panel1.Top + 22;
            else if (this.Height - panel1.Top < textBox.Bottom)
                this.vScrollBarEx1.Value += textBox.Bottom - this.Height + panel1.Top + 2;
        }
        private void comboBox_GotFocus(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Same scrolling rule as textBox_GotFocus, applied to combo boxes.
            if (comboBox.Top < -panel1.Top)
                this.vScrollBarEx1.Value -= -comboBox.Top - panel1.Top + 22;
            else if (this.Height - panel1.Top < comboBox.Bottom)
                this.vScrollBarEx1.Value += comboBox.Bottom - this.Height + panel1.Top + 2;
        }
        private void EditProfileForm_KeyUp(object sender, KeyEventArgs e)
        {
           
        }
        private void EditProfileForm_KeyPress(object sender, KeyPressEventArgs e)
        {
           
        }
        private void rskMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// This runs only when the year changes. The three texts are parsed only when none is its
        /// placeholder, because int.Parse would throw on "DD", "MM" or "YYYY".
        /// </summary>
        private void yearComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.dayComboBox.Text.Trim() != "DD" && this.yearComboBox.Text != "YYYY" && this.monthComboBox.Text != "MM")
            {
                int month = int.Parse(this.monthComboBox.Text);
                int year = int.Parse(this.yearComboBox.Text);
                // Takes leap years into account. For example, February 2000 gives 29 and February
                // 2001 gives 28.
                int maxDay = DateTime.DaysInMonth(year, month);
                // The day list is rebuilt to the month's length only when the chosen day no longer
                // fits. For example, day 31 with month 04 gives a list of "DD" plus 01 to 30.
                if (int.Parse(this.dayComboBox.Text.Trim()) > maxDay)
                {
                    this.dayComboBox.Items.Clear();
                    this.dayComboBox.Items.Add("DD");
                    for (int i = 1; i <= maxDay; i++)
                    {
                        if (i < 10)
                        {
                            string day = "0" + i.ToString();
                            this.dayComboBox.Items.Add(day);
                        }
                        else
                            this.dayComboBox.Items.Add(i);
                    }
                }
                this.dayComboBox.Update();

                // Whenever all three parts were chosen, the day goes back to the "DD" placeholder,
                // whether or not the list was rebuilt.
                this.dayComboBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Each phone number is checked in turn. The first one that IsValidNumber rejects, meaning
        /// any result other than 0, gets focus and the method returns, so no later field is read.
        /// </summary>
        private void lskMenuItem_Click(object sender, EventArgs e)
        {

            string moodMsg = this.moodMsgTextBox.Text.Trim();
            string fullName = this.fullNameTextBox.Text.Trim();
            string mobile = this.mobileTextBox.Text.Trim();
            if (mobile != null || mobile != "")
            {
                if (ValidUtils.IsValidNumber(mobile) != 0)
                {
                    this.mobileTextBox.Focus();
                    return;
                }
            }
            string home = this.homeTextBox.Text.Trim();
            if (home != null || home != "")
            {

                if (ValidUtils.IsValidNumber(home) != 0)
                {
                    this.homeTextBox.Focus();
                    return;
                }
            }
            string office = this.officeTextBox.Text.Trim();
            if (office != null || office != "")
            {

                if (ValidUtils.IsValidNumber(office) != 0)
                {
                    this.officeTextBox.Focus();
                    return;
                }
            }
            // Placeholder texts become empty strings, so a date part the user never chose is
            // stored as empty.
            string day = this.dayComboBox.Text.Trim();
            if (day.Equals("DD"))
                day = "";
            string month = this.monthComboBox.Text.Trim();
            if (month.Equals("MM"))
                month = "";
            string year = this.yearComboBox.Text.Trim();
            if (year.Equals("YYYY"))
                year = "";
            string gender = this.genderComboBox.Text.Trim();
            string country = this.countryComboBox.Text.Trim();
            string state = this.stateTextBox.Text.Trim();
            string city = this.cityTextBox.Text.Trim();
            string language = this.laguageComboBox.Text.Trim();
            string aboutMe = this.aboutMeTextBox.Text.Trim();
           
           
           
        }
    }
}
