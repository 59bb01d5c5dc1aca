/*
 * Shows a logo for about three seconds, then runs a follow-up action and closes. Loading sets the
 * picture and starts the timer; the timer's first tick stops it, passes this form and a new empty
 * context to the UI controller's "FirstlaunchMsgReqAction", and closes the form. Each orientation
 * override stretches the picture over the whole form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Alteno.Form
{
	/// <summary>
	/// Summary description for SplashScreen.
	/// </summary>
	public class SplashScreenForm : BaseForm
	{
		const int portMargin = 8;
		const int landMargin = 16;

		private System.Windows.Forms.PictureBox	picBox_Logo;
		private System.Windows.Forms.Timer		timer1;

		/// <summary>
		/// Constructor and Initializer
		/// </summary>
		public SplashScreenForm()
		{
			InitializeComponent();
			this.Text = "";
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	
		#region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent function
        /// </summary>
	    private void InitializeComponent()
        {
			this.timer1 = new System.Windows.Forms.Timer();
			this.picBox_Logo = new System.Windows.Forms.PictureBox();

			// 
			// timer1
			// 
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// picBox_Logo
			// 
			this.picBox_Logo.Location = new System.Drawing.Point(25, 5);
			this.picBox_Logo.Size = new System.Drawing.Size(192, 271);
      this.picBox_Logo.SizeMode = PictureBoxSizeMode.CenterImage;
			// 
			// SplashScreenForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.picBox_Logo);
			this.Load += new System.EventHandler(this.SplashScreenForm_Load);
      this.Closing+=new System.ComponentModel.CancelEventHandler(this.SplashScreenForm_Closing);
	    }
	    #endregion

        /// <summary>
        /// Timer tick event
        /// </summary>
	    private void timer1_Tick(object sender, System.EventArgs e)
        {
			// Disabled before anything else so the 3000 ms timer cannot tick again while the
			// action runs or the form closes.
			timer1.Enabled = false;

			Alteno.Framework.Context	context	= new Alteno.Framework.Context();
			Alteno.Framework.UIController.Instance.DoAction(this, "FirstlaunchMsgReqAction", context);
			Close();
		}

		/// <summary>
		/// splash Screen load function
		/// </summary>
		private void SplashScreenForm_Load(object sender, System.EventArgs e)
		{
			System.Drawing.Image img = Alteno.Framework.ResourceManager.Instance.GetImage("splashscreen");
			picBox_Logo.Image = img;
			// With CenterImage sizing, this color fills whatever part of the picture box the image
			// does not cover.
			picBox_Logo.BackColor = Color.FromArgb(0xcc, 0x99, 0xcc);
			// Starting the timer here rather than in the constructor makes the delay count from
			// when the form loads.
			timer1.Enabled = true;
			ResLoaded = true;
		}
        
		#region Menu Functions...

		/// <summary>
		/// Menu click handler
		/// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
        }

		/// <summary>
		/// Set up for Portrait mode
		/// </summary>
		protected override void SetUIforPortrait(int panelHeight)
        {
			// Uses the form's full Width and Height, so the designer's picture position and size
			// are replaced.
			picBox_Logo.Bounds = new Rectangle(0, 0, Width, Height);
        }
		/// <summary>
		/// Set up for Landscape mode
		/// </summary>
		protected override void SetUIforLandscape(int panelHeight)
        {
			picBox_Logo.Bounds = new Rectangle(0, 0, Width, Height);
        }
		/// <summary>
		/// Set up for Treo mode
		/// </summary>
		protected override void SetUIforTreo(int panelHeight)
        {
			picBox_Logo.Bounds = new Rectangle(0, 0, Width, Height);
		}
		#endregion

    private void SplashScreenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
       this.WindowState=FormWindowState.Normal;
    }
  }
}
