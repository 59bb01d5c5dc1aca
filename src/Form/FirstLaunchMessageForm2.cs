using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Alteno.Framework;

namespace Alteno.Form
{
	/// <summary>
	///		Message 2 of 3 of the first launching screens, about emergency calls.
	/// </summary>
	public class FirstLaunchMessageForm2 : MsgScrollForm
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu1;
				
		/// <summary>
		///		Initialize the message title and content
		/// </summary>
		public FirstLaunchMessageForm2()
		{
			// The product short name is the only substitution value passed into the
			// emergency-calls content string.
			string[] substrings = new string[1];
			substrings[0] = ResourceManager.Instance.GetResourceString("product_name_short");
			
			title = ResourceManager.Instance.GetResourceString("first_msg_emergency_calls_title"); 
			content = ResourceManager.Instance.GetResourceString("first_msg_emergency_calls",substrings);
			InitializeComponent();
			LoadMenuText();
			this.Text = ResourceManager.Instance.GetResourceString("product_formatted_titled") + " " + ResourceManager.Instance.GetResourceString("first_msg_emergency_calls_title");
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
			// FirstLaunchMessageForm2
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Menu = this.mainMenu1;
			this.Text = "alteNo";
			this.Load += new System.EventHandler(this.FirstLaunchMessageForm2_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FirstLaunchMessageForm2_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstLaunchMessageForm2_KeyDown);
		}
		#endregion

			
		private void FirstLaunchMessageForm2_Load(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		///		Continue to the next first launching screen
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Unlike the first screen, Continue here always opens the next screen, with no
			// FirstTime check.
			String actionMapping = ActionMappingManager.Instance.GetActionMapping("FIRSTLAUNCHTWO", "CONTINUE", "");
			BaseForm forward_form = FormManager.Instance.GetBaseForm(actionMapping);
			// Blocks until the next screen closes; this screen then closes once the dialog
			// returns.
			forward_form.ShowDialog(); 
			this.Close();						
		}

		/// <summary>
		/// Exit quits the app only while FirstTime is null or empty; otherwise it just closes this
		/// screen.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if((ConfigManager.Instance.FirstTime == null) || ConfigManager.Instance.FirstTime == "")
				Application.Exit();
			else 
				this.Close();						
		}
		private void FirstLaunchMessageForm2_KeyPress(object o, KeyPressEventArgs e)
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
		/// Backspace and Escape quit the app even after the first launch is recorded.
		/// </summary>
		private void FirstLaunchMessageForm2_KeyDown(object o, KeyEventArgs e)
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

		/// <summary>
		/// Must run after InitializeComponent, which creates the menu items it relabels.
		/// </summary>
		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_continue");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_exit");
		}
	}
}
