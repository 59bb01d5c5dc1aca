using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Forms;
using Alteno.Framework;

namespace Alteno.Form
{
	/// <summary>
	///		Message 3 of 3 of the first launching screens, about international use.
	/// </summary>
	public class FirstLaunchMessageForm3 : MsgScrollForm
	{	
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu1;
		
		/// <summary>
		///		Initialize the message title and content
		/// </summary>
		public FirstLaunchMessageForm3()
		{
			string[] substrings = new string[1];
			substrings[0] = ResourceManager.Instance.GetResourceString("product_name_short");
	
			title = ResourceManager.Instance.GetResourceString("first_msg_intl_use_title"); 
			content = ResourceManager.Instance.GetResourceString("first_msg_intl_use",substrings);
			InitializeComponent();
			LoadMenuText();
			this.Text = ResourceManager.Instance.GetResourceString("product_formatted_titled") + " " + ResourceManager.Instance.GetResourceString("first_msg_intl_use_title");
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Continue";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Exit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// FirstLaunchMessageForm3
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Menu = this.mainMenu1;
			this.Text = "alteNo";
			this.Load += new System.EventHandler(this.FirstLaunchMessageForm3_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FirstLaunchMessageForm3_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstLaunchMessageForm3_KeyDown);
		}
		#endregion

		private void FirstLaunchMessageForm3_Load(object sender, System.EventArgs e)
		{	
		}
		/// <summary>
		///		Record the first launch and continue to sign in or account creation
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Record First Time
			DateTime thisDay = DateTime.Now.ToUniversalTime();
			// Setting a non-empty FirstTime marks first launch as done: after that the Exit items
			// only close their screen, and the first screen no longer forwards on Continue.
			ConfigManager.Instance.FirstTime = thisDay.ToString("yyyy-MM-dd-hh-mm");
		
			// The cast needs FormManager to return a SignInOrCreateAccountForm for this name; any
			// other type throws InvalidCastException.
			SignInOrCreateAccountForm signInOrCreateAccountForm = (SignInOrCreateAccountForm)FormManager.Instance.GetBaseForm("Alteno.Form.SignInOrCreateAccountForm");
			// Show returns at once, so this screen closes right after it opens the sign-in form.
			signInOrCreateAccountForm.Show();
			signInOrCreateAccountForm.BringToFront();
			this.Close();							
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Exit quits the app only before Continue has recorded FirstTime; after that it just
			// closes this screen.
			if((ConfigManager.Instance.FirstTime == null) || ConfigManager.Instance.FirstTime == "")
				Application.Exit();
			else
				this.Close();						
		}

		private void FirstLaunchMessageForm3_KeyPress(object o, KeyPressEventArgs e)
		{
			if(e.KeyChar == (char)8)  // when you press backspace
			{
				Application.Exit();
			}
			if(e.KeyChar == (char)27) // when you press escape
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Backspace and Escape quit the app even after FirstTime is recorded.
		/// </summary>
		private void FirstLaunchMessageForm3_KeyDown(object o, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Back) // when you press backspace
			{
				Application.Exit();
			}
			if(e.KeyCode == Keys.Escape) // when you press escape
			{
				Application.Exit();
			}
		}
		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_continue");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_exit");
		}
	}
}
