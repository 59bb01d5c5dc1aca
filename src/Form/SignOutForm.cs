/*
 * Shows a logo and a status message while the application signs out or exits. Loading hides the
 * form held in BsForm and calls the engine's Logout with this form. ProcessResponse moves its work
 * onto the UI thread. There it either clears stored data and returns to the sign-in form, or quits
 * the application. For exit, settings are saved on a worker thread, and a 20-second timer quits
 * even if no response comes. Type must be set before the form loads, because loading reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Alteno.Framework;
using Alteno.Engine;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Form
{
    /// <summary>
    /// SignOutForm
    /// </summary>
	public class SignOutForm : BaseForm
    {
        //--------------------------------------------------
        /// <summary>
        /// FormType
        /// </summary>
        public enum FormType
        {
            /// <summary>
            /// Both switches send any value other than SIGN_OUT to the exit path. That includes 0,
            /// the value an unset field holds.
            /// </summary>
            SIGN_OUT = 1,
            EXIT  = 2
        }
        //--------------------------------------------------------
        private FormType type;
        /// <summary>
        /// FormType
        /// </summary>
        public FormType Type
        {
            get { return type; }
            set { type = value; }
        }
        //--------------------------------------------------------
        private Label label1;
		private PictureBox pictureBox1;
        private BaseForm bsForm;
        /// <summary>
        /// Animates the logo in pictureBox1. It starts when the form loads and stops when the form
        /// loses focus.
        /// </summary>
        private LogoRefresh refreshLogo = new LogoRefresh(true);

        /// <summary>
        /// BaseForm
        /// </summary>
        public BaseForm BsForm
        {
            get { return bsForm; }
            set { bsForm = value; }
        }
        private MainMenu mainMenu1;
        private System.Windows.Forms.Timer exitTimer;
        /// <summary>
        /// The worker thread in DoSaveIniFile writes the result of IniFile.ExitSaveInitFile here.
        /// </summary>
        private bool isSaveOver;

        /// <summary>
        /// SignOutForm
        /// </summary>
        /// <param name="signOutType"></param>
        public SignOutForm(FormType signOutType)
        {
            this.Type = signOutType;
            InitializeComponent();
            this.refreshLogo.LogoPictureBox = this.pictureBox1;
            refreshLogo.SetDefaultImage();
        }

        /// <summary>
        /// SignOutForm
        /// </summary>
        public SignOutForm()
        {
            // Type is left at its default of 0, which the switches treat as exit.
            InitializeComponent();
            this.refreshLogo.LogoPictureBox = this.pictureBox1;
            refreshLogo.SetDefaultImage();
        }

        protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        #region GUI components

        /// <summary>
        /// The exit timer is created disabled. Only the exit path in SignOutForm_GetFocus enables
        /// it.
        /// </summary>
        private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.exitTimer = new System.Windows.Forms.Timer();

			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point( 15, 98 );
			this.label1.Size = new System.Drawing.Size( 290, 80 );
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;

			//
			// pictureBox1
			//
			this.pictureBox1.Location = new System.Drawing.Point( 136, 30 );
			this.pictureBox1.Size = new System.Drawing.Size( 48, 48 );

            this.exitTimer.Interval = 20000;
            this.exitTimer.Tick += new EventHandler(exitTimer_Tick);

			//
			// SignOutForm
			//
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.ControlBox = false;
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.pictureBox1 );
            this.Menu = this.mainMenu1;
			this.Text = "alteNo";
			this.Load += new System.EventHandler( this.SignOutForm_Load );
			this.LostFocus += new System.EventHandler(SignOutForm_LostFocus);
            this.KeyPress += new KeyPressEventHandler(SignOutForm_KeyPress);
		}
        //
		// Loading
        //
        private void SignOutForm_Load(object o, System.EventArgs e)
        {
            this.Text = ResourceManager.Instance.GetResourceString("product_name_short");            
            this.ResLoaded = true;
            // Logout starts straight from Load, so the message and logo are live before the
            // caller's form is hidden.
            SignOutForm_GetFocus();
            if (BsForm != null)
                BsForm.Hide();
        }

        /// <summary>
        /// SetUIforPortrait
        /// </summary>
        /// <param name="panelHeight"></param>
        protected override void SetUIforPortrait(int panelHeight)
        {
            // The label is 200 px wide in portrait and on Treo, and 300 px in landscape.
            CenterAllItems(200);
        }

        /// <summary>
        /// SetUIforLandscape
        /// </summary>
        /// <param name="panelHeight"></param>
        protected override void SetUIforLandscape(int panelHeight)
        {
            CenterAllItems(300);
        }

        /// <summary>
        /// SetUIforTreo
        /// </summary>
        /// <param name="panelHeight"></param>
        protected override void SetUIforTreo(int panelHeight)
        {
            CenterAllItems(200);
        }

        private void CenterAllItems(int labelWidth)
        {
            if (this.Type == FormType.SIGN_OUT)
                this.label1.Text = ResourceManager.Instance.GetResourceString("note_signing_out");
            else if (this.Type == FormType.EXIT)
                this.label1.Text = ResourceManager.Instance.GetResourceString("note_exiting_app", ResourceManager.Instance.GetResourceString("skype_svc_name"));

            using (Graphics g = this.CreateGraphics())
            {
                // Wraps the message to labelWidth and measures the wrapped height h, which the
                // layout below uses.
                int h = (int)g.MeasureString(WordWrap.GetWrappedText(new Size(labelWidth, 1), this.label1.Text, this.label1.Font, g), this.label1.Font).Height;
                // The logo and label are centred as one block with a 4 px gap. For example, with
                // Width 320, Height 200, a 48 px image and h = 40: x = (320-48)/2-10 = 126 and y =
                // (200-48-40-4)/2 = 54. This needs pictureBox1.Image to be non-null.
                this.pictureBox1.Bounds = new Rectangle((this.Width - this.pictureBox1.Image.Width) / 2 - 10, (this.Height - this.pictureBox1.Image.Height - h - 4) / 2, this.pictureBox1.Image.Width, this.pictureBox1.Image.Height);
                this.label1.Bounds = new Rectangle((this.Width - labelWidth) / 2, this.pictureBox1.Bottom + 4, labelWidth, h);
            }
        }

        #endregion

        private void SignOutForm_GetFocus()
        {
            refreshLogo.StartRefreshImage();

            switch (this.Type)
            {
                case FormType.SIGN_OUT:
                    this.label1.Text = ResourceManager.Instance.GetResourceString("note_signing_out");
                    Logger.Log.Debug("SignOutForm Logout FormType.SIGN_OUT ");
                    AlteNoEngine.Instance.Logout(this);
                    break;
                case FormType.EXIT:
                default:
                    this.label1.Text = ResourceManager.Instance.GetResourceString("note_exiting_app", ResourceManager.Instance.GetResourceString("skype_svc_name"));

                    // Saving runs on its own thread so the UI thread can go on to Logout without
                    // waiting.
                    Thread t;
                    t = new Thread(new ThreadStart(DoSaveIniFile));
                    t.Start();

                    AlteNoEngine.Instance.SaveContactListHandle = null;
                    AlteNoEngine.Instance.SaveChatRoomHandle = null;

                    Logger.Log.Debug("SignOutForm Logout FormType.EXIT ");
                    AlteNoEngine.Instance.Logout(this);
                    AlteNoEngine.Instance.ClearEventHandle();

                    // This is a fallback. If no response or focus loss ends the app, the timer
                    // tick quits 20 seconds later.
                    this.exitTimer.Enabled = true;

                    break;
            }
        }
        private void DoSaveIniFile()
        {
            // Runs off the UI thread, alongside the logout started in SignOutForm_GetFocus.
            NativeContacts.DeletePhoneBookCache();
            isSaveOver = IniFile.ExitSaveInitFile();
        }

        private void SignOutForm_LostFocus(object sender, System.EventArgs e)
        {
            Logger.Log.Debug("SignOutForm:SignOutForm_LostFocus()   Type=" + Type);
            refreshLogo.StopRefreshImage();
            // During exit, losing focus is enough to quit. Sign-out only stops the logo animation.
            if (this.Type == FormType.EXIT)
            {
                AlteNoEngine.Instance.IsExit = true;
                Application.Exit();
            }            
        }

        /// <summary>
        /// ProcessResponse
        /// </summary>
        /// <param name="serverResponse"></param>
        public override void ProcessResponse(ActionResponse serverResponse)
        {
            try
            {
                // Invoke blocks the calling thread until DoCallback has run on the UI thread. If
                // the form was already disposed, for example after an exit, the exception is only
                // logged.
                this.Invoke(new EventHandler(this.DoCallback));
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Log.Error("SignOutForm At ProcessResponse :" + ex.Message);
            }
        }
        private void DoCallback(object o, System.EventArgs e)
        {
            switch (this.Type)
            {
                case FormType.SIGN_OUT:                                        

                    // Pumps pending messages and pauses 500 ms before the saved settings and
                    // cached data are cleared.
                    Application.DoEvents();
                    Thread.Sleep(500);

                    IniFile.ClearInitFile();

                    // clear cached and downloaded data
                    DataRepository.Instance.Clear();
                    // The cast throws if the registered form is not a SignInForm. The sign-in form
                    // is shown before this form closes, and ResetForm runs after Close.
                    SignInForm form = (SignInForm)FormManager.Instance.GetBaseForm("Alteno.Form.SignInForm");
                    form.BringToFront();
                    form.RefleshData();
                    form.Show();
                    this.Close();
                    form.ResetForm();
                    break;
                case FormType.EXIT:
                default:                    
                    AlteNoEngine.Instance.IsExit = true;
                    Application.Exit();
                    break;
            }
        }

        /// <summary>
        /// do nothing
        /// </summary>
        protected override  void CaptureKeys()
        {
            // do nothing
        }

        private void SignOutForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape. Marking it handled stops further processing of that key on
            // this form.
            if (e.KeyChar == 27)
            {
                e.Handled = true;
            }
        }

        private void exitTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the tick act only once.
            exitTimer.Enabled = false;

            Application.Exit();
        }
	}
}
