/*
 * Builds a search form whose controls sit in one panel, stacked label over field, with a vertical
 * scroll bar that moves the whole panel. On load the form is in basic mode, which shows only the
 * title, the name box and its hint. The menu switches between basic mode (panel 130 tall) and
 * advanced mode (filters and scroll bar shown, panel 400 tall). Scrolling sets the panel's Top to
 * minus the scroll value. Focus handlers on every field in the panel shift that value so the
 * focused field comes into view.
 */
using System;
using System.Windows.Forms;

namespace Alteno.Form
{
    /// <summary>
    /// Search and Done are wired to empty handlers, so this form only changes its layout and scroll
    /// position.
    /// </summary>
    public class SearchProfilesForm : BaseForm
    {
        public SearchProfilesForm() { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        {
            // The base class does all of the disposing here.
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchProfilesForm));
            searchLogoimg = new PictureBox();
            bigPanel = new Panel();
            skypeMecheckbox = new CheckBox();
            ageComb = new ComboBox();
            profileAgeRangelbl = new Label();
            genderComb = new ComboBox();
            profileGenderlbl = new Label();
            languageComb = new ComboBox();
            profileLanguagelbl = new Label();
            citytextbox = new TextBox();
            profileCitylbl = new Label();
            stateProvtextbox = new TextBox();
            profileStateProvlbl = new Label();
            countryComb = new ComboBox();
            profileCountrylbl = new Label();
            searchAlertInfolbl = new Label();
            enterNametextbox = new TextBox();
            searchInstructionlbl = new Label();
            searchTitlelbl = new Label();
            mainMenu = new MainMenu();
            searchItem = new MenuItem();
            menuItem = new MenuItem();
            advancedItem = new MenuItem();
            basicItem = new MenuItem();
            doneItem = new MenuItem();
            vScrollBar1 = new VScrollBar();


