/*
 * Base window for the application's screens. It pins each screen to the working area, applies a
 * shared font and shows a modal progress dialog that other threads can close. Server responses and
 * talk/end keys go to virtual methods that screens override. While the form is active, it captures
 * keys through a KeyboardHook. On deactivation it stops capture and remembers the focused control
 * and the input-panel state, which later focus and resize handling use. Once ResLoaded is set,
 * layout changes call one of three virtual SetUI methods chosen by the screen's shape and the
 * input panel's height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Engine;
using Alteno.Utils;
using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;


namespace Alteno.Form
{
    public class BaseForm : System.Windows.Forms.Form, ILoginHandlerInterface, IDefaultHandlerInterface, ICallHandlerInterface, IHelpHandlerInterface, ICreateChatHandlerInterface, IResponseHandlerInterface
    {
        protected KeyboardHook hook;
        protected ProgressForm process;

        /// <summary>
        /// Shared by all screens; DoLayout takes only its name and size, keeping each control's own
        /// style.
        /// </summary>
        public static Font defaultFont = new Font("Segoe Condensed", 9.0f, FontStyle.Regular);
        
        /// <summary>
        /// Direct child that last had focus when the form deactivated; BaseForm_GotFocus gives
        /// focus back to it.
        /// </summary>
        private Control focusControl;
        /// <summary>
        /// Screen size at the last layout; it starts at 0 by 0, so the first resize handled after
        /// ResLoaded always lays out.
        /// </summary>
        private Size prevsize = new Size();
        private bool resloaded = false;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private ClickStates clickstate = ClickStates.NONE;
        private bool isActive = false;
        /// <summary>
        /// Input-panel state at the last layout or deactivation, compared in BaseForm_Resize to
        /// skip repeated layouts.
        /// </summary>
        private bool isActiveInputPanel = false;

        public ClickStates ClickState
        {
            get { return this.clickstate; }
            set { this.clickstate = value; }
        }

        public Microsoft.WindowsCE.Forms.InputPanel InputPanel1
        {
            get { return inputPanel1; }
            set { inputPanel1 = value; }
        }

        /// <summary>
        /// On the phone the soft-key bar lies outside the form, so the screens lay out against
        /// the client height; here the menu bar is inside the window.
        /// </summary>
        public new int Height
        {
            get { return ClientSize.Height; }
            set { ClientSize = new System.Drawing.Size(ClientSize.Width, value); }
        }

        /// <summary>
        /// Creates the input panel and the key hook, whose talk and end keys reach the virtual
        /// handlers that screens override.
        /// </summary>
        public BaseForm()
        {
            InitializeComponent();
            // Mono: see SetBoundsCore.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            hook = new KeyboardHook();
            hook.TalkKeyPressed += new KeyboardHook.TalkKeyPressedDelegate(hook_TalkKeyPressed);
            hook.EndKeyPressed += new KeyboardHook.EndKeyPressedDelegate(hook_EndKeyPressed);
        }

        /// <summary>
        /// Mono: on the phone every screen fills the working area from its top-left corner, with
        /// no frame, whatever size its designer or a new menu asks for; with no window manager a
        /// form would keep those sizes at a cascading place.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // All four values are passed with BoundsSpecified.All, so no part of a request, for
            // example a width of 100, survives.
            base.SetBoundsCore(area.X, area.Y, area.Width, area.Height, BoundsSpecified.All);
        }

        //---------------------------------------------
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        //---------------------------------------------
        public virtual void DoLayout()
        {
            // Only direct children of the form are changed, not controls nested inside them; a
            // control that rejects the font is logged and skipped without stopping the loop.
            for (int i = 0; i < Controls.Count; i++)
            {
                Control c = Controls[i];
                try
                {
                    c.Font = new Font(defaultFont.Name, defaultFont.Size, c.Font.Style);
                }
                catch (NotSupportedException ex)
                {
                    Logger.Log.Error("DoLayout has error:" + ex.Message);
                }
            }
        }

        //---------------------------------------------
        public virtual void RefleshData()
        {
        }

        //---------------------------------------------
        protected virtual void InitResource()
        {
        }

        //---------------------------------------------
        public virtual void DeActvie()
        {
            Hide();
        }

        //---------------------------------------------
        public virtual void Active()
        {
            Show();
        }

        //---------------------------------------------
        public virtual void ResetForm()
        {
        }

        //---------------------------------------------
        public virtual void ResetGetFouse()
        {
        }

        //---------------------------------------------
        public virtual ClickStates ShowProcess(string messageBody)
        {
            // ShowDialog blocks until the progress form closes, either from its own input or
            // through CloseProcess from another thread; the result is CLICK_RIGHT only when the
            // progress form recorded that click, otherwise NONE, and the dialog is disposed before
            // returning.
            ClickStates ret = ClickStates.NONE;
            process = new ProgressForm(messageBody);
            process.ShowDialog();
            if (process != null)
            {
                if (process.ClickState == ClickStates.CLICK_RIGHT)
                    ret = ClickStates.CLICK_RIGHT;
                process.Dispose();
            }
            return ret;
        }

        //---------------------------------------------
        public virtual ClickStates ShowProcess(string messageBody, CancelPacker cancelPacker)
        {
            // Same as the one-argument overload, with cancelPacker handed to the progress form.
            ClickStates ret = ClickStates.NONE;
            process = new ProgressForm(messageBody, cancelPacker);
            process.ShowDialog();
            if (process != null)
            {
                if (process.ClickState == ClickStates.CLICK_RIGHT)
                    ret = ClickStates.CLICK_RIGHT;
                process.Dispose();
            }
            return ret;
        }

        //---------------------------------------------
        public virtual void CloseProcess()
        {
            // Invoke runs the close on the form's UI thread and waits for it, so worker threads
            // can end a dialog opened by ShowProcess; when process is null nothing happens.
            Invoke(new EventHandler(this.InvokeCloseProcess));
        }

        //---------------------------------------------
        private void InvokeCloseProcess(object o, EventArgs e)
        {
            if (process != null)
                process.Close();
        }

        private void InitializeComponent()
        {
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();

            // 
            // BaseForm
            // 
            this.inputPanel1.EnabledChanged += new EventHandler(inputPanel1_EnabledChanged);

            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Text = "alteNo";
            this.Deactivate += new System.EventHandler(this.BaseForm_Deactivate);
            this.Resize += new EventHandler(this.BaseForm_Resize);
            this.Activated += new EventHandler(this.BaseForm_Activated);
            this.GotFocus += new EventHandler(this.BaseForm_GotFocus);
            
        }
        #region "IResponseHandlerInterface member"

        //---------------------------
         public virtual void ProcessResponse(LoginResponse loginResponse)
        {
        }

        public virtual void ProcessResponse(ActionResponse serverResponse)
        {
            // On an expired session, the progress dialog is closed first and the engine's session
            // state is cleared, and only then is the notification built on the UI thread; other
            // statuses are left to overriding screens.
            if (serverResponse.Status == ActionResponse.ResponseStatus.SESSION_EXPIRED)
            {
                CloseProcess();
                Engine.AlteNoEngine.Instance.ClearAllForBadSid();
                this.Invoke(new EventHandler(DoShowForm));
            }
        }

        /// <summary>
        /// Invoke with an EventHandler passes the form itself as o, so the cast yields this form;
        /// CloseTimer lets a screen stop its timers before the alert is shown for it.
        /// </summary>
        private void DoShowForm(object o, EventArgs e)
        {
            ((BaseForm)o).CloseTimer();
            NotReturnNotificationForm fNRNotify = new NotReturnNotificationForm();
            fNRNotify.Alert("SM-79", (BaseForm)o);
        }

        public virtual void ProcessResponse(CallResponse loginResponse)
        {
        }

        public virtual void ProcessResponse(HelpResponse helpResponse)
        {
        }

        public virtual void ProcessResponse(CreateChatResponse createChatResponse)
        {
        }

        public virtual void Notify(int type)
        {
        }

        //---------------------------
        #endregion

        public virtual void CloseTimer()
        {
        }

        #region "isKeepReceiving"
        public virtual void BaseForm_Activated(object sender, EventArgs e)
        {

            // Key capture lasts only while the form is in front; BaseForm_Deactivate stops it
            // again.
            CaptureKeys();
            isActive = true;
        }

        public virtual void BaseForm_Deactivate(object sender, EventArgs e)
        {
            this.hook.StopCapture();
            // When several controls report focus, the last one in Controls order is kept; a
            // focused control nested in a container is not found, and focusControl then keeps its
            // earlier value.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl.Focused)
                    this.focusControl = ctrl;
            }
            this.isActive = false;
            // Recorded so that a panel change made while the form was inactive, which
            // inputPanel1_EnabledChanged ignores, is picked up by the next resize.
            this.isActiveInputPanel = this.inputPanel1.Enabled;
        }

        protected virtual void CaptureKeys()
        {
            // Only the green key is captured by default; screens that need more keys override
            // this.
            this.hook.CaptureSpecialKeys(Utils.KeyboardHook.SpecialKeys.GREENKEY);
        }

        protected virtual void hook_EndKeyPressed(object sender, EventArgs e)
        {
        }

        protected virtual void hook_TalkKeyPressed(object sender, EventArgs e)
        {
        }

        private void BaseForm_Resize(object sender, EventArgs e)
        {
            // Nothing is laid out until ResLoaded is true; after that, the layout is skipped when
            // both the panel state and the screen size match the last layout.
            if (!this.resloaded) return;
            if (this.isActiveInputPanel == this.inputPanel1.Enabled)
                if (this.prevsize.Width == Screen.PrimaryScreen.Bounds.Width)
                    if (this.prevsize.Height == Screen.PrimaryScreen.Bounds.Height)
                        return;

            // Shape picks the layout: 240 by 240 gives SetUIforTreo, 240 wide by 320 high gives
            // portrait and 320 by 240 gives landscape; each receives the panel height when the
            // input panel is enabled, else 0.
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)//treo
            {
                if (this.inputPanel1.Enabled)
                {
                    int panelHeight = this.inputPanel1.Bounds.Height;
                    SetUIforTreo(panelHeight);
                }
                else
                    SetUIforTreo(0);
            }
            else if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)// Pocket Layout
            {
                if (this.inputPanel1.Enabled)
                {
                    int panelHeight = this.inputPanel1.Bounds.Height;
                    SetUIforPortrait(panelHeight);
                }
                else
                    SetUIforPortrait(0);
            }
            else //Pocket Landscape Layout
            {
                if (this.inputPanel1.Enabled)
                {
                    int panelHeight = this.inputPanel1.Bounds.Height;
                    SetUIforLandscape(panelHeight);
                }
                else
                    SetUIforLandscape(0);
            }
            // Stored after the layout, so the next resize with an unchanged screen and panel
            // returns early.
            this.isActiveInputPanel = this.inputPanel1.Enabled;
            this.prevsize.Width = Screen.PrimaryScreen.Bounds.Width;
            this.prevsize.Height = Screen.PrimaryScreen.Bounds.Height;
        }

        public bool ResLoaded
        {
            get { return this.resloaded; }
            // Setting true runs BaseForm_Resize on the UI thread at once, giving the first layout;
            // setting false only stops further resize layouts.
            set
            {
                this.resloaded = value;
                if (this.resloaded)
                    this.Invoke(new EventHandler(BaseForm_Resize));
            }
        }

        // virtual SetUI
        protected virtual void SetUIforTreo(int panelHeight)
        {
            // virtual
        }

        protected virtual void SetUIforPortrait(int panelHeight)
        {
            // virtual
        }

        protected virtual void SetUIforLandscape(int panelHeight)
        {
            // virtual
        }

        private void BaseForm_GotFocus(object sender, EventArgs e)
        {
            // Restores the control recorded in BaseForm_Deactivate; if none was focused then,
            // focus is left where it lands.
            if (this.focusControl != null)
                this.focusControl.Focus();
        }

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            // Inactive forms ignore panel changes. Updating isActiveInputPanel here lets a later
            // resize with the same screen size skip a repeated layout, since prevsize is not
            // touched.
            if (!this.isActive) return;
            this.isActiveInputPanel = this.inputPanel1.Enabled;
            int panelHeight = 0;
            if (this.inputPanel1.Enabled)
                panelHeight = this.inputPanel1.Bounds.Height;
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)//treo
                this.SetUIforTreo(panelHeight);
            else if (Screen.PrimaryScreen.Bounds.Height >= Screen.PrimaryScreen.Bounds.Width)// Pocket Layout
                this.SetUIforPortrait(panelHeight);
            else //Pocket Landscape Layout
                this.SetUIforLandscape(panelHeight);
        }

        #endregion "isKeepReceiving"
    }
}
