using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;

namespace Alteno.Form
{
	/// <summary>
	///		Terms of service screen, shown on first launch and before an account is created. The
	///		instance is cached by FormManager, so the caller resets it and reads IsAgree after it
	///		closes.
	/// </summary>
	public class TermsOfServiceForm : MsgScrollForm
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu1;

		private bool isAgree = false;

		/// <summary>
		///		True once the user agreed; the callers clear it again after reading it.
		/// </summary>
		public bool IsAgree
		{
			get { return isAgree; }
			set { isAgree = value; }
		}

		/// <summary>
		///		Initialize the icon, the title and the two parts of the terms
		/// </summary>
		public TermsOfServiceForm()
		{
			pbx_icon.Image = ResourceManager.Instance.GetImage("img_note_info");
			title = ResourceManager.Instance.GetResourceString("tos_title");
			// The terms come in two parts; each starts a paragraph.
			content = ResourceManager.Instance.GetResourceString("tos_msg (1)") + "\n" + ResourceManager.Instance.GetResourceString("tos_msg (2)");
			InitializeComponent();
			LoadMenuText();
			this.Text = ResourceManager.Instance.GetResourceString("product_formatted_titled") + " " + title;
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
			this.menuItem1.Text = "Agree";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Disagree";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// TermsOfServiceForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Menu = this.mainMenu1;
			this.Text = "alteNo";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TermsOfServiceForm_KeyDown);
		}
		#endregion

		/// <summary>
		///		Agree. On first launch (FirstTime still empty) the first launch messages follow
		///		before this screen closes; otherwise it just closes.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			isAgree = true;
			if ((ConfigManager.Instance.FirstTime == null) || ConfigManager.Instance.FirstTime == "")
			{
				String actionMapping = ActionMappingManager.Instance.GetActionMapping("TERMOFSERVICE", "AGREE", "");
				BaseForm forward_form = FormManager.Instance.GetBaseForm(actionMapping);
				forward_form.ShowDialog();
			}
			this.Close();
		}

		/// <summary>
		///		Disagree. On first launch the caller then quits, because FirstTime stays empty.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			isAgree = false;
			this.Close();
		}

		/// <summary>
		///		Backspace and Escape count as Disagree.
		/// </summary>
		private void TermsOfServiceForm_KeyDown(object o, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Escape)
				menuItem2_Click(o, e);
		}

		public override void ResetForm()
		{
			isAgree = false;
		}

		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_agree");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_disagree");
		}
	}
}