            // 
            // searchLogoimg
            // 
            searchLogoimg.Image = ((System.Drawing.Image)(resources.GetObject("searchLogoimg.Image")));
            searchLogoimg.Location = new System.Drawing.Point(6, 3);
            searchLogoimg.Size = new System.Drawing.Size(18, 28);
            // 
            // bigPanel
            // 
            bigPanel.Controls.Add(this.searchLogoimg);
            bigPanel.Controls.Add(this.searchTitlelbl);
            bigPanel.Controls.Add(this.searchInstructionlbl);
            bigPanel.Controls.Add(this.enterNametextbox);
            bigPanel.Controls.Add(this.searchAlertInfolbl);
            bigPanel.Controls.Add(this.profileCountrylbl);
            bigPanel.Controls.Add(this.countryComb);
            bigPanel.Controls.Add(this.profileStateProvlbl);
            bigPanel.Controls.Add(this.profileGenderlbl);
            bigPanel.Controls.Add(this.stateProvtextbox);
            bigPanel.Controls.Add(this.profileAgeRangelbl);
            bigPanel.Controls.Add(this.profileLanguagelbl);
            bigPanel.Controls.Add(this.genderComb);
            bigPanel.Controls.Add(this.profileCitylbl);
            bigPanel.Controls.Add(this.citytextbox);
            bigPanel.Controls.Add(this.languageComb);
            bigPanel.Controls.Add(this.ageComb);
            bigPanel.Controls.Add(this.skypeMecheckbox);
            bigPanel.Controls.Add(this.vScrollBar1);
            bigPanel.Location = new System.Drawing.Point(0, 0);
            bigPanel.Size = new System.Drawing.Size(312, skypeMecheckbox.Bottom);
            // 
            // skypeMecheckbox
            // 
            skypeMecheckbox.Location = new System.Drawing.Point(6, ageComb.Bottom);
            skypeMecheckbox.Size = new System.Drawing.Size(300, 28);
            skypeMecheckbox.Text = "Look for people in \"Skype Me\" mode.";
            skypeMecheckbox.GotFocus += new EventHandler(checkBox_GotFocus);
            // 
            // ageComb
            // 
            ageComb.Location = new System.Drawing.Point(6, profileAgeRangelbl.Bottom);
            ageComb.Size = new System.Drawing.Size(300, 28);
            ageComb.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // profileAgeRangelbl
            // 
            profileAgeRangelbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileAgeRangelbl.Location = new System.Drawing.Point(6, genderComb.Bottom);
            profileAgeRangelbl.Size = new System.Drawing.Size(300, 28);
            profileAgeRangelbl.Text = "Age Range:";
            // 
            // genderComb
            // 
            genderComb.Location = new System.Drawing.Point(6, profileGenderlbl.Bottom);
            genderComb.Size = new System.Drawing.Size(300, 28);
            genderComb.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // profileGenderlbl
            // 
            profileGenderlbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileGenderlbl.Location = new System.Drawing.Point(6, languageComb.Bottom);
            profileGenderlbl.Size = new System.Drawing.Size(300, 28);
            profileGenderlbl.Text = "Gender:";
            // 
            // languageComb
            // 
            languageComb.Location = new System.Drawing.Point(6, profileLanguagelbl.Bottom);
            languageComb.Size = new System.Drawing.Size(300, 28);
            languageComb.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // profileLanguagelbl
            // 
            profileLanguagelbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileLanguagelbl.Location = new System.Drawing.Point(6, citytextbox.Bottom);
            profileLanguagelbl.Size = new System.Drawing.Size(300, 28);
            profileLanguagelbl.Text = "Language:";
            // 
            // citytextbox
            // 
            citytextbox.Location = new System.Drawing.Point(6, profileCitylbl.Bottom);
            citytextbox.Size = new System.Drawing.Size(300, 24);
            citytextbox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // profileCitylbl
            // 
            profileCitylbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileCitylbl.Location = new System.Drawing.Point(6, 247);
            profileCitylbl.Size = new System.Drawing.Size(300, 28);
            profileCitylbl.Text = "City:";
            // 
            // stateProvtextbox
            // 
            stateProvtextbox.Location = new System.Drawing.Point(6, profileStateProvlbl.Bottom);
            stateProvtextbox.Size = new System.Drawing.Size(300, 24);
            stateProvtextbox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // profileStateProvlbl
            // 
            profileStateProvlbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileStateProvlbl.Location = new System.Drawing.Point(6, countryComb.Bottom);
            profileStateProvlbl.Size = new System.Drawing.Size(300, 28);
            profileStateProvlbl.Text = "State/Province:";
            // 
            // countryComb
            // 
            countryComb.Location = new System.Drawing.Point(6, profileCountrylbl.Bottom);
            countryComb.Size = new System.Drawing.Size(300, 28);
            countryComb.GotFocus += new EventHandler(comboBox_GotFocus);
            // 
            // profileCountrylbl
            // 
            profileCountrylbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            profileCountrylbl.Location = new System.Drawing.Point(6, searchAlertInfolbl.Bottom);
            profileCountrylbl.Size = new System.Drawing.Size(300, 28);
            profileCountrylbl.Text = "Country/Region:";
            // 
            // searchAlertInfolbl
            // 
            searchAlertInfolbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            searchAlertInfolbl.Location = new System.Drawing.Point(6, enterNametextbox.Bottom);
            searchAlertInfolbl.Size = new System.Drawing.Size(300, 56);
            searchAlertInfolbl.Text = "(Enter a Skype Name,full name,or email address.)";
            // 
            // enterNametextbox
            // 
            enterNametextbox.Location = new System.Drawing.Point(6, searchInstructionlbl.Bottom);
            enterNametextbox.Size = new System.Drawing.Size(300, 28);
            enterNametextbox.GotFocus += new EventHandler(textBox_GotFocus);
            // 
            // searchInstructionlbl
            // 
            searchInstructionlbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
            searchInstructionlbl.Location = new System.Drawing.Point(6, searchTitlelbl.Bottom);
            searchInstructionlbl.Size = new System.Drawing.Size(300, 28);
            searchInstructionlbl.Text = "Look for:";
            // 
            // searchTitlelbl
            // 
            searchTitlelbl.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            searchTitlelbl.Location = new System.Drawing.Point(29, 3);
            searchTitlelbl.Size = new System.Drawing.Size(300, 28);
            searchTitlelbl.Text = "Skype Search";
            // 
            // mainMenu
            // 
            mainMenu.MenuItems.Add(this.searchItem);
            mainMenu.MenuItems.Add(this.menuItem);
            searchItem.Text = "Search";
            searchItem.Click += new EventHandler(searchItem_Click);
            // 
            // menuItem
            // 
            menuItem.MenuItems.Add(this.advancedItem);
            menuItem.MenuItems.Add(this.basicItem);
            menuItem.MenuItems.Add(this.doneItem);
            menuItem.Text = "Menu";
            // 
            // advancedItem
            // 
            advancedItem.Text = "Advanced Search";
            advancedItem.Click += new EventHandler(advancedItem_Click);
            // 
            // basicItem
            // 
            basicItem.Text = "Basic Search";
            basicItem.Click += new EventHandler(basicItem_Click);
            // 
            // doneItem
            // 
            doneItem.Text = "Done";
            doneItem.Click += new EventHandler(doneItem_Click);
            // Place each field below the one above it, top to bottom, now that every size is set.
            searchInstructionlbl.Top = searchTitlelbl.Bottom;
            enterNametextbox.Top = searchInstructionlbl.Bottom;
            searchAlertInfolbl.Top = enterNametextbox.Bottom;
            profileCountrylbl.Top = searchAlertInfolbl.Bottom;
            countryComb.Top = profileCountrylbl.Bottom;
            profileStateProvlbl.Top = countryComb.Bottom;
            stateProvtextbox.Top = profileStateProvlbl.Bottom;
            profileCitylbl.Top = stateProvtextbox.Bottom;
            citytextbox.Top = profileCitylbl.Bottom;
            profileLanguagelbl.Top = citytextbox.Bottom;
            languageComb.Top = profileLanguagelbl.Bottom;
            profileGenderlbl.Top = languageComb.Bottom;
            genderComb.Top = profileGenderlbl.Bottom;
            profileAgeRangelbl.Top = genderComb.Bottom;
            ageComb.Top = profileAgeRangelbl.Bottom;
            skypeMecheckbox.Top = ageComb.Bottom;
            bigPanel.Size = new System.Drawing.Size(312, skypeMecheckbox.Bottom);
            // 
            // vScrollBar1
            // 
            vScrollBar1.Location = new System.Drawing.Point(312, 0);
            vScrollBar1.Size = new System.Drawing.Size(8, bigPanel.Height);
            vScrollBar1.LargeChange = 150;
            vScrollBar1.Maximum = skypeMecheckbox.Bottom;
            vScrollBar1.ValueChanged += new EventHandler(vScrollBar1_ValueChanged);
            // 
            // SearchProfilesForm
            // 
            ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(bigPanel);
            Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            Menu = mainMenu;
            Text = "alteNo:Skype Search";
            KeyDown += new KeyEventHandler(AdvancedSearchForm_KeyDown);
            Load += new EventHandler(AdvancedSearchForm_Load);
        }
        private PictureBox searchLogoimg;
        private Label searchTitlelbl;
        private Label searchInstructionlbl;
        private Label searchAlertInfolbl;
        private Label profileCountrylbl;
        private Label profileStateProvlbl;
        private Label profileCitylbl;
        private Label profileLanguagelbl;
        private Label profileGenderlbl;
        private Label profileAgeRangelbl;
        private TextBox enterNametextbox;
        private TextBox stateProvtextbox;
        private TextBox citytextbox;
        private ComboBox countryComb;
        private ComboBox languageComb;
        private ComboBox genderComb;
        private ComboBox ageComb;
        private CheckBox skypeMecheckbox;
        private Panel bigPanel;
        private MainMenu mainMenu;
        private MenuItem searchItem;
        private MenuItem menuItem;
        private MenuItem advancedItem;
        private MenuItem basicItem;
        /// <summary>
        /// Value is the number of pixels the panel is shifted up. Its Maximum is the bottom of the
        /// last field.
        /// </summary>
        private VScrollBar vScrollBar1;
        private MenuItem doneItem;
        /// <summary>
        /// Shows the filters hidden by BasicSearch, with the scroll bar, and puts the caret in the
        /// name box.
        /// </summary>
        private void AdvancedSearch()
        {
            enterNametextbox.Focus();
            profileCountrylbl.Show();
            countryComb.Show();
            profileStateProvlbl.Show();
            profileGenderlbl.Show();
            stateProvtextbox.Show();
            profileAgeRangelbl.Show();
            profileLanguagelbl.Show();
            genderComb.Show();
            profileCitylbl.Show();
            citytextbox.Show();
            languageComb.Show();
            ageComb.Show();
            skypeMecheckbox.Show();
            vScrollBar1.Show();
        }
        /// <summary>
        /// Shows the same controls as AdvancedSearch, hidden instead of shown.
        /// </summary>
        private void BasicSearch()
        {
            enterNametextbox.Focus();
            profileCountrylbl.Hide();
            countryComb.Hide();
            profileStateProvlbl.Hide();
            profileGenderlbl.Hide();
            stateProvtextbox.Hide();
            profileAgeRangelbl.Hide();
            profileLanguagelbl.Hide();
            genderComb.Hide();
            profileCitylbl.Hide();
            citytextbox.Hide();
            languageComb.Hide();
            ageComb.Hide();
            skypeMecheckbox.Hide();
            vScrollBar1.Hide();
        }
        private void AdvancedSearchForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace sends this form behind the others in the z-order rather than closing it.
            if (e.KeyCode == Keys.Back)
            {
                this.SendToBack();
            }
        }
        void changeBasicMode()
        {
            BasicSearch();
            // Sets the height after the controls are hidden, so the panel ends just below the
            // visible fields.
            bigPanel.Height = 130;
            bigPanel.Enabled = true;
        }
        void changeAdvancedMode()
        {
            AdvancedSearch();
            bigPanel.Height = 400;
            bigPanel.Enabled = true;
        }
        void searchItem_Click(object sender, EventArgs e) { }
        void advancedItem_Click(object sender, EventArgs e) { changeAdvancedMode(); }
        void basicItem_Click(object sender, EventArgs e) { changeBasicMode(); }
        void doneItem_Click(object sender, EventArgs e) { }
        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // For example, a value of 150 moves the panel up 150 pixels, so content at y 150 shows
            // at the top.
            bigPanel.Top = -vScrollBar1.Value;
        }

        private void AdvancedSearchForm_Load(object sender, EventArgs e)
        {
            enterNametextbox.Focus();
            // Starts in basic mode. A zero scroll value keeps the panel unshifted.
            BasicSearch();
            vScrollBar1.Value = 0;
            vScrollBar1.SmallChange = 20;

        }
        void textBox_GotFocus(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // If the field is above the visible area, the value drops so the field lands 22 pixels
            // below the top. Example: panel Top -100 and field Top 60 gives 62, so the value goes
            // from 100 to 38. Otherwise, if the field's bottom is below the form's height, the
            // value grows until that bottom sits 2 pixels above it.
            if (textbox.Top < -bigPanel.Top)
            {
                vScrollBar1.Value -= -textbox.Top - bigPanel.Top + 22;
            }
            else if (this.Height - bigPanel.Top < textbox.Bottom)
            {
                vScrollBar1.Value += textbox.Bottom - this.Height + bigPanel.Top + 2;
            }
        }
        void comboBox_GotFocus(object sender, EventArgs e)
        {
            ComboBox combox = sender as ComboBox;
            // Uses the same scroll adjustment as textBox_GotFocus, for combo boxes.
            if (combox.Top < -bigPanel.Top)
            {
                vScrollBar1.Value -= -combox.Top - bigPanel.Top + 22;
            }
            else if (this.Height - bigPanel.Top < combox.Bottom)
            {
                vScrollBar1.Value += combox.Bottom - this.Height + bigPanel.Top + 2;
            }
        }
        void checkBox_GotFocus(object sender, EventArgs e)
        {
            CheckBox skypeMeCheckbox = sender as CheckBox;
            // Uses the same scroll adjustment as textBox_GotFocus, for the check box.
            if (skypeMeCheckbox.Top < -bigPanel.Top)
            {
                vScrollBar1.Value -= -skypeMeCheckbox.Top - bigPanel.Top + 22;
            }
            else if (this.Height - bigPanel.Top < skypeMeCheckbox.Bottom)
            {
                vScrollBar1.Value += skypeMeCheckbox.Bottom - this.Height + bigPanel.Top + 2;
            }
        }
    }
}
