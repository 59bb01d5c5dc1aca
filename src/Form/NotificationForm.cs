/*
 * Shows modal message dialogs built from resource keys. A static table maps each message key to
 * five resource keys: icon, title, body, left soft key and right soft key. The public Alert
 * overloads resolve those keys through ResourceManager and pass the results to a private Alert.
 * That method lays out an icon, a wrapped title and the body, fills the two-item menu, then blocks
 * in ShowDialog until a soft-key handler records the choice in ClickState and closes the form,
 * after which the form is disposed. The derived form can also hide a given form while the dialog
 * is open, and its soft keys then either restart sign-in on the contacts list form or exit the
 * application.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
	/// <summary>
	/// NotificationForm에 대한 요약 설명입니다.
	/// </summary>
	public class NotificationForm : MsgScrollForm
	{
		#region ========== NOTIFICATION ==========
		/// <summary>
		/// Holds resource keys rather than display text; Alert resolves each key when the message
		/// is shown.
		/// </summary>
		public struct NotificationStruct
		{
			private string iconBoxKey;
			private string messageTitleKey;
			private string messageBodyKey;

			private string lskItemKey;
			private string rskItemKey;

			public string IconBoxKey
			{
				get { return this.iconBoxKey; }
				set { this.iconBoxKey = value; }
			}

			public string MessageTitleKey
			{
				get { return this.messageTitleKey; }
				set { this.messageTitleKey = value; }
			}

			public string MessageBodyKey
			{
				get { return this.messageBodyKey; }
				set { this.messageBodyKey = value; }
			}

			public string LskItemKey
			{
				get { return this.lskItemKey; }
				set { this.lskItemKey = value; }
			}

			public string RskItemKey
			{
				get { return this.rskItemKey; }
				set { this.rskItemKey = value; }
			}
		}
		#endregion

		protected MainMenu mainMenu;
		protected MenuItem lskItem;
		protected MenuItem rskItem;
		protected PictureBox iconBox;
		protected Label messageTitle;
		protected Label messageBody;
		/// <summary>
		/// Built once, when the type is first used. Hashtable.Add throws on a repeated key, so a
		/// duplicate entry in InitHashtable would make type initialization fail.
		/// </summary>
		protected static Hashtable ht = InitHashtable();


		public NotificationForm()
		{
			// Starts at NONE; only the two soft-key handlers change it, so a form closed any other
			// way reports NONE.
			ClickState = ClickStates.NONE;
		}


		/// <summary>
		/// Bypasses the lookup table: title and body are used as given. The left key gets no text
		/// and therefore no Click handler, and the right key shows the cmd_ok resource text.
		/// </summary>
		public void AlertErrorMessage(string title, string message)
		{
			string RskKey = ResourceManager.Instance.GetResourceString("cmd_ok");
			string LskKey = "";

			string MessageTitle = title;
			string MessageBody = message;
			Image MyImage = ResourceManager.Instance.GetImage("img_note_warning");

			this.Alert(MyImage, MessageTitle, MessageBody, LskKey, RskKey);
		}

		public void Alert(string msKey)
		{
			// Passes null as the body arguments.
			Alert(msKey, null);
		}

		public void Alert(string msKey, string[] arrMessageBody)
		{
			// A key missing from the table makes the indexer return null, and unboxing null into
			// the struct throws. msKey must match a table key exactly, e.g. "SM_93" with an
			// underscore, not "SM-93".
			NotificationStruct ns = (NotificationStruct) ht[msKey];

			string RskKey = ResourceManager.Instance.GetResourceString(ns.RskItemKey);
			string LskKey = ResourceManager.Instance.GetResourceString(ns.LskItemKey);

			string MessageTitle = ResourceManager.Instance.GetResourceString(ns.MessageTitleKey);
			string MessageBody = ResourceManager.Instance.GetResourceString(ns.MessageBodyKey, arrMessageBody);
			Image MyImage = ResourceManager.Instance.GetImage(ns.IconBoxKey);

			Alert(MyImage, MessageTitle, MessageBody, LskKey, RskKey);
		}

		/// <summary>
		/// The parameters messageTitle and messageBody shadow the Label fields of the same names:
		/// bare names mean the strings and this.-qualified names mean the controls. The form is
		/// shown and then disposed here, so an instance serves a single Alert.
		/// </summary>
		private void Alert(Image icon, string messageTitle, string messageBody, string lskText, string rskText)
		{
			// A null or whitespace-only body is replaced by the note_service_unavailable text.
			if (messageBody == null || messageBody.Trim().Length <= 0)
				messageBody = ResourceManager.Instance.GetResourceString("note_service_unavailable");

			// The Graphics is used to measure and wrap the title, and it is released only after
			// the dialog has closed and been disposed.
			using (Graphics graphics = CreateGraphics())
			{
				this.mainMenu = new MainMenu();
				this.lskItem = new MenuItem();
				// Both items are always added, so each soft key keeps its position. An item whose
				// text is null or blank stays unlabeled and gets no Click handler, so pressing it
				// does nothing.
				if (lskText != null && lskText.Trim().Length > 0)
				{
					this.lskItem.Text = lskText;
					this.lskItem.Click += new EventHandler(this.lskItem_Click);
				}
				this.rskItem = new MenuItem();
				if (rskText != null && rskText.Trim().Length > 0)
				{
					this.rskItem.Text = rskText;
					this.rskItem.Click += new EventHandler(this.rskItem_Click);
				}
				this.mainMenu.MenuItems.Add(this.lskItem);
				this.mainMenu.MenuItems.Add(this.rskItem);
				this.Menu = this.mainMenu;

				// IconBox
				this.iconBox = new PictureBox();
				this.iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
				this.iconBox.Location = new Point(20, 15);
				Image iconImage = icon;
				// AutoSize plus a ClientSize taken from the image make the box exactly the icon's
				// size. A null icon throws at this line.
				this.iconBox.ClientSize = iconImage.Size;
				this.iconBox.Image = iconImage;

				// MessageTitle
				this.messageTitle = new Label();
				// The title starts 40 pixels right of the icon's width, and its height leaves room
				// for two lines: a measured height of 13.6 gives (13 + 1) * 2 = 28.
				this.messageTitle.Location = new Point(this.iconBox.Size.Width + 40, 35);
				this.messageTitle.Size = new Size(this.ClientSize.Width - 85, 2*((int)graphics.MeasureString(messageTitle, BaseForm.defaultFont).Height + 1));
				// The label holds the wrapped result, not the raw title, and it is this wrapped
				// text that is handed on as title below.
				this.messageTitle.Text = WordWrap.GetWrappedText(this.messageTitle.Size, messageTitle, this.messageTitle.Font, graphics);

				// MessageBody
				this.messageBody = new Label();
				// The body top is the larger of title height + 45 and icon height + 25. With a
				// 28-high title and a 32-high icon that is max(73, 57) = 73. The height fills the
				// rest of the client area less a 10-pixel margin, so a 220-high client area gives
				// 220 - 73 - 10 = 137.
				this.messageBody.Location = new Point(20, this.messageTitle.Size.Height + 45 > this.iconBox.Height + 25 ? this.messageTitle.Size.Height + 45 : this.iconBox.Height + 25);
				this.messageBody.Size = new Size(this.ClientSize.Width - 40, this.ClientSize.Height - (this.messageTitle.Size.Height + 45 > this.iconBox.Height + 25 ? this.messageTitle.Size.Height + 45 : this.iconBox.Height + 25) - 10);
				this.messageBody.Text = messageBody;

				// The icon box, the wrapped title and the body text go into inherited fields
				// before DoLayout runs.
				this.pbx_icon = this.iconBox;
				this.title = this.messageTitle.Text;
				this.content = this.messageBody.Text;


				this.Text = "alteNo";
				this.DoLayout();
				// ShowDialog blocks until a soft-key handler calls Close. The form is then
				// disposed, and the choice stays in ClickState.
				this.ShowDialog();
				this.Dispose();
			}
		}
		

		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(320, 220);
			this.Load += new System.EventHandler(this.NotificationForm_Load);
		}

		private void NotificationForm_Load(object sender, System.EventArgs e)
		{
			
		}

		#region ========== MouseAction ==========
		/// <summary>
		/// Records the left key and closes, which ends the ShowDialog call in Alert.
		/// </summary>
		private void lskItem_Click(object sender, System.EventArgs e)
		{
			this.ClickState = ClickStates.CLICK_LEFT;
			this.Close();
		}

		/// <summary>
		/// Records the right key and closes, which ends the ShowDialog call in Alert.
		/// </summary>
		private void rskItem_Click(object sender, System.EventArgs e)
		{
			this.ClickState = ClickStates.CLICK_RIGHT;
			this.Close();
		}
		#endregion
		

		#region ========== NOTIFICATION ==========
		/// <summary>
		/// Each entry passes its keys in the order icon, title, body, left key, right key.
		/// Two-choice entries such as SM-79 put cmd_sign_in on the left and cmd_exit on the right,
		/// which fits NotReturnNotificationForm's handlers that sign in again or exit.
		/// </summary>
		private static Hashtable InitHashtable()
		{
			Hashtable ht = new Hashtable();

			ht.Add("SM-3-1", getNotificationTypes("img_note_question", "", "confirm_remove_contact", "cmd_remove", "cmd_cancel"));
			ht.Add("SM-3-2", getNotificationTypes("img_note_question", "", "confirm_remove_im_contact", "cmd_remove", "cmd_cancel"));
			ht.Add("SM-4", getNotificationTypes("img_note_question", "", "confirm_remove_chat", "cmd_remove", "cmd_cancel"));
			ht.Add("SM-7", getNotificationTypes("img_note_warning", "", "note_chat_unavailable", "", "cmd_ok"));
			ht.Add("SM-8", getNotificationTypes("img_note_info", "", "note_old_chat", "", "cmd_ok"));
			ht.Add("SM-10", getNotificationTypes("img_note_question", "", "confirm_chat_clear_history", "cmd_clear", "cmd_cancel"));
			ht.Add("SM-12", getNotificationTypes("logo_internal_note", "", "note_exiting_app", "cmd_ok", "cmd_cancel"));
			ht.Add("SM-13", getNotificationTypes("img_note_warning", "", "note_radio_off", "", "cmd_ok"));
			ht.Add("SM-14", getNotificationTypes("img_note_warning", "", "note_service_busy", "", "cmd_ok"));
			ht.Add("SM-15", getNotificationTypes("img_note_warning", "", "note_service_unavailable", "", "cmd_ok"));
			ht.Add("SM-16", getNotificationTypes("img_note_completed", "", "note_acct_created", "", "cmd_ok"));
			ht.Add("SM-17", getNotificationTypes("img_note_warning", "", "note_pwd_mismatch", "", "cmd_ok"));
			ht.Add("SM-18", getNotificationTypes("img_note_warning", "", "note_im_name_unavailable", "", "cmd_ok"));
			ht.Add("SM-19", getNotificationTypes("img_note_warning", "", "note_empty_im_name", "", "cmd_ok"));
			ht.Add("SM-20", getNotificationTypes("img_note_warning", "", "note_empty_pwd", "", "cmd_ok"));
			ht.Add("SM-21", getNotificationTypes("img_note_warning", "", "note_empty_tel_number", "", "cmd_ok"));
			ht.Add("SM-22", getNotificationTypes("img_note_warning", "", "note_empty_phoneout", "", "cmd_ok"));
			ht.Add("SM-23", getNotificationTypes("img_note_warning", "", "note_im_name_starts_with_number", "", "cmd_ok"));
			ht.Add("SM-24", getNotificationTypes("img_note_warning", "", "note_tel_number_contains_letter", "", "cmd_ok"));
			ht.Add("SM-25", getNotificationTypes("img_note_warning", "", "note_im_name_too_short", "", "cmd_ok"));
			ht.Add("SM-26", getNotificationTypes("img_note_warning", "", "note_im_name_too_long", "", "cmd_ok"));
			ht.Add("SM-27", getNotificationTypes("img_note_warning", "", "note_pwd_too_short", "", "cmd_ok"));
			ht.Add("SM-28", getNotificationTypes("img_note_warning", "", "note_pwd_too_long", "", "cmd_ok"));
			ht.Add("SM-29", getNotificationTypes("img_note_warning", "", "note_tel_number_too_short", "", "cmd_ok"));
			ht.Add("SM-30", getNotificationTypes("img_note_info", "", "note_add_contact_request_sent", "", "cmd_ok"));
			ht.Add("SM-31", getNotificationTypes("img_note_info", "", "note_added_skypeout", "", "cmd_ok"));
			ht.Add("SM-32", getNotificationTypes("img_note_info", "", "note_im_name_already_exists", "", "cmd_ok"));
			ht.Add("SM-33", getNotificationTypes("img_note_info", "", "note_phoneout_already_exists", "", "cmd_ok"));
			ht.Add("SM-34", getNotificationTypes("img_note_info", "", "note_im_name_does_not_exist", "", "cmd_ok"));
			ht.Add("SM-35", getNotificationTypes("img_note_warning", "", "note_contact_cannot_remove", "", "cmd_ok"));
			ht.Add("SM-36", getNotificationTypes("img_note_completed", "", "note_contact_removed", "", "cmd_ok"));
			ht.Add("SM-37", getNotificationTypes("img_note_completed", "", "note_contact_added", "", "cmd_ok"));
			ht.Add("SM-38", getNotificationTypes("img_note_completed", "", "note_contact_rejected", "", "cmd_ok"));
			ht.Add("SM-40", getNotificationTypes("img_note_warning", "", "note_signin_err_mismatch", "", "cmd_ok"));
			ht.Add("SM-41", getNotificationTypes("img_note_warning", "", "note_signin_err_mobile", "", "cmd_ok"));
			ht.Add("SM-42", getNotificationTypes("img_note_warning", "", "note_signin_err_generic", "", "cmd_ok"));
			ht.Add("SM-43", getNotificationTypes("logo_internal_note", "", "note_calling", "", "cmd_cancel"));
			ht.Add("SM-54", getNotificationTypes("img_note_question", "", "confirm_chat_leave", "cmd_chat_leave", "cmd_cancel"));
			ht.Add("SM-55", getNotificationTypes("img_note_info", "", "note_cannot_add_self", "", "cmd_ok"));
			ht.Add("SM-56", getNotificationTypes("img_note_warning", "", "note_skypeout_cannot_update", "", "cmd_ok"));
			ht.Add("SM-75", getNotificationTypes("img_note_info", "", "note_receiving_calls", "", "cmd_done"));
			ht.Add("SM-79", getNotificationTypes("img_note_warning", "", "note_session_expired", "cmd_sign_in", "cmd_exit"));
			ht.Add("SM-80", getNotificationTypes("img_note_warning", "", "note_cannot_call_pending", "", "cmd_done"));
			ht.Add("SM-81", getNotificationTypes("img_note_warning", "", "note_empty_template_message", "", "cmd_ok"));
			ht.Add("SM-82", getNotificationTypes("img_note_warning", "", "note_template_message_too_long", "", "cmd_ok"));
			ht.Add("SM-83", getNotificationTypes("img_note_warning", "", "note_skype_name_invalid_chars", "", "cmd_done"));
			ht.Add("SM-84", getNotificationTypes("img_note_info", "", "note_skypeout_balance_info", "", "cmd_done"));
			ht.Add("SM_93", getNotificationTypes("img_note_warning", "", "note_empty_pwd_retype", "", "cmd_ok"));
			ht.Add("SM_94", getNotificationTypes("img_note_warning", "", "note_chat_closed", "", "cmd_done"));
			ht.Add("SM-95", getNotificationTypes("img_note_warning", "", "note_calls_not_allowed", "", "cmd_done"));

			ht.Add("SM-1001", getNotificationTypes("img_note_warning", "", "note_password_invalid", "", "cmd_ok"));
			ht.Add("SM-1005", getNotificationTypes("img_note_warning", "", "note_usa_number_length", "", "cmd_ok"));
			ht.Add("SM-1006", getNotificationTypes("img_note_info", "", "note_select_call_type", "cmd_wifi", "cmd_phone"));

			return ht;
		}

		/// <summary>
		/// Copies the five keys into a new struct. The Hashtable stores a boxed copy, and each
		/// unboxing in Alert yields another copy, so changes to a value read from the table never
		/// alter the table.
		/// </summary>
		private static NotificationStruct getNotificationTypes(string paramIconBoxKey, string paramMessageTitleKey, string paramMessageBodyKey, string paramLskItemKey, string paramRskItemKey)
		{
			NotificationStruct temp = new NotificationStruct();
			temp.IconBoxKey = paramIconBoxKey;
			temp.MessageTitleKey = paramMessageTitleKey;
			temp.MessageBodyKey = paramMessageBodyKey;
			temp.LskItemKey = paramLskItemKey;
			temp.RskItemKey = paramRskItemKey;
			return temp;
		}
		#endregion
	}

	/// <summary>
	/// When Alert is given a form, that form is hidden while the dialog is open, and the soft keys
	/// either restart sign-in on the contacts list or exit the application.
	/// </summary>
	public class NotReturnNotificationForm : NotificationForm
	{
		/// <summary>
		/// Set by Alert(string, BaseForm). While it is null, this class only records the key and
		/// closes, without hiding anything, signing in or exiting.
		/// </summary>
		private BaseForm bsForm;

		public NotReturnNotificationForm() : base()
		{
		}

		public void Alert(string msKey, BaseForm bsForm)
		{
			this.bsForm = bsForm;
			// Passes an empty argument array rather than null.
			Alert(msKey, new string[0]);
		}

		/// <summary>
		/// The new keyword hides the base method instead of overriding it, so this version runs
		/// only when called through a NotReturnNotificationForm reference. The inherited
		/// Alert(string) still calls the base version, which uses the base private Alert and
		/// handlers and so skips the hide, sign-in and exit steps.
		/// </summary>
		public new void Alert(string msKey, string[] arrMessageBody)
		{
			NotificationStruct ns = (NotificationStruct) ht[msKey];

			string RskKey = ResourceManager.Instance.GetResourceString(ns.RskItemKey);
			string LskKey = ResourceManager.Instance.GetResourceString(ns.LskItemKey);

			string MessageTitle = ResourceManager.Instance.GetResourceString(ns.MessageTitleKey);
			string MessageBody = ResourceManager.Instance.GetResourceString(ns.MessageBodyKey, arrMessageBody);
			Image MyImage = ResourceManager.Instance.GetImage(ns.IconBoxKey);

			this.Alert(MyImage, MessageTitle, MessageBody, LskKey, RskKey);
		}

		/// <summary>
		/// Private methods cannot be overridden, so this copy of the layout code is what wires this
		/// class's soft-key handlers and hides bsForm before the modal loop.
		/// </summary>
		private void Alert(Image icon, string messageTitle, string messageBody, string lskText, string rskText)
		{
			if (messageBody == null || messageBody.Trim().Length <= 0)
				messageBody = ResourceManager.Instance.GetResourceString("note_service_unavailable");

			using (Graphics graphics = CreateGraphics())
			{
				this.mainMenu = new MainMenu();
				this.lskItem = new MenuItem();
				if (lskText != null && lskText.Trim().Length > 0)
				{
					this.lskItem.Text = lskText;
					this.lskItem.Click += new EventHandler(this.lskItem_Click);
				}
				this.rskItem = new MenuItem();
				if (rskText != null && rskText.Trim().Length > 0)
				{
					this.rskItem.Text = rskText;
					this.rskItem.Click += new EventHandler(this.rskItem_Click);
				}
				this.mainMenu.MenuItems.Add(this.lskItem);
				this.mainMenu.MenuItems.Add(this.rskItem);
				this.Menu = this.mainMenu;

				// IconBox
				this.iconBox = new PictureBox();
				this.iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
				this.iconBox.Location = new Point(20, 15);
				Image iconImage = icon;
				this.iconBox.ClientSize = iconImage.Size;
				this.iconBox.Image = iconImage;

				// MessageTitle
				this.messageTitle = new Label();
				this.messageTitle.Location = new Point(this.iconBox.Size.Width + 40, 35);
				this.messageTitle.Size = new Size(this.ClientSize.Width - 85, 2*((int)graphics.MeasureString(messageTitle, BaseForm.defaultFont).Height + 1));
				this.messageTitle.Text = WordWrap.GetWrappedText(this.messageTitle.Size, messageTitle, this.messageTitle.Font, graphics);

				// MessageBody
				this.messageBody = new Label();
				this.messageBody.Location = new Point(20, this.messageTitle.Size.Height + 45 > this.iconBox.Height + 25 ? this.messageTitle.Size.Height + 45 : this.iconBox.Height + 25);
				this.messageBody.Size = new Size(this.ClientSize.Width - 40, this.ClientSize.Height - (this.messageTitle.Size.Height + 45 > this.iconBox.Height + 25 ? this.messageTitle.Size.Height + 45 : this.iconBox.Height + 25) - 10);
				this.messageBody.Text = messageBody;

				this.pbx_icon = this.iconBox;
				this.title = this.messageTitle.Text;
				this.content = this.messageBody.Text;


				this.Text = "alteNo";
				this.DoLayout();
				// bsForm is hidden before the modal loop and is not shown again in this class; the
				// left-key handler shows the contacts list form instead.
				if (this.bsForm != null)
					this.bsForm.Hide();
				this.ShowDialog();
				this.Dispose();
			}
		}

		#region ========== MouseAction ==========
		private void lskItem_Click(object sender, System.EventArgs e)
		{
			this.ClickState = ClickStates.CLICK_LEFT;

			if (this.bsForm != null)
			{
				// The cast throws InvalidCastException if the form registered under that name is
				// not a ContactsListForm. The sign-in call runs before Show, and the timers start
				// after it.
				ContactsListForm clForm = (ContactsListForm) FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");

				clForm.BadSidAutoSignIn();
				clForm.Show();
				clForm.OpenFocusTimer();
				clForm.OpenTimer();
			}

			this.Close();
		}

		private void rskItem_Click(object sender, System.EventArgs e)
		{
			this.ClickState = ClickStates.CLICK_RIGHT;

			if (this.bsForm != null)
			{
				// Exit application
				Alteno.Engine.AlteNoEngine.Instance.IsExit = true;
				Application.Exit();
			}

			this.Close();
		}
		#endregion
	}
}
