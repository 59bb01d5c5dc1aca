/*
 * Shows a scrollable settings dialog that loads the stored phone number, call forwarding choice,
 * sign-in mode, alert mode, optional WLAN call preference and auto-start flag from ConfigManager,
 * and writes them back when it closes after Done. The Load handler picks one of three layouts from
 * the screen's proportions, fills the controls from configuration and only then attaches the
 * forwarding-change handler. ClickState carries the user's choice from the menu handlers and the
 * end-key hook to the Closing handler, which either cancels the close on an invalid number or
 * saves. hasWifiLan, read once in the constructor, decides in both Load and the layout methods
 * whether the WLAN row is shown and how tall the scrolled content is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Utils;
using static Alteno.Utils.Logger;
using Alteno.Framework;
using Alteno.WLan;
namespace Alteno.Form
{
	/// <summary>
	/// All fields sit inside viewPanel, which is placed in mainPanel next to vScrollBarEx1; the
	/// scroll bar is bound to viewPanel, so making viewPanel taller than mainPanel is what gives
	/// the form something to scroll.
	/// </summary>
	public class SettingDialogForm : BaseForm
	{
		private System.Windows.Forms.Label lblIsRecLabel;
		private System.Windows.Forms.Label lblIsAtSgInLabel;
		private System.Windows.Forms.ComboBox cbxIsRec;
		private System.Windows.Forms.ComboBox cbxIsAtSgIn;
		private System.Windows.Forms.ComboBox cbxIsSoundAlert;
		private System.Windows.Forms.Label lblIsSoundAlertLabel;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.TextBox txtPhoneNo;
		private System.Windows.Forms.Label lblPhoneNoLabel;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.Panel viewPanel;
		private vScrollBarEx.VScrollBarEx vScrollBarEx1;
		private System.Windows.Forms.Label wifiOption;
		private System.Windows.Forms.ComboBox wifiBox;
		private System.Windows.Forms.CheckBox aotoStartCheckBox;
		/// <summary>
		/// Set once in the constructor from WLanUtils.HasWifiLan; when false the WLAN label and
		/// combo box are hidden and every layout method uses a 230-pixel view panel instead of the
		/// taller one that makes room for the WLAN row.
		/// </summary>
		private bool hasWifiLan = false;
		/// <summary>
		/// Cleared the first time the user picks index 1 in cbxIsRec, so the notification in
		/// cbxIsRec_SelectedIndexChanged appears at most once per dialog instance.
		/// </summary>
		private bool isfirstShow = true;

		/// <summary>
		/// hasWifiLan is read before the controls are built and before Load runs, because Load and
		/// the layout overrides both branch on it. ClickState starts at CLICK_LEFT, so a close that
		/// comes from neither menu item goes down the validate-and-save path in the Closing
		/// handler.
		/// </summary>
		public SettingDialogForm()
		{
			Log.Debug("Start Show Page (Settings Dialog)");
			ClickState = ClickStates.CLICK_LEFT;
			hasWifiLan = WLanUtils.HasWifiLan();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DoLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblIsRecLabel = new System.Windows.Forms.Label();
            this.lblIsAtSgInLabel = new System.Windows.Forms.Label();
            this.cbxIsRec = new System.Windows.Forms.ComboBox();
            this.cbxIsAtSgIn = new System.Windows.Forms.ComboBox();
            this.cbxIsSoundAlert = new System.Windows.Forms.ComboBox();
            this.lblIsSoundAlertLabel = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.txtPhoneNo = new System.Windows.Forms.TextBox();
            this.lblPhoneNoLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.aotoStartCheckBox = new System.Windows.Forms.CheckBox();
            this.wifiOption = new System.Windows.Forms.Label();
            this.wifiBox = new System.Windows.Forms.ComboBox();
            this.vScrollBarEx1 = new vScrollBarEx.VScrollBarEx();
            // 
            // lblIsRecLabel
            // 
            this.lblIsRecLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
            this.lblIsRecLabel.Location = new System.Drawing.Point(4, 45);
            this.lblIsRecLabel.Size = new System.Drawing.Size(292, 20);
            this.lblIsRecLabel.Text = "lblIsRecLabel";
            // 
            // lblIsAtSgInLabel
            // 
            this.lblIsAtSgInLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
            this.lblIsAtSgInLabel.Location = new System.Drawing.Point(4, 91);
            this.lblIsAtSgInLabel.Size = new System.Drawing.Size(292, 20);
            this.lblIsAtSgInLabel.Text = "lblIsAtSgInLabel";
            // 
            // cbxIsRec
            // 
            this.cbxIsRec.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.cbxIsRec.Location = new System.Drawing.Point(4, 70);
            this.cbxIsRec.Size = new System.Drawing.Size(292, 21);
            this.cbxIsRec.KeyPress += new KeyPressEventHandler(this.button_KeyPress);
            this.cbxIsRec.KeyDown += new KeyEventHandler(this.button_Click);
            // 
            // cbxIsAtSgIn
            // 
            this.cbxIsAtSgIn.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.cbxIsAtSgIn.Location = new System.Drawing.Point(4, 115);
            this.cbxIsAtSgIn.Size = new System.Drawing.Size(292, 21);
            this.cbxIsAtSgIn.KeyPress += new KeyPressEventHandler(this.button_KeyPress);
            this.cbxIsAtSgIn.KeyDown += new KeyEventHandler(this.button_Click);
            // 
            // cbxIsSoundAlert
            // 
            this.cbxIsSoundAlert.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.cbxIsSoundAlert.Location = new System.Drawing.Point(4, 160);
            this.cbxIsSoundAlert.Size = new System.Drawing.Size(292, 21);
            this.cbxIsSoundAlert.KeyPress += new KeyPressEventHandler(this.button_KeyPress);
            this.cbxIsSoundAlert.KeyDown += new KeyEventHandler(this.button_Click);
            // 
            // lblIsSoundAlertLabel
            // 
            this.lblIsSoundAlertLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
            this.lblIsSoundAlertLabel.Location = new System.Drawing.Point(4, 136);
            this.lblIsSoundAlertLabel.Size = new System.Drawing.Size(292, 20);
            this.lblIsSoundAlertLabel.Text = "lblIsSoundAlertLabel";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Done";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Cancel";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // txtPhoneNo
            // 
            this.txtPhoneNo.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.txtPhoneNo.Location = new System.Drawing.Point(4, 20);
            this.txtPhoneNo.Size = new System.Drawing.Size(292, 19);
            this.txtPhoneNo.GotFocus += new System.EventHandler(this.PhoneNo_GotFocus);
            this.txtPhoneNo.KeyPress += new KeyPressEventHandler(this.button_KeyPress);
            this.txtPhoneNo.KeyDown += new KeyEventHandler(this.button_Click);
            // 
            // lblPhoneNoLabel
            // 
            this.lblPhoneNoLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
            this.lblPhoneNoLabel.Location = new System.Drawing.Point(8, 2);
            this.lblPhoneNoLabel.Size = new System.Drawing.Size(292, 20);
            this.lblPhoneNoLabel.Text = "lblPhoneNoLabel";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.viewPanel);
            this.mainPanel.Controls.Add(this.vScrollBarEx1);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Size = new System.Drawing.Size(319, 317);
            // 
            // viewPanel
            // 
            this.viewPanel.Controls.Add(this.lblPhoneNoLabel);
            this.viewPanel.Controls.Add(this.lblIsSoundAlertLabel);
            this.viewPanel.Controls.Add(this.txtPhoneNo);
            this.viewPanel.Controls.Add(this.cbxIsRec);
            this.viewPanel.Controls.Add(this.cbxIsAtSgIn);
            this.viewPanel.Controls.Add(this.cbxIsSoundAlert);
            this.viewPanel.Controls.Add(this.lblIsAtSgInLabel);
            this.viewPanel.Controls.Add(this.lblIsRecLabel);
            this.viewPanel.Controls.Add(this.aotoStartCheckBox);
            this.viewPanel.Controls.Add(this.wifiOption);
            this.viewPanel.Controls.Add(this.wifiBox);
            this.viewPanel.Location = new System.Drawing.Point(0, 0);
            this.viewPanel.Size = new System.Drawing.Size(309, 314);
            // 
            // aotoStartCheckBox
            // 
            this.aotoStartCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.aotoStartCheckBox.Location = new System.Drawing.Point(2, 241);
            this.aotoStartCheckBox.Size = new System.Drawing.Size(293, 20);
            this.aotoStartCheckBox.Text = "Start when device starts";
            // 
            // wifiOption
            // 
            this.wifiOption.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
            this.wifiOption.Location = new System.Drawing.Point(2, 184);
            this.wifiOption.Size = new System.Drawing.Size(292, 20);
            this.wifiOption.Text = "wifiOption";
            // 
            // wifiBox
            // 
            this.wifiBox.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.wifiBox.Location = new System.Drawing.Point(2, 205);
            this.wifiBox.Size = new System.Drawing.Size(292, 21);
            // 
            // vScrollBarEx1
            // 
            this.vScrollBarEx1.Location = new System.Drawing.Point(310, 0);
            this.vScrollBarEx1.PanelBindings = this.viewPanel;
            this.vScrollBarEx1.Size = new System.Drawing.Size(10, 199);
            // 
            // SettingDialogForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 320);
            this.Controls.Add(this.mainPanel);
            this.Menu = this.mainMenu1;
            this.Load += new System.EventHandler(this.SettingDialogForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SettingDialogForm_Closing);

		}
		#endregion

		/// <summary>
		/// Chooses the layout by comparing screen height and width: equal sides use the square
		/// layout, a taller screen uses portrait and anything else uses landscape, each called with
		/// panelHeight 0. For example, a 240 by 320 screen has height 320 greater than width 240
		/// and gets the portrait layout. The layout runs before the WLAN decision below, so that
		/// decision can still move the check box or hide the WLAN row afterwards.
		/// </summary>
		private void SettingDialogForm_Load(object sender, EventArgs e)
		{
			if( Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width ) // Treo 680
			{
				SetUIforTreo(0);
			}
			else if( Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width ) // Portrait
			{
				SetUIforPortrait(0);
			}
			else	// Landscape
			{
				SetUIforLandscape(0);
			}

			// Reset so that any close after loading defaults to the save path unless Cancel or the
			// end key changes it.
			ClickState = ClickStates.CLICK_LEFT;
			this.Text = ResourceManager.Instance.GetResourceString("settings_title", new string[] {ResourceManager.Instance.GetResourceString("product_name_short"),ResourceManager.Instance.GetResourceString("delimiter_title")});
			LoadMenuText();
			this.lblPhoneNoLabel.Text = ResourceManager.Instance.GetResourceString("mobile_number_lbl");
			this.lblIsRecLabel.Text = ResourceManager.Instance.GetResourceString("receive_mobile_calls_lbl");
			this.lblIsAtSgInLabel.Text = ResourceManager.Instance.GetResourceString("settings_auto_signin_lbl");
			this.lblIsSoundAlertLabel.Text = ResourceManager.Instance.GetResourceString("settings_missed_chat_dlgs_lbl");

			// ForwardEnabled 1 selects index 1, the yes entry, and any other value selects no. The
			// Closing handler compares SelectedIndex directly against ForwardEnabled, so the items
			// must stay in no-then-yes order.
			this.txtPhoneNo.Text = ConfigManager.Instance.ShowNumber;
			this.cbxIsRec.Items.Add(ResourceManager.Instance.GetResourceString("option_no"));
			this.cbxIsRec.Items.Add(ResourceManager.Instance.GetResourceString("option_yes"));
			if(ConfigManager.Instance.ForwardEnabled == 1)
				cbxIsRec.SelectedIndex = 1;
			else
				cbxIsRec.SelectedIndex = 0;

			// Index 0 is the automatic option and corresponds to IsAutoLogin "Y"; any other stored
			// value shows manual, the same mapping the Closing handler writes back.
			this.cbxIsAtSgIn.Items.Add(ResourceManager.Instance.GetResourceString("option_auto"));
			this.cbxIsAtSgIn.Items.Add(ResourceManager.Instance.GetResourceString("option_manual"));
			if(ConfigManager.Instance.IsAutoLogin == "Y")
				cbxIsAtSgIn.SelectedIndex = 0;
			else
				cbxIsAtSgIn.SelectedIndex = 1;

			// The four option constants are both the shown items and the stored values, and their
			// order fixes the index mapping used here and in the Closing handler. A stored value
			// that matches none of them falls back to index 0, the off option.
			this.cbxIsSoundAlert.Items.Add(ConfigManager.OPTION_OFF);
			this.cbxIsSoundAlert.Items.Add(ConfigManager.OPTION_SOUND_ONLY);
			this.cbxIsSoundAlert.Items.Add(ConfigManager.OPTION_VIBRA_ONLY);
			this.cbxIsSoundAlert.Items.Add(ConfigManager.OPTION_SOUND_AND_VIBRA);
			if(ConfigManager.Instance.SoundAndVibra == ConfigManager.OPTION_OFF)
				this.cbxIsSoundAlert.SelectedIndex = 0;
			else if(ConfigManager.Instance.SoundAndVibra == ConfigManager.OPTION_SOUND_ONLY)
				this.cbxIsSoundAlert.SelectedIndex = 1;
			else if(ConfigManager.Instance.SoundAndVibra == ConfigManager.OPTION_VIBRA_ONLY)
				this.cbxIsSoundAlert.SelectedIndex = 2;
			else if(ConfigManager.Instance.SoundAndVibra == ConfigManager.OPTION_SOUND_AND_VIBRA)
				this.cbxIsSoundAlert.SelectedIndex = 3;
			else
				this.cbxIsSoundAlert.SelectedIndex = 0;

			// Attached only after the initial SelectedIndex is set, so loading a stored yes does
			// not raise the one-time notification.
			this.cbxIsRec.SelectedIndexChanged += new EventHandler(this.cbxIsRec_SelectedIndexChanged);

			this.txtPhoneNo.Focus();

			// OpenSip is called only when WLAN hardware was found. A returned state of 0 or 1
			// fills the WLAN call preference with three options; any other state hides that row as
			// if no WLAN existed.
			if ( hasWifiLan ) {
				int wifiCallState = SipCallForm.Instance.OpenSip();
			
				if ( wifiCallState == 0 || wifiCallState == 1 ){
					wifiOption.Text = ResourceManager.Instance.GetResourceString("settings_wifi_call_lbl");
					this.wifiBox.Items.Add( ResourceManager.Instance.GetResourceString("option_wifi_first") );
					this.wifiBox.Items.Add( ResourceManager.Instance.GetResourceString("option_ask_me") );
					this.wifiBox.Items.Add( ResourceManager.Instance.GetResourceString("option_never") );
					string wifiType = ConfigManager.Instance.WifiType;
					// An empty stored WifiType selects the first option; otherwise the stored text
					// is the saved index, so "1" selects the ask-me option.
					if(AltenoUtils.IsEmpty(wifiType))
						this.wifiBox.SelectedIndex = 0;
					else
						this.wifiBox.SelectedIndex = int.Parse( ConfigManager.Instance.WifiType );
				
				}else{
					// The layout already placed the check box under wifiBox, so with the WLAN row
					// hidden it is moved up to 10 pixels below the alert combo box and viewPanel
					// is given mainPanel's size.
					aotoStartCheckBox.Top = cbxIsSoundAlert.Bottom + 10;
					viewPanel.Size = mainPanel.Size;
					wifiOption.Visible = false;
					wifiBox.Visible = false;
				}
			}	else {
				// Without WLAN the layout already put the check box under the alert combo box;
				// only the panel size and the row's visibility change here.
				viewPanel.Size = mainPanel.Size;
				wifiOption.Visible = false;
				wifiBox.Visible = false;
			}
			aotoStartCheckBox.Text = ResourceManager.Instance.GetResourceString("settings_auto_start_lbl", new string[]{ResourceManager.Instance.GetResourceString("product_name_short")});
			// Set only after every resource string on the form has been assigned.
			ResLoaded = true;

			if(ConfigManager.Instance.IsAutoStart)
				aotoStartCheckBox.Checked = true;
			else
				aotoStartCheckBox.Checked = false;
		}

		/// <summary>
		/// Filters typed characters for every control it is wired to: the phone box and all three
		/// combo boxes. Digits 0 to 9, backspace and the characters &amp; ( \ + - . / pass through,
		/// and any other character is marked handled so the control never receives it. For example,
		/// typing 'a' is swallowed while '+' reaches the text.
		/// </summary>
		private void button_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(e.KeyChar)
			{
				case '&':
					break;
				case '(':
					break;
				case '\b':
					break;
				case '\\':
					break;
				case '+':
					break;
				case '-':
					break;
				case '.':
					break;
				case '/':
					break;
				case '0':
					break;
				case '1':
					break;
				case '2':
					break;
				case '3':
					break;
				case '4':
					break;
				case '5':
					break;
				case '6':
					break;
				case '7':
					break;
				case '8':
					break;
				case '9':
					break;
				default:
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Moves focus from the phone box to cbxIsRec on the Down key. On a square screen with
		/// InputPanel1 disabled, the letter keys E R T D F G X C V append the digits 1 to 9 to
		/// txtPhoneNo, whichever wired control raised the event. Delete, Back, Up and Down pass
		/// through, and all other keys are marked handled; pressing R then C appends "28".
		/// </summary>
		private void button_Click(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if((e.KeyCode == Keys.Up)&&(this.txtPhoneNo.Focused))
				this.txtPhoneNo.Focus();
			if((e.KeyCode == Keys.Down)&&(this.txtPhoneNo.Focused))
				this.cbxIsRec.Focus();
				
			// Same equal-sides test that Load uses to pick the square layout.
			if(Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width /*Phone is Treo 680*/)
			{
				if(this.InputPanel1.Enabled == false)
				{
					switch(e.KeyCode)
					{
						case(Keys.E):
							this.txtPhoneNo.Text += "1";
							// Assigning Text moves the caret, so it is put back after the last
							// character: text "12" becomes "123" with SelectionStart 3.
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.R):
							this.txtPhoneNo.Text += "2";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.T):
							this.txtPhoneNo.Text += "3";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.D):
							this.txtPhoneNo.Text += "4";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.F):
							this.txtPhoneNo.Text += "5";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.G):
							this.txtPhoneNo.Text += "6";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.X):
							this.txtPhoneNo.Text += "7";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.C):
							this.txtPhoneNo.Text += "8";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.V):
							this.txtPhoneNo.Text += "9";
							this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
							break;
						case(Keys.Delete):
							break;
						case(Keys.Back):
							break;
						case(Keys.Up):
							break;
						case(Keys.Down):
							break;
						default :
							e.Handled = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Done sets CLICK_LEFT, which makes the Closing handler validate the number and save all
		/// settings before the form closes.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Log.Debug("Page(Settings Dialog) is closed");
			ClickState = ClickStates.CLICK_LEFT;
			Close();
		}

		/// <summary>
		/// Cancel sets CLICK_RIGHT, which makes the Closing handler skip both validation and
		/// saving, so every change made in the dialog is dropped.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Log.Debug("Page(Settings Dialog) is closed");
			ClickState = ClickStates.CLICK_RIGHT;
			Close();
		}

		/// <summary>
		/// Choosing index 1 (yes) shows the notification once per dialog. Later changes, including
		/// going back to no, only return focus to the combo box.
		/// </summary>
		private void cbxIsRec_SelectedIndexChanged(object sender, EventArgs e)
		{

			if( cbxIsRec.SelectedIndex == 1 && isfirstShow )
			{
			    NotificationForm nf = new NotificationForm();
				nf.Alert("SM-75");
				isfirstShow = false;
			}
			cbxIsRec.Focus();
		}

		/// <summary>
		/// Sends message 222 with arguments 0 and 2 to the native window that now has focus, then
		/// places the caret after the existing number.
		/// </summary>
		private void PhoneNo_GotFocus(object sender, EventArgs e)
		{
			IntPtr hCtrl = NativeMethods.GetFocus();
			NativeMethods.SendMessage(hCtrl,222, 0, 2);
			//set cursor to the last position

			this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Length;
			// With the WLAN row shown, the view panel is taller than the visible area, so the
			// scroll bar returns to the top to bring the phone box, the first field, into view.
			if ( wifiBox.Visible )
				this.vScrollBarEx1.Value = 0;
		}

		/// <summary>
		/// Registers the special keys with the shared keyboard hook using the BOTH option; the end
		/// key then arrives through hook_EndKeyPressed.
		/// </summary>
		protected override void CaptureKeys()
		{
			hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
		}
		/// <summary>
		/// The end key behaves exactly like Cancel: it sets CLICK_RIGHT and closes without saving.
		/// </summary>
		protected override void hook_EndKeyPressed(object sender, EventArgs e)
		{
			menuItem2_Click(sender,e);
		}
		/// <summary>
		/// Stacks the fields top to bottom at x 8 and width 221. Each label sits 5 pixels below the
		/// control above it, each control 5 pixels below its label, and the check box 10 pixels
		/// lower. Label heights come from measuring their word-wrapped text with a Graphics created
		/// here and disposed at the end; for example, a label at top 10 measuring 14 ends at 24,
		/// the text box spans 29 to 48 and the next label starts at 53.
		/// </summary>
		protected override void SetUIforPortrait(int panelHeight)
		{
			Graphics g = CreateGraphics();

			// A non-zero panelHeight shortens mainPanel and the scroll bar by that many pixels
			// from the client height; Load passes 0, which takes the other branch.
			if( panelHeight != 0 )
			{
				this.vScrollBarEx1.Value = 0;
				vScrollBarEx1.Visible = true;
				if( hasWifiLan ){
					// The scrolled content is 280 pixels high with the WLAN row and 230 without;
					// the scroll bar is bound to viewPanel, so this height compared with
					// mainPanel's decides how far the content can scroll.
					this.viewPanel.Bounds = new Rectangle(0, 0, this.ClientSize.Width - 10 , 280);
					this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
					this.lblPhoneNoLabel.Width = 221;
					// The width is fixed before measuring because GetWrappedText receives the
					// label's current Size, and the measured height of the wrapped text becomes
					// the label's height.
					this.lblPhoneNoLabel.Bounds = new Rectangle(8, 10, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
					this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 221, 19);

					this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
					this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 221, 19);
					this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
					this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 221, 19);
					this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
					this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 221, 19);
					this.wifiOption.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(wifiOption.Size, wifiOption.Text, wifiOption.Font, g), wifiOption.Font).Height);
					this.wifiBox.Bounds = new Rectangle(8, this.wifiOption.Bottom + 5, 221, 19);
					this.aotoStartCheckBox.Bounds = new Rectangle(8, this.wifiBox.Bottom + 10, 221, 20);

				}else{
					this.viewPanel.Bounds = new Rectangle(0, 0, this.ClientSize.Width - 10 , 230);
					this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
					this.lblPhoneNoLabel.Width = 221;
					this.lblPhoneNoLabel.Bounds = new Rectangle(8, 10, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
					this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 221, 19);

					this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
					this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 221, 19);
					this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
					this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 221, 19);
					this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
					this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 221, 19);
					this.aotoStartCheckBox.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 10, 221, 20);

				}
				// Assigned after the children, replacing the earlier full-form bounds with a
				// height reduced by panelHeight; SetScrollState runs once these final sizes are in
				// place.
				this.mainPanel.Bounds = new Rectangle(0, 0, this.ClientSize.Width , this.ClientSize.Height - panelHeight);
				vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height - panelHeight);
				vScrollBarEx1.SetScrollState();
			}else {
				// With panelHeight 0 the panels take the screen width and the client height, and
				// the scroll state is refreshed before the fields are placed.
				if( hasWifiLan ){
					this.vScrollBarEx1.Value = 0;
					vScrollBarEx1.Visible = true;
					this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 280);
					this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height );
					vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
					vScrollBarEx1.SetScrollState();
					this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
					this.lblPhoneNoLabel.Width = 221;
					this.lblPhoneNoLabel.Bounds = new Rectangle(8, 10, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
					this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 221, 19);

					this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
					this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 221, 19);
					this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
					this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 221, 19);
					this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
					this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 221, 19);
					this.wifiOption.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(wifiOption.Size, wifiOption.Text, wifiOption.Font, g), wifiOption.Font).Height);
					this.wifiBox.Bounds = new Rectangle(8, this.wifiOption.Bottom + 5, 221, 19);
					this.aotoStartCheckBox.Bounds = new Rectangle(8, this.wifiBox.Bottom + 10, 221, 20);

				}else{
					this.vScrollBarEx1.Value = 0;
					vScrollBarEx1.Visible = true;
					this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 230);
					this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height );
					vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
					vScrollBarEx1.SetScrollState();
					this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
					this.lblPhoneNoLabel.Width = 221;
					this.lblPhoneNoLabel.Bounds = new Rectangle(8, 10, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
					this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 221, 19);

					this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
					this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 221, 19);
					this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
					this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 221, 19);
					this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 221, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
					this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 221, 19);
					this.aotoStartCheckBox.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 10, 221, 20);
				}
			}	
			g.Dispose();
		}
		/// <summary>
		/// Uses the same stacking as portrait but with width 300 and the first label at top 4.
		/// viewPanel is 280 high with the WLAN row and 230 without, and panelHeight only enters the
		/// first mainPanel size.
		/// </summary>
		protected override void SetUIforLandscape(int panelHeight)
		{
			Graphics g = CreateGraphics();

			if( hasWifiLan ){
				this.vScrollBarEx1.Value = 0;
				vScrollBarEx1.Visible = true;
				this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 280);
				this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height - panelHeight);
				vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
				vScrollBarEx1.SetScrollState();
				this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
				this.lblPhoneNoLabel.Width = 300;
				this.lblPhoneNoLabel.Bounds = new Rectangle(8, 4, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
				this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 300, 19);
				this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
				this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 300, 19);
				this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
				this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 300, 19);
				this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
				this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 300, 19);
				this.wifiOption.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(wifiOption.Size, wifiOption.Text, wifiOption.Font, g), wifiOption.Font).Height);
				this.wifiBox.Bounds = new Rectangle(8, this.wifiOption.Bottom + 5, 300, 19);
				this.aotoStartCheckBox.Bounds = new Rectangle(8, this.wifiBox.Bottom + 10, 300, 20);

			}else{
				this.vScrollBarEx1.Value = 0;
				vScrollBarEx1.Visible = true;
				this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 230);
			
				this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height - panelHeight);
				vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
				vScrollBarEx1.SetScrollState();
				this.mainPanel.Bounds = new Rectangle(0, 0, this.Width, this.Height);
				this.lblPhoneNoLabel.Width = 300;
				this.lblPhoneNoLabel.Bounds = new Rectangle(8, 4, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
				this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 300, 19);
				this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
				this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 300, 19);
				this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
				this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 300, 19);
				this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 300, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
				this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 300, 19);
				this.aotoStartCheckBox.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 10, 300, 20);
			}
			g.Dispose();
		}
		/// <summary>
		/// Uses the same stacking with width 220 and the first label at top 4. mainPanel has a
		/// fixed height of 188, and viewPanel is 270 high with the WLAN row or 230 without, so with
		/// WLAN the content is 82 pixels taller than the visible panel.
		/// </summary>
		protected override void SetUIforTreo(int panelHeight)
		{
			Graphics g = CreateGraphics();

			if( hasWifiLan ){
				this.vScrollBarEx1.Value = 0;
				vScrollBarEx1.Visible = true;
				this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 270);
				this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, 188);
				vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
				vScrollBarEx1.SetScrollState();
				this.lblPhoneNoLabel.Width = 220;
				this.lblPhoneNoLabel.Bounds = new Rectangle(8, 4, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
				this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 220, 19);
				this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
				this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 220, 19);
				this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
				this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 220, 19);
				this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
				this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 220, 19);
				this.wifiOption.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(wifiOption.Size, wifiOption.Text, wifiOption.Font, g), wifiOption.Font).Height);
				this.wifiBox.Bounds = new Rectangle(8, this.wifiOption.Bottom + 5, 220, 19);
				this.aotoStartCheckBox.Bounds = new Rectangle(8, this.wifiBox.Bottom + 10, 220, 20);

			}else{
				this.vScrollBarEx1.Value = 0;
				vScrollBarEx1.Visible = true;
				this.viewPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width - 10 , 230);
				this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, 188);
				vScrollBarEx1.Bounds = new Rectangle(this.ClientSize.Width - 10, 0, 10, this.ClientSize.Height);
				vScrollBarEx1.SetScrollState();
				this.lblPhoneNoLabel.Width = 220;
				this.lblPhoneNoLabel.Bounds = new Rectangle(8, 4, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblPhoneNoLabel.Size, lblPhoneNoLabel.Text, lblPhoneNoLabel.Font, g), lblPhoneNoLabel.Font).Height);
				this.txtPhoneNo.Bounds = new Rectangle(8, this.lblPhoneNoLabel.Bottom + 5, 220, 19);
				this.lblIsRecLabel.Bounds = new Rectangle(8, this.txtPhoneNo.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsRecLabel.Size, lblIsRecLabel.Text, lblIsRecLabel.Font, g), lblIsRecLabel.Font).Height);
				this.cbxIsRec.Bounds = new Rectangle(8, this.lblIsRecLabel.Bottom + 5, 220, 19);
				this.lblIsAtSgInLabel.Bounds = new Rectangle(8, this.cbxIsRec.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsAtSgInLabel.Size, lblIsAtSgInLabel.Text, lblIsAtSgInLabel.Font, g), lblIsAtSgInLabel.Font).Height);
				this.cbxIsAtSgIn.Bounds = new Rectangle(8, this.lblIsAtSgInLabel.Bottom + 5, 220, 19);
				this.lblIsSoundAlertLabel.Bounds = new Rectangle(8, this.cbxIsAtSgIn.Bottom + 5, 220, (int)g.MeasureString(Alteno.Utils.WordWrap.GetWrappedText(lblIsSoundAlertLabel.Size, lblIsSoundAlertLabel.Text, lblIsSoundAlertLabel.Font, g), lblIsSoundAlertLabel.Font).Height);
				this.cbxIsSoundAlert.Bounds = new Rectangle(8, this.lblIsSoundAlertLabel.Bottom + 5, 220, 19);
				this.aotoStartCheckBox.Bounds = new Rectangle(8, this.cbxIsSoundAlert.Bottom + 10, 220, 20);
			}
			g.Dispose();
		}

		/// <summary>
		/// Replaces the designer's literal Done and Cancel captions with localized resource
		/// strings.
		/// </summary>
		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_done");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");
		}

		/// <summary>
		/// Does nothing unless ClickState is CLICK_LEFT, so Cancel and the end key close without
		/// saving. On the save path the number is validated first, and only a valid number lets any
		/// setting be written.
		/// </summary>
		private void SettingDialogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            e.Cancel = false;
            if (this.ClickState == ClickStates.CLICK_LEFT)
            {
                string text = this.txtPhoneNo.Text;
                
                // If the number is not valid, the dialog stays open and focus returns to the
                // field with the cursor placed after the trimmed text; none of the settings are
                // written.
                if(ValidUtils.IsValidNumber(text) != SkypeValidCode.STATUS_OK)
                {
                    e.Cancel = true;
                    this.txtPhoneNo.Focus();
                    this.txtPhoneNo.SelectionStart = this.txtPhoneNo.Text.Trim().Length;
                }
                else
                {
                    // Forwarding is pushed only when the number text or the yes/no index differs
                    // from the stored values; for example, index 1 against a stored ForwardEnabled
                    // of 0 triggers it even with an unchanged number.
                    if(text != ConfigManager.Instance.ShowNumber ||
                        this.cbxIsRec.SelectedIndex != ConfigManager.Instance.ForwardEnabled)
                    {
                        Context context = new Context();
                        // The old ShowNumber goes into the context before it is overwritten, so
                        // the action receives the previous number under fwdNumber while
                        // ConfigManager already holds the new one.
                        context.SetAttribute("fwdNumber", ConfigManager.Instance.ShowNumber);

                        ConfigManager.Instance.ShowNumber = text;
                        // ShowNumber keeps the text as typed, while ForwardNumber stores a
                        // filtered form of the same text.
                        ConfigManager.Instance.ForwardNumber = AltenoUtils.FilterSkypeOutNumber(text);
                        ConfigManager.Instance.ForwardEnabled = this.cbxIsRec.SelectedIndex;
                    
                        // The action is dispatched through UIController against the contacts list
                        // form, which FormManager looks up by its full type name.
                        ContactsListForm form = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                        UIController.Instance.DoAction(form, "SetforwardNumberAction", context);
                    
                    }

                    // Index 0, the automatic option, maps to "Y" and index 1 to "N", mirroring the
                    // mapping Load uses.
                    if(this.cbxIsAtSgIn.SelectedIndex == 0)
                        ConfigManager.Instance.IsAutoLogin = "Y";
                    else
                        ConfigManager.Instance.IsAutoLogin = "N";

                    // Indexes 0 to 3 map back to the four option constants in the order Load added
                    // them. Any other index, such as -1 with nothing selected, leaves
                    // SoundAndVibra unchanged.
                    if(this.cbxIsSoundAlert.SelectedIndex == 0)
                        ConfigManager.Instance.SoundAndVibra = ConfigManager.OPTION_OFF;
                    else if(this.cbxIsSoundAlert.SelectedIndex == 1)
                        ConfigManager.Instance.SoundAndVibra = ConfigManager.OPTION_SOUND_ONLY;
                    else if(this.cbxIsSoundAlert.SelectedIndex == 2)
                        ConfigManager.Instance.SoundAndVibra = ConfigManager.OPTION_VIBRA_ONLY;
                    else if(this.cbxIsSoundAlert.SelectedIndex == 3)
                        ConfigManager.Instance.SoundAndVibra = ConfigManager.OPTION_SOUND_AND_VIBRA;
                    // The WLAN choice is stored as its index text, for example "2" for the never
                    // option, and only while the row is visible; otherwise the stored WifiType
                    // keeps its value.
                    if ( wifiBox.Visible )
                        ConfigManager.Instance.WifiType = wifiBox.SelectedIndex.ToString();
                    if(this.aotoStartCheckBox.Checked)
                    	ConfigManager.Instance.IsAutoStart = true;
                    else
                    	ConfigManager.Instance.IsAutoStart = false;
                }
            }
		}

		private void offRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void onRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
