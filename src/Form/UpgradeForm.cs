/*
 * Shows an upgrade notice built from a LoginResponse and lets the user either open its download
 * link or dismiss the notice. InitText must run before the form is laid out or clicked. It sets
 * the icon that the three layout overrides size themselves from, and it stores the response that
 * the first menu item reads. The first menu item launches the response URL and then shuts the
 * whole application down. The second menu item only closes the form and records in ContinueStates
 * whether it was labelled Continue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Engine;
using Alteno.Utils;

namespace Alteno.Form
{
	public class UpgradeForm : BaseForm
	{
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;        
        private System.Windows.Forms.PictureBox pictureBox1;        
        private System.Windows.Forms.Label messageTitle;        
        private System.Windows.Forms.Label messageBody;

        LoginResponse response                  = null;	

        /// <summary>
        /// Read by the caller after the form closes; it is true only when the second menu item was
        /// not labelled Cancel.
        /// </summary>
        private bool continueStates;
        private System.Windows.Forms.MainMenu mainMenu1;
        public bool ContinueStates
        {
            get { return continueStates; }
            set { continueStates = value; }
        }

		public UpgradeForm()
		{
			InitializeComponent();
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.messageTitle = new System.Windows.Forms.Label();
            this.messageBody = new System.Windows.Forms.Label();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "OK";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Cancel";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(20, 15);
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            // 
            // messageTitle
            // 
            this.messageTitle.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.messageTitle.Location = new System.Drawing.Point(88, 35);
            this.messageTitle.Size = new System.Drawing.Size(139, 21);
            this.messageTitle.Text = "label1";
            // 
            // messageBody
            // 
            this.messageBody.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.messageBody.Location = new System.Drawing.Point(20, 73);
            this.messageBody.Size = new System.Drawing.Size(207, 107);
            this.messageBody.Text = "label2";
            // 
            // UpgradeForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 188);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.messageTitle);
            this.Controls.Add(this.messageBody);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "alteNo";
        }		
		
		/// <summary>
		/// Places the title to the right of the icon, bottom-aligned with it, and the body below
		/// both. For example, a 48x48 icon at (10,8) gives Right 58 and Bottom 56, so the title
		/// sits at (68,34) and the body starts at (10,64). The body leaves a bottom margin of twice
		/// the icon's top offset.
		/// </summary>
		protected override void SetUIforPortrait(int panelHeight)
		{			
			this.pictureBox1.Bounds		= new Rectangle(10,8, pictureBox1.Image.Width, pictureBox1.Image.Height);			              
            this.messageTitle.Bounds    = new Rectangle(pictureBox1.Left + pictureBox1.Right,pictureBox1.Bottom-22, this.Width -pictureBox1.Left*2-pictureBox1.Right, 22);             
            this.messageBody.Bounds     = new Rectangle(pictureBox1.Left, pictureBox1.Bottom + pictureBox1.Top, this.Width  - pictureBox1.Left * 2, this.Height - pictureBox1.Bottom-pictureBox1.Top*2);                      

		}
		protected override void SetUIforLandscape(int panelHeight)
		{
			// Same arrangement as portrait, only with a larger icon offset of (20,15).
			this.pictureBox1.Bounds		= new Rectangle(20,15, pictureBox1.Image.Width, pictureBox1.Image.Height);			              
            this.messageTitle.Bounds    = new Rectangle(pictureBox1.Left + pictureBox1.Right, pictureBox1.Bottom - 22, this.Width - pictureBox1.Left * 2 - pictureBox1.Right, 22);
            this.messageBody.Bounds     = new Rectangle(pictureBox1.Left, pictureBox1.Bottom + pictureBox1.Top, this.Width  - pictureBox1.Left * 2, this.Height - pictureBox1.Bottom - pictureBox1.Top * 2);
		}
		protected override void SetUIforTreo(int panelHeight)
		{
			this.pictureBox1.Bounds		= new Rectangle(10,8, pictureBox1.Image.Width, pictureBox1.Image.Height);			              
            this.messageTitle.Bounds    = new Rectangle(pictureBox1.Left + pictureBox1.Right, pictureBox1.Bottom - 22, this.Width - pictureBox1.Left * 2 - pictureBox1.Right, 22);
            this.messageBody.Bounds     = new Rectangle(pictureBox1.Left, pictureBox1.Bottom + pictureBox1.Top, this.Width  - pictureBox1.Left * 2, this.Height - pictureBox1.Bottom - pictureBox1.Top * 2);                      

		}

        public void InitText( LoginResponse loginResponse )
        {            
            response                    = loginResponse;
            pictureBox1.Image           = ResourceManager.Instance.GetImage("img_note_info");
            this.messageTitle.Text      = "";
            this.messageBody.Text       = response.Message;

            // An Upg value of "1" relabels the second item Continue, so dismissing the notice lets
            // the caller proceed instead of cancelling.
            String upg                  = AltenoUtils.Trim(response.Upg );            
            if ( upg.Equals("1")  )
            {
                menuItem1.Text          = response.Caption;
                menuItem2.Text          = "Continue"; 
            }
            else
            {
                menuItem1.Text          = response.Caption;
                menuItem2.Text          = "Cancel";
            }                                   
        }


        private void menuItem1_Click(object sender, EventArgs e)
        {
            // An empty or blank caption from the response makes this item do nothing.
            if( menuItem1.Text != null && menuItem1.Text.Trim().Length > 0 )
            {
                String url              = response.Url;
                if( url.IndexOf("://") < 0)
                    url                 = "http://" + url;
                // A string that fails to parse, or parses to a non-web scheme, leaves the form
                // open without launching anything.
                Uri downloadUri         = ParseWebUrl(url);
                if( downloadUri == null )
                    return;
                HelpUtil.exec(downloadUri.AbsoluteUri,null);
                CloseProcess();
                AlteNoEngine.Instance.IsExit = true;                                
                System.Windows.Forms.Application.Exit();
            }                        
        }

        /// <summary>
        /// Returns the parsed URI only for the http or https schemes, compared case-insensitively;
        /// a parse error yields null instead of throwing.
        /// </summary>
        private static Uri ParseWebUrl(String url)
        {
            try
            {
                Uri uri                 = new Uri(url);
                String scheme           = uri.Scheme.ToLower();
                if( scheme == "http" || scheme == "https" )
                    return uri;
            }
            catch( UriFormatException )
            {
            }
            return null;
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            // Decides by the label InitText assigned, so changing those label strings changes this
            // result.
            if( menuItem2.Text.Equals("Cancel") )
                ContinueStates          = false;            
            else
                ContinueStates          = true;
            Close();
        }
    }
}
