/*
 * A modal-style progress screen that shows an animated logo above a wrapped status message, plus a
 * progress bar when the message is a sign-in. The constructors build the menu and controls through
 * Progress, then set the form size and key/load hooks. The right soft key reads the label's text
 * prefix to decide what to cancel: it sets the matching cancel flag on the engine singleton, marks
 * the optional CancelPacker, and closes through DoClosed. The BaseForm orientation overrides
 * reposition everything through CenterAllItems.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Utils;
using Alteno.Engine;
using Alteno.Component;

namespace Alteno.Form
{
    public class ProgressForm : BaseForm
    {

        /// <summary>
        /// The untruncated message body, kept so CenterAllItems can shorten "Calling" and "Creating
        /// new" messages from the full text instead of from the already shortened label.
        /// </summary>
        private String messageBodyTemp;
        private MainMenu mainMenu;
        private MenuItem rskItem;
        private MenuItem lskItem;
        private string rskText;
        private string screenTitle;
        /// <summary>
        /// Animates iconBox; it must be stopped in DoClosed or Dispose, or it keeps refreshing
        /// after the form is gone.
        /// </summary>
        private LogoRefresh refreshLogo = new LogoRefresh(true);
        private PictureBox iconBox;
        private Label messageLable;
        /// <summary>
        /// Optional; the single-argument constructor leaves it null, so every use in rskItem_Click
        /// is null-checked.
        /// </summary>
        private CancelPacker cancelPacker;
        private static string skypeName;
        private static string lblSignIn;
        private static string lblHelp;
        private ProcessEx processEx1;

        /// <summary>
        /// Leaves rskText null for chat messages, so Progress attaches no cancel handler to the
        /// right soft key.
        /// </summary>
        public ProgressForm(String messageBody)
        { 
            if (!messageBody.Trim().StartsWith("Initiating chat with"))
            {
               rskText = Framework.ResourceManager.Instance.GetResourceString("cmd_cancel");
            }            
            screenTitle = Framework.ResourceManager.Instance.GetResourceString("product_name_short");
            // Progress runs before InitializeComponent, so its layout reads ClientSize before it
            // is set to 320x220.
            Progress(messageBody);
            InitializeComponent();
            messageBodyTemp = messageBody;
        }

        public ProgressForm(String messageBody, CancelPacker cp)
        {
            cancelPacker = cp;
            if (!messageBody.Trim().StartsWith("Initiating chat with"))
            {
                rskText = Framework.ResourceManager.Instance.GetResourceString("cmd_cancel");
            }
            screenTitle = Framework.ResourceManager.Instance.GetResourceString("product_name_short");
            Progress(messageBody);
            InitializeComponent();
            messageBodyTemp = messageBody;
        }

        protected override void Dispose(bool disposing)
        {
            // Stops the logo animation and the progress timer if the form is disposed without going
            // through DoClosed.
            refreshLogo.StopRefreshImage();
            if (processEx1 != null)
            {
                processEx1.CLoseTimer();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the logo and message against the current ClientSize. For example, with a
        /// 100-pixel-tall icon and a 220-pixel client height, the label sits at y=150 and is 65
        /// pixels tall.
        /// </summary>
        private void Progress(String messageBody)
        {
            using (Graphics graphics = CreateGraphics())
            {
                mainMenu = new MainMenu();

                lskItem = new MenuItem();

                rskItem = new MenuItem();
                // Without a non-blank rskText, the right item stays empty and unwired, so the user
                // cannot cancel.
                if (rskText != null && rskText.Trim().Length > 0)
                {
                    rskItem.Text = rskText;
                    rskItem.Click += new EventHandler(rskItem_Click);
                }
                mainMenu.MenuItems.Add(lskItem);

                mainMenu.MenuItems.Add(rskItem);

                this.Menu = mainMenu;

                iconBox = new PictureBox();
                iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
                Image ani = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_5");
                iconBox.Size = ani.Size;
                iconBox.Image = ani;
                iconBox.Location = new Point((ClientSize.Width - iconBox.Size.Width) / 2 - 10, 30);
                messageLable = new Label();
                messageLable.Location = new Point(20, iconBox.Size.Height + 50);
                messageLable.Size = new Size(ClientSize.Width - 40, ClientSize.Height - iconBox.Size.Height - 55);
                messageLable.Font = new Font("Segoe Condensed", 14, FontStyle.Regular);
                messageLable.Text = WordWrap.GetWrappedPhoneText(messageLable.Size, messageBody, messageLable.Font, graphics);
                messageLable.TextAlign = ContentAlignment.TopCenter;
                refreshLogo.LogoPictureBox = iconBox;
                refreshLogo.StartRefreshImage();
                //for show process bar
                if (messageLable.Text.Trim().StartsWith("Signing in to"))
                {
                    processEx1 = new ProcessEx();
                    processEx1.Location = new Point(20, iconBox.Size.Height + 80 + 60);
                    processEx1.Size = new Size(ClientSize.Width - 40, ClientSize.Height - (iconBox.Size.Height + messageLable.Size.Height + 80));
                    processEx1.Text = "processEx1";
                    processEx1.TimerEnabled = true;
                    processEx1.TimerInterval = 1000;

                    Controls.Add(processEx1);
                }

                Controls.Add(iconBox);
                Controls.Add(messageLable);
                this.Text = Framework.ResourceManager.Instance.GetResourceString("product_name_short");
            }
        }

        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.ControlBox = false;
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.KeyPress += new KeyPressEventHandler(ProgressForm_KeyPress);
        }


        /// <summary>
        /// Decides what is being cancelled from the label's current text. The branch order matters:
        /// the exact lblHelp match is tested before the broader "Call" prefix, which also matches
        /// "Calling".
        /// </summary>
        void rskItem_Click(object sender, EventArgs e)
        {
            if (cancelPacker != null)
            {
                Logger.Log.Debug("ProgressForm : " + cancelPacker.IsCancel + "   " + cancelPacker.EventId);
            }
            else
            {
                Logger.Log.Debug("ProgressFormn : " + sender.ToString());
            }

            if (messageLable.Text.Trim().StartsWith("Signing in to"))
            {
                // Returns early without unhooking the handler, so the user can press cancel again
                // once the engine allows it.
                if (!AlteNoEngine.Instance.IsCanCancelSignIn)
                    return;
                messageLable.Text = Framework.ResourceManager.Instance.GetResourceString("note_signin_canceled");
                AlteNoEngine.Instance.CancelLogin = true;
                if (cancelPacker != null)
                {
                    cancelPacker.IsCancel = true;
                    Logger.Log.Debug("ProgressForm Do Cancel : " + cancelPacker.IsCancel + "   " + cancelPacker.EventId);
                }
                DoClosed();
            }
            else if (lblHelp.Equals(messageLable.Text.Trim()))
            {
                AlteNoEngine.Instance.CancelHelp = true;
                DoClosed();
            }
            else if (messageLable.Text.Trim().StartsWith("Call"))
            {
                messageLable.Text = Framework.ResourceManager.Instance.GetResourceString("note_cancel_calling");
                // Picks a label width from the form's shape so the replaced message is laid out
                // again: 200 for portrait, 300 for landscape, 240 when square.
                if (Width < Height)
                {
                    SetUIforPortrait(0);
                }
                else if (Width > Height)
                {
                    SetUIforLandscape(0);
                }
                else
                {
                    CenterAllItems(240);
                }
                AlteNoEngine.Instance.CancelCall = true;
                if (cancelPacker != null)
                {
                    cancelPacker.IsCancel = true;
                    Logger.Log.Debug("ProgressForm Do Cancel : " + cancelPacker.IsCancel + "   " + cancelPacker.EventId);
                }
                DoClosed();
            }
            else if (messageLable.Text.Trim().StartsWith("Creating new"))
            {
                AlteNoEngine.Instance.CancelCreate = true;
                if (cancelPacker != null)
                {
                    cancelPacker.IsCancel = true;
                    Logger.Log.Debug("ProgressForm Do Cancel : " + cancelPacker.IsCancel + "   " + cancelPacker.EventId);
                }
                DoClosed();
            }
            else if (messageLable.Text.Trim().StartsWith("Launching help"))
            {
                AlteNoEngine.Instance.CancelHelp = true;
                if (cancelPacker != null)
                {
                    cancelPacker.IsCancel = true;
                    Logger.Log.Debug("ProgressForm Do Cancel : " + cancelPacker.IsCancel + "   " + cancelPacker.EventId);
                }
                DoClosed();
            }
            else
            {
                // Chat messages are neither cancelled nor closed, and the key stays wired.
                if (messageLable.Text.Trim().StartsWith("Initiating chat with"))
                    return;
                DoClosed();
            }
            // Clears and unhooks the soft key so a second press cannot run a cancel branch again
            // on the closing form.
            rskItem.Text = "";
            rskItem.Click -= new EventHandler(rskItem_Click);
            ClickState = ClickStates.CLICK_RIGHT;
        }

        /// <summary>
        /// Stops the logo animation and the progress timer before Close, so neither fires against
        /// disposed controls.
        /// </summary>
        private void DoClosed()
        {
            refreshLogo.StopRefreshImage();
            if (processEx1 != null)
            {
                processEx1.CLoseTimer();
            }
            this.Close();
        }
        private void ProgressForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 27 is the Escape character; marking it handled stops the keystroke from being
            // processed further by the form.
            if (e.KeyChar == 27)
                e.Handled = true;
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            ResLoaded = true;
        }


        #region UI using BaseForm method

        protected override void SetUIforPortrait(int panelHeight)
        {
            CenterAllItems(200);
        }

        protected override void SetUIforLandscape(int panelHeight)
        {
            CenterAllItems(300);
        }

        protected override void SetUIforTreo(int panelHeight)
        {
            CenterAllItems(200);
        }

        #endregion

        #region Layout of all items

        /// <summary>
        /// First widens the label to the client width minus 40, then shortens its text. The
        /// shortened text is measured wrapped at labelWidth, and the icon and label are centred
        /// vertically as one block with a 4-pixel gap. For example, with Height 220, a 100-pixel
        /// icon and 40 pixels of text, the icon top is (220-100-40-4)/2=58 and the label top is
        /// 162.
        /// </summary>
        private void CenterAllItems(int labelWidth)
        {
            using (Graphics graphics = CreateGraphics())
            {
                messageLable.Size = new Size(ClientSize.Width - 40, messageLable.Size.Height);
                if (messageLable.Text.Trim().StartsWith("Calling") || messageLable.Text.Trim().StartsWith("Creating new"))
                {
                    // Shortens from messageBodyTemp with a limit of 4, since the current label
                    // text may already have been cut or replaced.
                    messageLable.Text = WordWrap.GetOmittedText(messageLable.Size, 4, messageBodyTemp, messageLable.Font, graphics);
                }
                else
                {
                    // Other messages are shortened from their current text with a limit of 2.
                    messageLable.Text = WordWrap.GetOmittedText(messageLable.Size, 2, messageLable.Text, messageLable.Font, graphics);
                }

                SizeF messageLableMess = graphics.MeasureString(WordWrap.GetWrappedPhoneText(new Size(labelWidth, 1), messageLable.Text, messageLable.Font, graphics), messageLable.Font);
                int messageLableHeight = (int)messageLableMess.Height;
                iconBox.Bounds = new Rectangle((Width - iconBox.Image.Width) / 2 - 10, (Height - iconBox.Image.Height - messageLableHeight - 4) / 2, iconBox.Image.Width, iconBox.Image.Height);
                messageLable.Bounds = new Rectangle((Width - labelWidth) / 2, iconBox.Bottom + 4, labelWidth, messageLableHeight);
                // Relies on the text still starting with "Signing in to", which is the only case
                // in which Progress created processEx1; the bar goes 15 pixels below the label.
                if (messageLable.Text.Trim().StartsWith("Signing in to"))
                {
                    processEx1.Bounds = new Rectangle(20, messageLable.Location.Y + messageLable.Height + 15, ClientSize.Width - 40, processEx1.Height);
                }
            }
        }

        #endregion

        #region Focus & Hooks
        public override void BaseForm_Activated(object sender, EventArgs e)
        {
            base.BaseForm_Activated(sender, e);
        }

        public override void BaseForm_Deactivate(object sender, EventArgs e)
        {
            base.BaseForm_Deactivate(sender, e);
        }

        protected override void CaptureKeys()
        {
            // Only the REDKEY special key is registered with the keyboard hook for this form.
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.REDKEY);
        }

        // Ignore talk key
        protected override void hook_TalkKeyPressed(object sender, EventArgs e)
        {
        }

        // Ignore end key
        protected override void hook_EndKeyPressed(object sender, EventArgs e)
        {
        }

        #endregion

        #region Static Constructor

        /// <summary>
        /// Runs once before the first ProgressForm is used, so lblHelp is loaded by the time
        /// rskItem_Click compares against it.
        /// </summary>
        static ProgressForm()
        {
            skypeName = Framework.ResourceManager.Instance.GetResourceString("skype_svc_name");
            // Formats the sign-in note with the service name loaded just above, so the order of
            // these two lines matters.
            lblSignIn = Framework.ResourceManager.Instance.GetResourceString("note_signing_in", new string[] { skypeName });
            lblHelp = Framework.ResourceManager.Instance.GetResourceString("note_launching_help");
        }

        #endregion
    }
}
