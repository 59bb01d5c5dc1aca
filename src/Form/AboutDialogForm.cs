/*
 * Shows a scrollable information screen built from localized resource strings, device and OS
 * details, the running assembly version and, when signed in, server and last-update data. The Load
 * handler picks a layout from the screen shape, then hands an ordered array of RichString lines
 * and a centered logo to the RichViewer. A timer, set during Load to fire every minute, recomputes
 * the last-update text into a shared field. Done, Backspace, Esc and the end-key hook all go
 * through one close path that returns to the form named by BackFormName.
 */
namespace Alteno.Form
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Threading;

	using Alteno.Component;
	using Alteno.Engine;
	using Alteno.Framework;
	using Alteno.Utils;
	using Alteno.Model;
	using static Alteno.Utils.Logger;
    /// <summary>
	/// About Us Dialog
	/// </summary>
	public class AboutDialogForm : BaseForm
	{
		/// <summary>
		/// Seconds between last-update refreshes; Load multiplies it by 1000 for the timer
		/// interval, giving 60000 ms.
		/// </summary>
		private const int REFRESH_LAST_TIME = 60;

		/// <summary>
		/// Name of the form to return to; menuItem1_Click passes it to FormManager.GetBaseForm and
		/// calls methods on the result, so it must name a registered form by the time the dialog is
		/// dismissed.
		/// </summary>
		private string backFormName;

		public string BackFormName
		{
			get
			{
				return backFormName;
			}
			set
			{
				backFormName = value;
			}
		}

		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Timer refreshLastTimeTimer;
		/// <summary>
		/// Last-update text; Load and the timer callback both write it, and only Load appends a
		/// newline.
		/// </summary>
		private string strUpdateTime = "";
		/// <summary>
		/// Set during Load and reused by menuItem2_Click as the host part of the address it opens.
		/// </summary>
		private string strHyperlink = ""; 
		
		private Alteno.Component.RichViewer richViewer1;
		
		private System.Windows.Forms.MainMenu mainMenu1;
		
		public AboutDialogForm()
		{
			Log.Debug("Start Show Page (About Dialog)");
			InitializeComponent();
			DoLayout();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// The timer starts enabled at 1000 ms here, but Load raises the interval to 60 seconds,
		/// and LoadMenuText replaces these menu texts with localized ones.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.refreshLastTimeTimer = new System.Windows.Forms.Timer();
			this.richViewer1 = new Alteno.Component.RichViewer();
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
			this.menuItem2.Text = "Browse";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// refreshLastTimeTimer
			// 
			this.refreshLastTimeTimer.Enabled = true;
			this.refreshLastTimeTimer.Interval = 1000;
			this.refreshLastTimeTimer.Tick += new System.EventHandler(this.CallbackRefreshLastTime);
			// 
			// richViewer1
			// 
			this.richViewer1.Location = new System.Drawing.Point(0, 0);
			this.richViewer1.Size = new System.Drawing.Size(240, 260);
			this.richViewer1.Text = "richViewer1";
			// 
			// AboutDialogForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 600);
			this.Controls.Add(this.richViewer1);
			this.Menu = this.mainMenu1;
			this.Text = "AboutDialogForm";
			this.Load += new System.EventHandler(this.AboutDialogForm_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AboutDialogForm_KeyPress);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AboutDialogForm_Closing);
		}

		private void AboutDialogForm_Load(object sender, System.EventArgs e)
		{
			LoadMenuText();
			// Picks the layout from the primary screen bounds: equal sides go to SetUIforTreo,
			// taller than wide to portrait, wider than tall to landscape; for example, 240x320
			// goes to portrait.
			if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
				SetUIforTreo(0);
			else if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
				SetUIforPortrait(0);
			else
				SetUIforLandscape(0);

			string[] args = { ResourceManager.Instance.GetResourceString("product_name_short") };
			this.Text = ResourceManager.Instance.GetResourceString("about_title",args);
			string str1 = ResourceManager.Instance.GetResourceString("product_name_long");
			string str2 = ResourceManager.Instance.GetResourceString("product_version_mkt");
			// Label and value strings end in a newline so that each RichString starts on its own
			// line.
			string str3 = ResourceManager.Instance.GetResourceString("copyright_short") + "\n";
			string str4 = ResourceManager.Instance.GetResourceString("contacts_updated") + "\n";

			// Replaces the 1000 ms interval set in InitializeComponent with 60 seconds.
			refreshLastTimeTimer.Interval = REFRESH_LAST_TIME*1000;
			// When signed in, the contacts list form is fetched by its full type name, and its
			// IsConnection flag becomes the argument to GetLastDateTimeSpace.
			if (AlteNoEngine.Instance.IsLoggedIn)
			{
				ContactsListForm frm = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
				if (frm.IsConnection)
					strUpdateTime = AltenoUtils.GetLastDateTimeSpace(true) + "\n";
				else
					strUpdateTime = AltenoUtils.GetLastDateTimeSpace(false) + "\n";
			}
			else
				strUpdateTime = "Not Signed In" + "\n";

			string str5 = ResourceManager.Instance.GetResourceString("phone_model_lbl") + "\n";
			string str6 = DeviceInfo.OemInfo + "\n";
			string str7 = ResourceManager.Instance.GetResourceString("phone_os_lbl") + "\n";
			// OS major version, with 5.2 and above reported as 6: 5.2 gives 6, 5.1 stays 5, and
			// 4.20 stays 4.
			int iWindowsOSVersion = System.Environment.OSVersion.Version.Major;
			if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor >= 2)
				iWindowsOSVersion = 6;
			string str8 = ResourceManager.Instance.GetResourceString("os_windows_mobile") + " " + iWindowsOSVersion + " " + DeviceInfo.PlatformName + "\n";
			string str9 = ResourceManager.Instance.GetResourceString("client_build_lbl") + "\n";
			string str10 = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\n";
			// Server lines default to an empty label and a lone newline, so a signed-out user sees
			// a blank line; when signed in, str12 gets a newline only if the server version is
			// non-empty.
			string str11 = "";
			string str12 = "\n";
			if (AlteNoEngine.Instance.IsLoggedIn)
			{
				str11 = ResourceManager.Instance.GetResourceString("server_version_lbl") + "\n";
				str12 = ConfigManager.Instance.ServerVersion;
				if (!AltenoUtils.IsEmpty(str12))
					str12 = str12 + "\n";
			}
			string str13 = "alteNo, alteNoMobile, associated logos and symbols are trademarks of alteNo, Inc.\n";
			strHyperlink = "www.alteNo.com";
			string str15 = "\n" + ResourceManager.Instance.GetResourceString("im_service_disclaimer");
			string str16 = "\n" + ResourceManager.Instance.GetResourceString("im_service_trademark_info") + "\n";

			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_done");

			// Array order is display order; bold entries are labels and regular ones are values.
			// Only the first three pass the extra true argument, and only the hyperlink entry
			// carries a link target and the highlight color.
			RichString[] richTextLines = {
				 new RichString(str1, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor,"",true),
				 new RichString(str2, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor,"",true),
				 new RichString(str3, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor,"",true),
				 new RichString(str4, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor),
				 new RichString(strUpdateTime, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
				 new RichString(str5, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor),
				 new RichString(str6, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
				 new RichString(str7, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor),
				 new RichString(str8, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
				 new RichString(str9, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor),
				 new RichString(str10, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
				 new RichString(str11, new Font(this.Font.Name, this.Font.Size,FontStyle.Bold),this.ForeColor),
				 new RichString(str12, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
				 new RichString(str13, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
                 new RichString(strHyperlink, new Font(this.Font.Name, this.Font.Size,FontStyle.Underline), SystemColors.Highlight, strHyperlink),
                 new RichString(str15, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor),
                 new RichString(str16, new Font(this.Font.Name, this.Font.Size,FontStyle.Regular),this.ForeColor)
			};

			Image imgLogo;
			imgLogo = ResourceManager.Instance.GetImage("logo_banner");

			this.richViewer1.HeadIcon = new EmbededIcon(imgLogo);
			this.richViewer1.HeadIcon.AlignCenter = true;
			this.richViewer1.RichTexts = richTextLines;

			// Set only after the viewer has its content.
			ResLoaded = true;
			this.richViewer1.Focus();
		}

		/// <summary>
		/// Brings the BackFormName form to the front and refreshes its data before stopping the
		/// timer and closing. After closing, a contacts list form gets OpenFocusTimer and any other
		/// form gets ResetGetFouse.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e) 
		{
			Log.Debug("Page(About Dialog) is closed");
			
			BaseForm form = FormManager.Instance.GetBaseForm(BackFormName);
			form.BringToFront();
			form.RefleshData();

			refreshLastTimeTimer.Enabled = false;
			refreshLastTimeTimer.Dispose();
			this.Close();

			if (form is ContactsListForm)
			{
				((ContactsListForm)form).OpenFocusTimer();
			}
			else
				form.ResetGetFouse();
		}

		private void menuItem2_Click(object sender, System.EventArgs e) 
		{
			HelpUtil.exec("http://" + strHyperlink, null);
		}

		/// <summary>
		/// Recomputes strUpdateTime the same way Load does, but without the trailing newline; it
		/// writes only the field.
		/// </summary>
		private void CallbackRefreshLastTime(object o, System.EventArgs e)
		{
			if (AlteNoEngine.Instance.IsLoggedIn)
			{
				ContactsListForm frm = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
				if (frm.IsConnection)
					strUpdateTime = AltenoUtils.GetLastDateTimeSpace(true);
				else
					strUpdateTime = AltenoUtils.GetLastDateTimeSpace(false);
			}
			else
				strUpdateTime = "Not Signed In";
		}

		/// <summary>
		/// Stops and disposes the timer whenever the form closes, not only through Done.
		/// </summary>
		private void AboutDialogForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
		{
			if (refreshLastTimeTimer != null)
			{
				refreshLastTimeTimer.Enabled = false;
				refreshLastTimeTimer.Dispose();
			}
		}

		private void AboutDialogForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{
			// Character codes 8 and 27 act like Done.
			if(e.KeyChar == 8 /*backspace*/ || e.KeyChar == 27 /*esc*/)
				menuItem1_Click(sender, e);
		}

        /// <summary>
        /// Asks the inherited keyboard hook to capture the keys given by SpecialKeys.BOTH;
        /// hook_EndKeyPressed then maps the end key to Done.
        /// </summary>
        protected override void CaptureKeys()
        {
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
        }

        protected override void hook_EndKeyPressed(object sender, EventArgs e)
        {
            menuItem1_Click(sender, e);
        }

		/// <summary>
		/// All three layout overrides ignore panelHeight and size the viewer to the whole form.
		/// </summary>
		protected override void SetUIforPortrait(int panelHeight)
		{
			this.richViewer1.Size = new Size(this.Width, this.Height);
		}

		protected override void SetUIforLandscape(int panelHeight)
		{
			this.richViewer1.Size = new Size(this.Width, this.Height);
		}

		protected override void SetUIforTreo(int panelHeight)
		{
			this.richViewer1.Size = new Size(this.Width, this.Height);
		}

		/// <summary>
		/// Replaces the placeholder menu texts; Load later sets menuItem1 to the same resource
		/// again.
		/// </summary>
		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_done");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_browse");
		}
	}
}
