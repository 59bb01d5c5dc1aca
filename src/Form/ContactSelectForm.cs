/*
 * Shows a chat room's participants with presence icons and lets the user pick one.
 * ShowParticipantsList, called from each SetUIfor* layout method, fetches participants from
 * ChatRoom and either fills the list through SelectContacts or removes the list and shows an empty
 * message. Select (menu item or Enter) copies the chosen contact into
 * DataRepository.Instance.TempDataModel with ExeRlt OK and closes. Cancel (menu item, End key, or
 * Back/Escape from an empty TextBox) sets CANCEL and closes. ChatRoom must be set, and the Load
 * handler must have built imageHt, before participants are listed.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using Alteno.Model;
using Alteno.Component;
using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
	public class ContactSelectForm : Alteno.Form.BaseForm
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Holds two kinds of key: the status value itself maps to its normal icon, and
		/// backImageKey plus the status maps to its back icon.
		/// </summary>
		private Hashtable imageHt = null;

		/// <summary>
		/// Prefix that turns a status into the string key for its back icon, keeping back icons
		/// apart from normal icons in the same table.
		/// </summary>
		private const string backImageKey = "V";

		/// <summary>
		/// Parallel to listView1.Items: entry i is the buddy that produced list item i, which
		/// menuItem1_Click relies on when it maps SelectedIndex to a contact.
		/// </summary>
		private ArrayList contactList;

		/// <summary>
		/// Read by ShowParticipantsList and textBox1_TextChanged without a null check.
		/// </summary>
		private ChatRoom chatRoom;
		public ChatRoom ChatRoom
		{
			get { return chatRoom; }
			set { chatRoom = value; }
		}

		private ContactSelectListBox listView1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.MainMenu mainMenu1;

		public ContactSelectForm()
		{
			this.InitializeComponent();

			this.DoLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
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
			this.label1 = new System.Windows.Forms.Label();
			this.listView1 = new ContactSelectListBox();
			this.mainPanel = new System.Windows.Forms.Panel();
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
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Segoe Condensed", 11F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(36, 46);
			this.label1.Size = new System.Drawing.Size(248, 30);
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// listView1
			// 
			this.listView1.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Size = new System.Drawing.Size(320, 185);
			this.listView1.KeyDown += new KeyEventHandler(ContactSelectForm_KeyDown);
			this.listView1.KeyPress += new KeyPressEventHandler(ContactSelectForm_KeyPress);

			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.listView1);
			this.mainPanel.Location = new System.Drawing.Point(0, 0);
			this.mainPanel.Size = new System.Drawing.Size(320, 188);
			// 
			// ContactSelectForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Controls.Add(this.mainPanel);
			this.Menu = this.mainMenu1;
			this.Load += new System.EventHandler(this.ContactSelectForm_Load);
		}
		#endregion
		#region Private Method

		private void ContactSelectForm_Load(object sender, System.EventArgs e)
		{
			// Each row is 23 pixels high.
			this.listView1.ItemHeight = 23;

			// This bold font is used only to measure the title, so the title can be shortened to
			// fit.
			Font boldFont = new Font(System.Drawing.FontFamily.GenericMonospace, this.Font.Size, FontStyle.Bold);
			using (Graphics gr = this.CreateGraphics())
			{
				string titleText = ResourceManager.Instance.GetResourceString("select_contact_title", ResourceManager.Instance.GetResourceString("product_formatted_titled"), "");
				// Cuts the title down to the client width, measured with the bold font.
				this.Text = WordWrap.GetOmittedText(this.ClientSize.Width, titleText, boldFont, gr);

				menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_select");
				menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_cancel");

				// SelectContacts looks up icons in imageHt, so the table has to be built before
				// any list is filled.
				this.InitializeStatusImage();
				this.listView1.NoContentInfor = ResourceManager.Instance.GetResourceString("empty_list_contacts");

				this.SetComponentIME(this.listView1);
				this.ResLoaded = true;
			}
		}

		/// <summary>
		/// Gets the control's native window handle by giving the control mouse capture for a moment
		/// and reading GetCapture. It then sends message 222 to that handle.
		/// </summary>
		private void SetComponentIME(Control control)
		{
			control.Capture = true;

			IntPtr bafHwnd = NativeMethods.GetCapture();

			// Capture is released straight away. It is held only long enough to read the handle.
			control.Capture = false;

			NativeMethods.SendMessage(bafHwnd, 222u, 0u, 0u);
		}

		/// <summary>
		/// Wired to listView1 together with ContactSelectForm_KeyDown. Both map the same keys to
		/// Select or Cancel.
		/// </summary>
		private void ContactSelectForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case '\r':
					menuItem1_Click(sender, e);
					break;
				case '\b':
					// Back cancels only when the sender is a TextBox whose text is empty. From any
					// other sender the key is ignored.
					if (sender is TextBox && string.Equals(((TextBox)sender).Text, ""))
						menuItem2_Click(sender, e);
					break;
				case (char)27:
					if (sender is TextBox && string.Equals(((TextBox)sender).Text, ""))
						menuItem2_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// Handles the same keys as ContactSelectForm_KeyPress, but by key code instead of
		/// character.
		/// </summary>
		private void ContactSelectForm_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					menuItem1_Click(sender, e);
					break;
				case Keys.Back:
					if (sender is TextBox && string.Equals(((TextBox)sender).Text, ""))
						menuItem2_Click(sender, e);
					break;
				case Keys.Escape:
					if (sender is TextBox && string.Equals(((TextBox)sender).Text, ""))
						menuItem2_Click(sender, e);
					break;
			}
		}
		/// <summary>
		/// Does nothing when the list is empty, so the form stays open. Otherwise SelectedIndex
		/// must be valid; SelectContacts sets it to 0 after filling. For example, SelectedIndex 2
		/// selects contactList[2].
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.Items.Count > 0)
			{
				ListItem tempItem = this.listView1.Items[this.listView1.SelectedIndex];
				Contacts contact = (Contacts)contactList[this.listView1.SelectedIndex];

				// The result goes back through the shared TempDataModel. Whoever opened the form
				// reads it after Close.
				DataRepository.Instance.TempDataModel.SkypeName = contact.SkypeName;
				DataRepository.Instance.TempDataModel.FullName = contact.FullName;
				DataRepository.Instance.TempDataModel.Status = contact.Status;
				DataRepository.Instance.TempDataModel.BuddyId = contact.BuddyId;
				DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.OK;

				this.Close();
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Only ExeRlt changes. The contact fields keep whatever values they had before.
			DataRepository.Instance.TempDataModel.ExeRlt = ExeResult.CANCEL;

			this.Close();
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			ContactManager lst = chatRoom.FetchParticipants();
			// Refills the list only when there is more than one participant. With zero or one
			// participant the current items stay.
			if (lst.FetchSize() > 1)
				this.SelectContacts(lst);
		}

		/// <summary>
		/// Rebuilds the table from scratch on each call. Hashtable.Add would throw on a repeated
		/// key within one build.
		/// </summary>
		private void InitializeStatusImage()
		{
			imageHt = new Hashtable();

			imageHt.Add(PresenceStatus.Status.ONLINE, ResourceManager.Instance.GetViewItemImage("img_status_online"));
			imageHt.Add(PresenceStatus.Status.ONLINE_MOBILE, ResourceManager.Instance.GetViewItemImage("img_status_online_mobile"));
			imageHt.Add(PresenceStatus.Status.SKYPE_ME, ResourceManager.Instance.GetViewItemImage("img_status_skype_me"));
			imageHt.Add(PresenceStatus.Status.AWAY, ResourceManager.Instance.GetViewItemImage("img_status_away"));
			imageHt.Add(PresenceStatus.Status.AWAY_MOBILE, ResourceManager.Instance.GetViewItemImage("img_status_away_mobile"));
			imageHt.Add(PresenceStatus.Status.NOT_AVAILABLE, ResourceManager.Instance.GetViewItemImage("img_status_not_available"));
			imageHt.Add(PresenceStatus.Status.NOT_AVAILABLE_MOBILE, ResourceManager.Instance.GetViewItemImage("img_status_not_available_mobile"));
			imageHt.Add(PresenceStatus.Status.DO_NOT_DISTURB, ResourceManager.Instance.GetViewItemImage("img_status_dnd"));
			imageHt.Add(PresenceStatus.Status.CALL_FORWARDED, ResourceManager.Instance.GetViewItemImage("img_status_call_fwd"));
			imageHt.Add(PresenceStatus.Status.OFFLINE_WITH_VOICEMAIL, ResourceManager.Instance.GetViewItemImage("img_status_offline_vm"));
			imageHt.Add(PresenceStatus.Status.OFFLINE, ResourceManager.Instance.GetViewItemImage("img_status_offline"));
			imageHt.Add(PresenceStatus.Status.PENDING, ResourceManager.Instance.GetViewItemImage("img_status_pending"));
			imageHt.Add(PresenceStatus.Status.BLOCKED, ResourceManager.Instance.GetViewItemImage("img_status_blocked"));
			imageHt.Add(PresenceStatus.Status.SKYPEOUT, ResourceManager.Instance.GetViewItemImage("img_status_skypeout"));
			imageHt.Add(PresenceStatus.Status.SKYPEOUT_OFFLINE, ResourceManager.Instance.GetViewItemImage("img_status_skypeout_offline"));
			imageHt.Add(PresenceStatus.Status.SKYPEOUT_BLOCKED, ResourceManager.Instance.GetViewItemImage("img_status_skypeout_blocked"));
			// INVISIBLE uses the header image resource instead of an img_status_ one.
			imageHt.Add(PresenceStatus.Status.INVISIBLE, ResourceManager.Instance.GetViewItemImage("img_hdr_status_invisible"));

			// Back icons use the same resource names, loaded through GetBackViewItemImage.
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.ONLINE, ResourceManager.Instance.GetBackViewItemImage("img_status_online"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.ONLINE_MOBILE, ResourceManager.Instance.GetBackViewItemImage("img_status_online_mobile"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.SKYPE_ME, ResourceManager.Instance.GetBackViewItemImage("img_status_skype_me"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.AWAY, ResourceManager.Instance.GetBackViewItemImage("img_status_away"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.AWAY_MOBILE, ResourceManager.Instance.GetBackViewItemImage("img_status_away_mobile"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.NOT_AVAILABLE, ResourceManager.Instance.GetBackViewItemImage("img_status_not_available"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.NOT_AVAILABLE_MOBILE, ResourceManager.Instance.GetBackViewItemImage("img_status_not_available_mobile"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.DO_NOT_DISTURB, ResourceManager.Instance.GetBackViewItemImage("img_status_dnd"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.CALL_FORWARDED, ResourceManager.Instance.GetBackViewItemImage("img_status_call_fwd"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.OFFLINE_WITH_VOICEMAIL, ResourceManager.Instance.GetBackViewItemImage("img_status_offline_vm"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.OFFLINE, ResourceManager.Instance.GetBackViewItemImage("img_status_offline"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.PENDING, ResourceManager.Instance.GetBackViewItemImage("img_status_pending"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.BLOCKED, ResourceManager.Instance.GetBackViewItemImage("img_status_blocked"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.SKYPEOUT, ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.SKYPEOUT_OFFLINE, ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout_offline"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.SKYPEOUT_BLOCKED, ResourceManager.Instance.GetBackViewItemImage("img_status_skypeout_blocked"));
			imageHt.Add(ContactSelectForm.backImageKey + PresenceStatus.Status.INVISIBLE, ResourceManager.Instance.GetBackViewItemImage("img_hdr_status_invisible"));
		}

		/// <summary>
		/// Fills listView1, ImageList, BackImageList and contactList in one pass order, so index i
		/// refers to the same buddy in all four.
		/// </summary>
		private void SelectContacts(ContactManager buddyList)
		{
			this.listView1.Items.Clear();
			int count = buddyList.FetchSize();

			// label1 is hidden when there are contacts and brought to the front when there are
			// none.
			if (count > 0)
				this.label1.Visible = false;
			else
			{
				this.label1.Visible = true;
				this.label1.BringToFront();
			}

			this.listView1.ImageList = new ArrayList();
			this.listView1.BackImageList = new ArrayList();

			for (int i = 0; i < count; i++)
			{
				// A status missing from imageHt makes the Hashtable indexer return null, so a null
				// image is added and the indexes still line up.
				this.listView1.ImageList.Add((System.Drawing.Image)imageHt[buddyList.FetchBuddyAt(i).Status]);
				this.listView1.BackImageList.Add((System.Drawing.Image)imageHt[ContactSelectForm.backImageKey + buddyList.FetchBuddyAt(i).Status]);
			}

			contactList = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				string fullName = buddyList.FetchBuddyAt(i).FullName;
				// Falls back to SkypeName when the full name is empty or only whitespace. For
				// example, "  " trims to length 0.
				if (fullName.Trim().Length < 1)
					fullName = buddyList.FetchBuddyAt(i).SkypeName;

				using (Graphics g = this.CreateGraphics())
				{
					// Leaves 40 pixels of the list width unused. On a 320-pixel list, the name is
					// shortened to fit 280 pixels.
					fullName = WordWrap.GetOmittedText(this.listView1.Width - 40, fullName, this.Font, g);
				}

				ListItem item = new ListItem();
				item.Text = fullName;
				// The item's image index equals its position, matching the order in which the
				// image lists were filled.
				item.ImageIndex = i;
				this.listView1.Items.Add(item);
				this.contactList.Add(buddyList.FetchBuddyAt(i));
			}

			if (this.listView1.Items.Count > 0)
				this.listView1.SelectedIndex = 0;
		}
		#endregion
		#region Event

		protected override void CaptureKeys()
		{
			// Of the two hook handlers below, Talk does nothing and End cancels.
			hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
		}

		protected override void hook_TalkKeyPressed(object sender, EventArgs e)
		{
		}

		protected override void hook_EndKeyPressed(object sender, EventArgs e)
		{
			// The End key acts as Cancel.
			this.menuItem2_Click(sender, e);
		}

		protected override void SetUIforPortrait(int panelHeight)
		{
			// The panel spans the screen width and the client height, and the list fills the
			// panel. The list is refilled after every layout change.
			this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
			this.listView1.Bounds = new Rectangle(0, 0, this.listView1.Parent.Width, this.listView1.Parent.Height);
			this.ShowParticipantsList();
		}

		protected override void SetUIforLandscape(int panelHeight)
		{
			this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
			this.listView1.Bounds = new Rectangle(0, 0, this.listView1.Parent.Width, this.listView1.Parent.Height);
			this.ShowParticipantsList();
		}

		protected override void SetUIforTreo(int panelHeight)
		{
			this.mainPanel.Bounds = new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, this.ClientSize.Height);
			this.listView1.Bounds = new Rectangle(0, 0, this.listView1.Parent.Width, this.listView1.Parent.Height);
			this.ShowParticipantsList();
		}

		/// <summary>
		/// With participants, removes label1 and fills the list. With a null or empty result, sets
		/// the empty text, disables Select and removes listView1 from the form's controls.
		/// </summary>
		private void ShowParticipantsList()
		{
			ContactManager list = chatRoom.FetchParticipants();

			if (list != null && list.FetchSize() > 0)
			{
				this.Controls.Remove(this.label1);
				this.SelectContacts(list);
			}
			else
			{
				this.label1.Text = ResourceManager.Instance.GetResourceString("empty_list_contacts");

				this.menuItem1.Enabled = false;
				this.Controls.Remove(this.listView1);
			}
		}
		#endregion
	}
}
