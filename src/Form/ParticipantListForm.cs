/*
 * Shows the participants of a chat room under a header with the user's own status icon, name,
 * chat-type icon and topic, and returns the picked participant to the caller through
 * DataRepository's TempDataModel. ChatRoom must be set before the form loads, because Load,
 * InitHeader, RefleshData and menuItem1_Click read it. Call (menu, long tap or the green key)
 * closes with CLICK_LEFT, and the Closing handler then copies the selected contact and sets ExeRlt
 * to OK. Any other close leaves CLICK_RIGHT and yields CANCEL. Engine connection callbacks are
 * marshalled to the UI thread to start or stop the logo animation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Component;
using Alteno.Engine;
using Alteno.Model;
using Alteno.Framework;
using Alteno.Utils;

namespace Alteno.Form
{
	/// <summary>
	/// Summary description for ParticipantListForm.
	/// </summary>
	public class ParticipantListForm : BaseForm, AlteNoControllerInterface
	{		
		/// <summary>
		/// Must be assigned through ChatRoom before Load runs; it is dereferenced directly there
		/// and in the other handlers.
		/// </summary>
		private ChatRoom chatRoom=null;
		public ChatRoom ChatRoom
		{
			set{chatRoom=value;}
			get{return chatRoom;}
		}		

		/// <summary>
		/// Written by ConnectionBegins and ConnectionEnds, then read by CallbackRefreshConnection
		/// on the UI thread to decide whether the logo animation starts or stops.
		/// </summary>
		private bool isConnection = false;
		private Object refreshConnectionSyncLock = new Object();
		/// <summary>
		/// Drives the animated logo; InitHeader binds it to logoImage.
		/// </summary>
		private LogoRefresh refreshLogo = new LogoRefresh(false);
		/// <summary>
		/// Holds the last presence chosen through the status icon.
		/// </summary>
		private Alteno.Model.PresenceStatus.Status selfstatus;

		private MenuItem menuItem1;
		private MenuItem menuItem2;

		private Alteno.Component.ContactsListView participantsView;		
		private System.Windows.Forms.Panel headPanel;
		private System.Windows.Forms.PictureBox logoImage;
		private System.Windows.Forms.PictureBox statusIcon;
		private System.Windows.Forms.PictureBox typeIcon;
		private System.Windows.Forms.Label fullName;
		private System.Windows.Forms.Label topic;
		private System.Windows.Forms.Panel ParticipantsPanel;
		private System.Windows.Forms.Label ParticipantsLabel;
		private MainMenu mainMenu1;

		public ParticipantListForm()
		{
			InitializeComponent();		

			// Starting at CLICK_RIGHT makes any close that does not go through menuItem1_Click
			// count as a cancel in the Closing handler.
			base.ClickState = ClickStates.CLICK_RIGHT;
			// Sets the hold threshold after which the list raises LongTap, which acts like Call.
			this.participantsView.HoldTime = 0.5f;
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
            this.participantsView = new Alteno.Component.ContactsListView();
            this.headPanel = new System.Windows.Forms.Panel();
            this.topic = new System.Windows.Forms.Label();
            this.fullName = new System.Windows.Forms.Label();
            this.typeIcon = new System.Windows.Forms.PictureBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.logoImage = new System.Windows.Forms.PictureBox();
            this.ParticipantsPanel = new System.Windows.Forms.Panel();
            this.ParticipantsLabel = new System.Windows.Forms.Label();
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
            // participantsView
            // 
            this.participantsView.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.participantsView.ItemHeight = 23;
            this.participantsView.Location = new System.Drawing.Point(0, 70);
            this.participantsView.Size = new System.Drawing.Size(320, 130);
            this.participantsView.LongTap += new System.EventHandler(this.participantsView_LongTap);
            this.participantsView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_Click);
            this.participantsView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.button_KeyPress);
            // 
            // headPanel
            // 
            this.headPanel.Controls.Add(this.topic);
            this.headPanel.Controls.Add(this.fullName);
            this.headPanel.Controls.Add(this.typeIcon);
            this.headPanel.Controls.Add(this.statusIcon);
            this.headPanel.Controls.Add(this.logoImage);
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Size = new System.Drawing.Size(320, 47);
            // 
            // topic
            // 
            this.topic.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.topic.Location = new System.Drawing.Point(70, 28);
            this.topic.Size = new System.Drawing.Size(216, 18);
            this.topic.Text = "label1";
            // 
            // fullName
            // 
            this.fullName.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.fullName.Location = new System.Drawing.Point(70, 5);
            this.fullName.Size = new System.Drawing.Size(216, 18);
            this.fullName.Text = "label1";
            // 
            // typeIcon
            // 
            this.typeIcon.Location = new System.Drawing.Point(43, 25);
            this.typeIcon.Size = new System.Drawing.Size(16, 16);
            // 
            // statusIcon
            // 
            this.statusIcon.Location = new System.Drawing.Point(43, 4);
            this.statusIcon.Size = new System.Drawing.Size(16, 16);
            this.statusIcon.Click += new System.EventHandler(this.statusIcon_Click);
            // 
            // logoImage
            // 
            this.logoImage.Location = new System.Drawing.Point(5, 5);
            this.logoImage.Size = new System.Drawing.Size(32, 32);
            // 
            // ParticipantsPanel
            // 
            this.ParticipantsPanel.Controls.Add(this.ParticipantsLabel);
            this.ParticipantsPanel.Location = new System.Drawing.Point(0, 47);
            this.ParticipantsPanel.Size = new System.Drawing.Size(319, 23);
            // 
            // ParticipantsLabel
            // 
            this.ParticipantsLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.ParticipantsLabel.Location = new System.Drawing.Point(5, -1);
            this.ParticipantsLabel.Size = new System.Drawing.Size(165, 23);
            this.ParticipantsLabel.Text = "<#> Participants:";
            // 
            // ParticipantListForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.ParticipantsPanel);
            this.Controls.Add(this.headPanel);
            this.Controls.Add(this.participantsView);
            this.Menu = this.mainMenu1;
            this.Load += new System.EventHandler(this.ParticipantListForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ParticipantListForm_Closing);
        }

		/// <summary>
		/// A long tap on a participant behaves exactly like the Call menu item.
		/// </summary>
		private void participantsView_LongTap(object sender, System.EventArgs e)
		{
			this.menuItem1_Click(sender,e);
		}

		private void ParticipantListForm_Load(object sender, System.EventArgs e)
		{	
			this.Text = ResourceManager.Instance.GetResourceString("product_name_short");
            
			int count = chatRoom.FetchParticipantsSize();

			string ptext = "";
			// Counts of 0 and 1 both use the singular string; for example, 3 uses the plural
			// string with "3" filled in.
			if (count < 2)
				ptext = ResourceManager.Instance.GetResourceString("participant_list_singular",count.ToString());
			else
				ptext = ResourceManager.Instance.GetResourceString("participant_list_plural",count.ToString());

			this.ParticipantsLabel.Text = ptext;

			this.InitHeader();
		
			LoadMenuText();
			this.ResLoaded = true;
		}

		/// <summary>
		/// Public so the layout handlers can rerun it after label widths change. The Graphics
		/// object is only used to measure text for truncation, and it is disposed in finally even
		/// if a step throws.
		/// </summary>
		public void InitHeader()
		{
			Graphics g = null;
			try
			{
				g = this.CreateGraphics();
				this.refreshLogo.LogoPictureBox = this.logoImage;
				this.refreshLogo.SetDefaultImage();
				this.RefreshUserInfo(g);
				this.RefreshStatusIcon(chatRoom.Type);
				string topicText = AltenoUtils.Trim(chatRoom.Topic);
				// Falls back to the room's name when the topic is empty after trimming.
				if (AltenoUtils.IsEmpty(topicText))
					topicText = AltenoUtils.GetChatRoomName(chatRoom);				
				
				// Truncates the topic to the label width less 20 pixels; with the designer width
				// of 216, the text gets 196 pixels.
				topicText = WordWrap.GetOmittedText(this.topic.Size.Width-20,topicText,this.topic.Font,g);
							
				this.topic.Text = topicText;				
			}
			finally
			{
				if (g!=null)
					g.Dispose();
			}
		}

		private void RefreshUserInfo(Graphics g)
		{
			Image stateImg = AltenoUtils.GetUserStateImage();
			this.statusIcon.Image = stateImg;
			string name = ConfigManager.Instance.Username;
			// Truncates the username to the label width less 8 pixels.
			name = WordWrap.GetOmittedText(this.fullName.Width-8,name,this.fullName.Font,g);  
			this.fullName.Text = name;
		}

		/// <summary>
		/// Any type other than multi-party or single-party chat gets the missed-chat icon.
		/// </summary>
		private void RefreshStatusIcon(ChatRoom.ChatType type)
		{			
			Image typeImg=null;
			if (type == ChatRoom.ChatType.MULTI_PARTY_CHAT)
				typeImg = ResourceManager.Instance.GetImage("img_hdr_chat_multi");
			else
			{
				if (type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
					typeImg = ResourceManager.Instance.GetImage("img_hdr_chat");
				else
					typeImg = ResourceManager.Instance.GetImage("img_hdr_chat_missed");
			}
			this.typeIcon.Image = typeImg;
		}
		
		/// <summary>
		/// Backspace closes like Done. Escape records CANCEL and closes; ClickState is still
		/// CLICK_RIGHT then, so the Closing handler writes CANCEL as well.
		/// </summary>
		private void button_KeyPress(object sender, KeyPressEventArgs e) 
		{
			switch(e.KeyChar)
			{
				case '\b' : this.menuItem2_Click(sender,e); break;
				case '\u001B' : Alteno.Model.DataRepository.Instance.TempDataModel.ExeRlt = Alteno.Model.ExeResult.CANCEL; this.Close();  break;
			}			
		}

		/// <summary>
		/// Escape and Back both end in menuItem2_Click, and every other key is ignored here.
		/// </summary>
		private void button_Click(object sender, KeyEventArgs e) 
		{
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape : this.menuItem2_Click(sender,e); return;
				case System.Windows.Forms.Keys.Back	  : break;
				default								  : return;
			}
			
			this.menuItem2_Click(sender,e);
		}


		/// <summary>
		/// Closes only when the room has at least one participant. CLICK_LEFT makes the Closing
		/// handler copy the selected contact into TempDataModel.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{	
			if (this.chatRoom.FetchParticipantsSize() > 0)
			{
				this.ClickState = ClickStates.CLICK_LEFT;	
				this.Close();
			}
		}

		private void statusIcon_Click(object sender, System.EventArgs e)
		{			
			// Opens a list query seeded with the current status; nothing changes unless the user
			// accepts a choice (CLICK_LEFT).
			ListQueryForm lqf = AltenoUtils.alertListQuery("SM-2",Alteno.Model.DataRepository.Instance.SelfInfo.Status);
			if (lqf.State == ClickStates.CLICK_LEFT)
			{			
				ListItem item = lqf.SelectItem;
				// ImageIndex 0 to 3 maps to ONLINE, AWAY, NOT_AVAILABLE and INVISIBLE, and other
				// indexes are ignored. Each branch stores the status in SelfInfo before calling
				// GetUserStateImage, so the icon shows the new status. It then asks the engine to
				// change status, passing this form as the controller.
				switch(item.ImageIndex)
				{
					case 0 : this.selfstatus = Alteno.Model.PresenceStatus.Status.ONLINE;
							 Alteno.Model.DataRepository.Instance.SelfInfo.Status = this.selfstatus;
							 Image img = AltenoUtils.GetUserStateImage();
							 this.statusIcon.Image = img;
							 AlteNoEngine.Instance.ChangeStatus(Alteno.Model.PresenceStatus.Status.ONLINE,this);
							 break;
					case 1 : this.selfstatus = Alteno.Model.PresenceStatus.Status.AWAY;								
							 Alteno.Model.DataRepository.Instance.SelfInfo.Status = this.selfstatus;
							 Image img1 = AltenoUtils.GetUserStateImage();
							 this.statusIcon.Image = img1;
							 AlteNoEngine.Instance.ChangeStatus(Alteno.Model.PresenceStatus.Status.AWAY,this);
							 break;
					case 2 : this.selfstatus = Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE;
							 Alteno.Model.DataRepository.Instance.SelfInfo.Status = this.selfstatus;
							 Image img2 = AltenoUtils.GetUserStateImage();
							 this.statusIcon.Image = img2;
							 AlteNoEngine.Instance.ChangeStatus(Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE,this);
							 break;
					case 3 : this.selfstatus = Alteno.Model.PresenceStatus.Status.INVISIBLE;
							 Alteno.Model.DataRepository.Instance.SelfInfo.Status = this.selfstatus;
							 Image img3 = AltenoUtils.GetUserStateImage();
							 this.statusIcon.Image = img3;
							 AlteNoEngine.Instance.ChangeStatus(Alteno.Model.PresenceStatus.Status.INVISIBLE,this);
							 break;
					default:break;
				}
			}		  
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{	
			this.Close();
		}

		/// <summary>
		/// Hooks only the green key, whose press arrives at hook_TalkKeyPressed and acts like Call.
		/// </summary>
		protected override void CaptureKeys()
		{
			this.hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.GREENKEY);			
		}

		protected override void hook_TalkKeyPressed(object sender, EventArgs e)
		{
			this.menuItem1_Click(sender,e);
		}

		/// <summary>
		/// Copies status, full name, Skype name and BuddyId (the closing handler hands it on as
		/// the call's destination) into new Contacts. The participant set is cloned before
		/// sorting, which leaves the room's own order untouched.
		/// </summary>
		public override void RefleshData()
		{			
			ContactsList cl = new ContactsList();
			ContactManager cm = this.chatRoom.FetchParticipants().Clone();
			cm.Sort();
			int size = cm.FetchSize();
			for(int i=0;i<size;i++)
			{
				Contacts rcvr = cm.FetchBuddyAt(i);
				Contacts temp = new Contacts();
				temp.Status = rcvr.Status;
				temp.FullName = rcvr.FullName;
				temp.SkypeName = rcvr.SkypeName;
				temp.BuddyId = rcvr.BuddyId;
				cl.Add(temp);					
			}
			// Focusing the list lets its KeyDown and KeyPress handlers receive the hardware keys.
			this.participantsView.UpdateContactsItem(cl);
			this.participantsView.Focus();		
		}
		
		/// <summary>
		/// Stretches the header to the form width and shrinks the labels by fixed right margins.
		/// InitHeader is rerun so truncation matches the new widths. The list then fills the space
		/// below the header and participant panel.
		/// </summary>
		protected override void SetUIforPortrait(int panelHeight)
		{
			this.headPanel.Width = this.Width;			
			this.fullName.Width = this.Width-fullName.Left-30;
			this.topic.Width = this.Width-topic.Left-20;
			this.InitHeader();
			this.participantsView.ItemHeight = 23;			
			this.participantsView.Bounds = new Rectangle(0, this.headPanel.Height+this.ParticipantsPanel.Height, Width, Height-this.headPanel.Height-this.ParticipantsPanel.Height);
						
		}

		protected override void SetUIforLandscape(int panelHeight)
		{			
			this.headPanel.Width = this.Width;			
			this.fullName.Width = this.Width-fullName.Left-30;
			this.topic.Width = this.Width-topic.Left-20;
			this.InitHeader();
			this.participantsView.ItemHeight = 23;			
			// Subtracts ParticipantsLabel's height rather than ParticipantsPanel's; both are 23 in
			// the designer, so the list height matches portrait.
			this.participantsView.Bounds = new Rectangle(0, this.headPanel.Height+this.ParticipantsPanel.Height, Width, Height-this.ParticipantsLabel.Height-this.headPanel.Height);			
		}

		/// <summary>
		/// Also widens ParticipantsPanel and keeps the list's current item height instead of
		/// resetting it to 23.
		/// </summary>
		protected override void SetUIforTreo(int panelHeight)
		{
			this.headPanel.Width = this.Width;			
			this.fullName.Width = this.Width-fullName.Left-30;
			this.topic.Width = this.Width-topic.Left-30;					
			this.ParticipantsPanel.Width = this.Width;
			this.InitHeader();
			this.participantsView.Bounds = new Rectangle(0, this.headPanel.Height+this.ParticipantsPanel.Height, Width, Height-this.ParticipantsLabel.Height-this.headPanel.Height);
		}

		#region AlteNoConntrollerInterface

		public bool InBackground
		{
			// Always reports foreground.
			get{return false;}
		}

		public void HandleRefresh(AlteNoControllerInterfaceFields eventId)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Can be called from outside the UI thread; Invoke runs the callback on it. If the form is
		/// already disposed, the exception is logged instead of propagated.
		/// </summary>
		public void ConnectionBegins()
		{
			try
			{
				this.isConnection = true;									
				this.Invoke((EventHandler)this.CallbackRefreshConnection);					
			}
			catch(System.ObjectDisposedException e)
			{
				Logger.Log.Error("At ConnectionBegins :" + e.Message);
			}
		}

		public void ConnectionEnds()
		{
			try
			{
				this.isConnection = false;				
				this.Invoke((EventHandler)this.CallbackRefreshConnection);			
			}
			catch(System.ObjectDisposedException e)
			{
				Logger.Log.Error("At ConnectionEnds :" + e.Message);
			}
		}

		/// <summary>
		/// Pumps pending messages first, then starts or stops the logo animation according to
		/// isConnection.
		/// </summary>
		private void CallbackRefreshConnection(Object o, EventArgs e)
		{
			Application.DoEvents();
			if (this.isConnection)
			{				
				this.refreshLogo.StartRefreshImage();
			}			
			else
			{				
				this.refreshLogo.StopRefreshImage();				 
			}	
		}
		#endregion

		/// <summary>
		/// For CLICK_LEFT, the selected item is cast to Contacts, so a valid selection is required.
		/// Its name, full name, status and BuddyId go to TempDataModel with OK. Resetting
		/// ClickState to CLICK_RIGHT makes any later close default to cancel.
		/// </summary>
		private void ParticipantListForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{	
			if (this.ClickState == ClickStates.CLICK_LEFT)
			{	
				Contacts contact = (Contacts)this.participantsView.Items[this.participantsView.SelectedIndex];
				Alteno.Model.DataRepository.Instance.TempDataModel.SkypeName = contact.SkypeName;				
				Alteno.Model.DataRepository.Instance.TempDataModel.FullName = contact.FullName;
				Alteno.Model.DataRepository.Instance.TempDataModel.Status = contact.Status;
				Alteno.Model.DataRepository.Instance.TempDataModel.BuddyId = contact.BuddyId;
				Alteno.Model.DataRepository.Instance.TempDataModel.ExeRlt = Alteno.Model.ExeResult.OK;
			}
			else if (this.ClickState == ClickStates.CLICK_RIGHT) 
				Alteno.Model.DataRepository.Instance.TempDataModel.ExeRlt = Alteno.Model.ExeResult.CANCEL;

			this.ClickState = ClickStates.CLICK_RIGHT;
		}

		/// <summary>
		/// Fills the menu captions from resources at Load; the designer leaves them blank.
		/// </summary>
		private void LoadMenuText()
		{
			this.menuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_call");
			this.menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_done");
		}
	}
}
