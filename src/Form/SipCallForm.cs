/*
 * A single-instance Windows CE form that shows a SIP voice call and drives it through SipPhone.
 * OpenSip passes the Hwnd of a nested message window to SipPhone and logs on with the WLAN
 * settings from ConfigManager. The result is kept in hr, and DoWifiCall later uses it to choose
 * between placing a SIP call and offering a cellular fallback. Messages numbered WM_RTC_EVENT that
 * reach the message window are wrapped into RtcEventArgs and passed to onRctEvent, which updates
 * the label, the connect flag and visibility. The Hang Up item and the hooked phone keys share one
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using Alteno.Engine;
using Alteno.Model;
using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
	public class SipCallForm : BaseForm
	{
        /// <summary>
        /// Created on the first read of Instance, without locking, and reused afterwards.
        /// </summary>
        private static SipCallForm instance;
        
        private SipMsgForm sipMsgForm;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Label showLabel;
		private System.Windows.Forms.Label userName;
        private nint sip = 0;
        private Contacts contact = null;
        private string number = null;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MainMenu mainMenu1;
		
        public static SipCallForm Instance
        {
            get
            {               
                if (instance == null)
                    instance = new SipCallForm();
                return instance;
            }            
        }

        public string Number
        {
            set => number = value;
            get => number;
        }


        public Contacts Contact
        {
            set => contact = value;
            get => contact;
        }

        public nint Sip
        {
            set => sip = value;
            get => sip;
        }

		/// <summary>
		/// True once a call is dialing or connected; menuItem2_Click only calls HangUp while it is
		/// set.
		/// </summary>
		private bool connect = false;
		/// <summary>
		/// Last SipPhone result. It starts at 0, so DoWifiCall goes straight to MakeCall if OpenSip
		/// was never called.
		/// </summary>
		private int hr = 0;


		#region PocketPC API Automation
		
		/// <summary>
		/// onRctEvent compares the message wParam with these numbers; it acts only on DISCONNECTED,
		/// REJECTED, ERROR, CONNECTED and INPROGRESS and ignores the rest.
		/// </summary>
		private enum RTC_EVENT_TYPE 
		{
			RTCET_RTCRS_UNREGISTERING    = 0,
			RTCET_RTCRS_NOT_REGISTERED   = 1,
			RTCET_RTCRS_REGISTERING      = 2,
			RTCET_RTCRS_REGISTERED       = 3, 
			RTCET_RTCRS_REJECTED         = 4,
			RTCET_RTCRS_ERROR            = 5,
			RTCET_RTCRS_LOGGED_OFF       = 6,
			RTCET_RTCRS_LOCAL_PA_LOGGED_OFF = 7,
			RTCET_RTCRS_REMOTE_PA_LOGGED_OFF = 8,

			RTCET_RTCSS_IDLE             = 9,
			RTCET_RTCSS_INCOMING         = 10,
			RTCET_RTCSS_ANSWERING        = 11,
			RTCET_RTCSS_INPROGRESS       = 12,
			RTCET_RTCSS_CONNECTED        = 13,
			RTCET_RTCSS_DISCONNECTED     = 14,
			RTCET_RTCSS_HOLD             = 15,
			RTCET_RTCSS_REFER            = 16,
		};

		/// <summary>
		/// Holds one message's wParam as RctType and its lParam as RctStatsCode.
		/// </summary>
		private class RtcEventArgs: EventArgs
		{
			private int rctType;
			private int rctStatsCode; 

			public int RctType
			{
				set => rctType = value;
				get => rctType;
			}

			public int RctStatsCode
			{
				set => rctStatsCode = value;
				get => rctStatsCode;
			}

		}

		/// <summary>
		/// Its Hwnd is the window handle given to SipPhone.OpenSip, and WM_RTC_EVENT works out to
		/// 0x0400 + 1000 = 2024.
		/// </summary>
		private class SipMsgForm : MessageWindow
		{
			private const int WM_USER         = 0x0400;
			private const int WM_RTC_EVENT    = WM_USER+1000; 
			
			private EventHandler rctEventHandle = null;

			public EventHandler RctEventHandle
			{
				set => rctEventHandle = value;
				get => rctEventHandle;
			}


			/// <summary>
			/// Messages are converted only while a handler is attached, and every message still
			/// reaches base.WndProc.
			/// </summary>
			protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
			{
				if ( m.Msg == WM_RTC_EVENT 
					&& rctEventHandle != null)
				{
					RtcEventArgs event_ = new RtcEventArgs();
					event_.RctType = (int)m.WParam;
					event_.RctStatsCode = (int)m.LParam;
					rctEventHandle(this, event_);
				}

				base.WndProc (ref m);
			}
		}
		#endregion

		/// <summary>
		/// The constructor is private, so the form is obtained only through Instance; the handler
		/// is wired here, before OpenSip can hand out the window handle.
		/// </summary>
		private SipCallForm()
		{
			InitializeComponent();

			sipMsgForm = new SipMsgForm();
            sipMsgForm.RctEventHandle += onRctEvent;
		}
		/// <summary>
		/// Closes SIP before base disposal; a nonzero result is logged as a warning rather than
		/// thrown.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            int result = CloseSip();
            if(result!=0)
                 Alteno.Utils.Logger.Log.Warn("Close SIP :"+result);     
			base.Dispose( disposing );
		}

		
		private void InitializeComponent()
		{			
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.showLabel = new System.Windows.Forms.Label();
            this.userName = new System.Windows.Forms.Label();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Enabled = false;
            this.menuItem1.Text = "";
            // 
            // showLabel
            // 
            this.showLabel.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.showLabel.Location = new System.Drawing.Point(3, 52);
            this.showLabel.Size = new System.Drawing.Size(314, 52);
            this.showLabel.Text = "Voice Call in Session...";
            this.showLabel.TextAlign = ContentAlignment.TopCenter;
            // 
            // userName
            // 
            this.userName.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
            this.userName.Location = new System.Drawing.Point(13, 104);
            this.userName.Size = new System.Drawing.Size(281, 82);
            this.userName.Text = "UserName";
            this.userName.TextAlign = ContentAlignment.TopCenter;
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Hang Up";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // SipCallForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 186);
            this.Controls.Add(this.userName);
            this.Controls.Add(this.showLabel);
            this.Menu = this.mainMenu1;
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.SignInForm_Load);
		}

		private void SignInForm_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Contact must be set beforehand, because a null contact makes the FullName read throw;
		/// connect is also reset here.
		/// </summary>
		public override void RefleshData()
		{
			base.RefleshData ();

			userName.Text = contact.FullName;
            showLabel.Text = "Voice call in session...";
			connect = false;
		}

		/// <summary>
		/// Returns hr early, skipping logon, when the open result is neither 0 nor 1. Both outcomes
		/// are logged at Error level.
		/// </summary>
		public int OpenSip()
		{
            hr = SipPhone.Instance.OpenSip( sipMsgForm.Hwnd);

            if (hr != 0 && hr != 1)
            {
                Alteno.Utils.Logger.Log.Error("SIP inital : " + hr);
                return hr;
            }
            else
            {
                Alteno.Utils.Logger.Log.Error("SIP inital : " + hr);
            }

			// For user "u1" on server "srv" this gives "sip:u1@srv"; logon uses UDP transport.
			string uri = "sip:"+ConfigManager.Instance.WLanUserName +"@"+ConfigManager.Instance.WLanServer;
			hr = SipPhone.Instance.LogOn   (ConfigManager.Instance.WLanUserName,
											ConfigManager.Instance.WLanPassword,
											uri,
											ConfigManager.Instance.WLanServer,
											"UDP");
            
            Alteno.Utils.Logger.Log.Error("SIP LogOn: " + hr);

			return hr;
		}

        /// <summary>
        /// Runs inside the message window's WndProc, on the thread that owns both windows.
        /// </summary>
        public void onRctEvent(object sender, EventArgs e_)
        {
            RtcEventArgs e = (RtcEventArgs)e_;

            Text = "alteNo SIP call";

            Alteno.Utils.Logger.Log.Debug("Event : Type : " + e.RctType + " StatusCode:" + e.RctStatsCode);
            if (e.RctType == (int)RTC_EVENT_TYPE.RTCET_RTCSS_DISCONNECTED)
            {
                showLabel.Text = "The call has ended . ";

                Alteno.Utils.Logger.Log.Debug("The call has ended . " + e.RctType + "-" + e.RctStatsCode + ")");
                // DoEvents repaints the label before Sleep blocks the thread for 3 seconds, so the
                // end message stays visible before the form hides.
                Application.DoEvents();
                System.Threading.Thread.Sleep(3000);
                connect = false;
                this.Hide();
            }
            else if (e.RctType == (int)RTC_EVENT_TYPE.RTCET_RTCRS_REJECTED
                || e.RctType == (int)RTC_EVENT_TYPE.RTCET_RTCRS_ERROR)
            {
                showLabel.Text = "The call can't be established."; ;

                Alteno.Utils.Logger.Log.Debug("The call error" + e.RctType + "-" + e.RctStatsCode + ")");
                connect = false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(3000);
                this.Hide();
            }
            else if (e.RctType == (int)RTC_EVENT_TYPE.RTCET_RTCSS_CONNECTED)
            {
                showLabel.Text = "Voice call in session...";
                Application.DoEvents();
                // CONNECTED and INPROGRESS both set connect, which enables hang-up from the menu
                // or keys.
                connect = true;
            }
            else if (e.RctType == (int)RTC_EVENT_TYPE.RTCET_RTCSS_INPROGRESS)
            {
                showLabel.Text = "Dialing...";
                Application.DoEvents();
                connect = true;
            }            
        }

        public int MakeCall(string dest, string secCode)
        {
            string uri = "sip:" + ConfigManager.Instance.WLanUserName + "@" + ConfigManager.Instance.WLanServer;
            // Uses the same caller URI format as OpenSip.
            return SipPhone.Instance.MakeCall(uri, dest, secCode);
        }

        private int CloseSip()
        {
            return SipPhone.Instance.CloseSip();
        }

        /// <summary>
        /// Callers are expected to pass a CallResponse, because the casts throw for any other
        /// ActionResponse.
        /// </summary>
        public void DoWifiCall(ActionResponse actionResponse)
        {
            string number = ((CallResponse)actionResponse).Number;
            if (number != null)
            {
                // Only one leading "+" is removed, after trimming. For example, " +4412345 "
                // becomes "4412345", giving "sip:4412345@srv". A null number yields "sip:@srv".
                number = number.Trim();
                if (number.StartsWith("+"))
                    number = number.Substring(1, number.Length - 1);
            }

            String dest = "sip:" + number + "@" + ConfigManager.Instance.WLanServer;
            String secCode = ((CallResponse)actionResponse).Dtmf;


            // Reuses the open or logon result from OpenSip. The cellular fallback passes the
            // original, untrimmed number.
            if (hr != 0 && hr != 1)
            {
                Alteno.Utils.Logger.Log.Error("SIP inital Error " + hr);

                DialogResult dialogResult;
                dialogResult = MessageBox.Show("The WiFi call has failed. Connect calling using the cellular network?", "alteNo", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.Yes)
                    Phone.AltenoCall(((CallResponse)actionResponse).Number, ConfigManager.Instance.SessionId, ((CallResponse)actionResponse).Dtmf);
            }
            else
            {
                // The form is shown whatever MakeCall returns. Because hr is overwritten, a failed
                // MakeCall makes the next DoWifiCall offer the fallback.
                hr = MakeCall(dest, secCode);
                this.Show();
            }
           

        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            try
            {                
                // connect is cleared before HangUp, so a repeated press during the call does not
                // hang up twice.
                if (connect)
                {
                    connect = false;
                    long result = SipPhone.Instance.HangUp();
                    Alteno.Utils.Logger.Log.Error("Hangup : " + result);
                }
                    
            }
            catch
            {
                Alteno.Utils.Logger.Log.Error("Hangup error ");
            }
            finally
            {
                this.Hide();
            }
        }

        protected override void CaptureKeys()
        {
            // Registers the red key with the hook so its presses reach this form's handlers.
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.REDKEY);
        }

        /// <summary>
        /// Both the talk and end keys act exactly like the Hang Up menu item.
        /// </summary>
        protected override void hook_TalkKeyPressed(object sender, System.EventArgs e)
        {
            menuItem2_Click(sender, e);
        }

        protected override void hook_EndKeyPressed(object sender, System.EventArgs e)
        {
            menuItem2_Click(sender, e);
        }
	}
}
