/*
 * Shows a contact authorization request and records whether the user accepts it. RefleshData reads
 * AuthReq, so AuthReq must be set first, and it writes the message into the inherited content
 * field. Accept sets IsAgree to true and Reject sets it to false before closing; Esc or Back close
 * the form without touching it. ControlBox is turned off, so the form has no close button.
 */
namespace Alteno.Form
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Text;
	
	using Alteno.Component;
	using Alteno.Engine;
	using Alteno.Framework;
	using Alteno.Utils;
	using Alteno.Model;
	using static Alteno.Utils.Logger;

	/// <summary>
	/// Summary description for AuthorizationRequestForm.
	/// </summary>
	public class AuthorizationRequestForm : MsgScrollForm
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;

		private Alteno.Model.AuthorizationRequestEntry authReq;

		public Alteno.Model.AuthorizationRequestEntry AuthReq
		{
			get
			{
				return authReq;
			}
			set
			{
				authReq = value;
			}
		}

		/// <summary>
		/// Read after close: true after Accept, false after Reject, and otherwise its earlier
		/// value, which is false by default.
		/// </summary>
		private bool isAgree;

		public bool IsAgree
		{
			get
			{
				return isAgree;
			}
			set
			{
				isAgree = value;
			}
		}

		private System.Windows.Forms.MainMenu mainMenu1;


		/// <summary>
		/// The icon and title are set on inherited members before InitializeComponent runs.
		/// </summary>
		public AuthorizationRequestForm()
		{
			Log.Debug("Start Show Page (Authorization Request Dialog)");
			this.pbx_icon.Image = ResourceManager.Instance.GetImage("img_contact_auth_dlg");
			title = ResourceManager.Instance.GetResourceString("contact_auth_hdr");
			InitializeComponent();
			DoLayout();
		}

		/// <summary>
		/// Left empty, so server responses are ignored by this form.
		/// </summary>
		public override void ProcessResponse(ActionResponse serverResponse)
		{
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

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
			this.menuItem1.Text = "";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			
			// 
			// AuthorizationRequestForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Menu = this.mainMenu1;

			this.Load += new System.EventHandler(this.AuthorizationRequestForm_Load);

			//Disable validate autho request dialog close
			this.ControlBox = false;
		}

		/// <summary>
		/// Sets the localized title, passing an empty second format argument, and the menu texts,
		/// and only here subscribes the key handler.
		/// </summary>
		private void AuthorizationRequestForm_Load(object sender, System.EventArgs e)
		{
			Font font = new Font(FontFamily.GenericMonospace, this.Font.Size, FontStyle.Bold);
			using ( Graphics g = this.CreateGraphics() )
			{
				string[] args = { ResourceManager.Instance.GetResourceString("product_formatted_titled"), "" };
				string str = ResourceManager.Instance.GetResourceString("contact_auth_title", args);
				this.Text = str;
				
				LoadMenuText();

				this.KeyDown += new System.Windows.Forms.KeyEventHandler(button_Click);
			}
		}

		/// <summary>
		/// Escape and Back both close the form without changing IsAgree.
		/// </summary>
		private void button_Click(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:		// <esc>
					this.Close();
					break;
				case Keys.Back:			// <back>
					this.Close();
					break;
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Log.Debug("Page(Authorization Request Dialog) is closed");
			IsAgree = true;
			this.Close();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Log.Debug("Page(Authorization Request Dialog) is closed");
			IsAgree = false;
			this.Close();
		}

		/// <summary>
		/// Builds the body from the formatted message, with the buddy name filling both
		/// placeholders, then a newline, then AuthTxt between localized quote marks. A null AuthReq
		/// throws on the first field read.
		/// </summary>
		public override void RefleshData()
		{
			StringBuilder strBuilder = new StringBuilder();
			string[] args = { this.authReq.BuddyName, this.authReq.BuddyName };
			strBuilder.Append( ResourceManager.Instance.GetResourceString("contact_auth_msg", args) );
			strBuilder.Append("\n");
			strBuilder.Append( ResourceManager.Instance.GetResourceString("quote_start") );
			strBuilder.Append( this.authReq.AuthTxt );
			strBuilder.Append( ResourceManager.Instance.GetResourceString("quote_end") );
			
			this.content = strBuilder.ToString();
		}

		private void LoadMenuText()
		{
			menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_accept");
			menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_reject");	
		}
	}
}
