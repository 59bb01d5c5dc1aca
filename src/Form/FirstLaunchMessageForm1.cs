using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Alteno.Framework;

namespace Alteno.Form
{
	/// <summary>
	///		Message 1 of 3 of the first launching screens, about software access.
	/// </summary>
	public class FirstLaunchMessageForm1 : MsgScrollForm
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu1;
		
		/// <summary>
		///		Initialize the message title and content
		/// </summary>
		public FirstLaunchMessageForm1()
		{
			title = ResourceManager.Instance.GetResourceString("first_msg_software_access_title");
			content = ResourceManager.Instance.GetResourceString("first_msg_software_access"); 
			InitializeComponent();
			LoadMenuText();
			this.Text = ResourceManager.Instance.GetResourceString("product_formatted_titled") + " " + ResourceManager.Instance.GetResourceString("first_msg_software_access_title");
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
			// FirstLaunchMessageForm1
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Menu = this.mainMenu1;
			this.Text = "alteNo";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FirstLaunchMessageForm1_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstLaunchMessageForm1_KeyDown);

		}
		#endregion

		/// <summary>
		///		Continue to the next first launching screen
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Continue opens the next screen only while FirstTime is null or empty; once the first
			// launch is recorded, this screen just closes.
			if((ConfigManager.Instance.FirstTime == null) || ConfigManager.Instance.FirstTime == "")
			{
				String actionMapping = ActionMappingManager.Instance.GetActionMapping("FIRSTLAUNCHONE", "CONTINUE", "");
				BaseForm forward_form = FormManager.Instance.GetBaseForm(actionMapping);
				// ShowDialog blocks until the next screen closes, so this form closes only after
				// that.
				forward_form.ShowDialog();
			}
			this.Close();						
		}

		/// <summary>
		/// Before the first launch is recorded, Exit quits the app; after that it only closes this
		/// screen.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if((ConfigManager.Instance.FirstTime == null) || ConfigManager.Instance.FirstTime == "")
				Application.Exit();
			else 
				this.Close();						
		}

		private void FirstLaunchMessageForm1_KeyPress(object o, KeyPressEventArgs e)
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
		/// Backspace and Escape quit the app whatever FirstTime holds, unlike the Exit menu item.
		/// </summary>
		private void FirstLaunchMessageForm1_KeyDown(object o, KeyEventArgs e)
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
		/// Replaces the designer's fixed menu text, so it must run after InitializeComponent
		/// creates the items.
		/// </summary>
		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_continue");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_exit");
		}
	}
}
