/*
 * Runs the main signed-in screen: four tab pages (all, online and SkypeOut contacts, plus chats)
 * switched by naviBar, with a quick-search overlay that filters the visible contact tab. Contact
 * edits are applied to DataRepository.Instance.BuddyList and the views first, then sent to
 * AlteNoEngine, and the matching server response later confirms or undoes them. Engine results
 * come in through the ProcessResponse overloads, which queue them under syncResponse;
 * processResponseTimer drains that queue on the UI thread every 2000 ms through
 * ProcessCurResponse. HandleRefresh only raises isChangeData, which CallbackRefreshData polls
 * every 1000 ms, while refreshAuthTimer shows pending authorization requests every 30000 ms. Two
 * SystemState watchers and callInterceptionTimer bring this window back to the foreground after a
 * local call.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alteno.Engine;
using Alteno.Utils;
using Alteno.Component;
using Alteno.Model;
using Alteno.Framework;
using Microsoft.WindowsMobile.Status;
using System.Reflection;
using Status = Alteno.Model.PresenceStatus.Status;
namespace Alteno.Form
{
	/// <summary>
	/// Most public members are entry points for the engine and other forms: HandleRefresh,
	/// ConnectionBegins, ConnectionEnds, InBackground, the ProcessResponse overloads, ResetForm,
	/// RefleshData and openChat. ContactsListForm_Load must run before the timers, the lock objects
	/// and the phone watchers exist.
	/// </summary>
	public class ContactsListForm : BaseForm, AlteNoControllerInterface
	{
        #region Member variables
		/// <summary>
		/// Records the last user action in actionType. In the shown code the value is read only
		/// when an HTTP_STATE_LOGOUT response succeeds, where EIXT_ACTION exits the application and
		/// SIGNOUT_ACTION does nothing further.
		/// </summary>
		public enum ActionType : int
		{
            REFRESH_FIRST = 1,
            REFRESH_NOT_FIRST = 2,
            /// <summary>
            /// Set by contactExitMenuItem_Click. The identifier is used as spelled wherever the
            /// code refers to it.
            /// </summary>
            EIXT_ACTION = 3,
            SIGNOUT_ACTION = 4,
            REMOVE_CHAT_ACTION = 5,
            DEFAULT_ACTION = 6,
            CHANGE_STATUS_ACTION = 7 ,
            OPEN_CHAT_FROM_CHATlIST = 8,
            DIAL_ACTION = 9,
            ADD_CONTACT_ACTION = 10,
            DIAL_NUMBER_ACTION = 11,
            EDIT_SKYPEOUT_ACTION = 12,
            ADD_SKYPEOUT_ACTION = 13
		}
        /// <summary>
        /// Watches a system property given by a numeric SystemProperty value in Load.
        /// PhoneTalking_Changed tests this object as the sender, so the field and its subscription
        /// must stay paired.
        /// </summary>
        private SystemState PhoneTalking;
        /// <summary>
        /// Subscribed to PhoneRing_Changed. A new value of 0 arms callInterceptionTimer while
        /// isLocalCalling is set.
        /// </summary>
        private SystemState PhoneRing;
        /// <summary>
        /// A one-shot 500 ms timer created in Load. PhoneRing_Changed enables it, and
        /// callInterceptionTimer_Tick disables it first thing.
        /// </summary>
        private Timer callInterceptionTimer;
        /// <summary>
        /// Static, so it can be reached as ContactsListForm.isLocalCalling without an instance. A
        /// successful, non-cancelled HTTP_STATE_PREPARE_CALL response sets it.
        /// PhoneTalking_Changed, PhoneRing_Changed and callInterceptionTimer_Tick clear it. Both
        /// phone-state handlers ignore every event while it is false.
        /// </summary>
        public static bool isLocalCalling = false;
        /// <summary>
        /// Set to true when PhoneTalking reports a nonzero value during a local call.
        /// callInterceptionTimer_Tick acts only while it is false.
        /// </summary>
        private bool isLocalTalking = false;
        /// <summary>
        /// The full path of the executing assembly's first module. findInstance uses it as the
        /// window title to look up, so this form's own process window is the one brought forward.
        /// </summary>
        private static string path = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
        /// <summary>
        /// In seconds. InitializeContactsScreenHeader multiplies it by 1000, so 5 * 60 = 300 s
        /// gives a 300000 ms refresh of the header labels.
        /// </summary>
        private const int REFRESH_LAST_TIME = 5 * 60;
        /// <summary>
        /// Set up in InitializeComponent with a 30000 ms interval. Each tick runs
        /// RefreshAuthResponse.
        /// </summary>
        private System.Windows.Forms.Timer refreshAuthTimer;
        /// <summary>
        /// Created again by every call to InitializeContactsScreenHeader, which disposes the
        /// previous instance first. CloseTimer and OpenTimer assume it already exists.
        /// </summary>
        private System.Windows.Forms.Timer refreshLastTimeTimer;
        /// <summary>
        /// Ticks every 1000 ms into CallbackRefreshData, which turns isChangeData into a list
        /// update on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer refreshIsChangeDataTimer;
        /// <summary>
        /// Assigned only in ContactsListForm_Load, not here. HandleRefresh and CallbackRefreshData
        /// both lock it, so they rely on Load having run.
        /// </summary>
        private object refreshDataSyncLock;
        /// <summary>
        /// Written by HandleRefresh and read and cleared by CallbackRefreshData, always under
        /// refreshDataSyncLock.
        /// </summary>
        private bool isChangeData;
        /// <summary>
        /// True between ConnectionBegins and ConnectionEnds. It selects the text from
        /// GetLastDateTimeSpace and whether refreshLogo animates.
        /// </summary>
        private bool isConnection = false;
        private object refreshConnectionSyncLock = new object();
        /// <summary>
        /// Set to true by the Popup event that all three context menus share, and reset to false by
        /// every list's MouseDown. The MouseUp and LongTap handlers check it so the tap that
        /// follows a shown menu does not open a second one.
        /// </summary>
        private bool isContextMenuShowing = false;
        private System.Windows.Forms.Timer processResponseTimer;
        /// <summary>
        /// Queue of ActionResponse objects waiting for ProcessAllResponse. Load replaces it with a
        /// fresh list. It is guarded by syncResponse.
        /// </summary>
        private ArrayList listResponse = new ArrayList();
        /// <summary>
        /// Lets ProcessAllResponse skip the loop when nothing was queued since the last tick. It is
        /// set together with each Add to listResponse.
        /// </summary>
        private bool hasResponse = false;
        /// <summary>
        /// The lock shared by the ProcessResponse overloads, which run on the callers' threads, and
        /// ProcessAllResponse, which runs on the UI thread. Load replaces this object.
        /// </summary>
        private object syncResponse = new object();
        /// <summary>
        /// The last action started from this screen. It is compared only in the HTTP_STATE_LOGOUT
        /// branch of ProcessCurResponse.
        /// </summary>
        private ContactsListForm.ActionType actionType;
        /// <summary>
        /// A synchronized list of the authorization requests already shown. RefreshAuthResponse
        /// checks Contains before showing one, so the same request object is never presented twice.
        /// The shown code only ever adds to it.
        /// </summary>
        private ArrayList authorList = ArrayList.Synchronized(new ArrayList(10));
        /// <summary>
        /// True while RefreshAuthResponse has its modal dialogs open. A timer tick that arrives
        /// during that time then does nothing.
        /// </summary>
        private bool isProcess = false;
        /// <summary>
        /// Set to true in Activated and false in Deactivate. Create-chat handling repaints the chat
        /// list only while it is true.
        /// </summary>
        private bool isActived;
        private bool contactsChangedFlag = true;
        /// <summary>
        /// When true, the next ProcessAllResponse tick that sees unread chat messages repaints
        /// naviBar once and clears it. openChat and chatOpenItem_Click set it again.
        /// </summary>
        private bool isRefreshNaviBar = true;
        /// <summary>
        /// Tab index 0 in naviBar. InitailizeTabBar fixes the order: 0 all contacts, 1 online, 2
        /// SkypeOut, 3 chats. Every index test in this class depends on that order.
        /// </summary>
        private Alteno.Component.TabPage allContactsTabPage;
        private ContactsListView allContactsListView;
        private Alteno.Component.TabPage onlineContactsTabPage;
        private ContactsListView onlineContactsListView;
        private Alteno.Component.TabPage skypeOutContactsTabPage;
        private ContactsListView skypeOutContactsListView;
        private Alteno.Component.TabPage chatTabPage;
        private ChatListView chatListView;
        private TabBar naviBar;
        private Panel contactsHeaderPanel;
        private PictureBox productLogoPictureBox;
        private PictureBox PresenceStatusPictureBox;
        private Label userNameLabel;
        private Label lastUpdatedLabel;
        /// <summary>
        /// Its Enabled flag doubles as the quick-search mode switch. QuickSearchMode turns it on,
        /// NormalView_Click turns it off, and getSelectContact, checkSelectContact, RefleshListView
        /// and the key handlers all branch on it.
        /// </summary>
        private Panel quickSearchPanel;
        /// <summary>
        /// Shows the filtered contacts while quick search is on. getSelectContact reads the
        /// selection from here in that mode.
        /// </summary>
        private ContactsListView quickSearchListView;
        private PictureBox contextPictureBox;
        private PictureBox contactsFilterPictureBox;
        private TextBox filterTextInputTextBox;
        private MenuItem contactCallMenuItem1;
        private MenuItem contactMenuItem;
        private MenuItem contactChatMenuItem;
        private MenuItem contactRefreshMenuItem;
        private MenuItem contactChangeStatusMenuItem;
        private MenuItem contactAddMenuItem;
        private MenuItem contactAddSkypeMenuItem;
        private MenuItem contactEditSkypeMenuItem;
        private MenuItem contactRemoveMenuItem;
        private MenuItem contactSkypeOutMenuItem;
        private MenuItem contactOptionMenuItem;
        private MenuItem contactHelpMenuItem;
        private MenuItem contactAboutMenuItem;
        private MenuItem contactSignOutMenuItem;
        private MenuItem contactExitMenuItem;
        private MenuItem contactNormalViewItem;
        private MenuItem separator1;
        private MenuItem separator2;
        private MenuItem separator3;
        private MenuItem separator4;
        private MenuItem separator5;
        private MenuItem separator6;
        private MenuItem separator7;
        private MenuItem separator8;
        private MenuItem separator9;
        private MenuItem separator10;
        private MenuItem separator11;
        private MenuItem separator12;
        private MenuItem separator13;
        private MenuItem separator14;
        private MenuItem separator15;
        private MenuItem separator16;
        private MainMenu chatMainMenu;
        private MenuItem chatOpenItem;
        private MenuItem chatMenuItem;
        private MenuItem chatRemoveItem;
        private MenuItem chatCallItem;
        private MenuItem chatSkypeOutItem;
        private MenuItem chatRefreshItem;
        private MenuItem chatChangeStatusItem;
        private MenuItem chatOptionItem;
        private MenuItem chatAboutItem;
        private MenuItem chatHelpItem;
        private MenuItem chatSignOutItem;
        private MenuItem chatExitItem;
        private MenuItem chatSeparator1;
        private MenuItem chatSeparator2;
        private MenuItem chatSeparator3;
        private MenuItem chatSeparator4;
        /// <summary>
        /// The status picked in contactChangeStatusMenuItem_Click. A successful
        /// HTTP_STATE_SET_MY_STATUS response writes it back to SelfInfo.
        /// </summary>
        private Status selfstatus;
        /// <summary>
        /// The status before the last change request. A failed HTTP_STATE_SET_MY_STATUS response
        /// restores it and redraws the presence icon.
        /// </summary>
        private Status previousStatus;
        /// <summary>
        /// A chat room id passed to chatListView.UpdateContactsItem and then reset to "" after each
        /// use. A create-chat response whose temporary id equals it hands the finished room to
        /// ChatForm.
        /// </summary>
        private string lastChatRoomId;
        /// <summary>
        /// The raw, not lowercased, text from the last filter change.
        /// filterTextInputTextBox_TextChanged uses it to skip repeated events with the same text.
        /// </summary>
        private string oldSearchKey;
        private MenuItem chatBalanceMenuItem;
        private MenuItem balanceMenuItem;
        /// <summary>
        /// A 500 ms one-shot timer created in Load. OpenFocusTimer enables it after dialogs and
        /// actions, and CallbackFocusTimer then moves focus back to the active list.
        /// </summary>
        private Timer focusTimer;
        /// <summary>
        /// Shown for SKYPEOUT contacts, without a Chat item. contextMenu2 serves the other contacts
        /// and contextMenu3 the chat list.
        /// </summary>
        private ContextMenu contextMenu1;
        private ContextMenu contextMenu2;
        private ContextMenu contextMenu3;
        private MenuItem contextCallMenuItem1;
        private MenuItem contextSkypeOutMenuItem1;
        private MenuItem contextEditSkypeOutNumberMenuItem;
        private MenuItem contextRemoveContactMenuItem1;
        private MenuItem contextRefreshNowMenuItem1;
        private MenuItem contextCallMenuItem2;
        private MenuItem contextChatMenuItem2;
        private MenuItem contextSkypeOutMenuItem2;
        private MenuItem contextRemoveContactMenuItem2;
        private MenuItem contextRefreshNowMenuItem2;
        private MenuItem contextOpenMenuItem;
        private MenuItem contextRemoveChatMenuItem;
        private MenuItem contextCallMenuItem3;
        private MenuItem contextSkypeOutMenuItem3;
        private MenuItem contextRefreshNowMenuItem3;
        private MainMenu contactMainMenu;
        /// <summary>
        /// Created in the constructor. The shown code uses it nowhere else.
        /// </summary>
        private ProtocolMsgWindows protocolMsg;
        /// <summary>
        /// Constructed with false. InitializeContactsScreenHeader attaches it to
        /// productLogoPictureBox before CallbackRefreshConnection starts or stops its animation.
        /// </summary>
        private Alteno.Utils.LogoRefresh refreshLogo = new Alteno.Utils.LogoRefresh( false);
        #endregion

        #region Properties
        public bool ContactsChangedFlag
        {
            get{ return contactsChangedFlag; }
            set{contactsChangedFlag = value; }
        }

        public ChatListView ChatListView
        {
            get { return chatListView; }
            set { chatListView = value; }
        }

        public TabBar NaviBar
        {
            get { return naviBar; }
            set { naviBar = value; }
        }

        public TextBox FilterTextInputTextBox
        {
            get { return filterTextInputTextBox; }
            set { filterTextInputTextBox = value; }
        }

        public Panel QuickSearchPanel 
        {
            get { return quickSearchPanel; }
            set { quickSearchPanel = value;}
        }

        /// <summary>
        /// ProcessAllResponse reads this flag before repainting naviBar for unread messages.
        /// </summary>
        public bool IsRefreshNaviBar 
        {
            get { return isRefreshNaviBar; }
            set { isRefreshNaviBar = value; }        
        }

        /// <summary>
        /// Other code can set this before the chat tab reloads so UpdateContacts passes the id to
        /// chatListView.
        /// </summary>
        public string LastChatRoomId 
        {
            get { return lastChatRoomId; }
            set { lastChatRoomId = value; }        
        }

        public bool IsConnection 
        {
            get { return isConnection; }
            set { isConnection = value; }        
        }
        #endregion     

        #region Construction Methods
        //Constructor
        public ContactsListForm()
		{
			// Must come first, because every line below uses controls that it creates.
			InitializeComponent();
            protocolMsg = new ProtocolMsgWindows();
            // The four tab lists get the same HoldTime. quickSearchListView gets none and has no
            // LongTap handler.
            allContactsListView.HoldTime = 0.5f;
            onlineContactsListView.HoldTime = 0.5f;
            skypeOutContactsListView.HoldTime = 0.5f;
            chatListView.HoldTime = 0.5f;

            // Picks a layout from the primary screen's shape: equal width and height uses
            // SetUIforTreo, taller than wide uses SetUIforPortrait, anything else uses
            // SetUIforLandscape. The input panel's height is passed when it is enabled, so the
            // lists end above it. For example, a 240 by 240 screen with the panel off calls
            // SetUIforTreo(0). ContactsListForm_Activated repeats this choice.
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforTreo(panelHeight);
                }
                else
                {
                    this.SetUIforTreo(0);
                }
            }
            else if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforPortrait(panelHeight);
                }
                else
                {
                    this.SetUIforPortrait(0);
                }
            }
            else
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforLandscape(panelHeight);
                }
                else
                {
                    this.SetUIforLandscape(0);
                }
            }
        }

        protected override void Dispose( Boolean disposing )
        {
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.contactMainMenu = new System.Windows.Forms.MainMenu();
            this.contactCallMenuItem1 = new System.Windows.Forms.MenuItem();
            this.contactMenuItem = new System.Windows.Forms.MenuItem();
            this.contactNormalViewItem = new System.Windows.Forms.MenuItem();
            this.separator1 = new System.Windows.Forms.MenuItem();
            this.contactChatMenuItem = new System.Windows.Forms.MenuItem();
            this.contactSkypeOutMenuItem = new System.Windows.Forms.MenuItem();
            this.separator2 = new System.Windows.Forms.MenuItem();
            this.contactRefreshMenuItem = new System.Windows.Forms.MenuItem();
            this.contactChangeStatusMenuItem = new System.Windows.Forms.MenuItem();
            this.separator3 = new System.Windows.Forms.MenuItem();
            this.contactAddMenuItem = new System.Windows.Forms.MenuItem();
            this.contactAddSkypeMenuItem = new System.Windows.Forms.MenuItem();
            this.contactEditSkypeMenuItem = new System.Windows.Forms.MenuItem();
            this.contactRemoveMenuItem = new System.Windows.Forms.MenuItem();
            this.separator4 = new System.Windows.Forms.MenuItem();
            this.balanceMenuItem = new System.Windows.Forms.MenuItem();
            this.contactOptionMenuItem = new System.Windows.Forms.MenuItem();
            this.contactAboutMenuItem = new System.Windows.Forms.MenuItem();
            this.contactHelpMenuItem = new System.Windows.Forms.MenuItem();
            this.separator5 = new System.Windows.Forms.MenuItem();
            this.contactSignOutMenuItem = new System.Windows.Forms.MenuItem();
            this.contactExitMenuItem = new System.Windows.Forms.MenuItem();
            this.separator6 = new System.Windows.Forms.MenuItem();
            this.separator7 = new System.Windows.Forms.MenuItem();
            this.separator8 = new System.Windows.Forms.MenuItem();
            this.separator9 = new System.Windows.Forms.MenuItem();
            this.separator10 = new System.Windows.Forms.MenuItem();
            this.separator11 = new System.Windows.Forms.MenuItem();
            this.separator12 = new System.Windows.Forms.MenuItem();
            this.separator13 = new System.Windows.Forms.MenuItem();
            this.separator14 = new System.Windows.Forms.MenuItem();
            this.separator15 = new System.Windows.Forms.MenuItem();
            this.separator16 = new System.Windows.Forms.MenuItem();
            this.allContactsTabPage = new Alteno.Component.TabPage();
            this.allContactsListView = new Alteno.Component.ContactsListView();
            this.onlineContactsTabPage = new Alteno.Component.TabPage();
            this.onlineContactsListView = new Alteno.Component.ContactsListView();
            this.skypeOutContactsTabPage = new Alteno.Component.TabPage();
            this.skypeOutContactsListView = new Alteno.Component.ContactsListView();
            this.chatTabPage = new Alteno.Component.TabPage();
            this.chatListView = new Alteno.Component.ChatListView();
            this.naviBar = new Alteno.Component.TabBar();
            this.contactsHeaderPanel = new System.Windows.Forms.Panel();
            this.lastUpdatedLabel = new System.Windows.Forms.Label();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.PresenceStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.productLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.quickSearchPanel = new System.Windows.Forms.Panel();
            this.filterTextInputTextBox = new System.Windows.Forms.TextBox();
            this.contactsFilterPictureBox = new System.Windows.Forms.PictureBox();
            this.contextPictureBox = new System.Windows.Forms.PictureBox();
            this.quickSearchListView = new Alteno.Component.ContactsListView();
            this.chatMainMenu = new System.Windows.Forms.MainMenu();
            this.chatOpenItem = new System.Windows.Forms.MenuItem();
            this.chatMenuItem = new System.Windows.Forms.MenuItem();
            this.chatRemoveItem = new System.Windows.Forms.MenuItem();
            this.chatSeparator1 = new System.Windows.Forms.MenuItem();
            this.chatCallItem = new System.Windows.Forms.MenuItem();
            this.chatSkypeOutItem = new System.Windows.Forms.MenuItem();
            this.chatSeparator2 = new System.Windows.Forms.MenuItem();
            this.chatRefreshItem = new System.Windows.Forms.MenuItem();
            this.chatChangeStatusItem = new System.Windows.Forms.MenuItem();
            this.chatSeparator3 = new System.Windows.Forms.MenuItem();
            this.chatBalanceMenuItem = new System.Windows.Forms.MenuItem();
            this.chatOptionItem = new System.Windows.Forms.MenuItem();
            this.chatAboutItem = new System.Windows.Forms.MenuItem();
            this.chatHelpItem = new System.Windows.Forms.MenuItem();
            this.chatSeparator4 = new System.Windows.Forms.MenuItem();
            this.chatSignOutItem = new System.Windows.Forms.MenuItem();
            this.chatExitItem = new System.Windows.Forms.MenuItem();
            this.processResponseTimer = new System.Windows.Forms.Timer();
            this.refreshIsChangeDataTimer = new System.Windows.Forms.Timer();
            this.refreshAuthTimer = new System.Windows.Forms.Timer();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.contextCallMenuItem1 = new System.Windows.Forms.MenuItem();
            this.contextSkypeOutMenuItem1 = new System.Windows.Forms.MenuItem();
            this.contextEditSkypeOutNumberMenuItem = new System.Windows.Forms.MenuItem();
            this.contextRemoveContactMenuItem1 = new System.Windows.Forms.MenuItem();
            this.contextRefreshNowMenuItem1 = new System.Windows.Forms.MenuItem();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.contextCallMenuItem2 = new System.Windows.Forms.MenuItem();
            this.contextChatMenuItem2 = new System.Windows.Forms.MenuItem();
            this.contextSkypeOutMenuItem2 = new System.Windows.Forms.MenuItem();
            this.contextRemoveContactMenuItem2 = new System.Windows.Forms.MenuItem();
            this.contextRefreshNowMenuItem2 = new System.Windows.Forms.MenuItem();
            this.contextMenu3 = new System.Windows.Forms.ContextMenu();
            this.contextOpenMenuItem = new System.Windows.Forms.MenuItem();
            this.contextRemoveChatMenuItem = new System.Windows.Forms.MenuItem();
            this.contextCallMenuItem3 = new System.Windows.Forms.MenuItem();
            this.contextSkypeOutMenuItem3 = new System.Windows.Forms.MenuItem();
            this.contextRefreshNowMenuItem3 = new System.Windows.Forms.MenuItem();
            // 
            // contactMainMenu
            // 
            this.contactMainMenu.MenuItems.Add(this.contactCallMenuItem1);
            this.contactMainMenu.MenuItems.Add(this.contactMenuItem);
            // 
            // contactCallMenuItem1
            // 
            this.contactCallMenuItem1.Text = "Call";
            this.contactCallMenuItem1.Click += new System.EventHandler(this.contactCallMenuItem1_Click);
            // 
            // contactMenuItem
            // 
            this.contactMenuItem.MenuItems.Add(this.contactNormalViewItem);
            this.contactMenuItem.MenuItems.Add(this.separator1);
            this.contactMenuItem.MenuItems.Add(this.contactChatMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactSkypeOutMenuItem);
            this.contactMenuItem.MenuItems.Add(this.separator2);
            this.contactMenuItem.MenuItems.Add(this.contactRefreshMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactChangeStatusMenuItem);
            this.contactMenuItem.MenuItems.Add(this.separator3);
            this.contactMenuItem.MenuItems.Add(this.contactAddMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactAddSkypeMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactEditSkypeMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactRemoveMenuItem);
            this.contactMenuItem.MenuItems.Add(this.separator4);
            this.contactMenuItem.MenuItems.Add(this.balanceMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactOptionMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactAboutMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactHelpMenuItem);
            this.contactMenuItem.MenuItems.Add(this.separator5);
            this.contactMenuItem.MenuItems.Add(this.contactSignOutMenuItem);
            this.contactMenuItem.MenuItems.Add(this.contactExitMenuItem);
            this.contactMenuItem.Text = "Menu";
            this.contactMenuItem.Popup += new System.EventHandler(this.contactMenuItem_Popup);
            // 
            // contactNormalViewItem
            // 
            this.contactNormalViewItem.Text = "Normal View";
            this.contactNormalViewItem.Click += new System.EventHandler(this.NormalView_Click);
            // 
            // separator1
            // 
            this.separator1.Enabled = false;
            this.separator1.Text = "-";
            // 
            // contactChatMenuItem
            // 
            this.contactChatMenuItem.Text = "Chat";
            this.contactChatMenuItem.Click += new System.EventHandler(this.contactChatMenuItem_Click);
            // 
            // contactSkypeOutMenuItem
            // 
            this.contactSkypeOutMenuItem.Text = "SkypeOut";
            this.contactSkypeOutMenuItem.Click += new System.EventHandler(this.contactSkypeOutMenuItem_Click);
            // 
            // separator2
            // 
            this.separator2.Enabled = false;
            this.separator2.Text = "-";
            // 
            // contactRefreshMenuItem
            // 
            this.contactRefreshMenuItem.Text = "Refresh Now";
            this.contactRefreshMenuItem.Click += new System.EventHandler(this.contactRefreshMenuItem_Click);
            // 
            // contactChangeStatusMenuItem
            // 
            this.contactChangeStatusMenuItem.Text = "Change Online Status";
            this.contactChangeStatusMenuItem.Click += new System.EventHandler(this.contactChangeStatusMenuItem_Click);
            // 
            // separator3
            // 
            this.separator3.Enabled = false;
            this.separator3.Text = "-";
            // 
            // contactAddMenuItem
            // 
            this.contactAddMenuItem.Text = "Add Skype Contact";
            this.contactAddMenuItem.Click += new System.EventHandler(this.contactAddMenuItem_Click);
            // 
            // contactAddSkypeMenuItem
            // 
            this.contactAddSkypeMenuItem.Text = "Add SkypeOut Number";
            this.contactAddSkypeMenuItem.Click += new System.EventHandler(this.contactAddSkypeMenuItem_Click);
            // 
            // contactEditSkypeMenuItem
            // 
            this.contactEditSkypeMenuItem.Text = "Edit SkypeOut Number";
            this.contactEditSkypeMenuItem.Click += new System.EventHandler(this.contactEditSkypeMenuItem_Click);
            // 
            // contactRemoveMenuItem
            // 
            this.contactRemoveMenuItem.Text = "Remove from Contacts";
            this.contactRemoveMenuItem.Click += new System.EventHandler(this.contactRemoveMenuItem_Click);
            // 
            // separator4
            // 
            this.separator4.Enabled = false;
            this.separator4.Text = "-";
            // 
            // balanceMenuItem
            // 
            this.balanceMenuItem.Text = "SkypeOut Balance";
            this.balanceMenuItem.Click += new System.EventHandler(this.balanceMenuItem_Click);
            // 
            // contactOptionMenuItem
            // 
            this.contactOptionMenuItem.Text = "Options";
            this.contactOptionMenuItem.Click += new System.EventHandler(this.contactOptionMenuItem_Click);
            // 
            // contactAboutMenuItem
            // 
            this.contactAboutMenuItem.Text = "About";
            this.contactAboutMenuItem.Click += new System.EventHandler(this.contactAboutMenuItem_Click);
            // 
            // contactHelpMenuItem
            // 
            this.contactHelpMenuItem.Text = "Help";
            this.contactHelpMenuItem.Click += new System.EventHandler(this.contactHelpMenuItem_Click);
            // 
            // separator5
            // 
            this.separator5.Enabled = false;
            this.separator5.Text = "-";
            // 
            // contactSignOutMenuItem
            // 
            this.contactSignOutMenuItem.Text = "Sign Out";
            this.contactSignOutMenuItem.Click += new System.EventHandler(this.contactSignOutMenuItem_Click);
            // 
            // contactExitMenuItem
            // 
            this.contactExitMenuItem.Text = "Exit";
            this.contactExitMenuItem.Click += new System.EventHandler(this.contactExitMenuItem_Click);
            // 
            // separator6
            // 
            this.separator6.Enabled = false;
            this.separator6.Text = "-";
            // 
            // separator7
            // 
            this.separator7.Enabled = false;
            this.separator7.Text = "-";
            // 
            // separator8
            // 
            this.separator8.Enabled = false;
            this.separator8.Text = "-";
            // 
            // separator9
            // 
            this.separator9.Enabled = false;
            this.separator9.Text = "-";
            // 
            // separator10
            // 
            this.separator10.Enabled = false;
            this.separator10.Text = "-";
            // 
            // separator11
            // 
            this.separator11.Enabled = false;
            this.separator11.Text = "-";
            // 
            // separator12
            // 
            this.separator12.Enabled = false;
            this.separator12.Text = "-";
            // 
            // separator13
            // 
            this.separator13.Enabled = false;
            this.separator13.Text = "-";
            // 
            // separator14
            // 
            this.separator14.Enabled = false;
            this.separator14.Text = "-";
            // 
            // separator15
            // 
            this.separator15.Enabled = false;
            this.separator15.Text = "-";
            // 
            // separator16
            // 
            this.separator16.Enabled = false;
            this.separator16.Text = "-";
            // 
            // allContactsTabPage
            // 
            this.allContactsTabPage.Controls.Add(this.allContactsListView);
            this.allContactsTabPage.Location = new System.Drawing.Point(0, 42);
            this.allContactsTabPage.Size = new System.Drawing.Size(320, 118);
            // 
            // allContactsListView
            // 
            this.allContactsListView.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.allContactsListView.ItemHeight = 23;
            this.allContactsListView.Location = new System.Drawing.Point(0, 0);
            this.allContactsListView.Size = new System.Drawing.Size(320, 123);
            this.allContactsListView.Text = "All Contacts";
            this.allContactsListView.LongTap += new System.EventHandler(this.allContactsListView_LongTap);
            this.allContactsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.allContactsListView_MouseDown);
            this.allContactsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContactsListView_KeyDown);
            this.allContactsListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.allContactsListView_MouseUp);
            this.allContactsListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.allContactsListView_KeyPress);
            // 
            // onlineContactsTabPage
            // 
            this.onlineContactsTabPage.Controls.Add(this.onlineContactsListView);
            this.onlineContactsTabPage.Location = new System.Drawing.Point(0, 42);
            this.onlineContactsTabPage.Size = new System.Drawing.Size(320, 118);
            // 
            // onlineContactsListView
            // 
            this.onlineContactsListView.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.onlineContactsListView.ItemHeight = 23;
            this.onlineContactsListView.Location = new System.Drawing.Point(0, 0);
            this.onlineContactsListView.Size = new System.Drawing.Size(320, 123);
            this.onlineContactsListView.Text = "Online Contacts";
            this.onlineContactsListView.LongTap += new System.EventHandler(this.onlineContactsListView_LongTap);
            this.onlineContactsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onlineContactsListView_MouseDown);
            this.onlineContactsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContactsListView_KeyDown);
            this.onlineContactsListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onlineContactsListView_MouseUp);
            this.onlineContactsListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.allContactsListView_KeyPress);
            // 
            // skypeOutContactsTabPage
            // 
            this.skypeOutContactsTabPage.Controls.Add(this.skypeOutContactsListView);
            this.skypeOutContactsTabPage.Location = new System.Drawing.Point(0, 42);
            this.skypeOutContactsTabPage.Size = new System.Drawing.Size(320, 118);
            // 
            // skypeOutContactsListView
            // 
            this.skypeOutContactsListView.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.skypeOutContactsListView.ItemHeight = 23;
            this.skypeOutContactsListView.Location = new System.Drawing.Point(0, 0);
            this.skypeOutContactsListView.Size = new System.Drawing.Size(320, 123);
            this.skypeOutContactsListView.Text = "SkypeOut Contacts";
            this.skypeOutContactsListView.LongTap += new System.EventHandler(this.skypeOutContactsListView_LongTap);
            this.skypeOutContactsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.skypeOutContactsListView_MouseDown);
            this.skypeOutContactsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContactsListView_KeyDown);
            this.skypeOutContactsListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.skypeOutContactsListView_MouseUp);
            this.skypeOutContactsListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.allContactsListView_KeyPress);
            // 
            // chatTabPage
            // 
            this.chatTabPage.Controls.Add(this.chatListView);
            this.chatTabPage.Location = new System.Drawing.Point(0, 42);
            this.chatTabPage.Size = new System.Drawing.Size(320, 118);
            // 
            // chatListView
            // 
            this.chatListView.Location = new System.Drawing.Point(0, 0);
            this.chatListView.ShowScrollbar = true;
            this.chatListView.Size = new System.Drawing.Size(320, 123);
            this.chatListView.Text = "No Contacts";
            this.chatListView.LongTap += new System.EventHandler(this.chatListView_LongTap);
            this.chatListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChatListView_MouseDown);
            this.chatListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContactsListView_KeyDown);
            this.chatListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chatListView_MouseUp);
            this.chatListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.allContactsListView_KeyPress);
            // 
            // naviBar
            // 
            this.naviBar.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular); 
            this.naviBar.Location = new System.Drawing.Point(0, 165);
            this.naviBar.NavigationWidth = 115;
            this.naviBar.Size = new System.Drawing.Size(320, 24);
            this.naviBar.SelectedIndexChanged += new System.EventHandler(this.naviBar_SelectedIndexChanged);
            // 
            // contactsHeaderPanel
            // 
            this.contactsHeaderPanel.Controls.Add(this.lastUpdatedLabel);
            this.contactsHeaderPanel.Controls.Add(this.userNameLabel);
            this.contactsHeaderPanel.Controls.Add(this.PresenceStatusPictureBox);
            this.contactsHeaderPanel.Controls.Add(this.productLogoPictureBox);
            this.contactsHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.contactsHeaderPanel.Size = new System.Drawing.Size(320, 42);
            // 
            // lastUpdatedLabel
            // 
            this.lastUpdatedLabel.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.lastUpdatedLabel.Location = new System.Drawing.Point(61, 21);
            this.lastUpdatedLabel.Size = new System.Drawing.Size(256, 17);
            this.lastUpdatedLabel.Text = "Last Updated";
            // 
            // userNameLabel
            // 
            this.userNameLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.userNameLabel.Location = new System.Drawing.Point(61, 2);
            this.userNameLabel.Size = new System.Drawing.Size(256, 17);
            this.userNameLabel.Text = "User Name";
            // 
            // PresenceStatusPictureBox
            // 
            this.PresenceStatusPictureBox.Location = new System.Drawing.Point(36, 5);
            this.PresenceStatusPictureBox.Size = new System.Drawing.Size(22, 22);
            this.PresenceStatusPictureBox.Click += new System.EventHandler(this.PresenceStatusPictureBox_Click);
            // 
            // productLogoPictureBox
            // 
            this.productLogoPictureBox.Location = new System.Drawing.Point(2, 5);
            this.productLogoPictureBox.Size = new System.Drawing.Size(32, 32);
            this.productLogoPictureBox.Click += new System.EventHandler(this.productLogoPictureBox_Click);
            // 
            // quickSearchPanel
            // 
            this.quickSearchPanel.Controls.Add(this.filterTextInputTextBox);
            this.quickSearchPanel.Controls.Add(this.contactsFilterPictureBox);
            this.quickSearchPanel.Controls.Add(this.contextPictureBox);
            this.quickSearchPanel.Controls.Add(this.quickSearchListView);
            this.quickSearchPanel.Enabled = false;
            this.quickSearchPanel.Location = new System.Drawing.Point(0, 42);
            this.quickSearchPanel.Size = new System.Drawing.Size(320, 144);
            // 
            // filterTextInputTextBox
            // 
            this.filterTextInputTextBox.AcceptsReturn = true;
            this.filterTextInputTextBox.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.filterTextInputTextBox.Location = new System.Drawing.Point(50, 124);
            this.filterTextInputTextBox.Size = new System.Drawing.Size(266, 19);
            this.filterTextInputTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterTextInputTextBox_KeyPress);
            this.filterTextInputTextBox.TextChanged += new System.EventHandler(this.filterTextInputTextBox_TextChanged);
            // 
            // contactsFilterPictureBox
            // 
            this.contactsFilterPictureBox.Location = new System.Drawing.Point(26, 127);
            this.contactsFilterPictureBox.Size = new System.Drawing.Size(16, 16);
            this.contactsFilterPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // contextPictureBox
            // 
            this.contextPictureBox.Location = new System.Drawing.Point(2, 127);
            this.contextPictureBox.Size = new System.Drawing.Size(16, 16);
            this.contextPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // quickSearchListView
            // 
            this.quickSearchListView.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.quickSearchListView.ItemHeight = 23;
            this.quickSearchListView.Location = new System.Drawing.Point(0, 0);
            this.quickSearchListView.Size = new System.Drawing.Size(320, 123);
            this.quickSearchListView.Text = "QuickSearchList";
            this.quickSearchListView.KeyDown += new System.Windows.Forms.KeyEventHandler(quickSearchListView_KeyDown);
            this.quickSearchListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.allContactsListView_KeyPress);
            // 
            // chatMainMenu
            // 
            this.chatMainMenu.MenuItems.Add(this.chatOpenItem);
            this.chatMainMenu.MenuItems.Add(this.chatMenuItem);
            // 
            // chatOpenItem
            // 
            this.chatOpenItem.Text = "Open";
            this.chatOpenItem.Click += new System.EventHandler(this.chatOpenItem_Click);
            // 
            // chatMenuItem
            // 
            this.chatMenuItem.MenuItems.Add(this.chatRemoveItem);
            this.chatMenuItem.MenuItems.Add(this.chatSeparator1);
            this.chatMenuItem.MenuItems.Add(this.chatCallItem);
            this.chatMenuItem.MenuItems.Add(this.chatSkypeOutItem);
            this.chatMenuItem.MenuItems.Add(this.chatSeparator2);
            this.chatMenuItem.MenuItems.Add(this.chatRefreshItem);
            this.chatMenuItem.MenuItems.Add(this.chatChangeStatusItem);
            this.chatMenuItem.MenuItems.Add(this.chatSeparator3);
            this.chatMenuItem.MenuItems.Add(this.chatBalanceMenuItem);
            this.chatMenuItem.MenuItems.Add(this.chatOptionItem);
            this.chatMenuItem.MenuItems.Add(this.chatAboutItem);
            this.chatMenuItem.MenuItems.Add(this.chatHelpItem);
            this.chatMenuItem.MenuItems.Add(this.chatSeparator4);
            this.chatMenuItem.MenuItems.Add(this.chatSignOutItem);
            this.chatMenuItem.MenuItems.Add(this.chatExitItem);
            this.chatMenuItem.Text = "Menu";
            this.chatMenuItem.Popup += new System.EventHandler(this.chatMenuItem_Popup);
            // 
            // chatRemoveItem
            // 
            this.chatRemoveItem.Text = "Remove Chat";
            this.chatRemoveItem.Click += new System.EventHandler(this.chatRemoveItem_Click);
            // 
            // chatSeparator1
            // 
            this.chatSeparator1.Enabled = false;
            this.chatSeparator1.Text = "-";
            // 
            // chatCallItem
            // 
            this.chatCallItem.Text = "Call";
            this.chatCallItem.Click += new System.EventHandler(this.chatCallItem_Click);
            // 
            // chatSkypeOutItem
            // 
            this.chatSkypeOutItem.Text = "SkypeOut";
            this.chatSkypeOutItem.Click += new System.EventHandler(this.chatSkypeOutItem_Click);
            // 
            // chatSeparator2
            // 
            this.chatSeparator2.Enabled = false;
            this.chatSeparator2.Text = "-";
            // 
            // chatRefreshItem
            // 
            this.chatRefreshItem.Text = "Refresh Now";
            this.chatRefreshItem.Click += new System.EventHandler(this.chatRefreshItem_Click);
            // 
            // chatChangeStatusItem
            // 
            this.chatChangeStatusItem.Text = "Change Online Status";
            this.chatChangeStatusItem.Click += new System.EventHandler(this.chatChangeStatusItem_Click);
            // 
            // chatSeparator3
            // 
            this.chatSeparator3.Enabled = false;
            this.chatSeparator3.Text = "-";
            // 
            // chatBalanceMenuItem
            // 
            this.chatBalanceMenuItem.Text = "SkypeOut Balance";
            this.chatBalanceMenuItem.Click += new System.EventHandler(this.chatBalanceMenuItem_Click);
            // 
            // chatOptionItem
            // 
            this.chatOptionItem.Text = "Options";
            this.chatOptionItem.Click += new System.EventHandler(this.chatOptionItem_Click);
            // 
            // chatAboutItem
            // 
            this.chatAboutItem.Text = "About";
            this.chatAboutItem.Click += new System.EventHandler(this.chatAboutItem_Click);
            // 
            // chatHelpItem
            // 
            this.chatHelpItem.Text = "Help";
            this.chatHelpItem.Click += new System.EventHandler(this.chatHelpItem_Click);
            // 
            // chatSeparator4
            // 
            this.chatSeparator4.Enabled = false;
            this.chatSeparator4.Text = "-";
            // 
            // chatSignOutItem
            // 
            this.chatSignOutItem.Text = "Sign Out";
            this.chatSignOutItem.Click += new System.EventHandler(this.chatSignOutItem_Click);
            // 
            // chatExitItem
            // 
            this.chatExitItem.Text = "Exit";
            this.chatExitItem.Click += new System.EventHandler(this.chatExitItem_Click);
            // 
            // processResponseTimer
            // 
            this.processResponseTimer.Enabled = true;
            this.processResponseTimer.Interval = 2000;
            this.processResponseTimer.Tick += new System.EventHandler(this.ProcessAllResponse);
            // 
            // refreshIsChangeDataTimer
            // 
            this.refreshIsChangeDataTimer.Enabled = true;
            this.refreshIsChangeDataTimer.Interval = 1000;
            this.refreshIsChangeDataTimer.Tick += new System.EventHandler(this.CallbackRefreshData);
            // 
            // refreshAuthTimer
            // 
            this.refreshAuthTimer.Enabled = true;
            this.refreshAuthTimer.Interval = 30000;
            this.refreshAuthTimer.Tick += new System.EventHandler(this.RefreshAuthResponse);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.contextCallMenuItem1);
            this.contextMenu1.MenuItems.Add(this.contextSkypeOutMenuItem1);
            this.contextMenu1.MenuItems.Add(this.separator6);
            this.contextMenu1.MenuItems.Add(this.contextEditSkypeOutNumberMenuItem);
            this.contextMenu1.MenuItems.Add(this.contextRemoveContactMenuItem1);
            this.contextMenu1.MenuItems.Add(this.separator7);
            this.contextMenu1.MenuItems.Add(this.contextRefreshNowMenuItem1);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // contextCallMenuItem1
            // 
            this.contextCallMenuItem1.Text = "Call";
            this.contextCallMenuItem1.Click += new System.EventHandler(this.contactCallMenuItem1_Click);
            // 
            // contextSkypeOutMenuItem1
            // 
            this.contextSkypeOutMenuItem1.Text = "SkypeOut";
            this.contextSkypeOutMenuItem1.Click += new System.EventHandler(this.contactSkypeOutMenuItem_Click);
            // 
            // contextEditSkypeOutNumberMenuItem
            // 
            this.contextEditSkypeOutNumberMenuItem.Text = "Edit SkypeOut Number";
            this.contextEditSkypeOutNumberMenuItem.Click += new System.EventHandler(this.contactEditSkypeMenuItem_Click);
            // 
            // contextRemoveContactMenuItem1
            // 
            this.contextRemoveContactMenuItem1.Text = "Remove Contact";
            this.contextRemoveContactMenuItem1.Click += new System.EventHandler(this.contactRemoveMenuItem_Click);
            // 
            // contextRefreshNowMenuItem1
            // 
            this.contextRefreshNowMenuItem1.Text = "Refresh Now";
            this.contextRefreshNowMenuItem1.Click += new System.EventHandler(this.contactRefreshMenuItem_Click);
            // 
            // contextMenu2
            // 
            this.contextMenu2.MenuItems.Add(this.contextCallMenuItem2);
            this.contextMenu2.MenuItems.Add(this.contextChatMenuItem2);
            this.contextMenu2.MenuItems.Add(this.contextSkypeOutMenuItem2);
            this.contextMenu2.MenuItems.Add(this.separator8);
            this.contextMenu2.MenuItems.Add(this.contextRemoveContactMenuItem2);
            this.contextMenu2.MenuItems.Add(this.separator9);
            this.contextMenu2.MenuItems.Add(this.contextRefreshNowMenuItem2);
            this.contextMenu2.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // contextCallMenuItem2
            // 
            this.contextCallMenuItem2.Text = "Call";
            this.contextCallMenuItem2.Click += new System.EventHandler(this.contactCallMenuItem1_Click);
            // 
            // contextChatMenuItem2
            // 
            this.contextChatMenuItem2.Text = "Chat";
            this.contextChatMenuItem2.Click += new System.EventHandler(this.contactChatMenuItem_Click);
            // 
            // contextSkypeOutMenuItem2
            // 
            this.contextSkypeOutMenuItem2.Text = "SkypeOut";
            this.contextSkypeOutMenuItem2.Click += new System.EventHandler(this.contactSkypeOutMenuItem_Click);
            // 
            // contextRemoveContactMenuItem2
            // 
            this.contextRemoveContactMenuItem2.Text = "Remove Contact";
            this.contextRemoveContactMenuItem2.Click += new System.EventHandler(this.contactRemoveMenuItem_Click);
            // 
            // contextRefreshNowMenuItem2
            // 
            this.contextRefreshNowMenuItem2.Text = "Refresh Now";
            this.contextRefreshNowMenuItem2.Click += new System.EventHandler(this.contactRefreshMenuItem_Click);

            // 
            // contextMenu3
            // 
            this.contextMenu3.MenuItems.Add(this.contextOpenMenuItem);
            this.contextMenu3.MenuItems.Add(this.contextRemoveChatMenuItem);
            this.contextMenu3.MenuItems.Add(this.separator15);
            this.contextMenu3.MenuItems.Add(this.contextCallMenuItem3);
            this.contextMenu3.MenuItems.Add(this.contextSkypeOutMenuItem3);
            this.contextMenu3.MenuItems.Add(this.separator16);
            this.contextMenu3.MenuItems.Add(this.contextRefreshNowMenuItem3);
            this.contextMenu3.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // contextOpenMenuItem
            // 
            this.contextOpenMenuItem.Text = "Open";
            this.contextOpenMenuItem.Click += new System.EventHandler(this.chatOpenItem_Click);
            // 
            // contextRemoveChatMenuItem
            // 
            this.contextRemoveChatMenuItem.Text = "Remove Chat";
            this.contextRemoveChatMenuItem.Click += new System.EventHandler(this.chatRemoveItem_Click);
            // 
            // contextCallMenuItem3
            // 
            this.contextCallMenuItem3.Text = "Call";
            this.contextCallMenuItem3.Click += new System.EventHandler(this.chatCallItem_Click);
            // 
            // contextSkypeOutMenuItem3
            // 
            this.contextSkypeOutMenuItem3.Text = "SkypeOut";
            this.contextSkypeOutMenuItem3.Click += new System.EventHandler(this.contactSkypeOutMenuItem_Click);
            // 
            // contextRefreshNowMenuItem3
            // 
            this.contextRefreshNowMenuItem3.Text = "Refresh Now";
            this.contextRefreshNowMenuItem3.Click += new System.EventHandler(this.contactRefreshMenuItem_Click);

            // 
            // ContactsListForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 214);
            this.Controls.Add(this.chatTabPage);
            this.Controls.Add(this.skypeOutContactsTabPage);
            this.Controls.Add(this.onlineContactsTabPage);
            this.Controls.Add(this.allContactsTabPage);
            this.Controls.Add(this.naviBar);
            this.Controls.Add(this.contactsHeaderPanel);
            this.Controls.Add(this.quickSearchPanel);
            this.Activated += new System.EventHandler(this.ContactsListForm_Activated);
            this.Load += new System.EventHandler(this.ContactsListForm_Load);
            this.Deactivate += new System.EventHandler(this.ContactsListForm_Deactivate);
        }

        #endregion

        #region CALLBACK METHODS
        /// <summary>
        /// On the chat tab a plain tap opens the tapped chat, unless the gesture was a long tap, a
        /// context menu is up, or BlankIndex is -1. The contact tabs show a context menu on tap
        /// instead.
        /// </summary>
        private void chatListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!isContextMenuShowing && !chatListView.IsLongTap && -1 != chatListView.BlankIndex)
            {
                // Lets pending input and paint messages run before the chat screen action starts.
                Application.DoEvents();
                chatOpenItem_Click(sender, e);
            }
        }

        /// <summary>
        /// A plain tap on a SkypeOut contact pops contextMenu1 at the tap point. This requires that
        /// getSelectContact finds a selection on the current tab.
        /// </summary>
        private void skypeOutContactsListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isContextMenuShowing && !skypeOutContactsListView.IsLongTap && -1 != skypeOutContactsListView.BlankIndex && getSelectContact() != null)
            {
                Application.DoEvents();
                this.contextMenu1.Show(this.skypeOutContactsListView, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// A plain tap on an online contact pops contextMenu2, the menu that includes Chat.
        /// </summary>
        private void onlineContactsListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (!onlineContactsListView.IsLongTap && !isContextMenuShowing && -1 != onlineContactsListView.BlankIndex && getSelectContact() != null)
            {
                Application.DoEvents();
                this.contextMenu2.Show(this.onlineContactsListView, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Shared by all three context menus' Popup events. It marks a menu as up so the MouseUp or
        /// LongTap handlers do not show another one.
        /// </summary>
        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            isContextMenuShowing = true;
        }

        /// <summary>
        /// On the all-contacts tab the contact's status chooses the menu: SKYPEOUT contacts get
        /// contextMenu1, and all others get contextMenu2 with its Chat item.
        /// </summary>
        private void allContactsListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (!allContactsListView.IsLongTap && -1 != allContactsListView.BlankIndex && getSelectContact() != null && !isContextMenuShowing)
            {
                Application.DoEvents();
                if (getSelectContact().Status == Status.SKYPEOUT)
                {
                    this.contextMenu1.Show(this.allContactsListView, new Point(e.X, e.Y));
                }
                else
                {
                    this.contextMenu2.Show(this.allContactsListView, new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Each MouseDown clears the flag, so the next tap gesture can open a menu again.
        /// </summary>
        private void skypeOutContactsListView_MouseDown(object sender, MouseEventArgs e)
        {
            isContextMenuShowing = false;
        }

        private void onlineContactsListView_MouseDown(object sender, MouseEventArgs e)
        {
            isContextMenuShowing = false;
        }

        private void allContactsListView_MouseDown(object sender, MouseEventArgs e)
        {
            isContextMenuShowing = false;
        }

        private void ChatListView_MouseDown(object sender, MouseEventArgs e)
        {
            isContextMenuShowing = false;
        }

        /// <summary>
        /// A long tap opens contextMenu3 at the position the list recorded as TapPos.
        /// </summary>
        private void chatListView_LongTap(object sender, System.EventArgs e)
        {
            if (!isContextMenuShowing && -1 != chatListView.BlankIndex)
            {
                Application.DoEvents();
                this.contextMenu3.Show(this.chatListView, this.chatListView.TapPos);
            }
        }

        private void skypeOutContactsListView_LongTap(object sender, System.EventArgs e)
        {
            if (!isContextMenuShowing && -1 != skypeOutContactsListView.BlankIndex && getSelectContact() != null)
            {
                Application.DoEvents();
                this.contextMenu1.Show(this.skypeOutContactsListView, this.skypeOutContactsListView.TapPos);
            }
        }

        private void onlineContactsListView_LongTap(object sender, System.EventArgs e)
        {

            if (!isContextMenuShowing && -1 != onlineContactsListView.BlankIndex && getSelectContact() != null)
            {
                Application.DoEvents();
                this.contextMenu2.Show(this.onlineContactsListView, this.onlineContactsListView.TapPos);
            }
        }

        /// <summary>
        /// Uses the same menu choice by status as allContactsListView_MouseUp, placed at TapPos
        /// instead of the mouse position.
        /// </summary>
        private void allContactsListView_LongTap(object sender, System.EventArgs e)
        {
            if (!isContextMenuShowing && -1 != allContactsListView.BlankIndex && getSelectContact() != null)
            {
                Application.DoEvents();
                if (getSelectContact().Status == Status.SKYPEOUT)
                {
                    this.contextMenu1.Show(this.allContactsListView, this.allContactsListView.TapPos);
                }
                else
                {
                    this.contextMenu2.Show(this.allContactsListView, this.allContactsListView.TapPos);
                }
            }
        }

        private void ContactsListForm_Load(object sender, System.EventArgs e)
        {
            // Keeps the session id this screen started with as OldSessionId before any new login
            // can change SessionId.
            ConfigManager.Instance.OldSessionId = ConfigManager.Instance.SessionId;
            FormManager.Instance.ClearSignInOrCreateAccountForm();
            try
            {
                // Resets the response queue, its lock and the data lock before this form registers
                // with the engine, so nothing queued for an earlier instance is processed.
                listResponse = new ArrayList();
                hasResponse = false;
                syncResponse = new object();
                refreshDataSyncLock = new object();

                // Registering this form makes it the target for engine events and for the
                // responses passed to its ProcessResponse overloads.
                AlteNoEngine.Instance.SaveContactListHandle = this;
                AlteNoEngine.Instance.RegEventHandle(this);

                // Cellular is the starting call type. The HTTP_STATE_PREPARE_CALL branch checks
                // CallType to choose between SipCallForm and the native phone call.
                DataRepository.Instance.CallType = CallType.CELLULAR;

                // Sets contactMainMenu as the form menu. naviBar_SelectedIndexChanged later swaps
                // it for chatMainMenu on the chat tab.
                loadMenu();

                InitializeBrandedTitle();
                InitializeContactsScreenHeader();
                InitializeContactsResource();
                // Loads the first list before the tab bar gets its items. InitailizeTabBar then
                // selects index 0 and focuses the all-contacts list.
                InitContactsData();
                InitailizeTabBar();

                // Created here rather than in InitializeComponent. OpenFocusTimer therefore checks
                // it for null.
                focusTimer = new Timer();
                focusTimer.Enabled = false;
                focusTimer.Interval = 500;
                focusTimer.Tick += new EventHandler(CallbackFocusTimer);

                // Both watchers are built from numeric SystemProperty values. Their handlers act
                // only while isLocalCalling is set, and treat a new value of 0 as their trigger.
                PhoneTalking = new SystemState((SystemProperty)80);
                PhoneTalking.Changed += new ChangeEventHandler(PhoneTalking_Changed);
                PhoneRing = new SystemState((SystemProperty)74);
                PhoneRing.Changed += new ChangeEventHandler(PhoneRing_Changed);
                callInterceptionTimer = new Timer();
                callInterceptionTimer.Enabled = false;
                callInterceptionTimer.Interval = 500;
                callInterceptionTimer.Tick += new EventHandler(callInterceptionTimer_Tick);

            }
            catch (System.Exception ex)
            {
                // Any failure in the setup above is only logged. ResLoaded is still set, so some
                // of the timers or watchers may be missing afterwards.
                Alteno.Utils.Logger.Log.Error("load error:" + ex.Message);
            }

            ResLoaded = true;

            // When sign-in asked for an automatic minimize, this passes command 6 to ShowWindow
            // for the window whose title matches this form's Text. It then clears the flag so this
            // happens once.
            if (SignInForm.isAotuMinimized)
            {
                NativeMethods.ShowWindow(NativeMethods.FindWindow(null, this.Text), 6);
                SignInForm.isAotuMinimized = false;
            }
        }

        /// <summary>
        /// Lays out the controls from the current form size. Order matters: naviBar is placed
        /// before the tab pages, which read its Height, and quickSearchListView is placed before
        /// the icons, which read its Bottom. For example, a 240 by 268 form with panelHeight 0
        /// gives: presence icon x = 2 + 34 = 36, name label x = 61 and width 240 - 58 - 6 = 176,
        /// naviBar at y 251, tab pages from y 42 with height 268 - 17 - 42 = 209, quick-search
        /// panel height 226, and search list height 226 - 19 - 2 = 205.
        /// </summary>
        protected override void SetUIforPortrait(int panelHeight)
        {
            naviBar.NavigationWidth = 109;

            this.contactsHeaderPanel.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 42);

            this.productLogoPictureBox.Bounds = new System.Drawing.Rectangle(2, 5, 32, 32);
            // X is the logo's Left plus its Right, 2 + 34 = 36, which leaves a gap after the 32 px
            // logo.
            this.PresenceStatusPictureBox.Bounds = new System.Drawing.Rectangle(this.productLogoPictureBox.Left + this.productLogoPictureBox.Right, this.productLogoPictureBox.Top, 22, 22);

            int userNameWidth = this.contactsHeaderPanel.Width - this.PresenceStatusPictureBox.Right - 6;
            int userNameHeight = 17;
            this.userNameLabel.Bounds = new System.Drawing.Rectangle(this.PresenceStatusPictureBox.Right + 3, 6, userNameWidth, userNameHeight);
            this.lastUpdatedLabel.Bounds = new System.Drawing.Rectangle(this.userNameLabel.Left, this.userNameLabel.Bottom + 1, userNameWidth, userNameHeight);

            // Anchors the 17 px tab bar to the bottom of the form, above the input panel's height
            // when that is given.
            this.naviBar.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.Height - 17 - panelHeight, this.Width, 17);

            this.allContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.allContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.allContactsTabPage.Width, this.allContactsTabPage.Height);

            this.onlineContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.onlineContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.onlineContactsTabPage.Width, this.onlineContactsTabPage.Height);

            this.skypeOutContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.skypeOutContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.skypeOutContactsTabPage.Width, this.skypeOutContactsTabPage.Height);

            this.chatTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            // The only value that differs among the three layout methods: chat rows are 34 px here
            // and in the Treo layout, and 32 px in landscape.
            this.chatListView.ItemHeight = 34;
            this.chatListView.Bounds = new System.Drawing.Rectangle(0, 0, this.chatTabPage.Width, this.chatTabPage.Height);

            int quickSearchInputBoxHeight = 19;
            // The quick-search panel is not reduced by the naviBar height, so it covers the tab
            // bar while it is in front.
            this.quickSearchPanel.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.quickSearchListView.Bounds = new System.Drawing.Rectangle(0, 0, this.QuickSearchPanel.Width, this.quickSearchPanel.Height - quickSearchInputBoxHeight - 2);

            this.contextPictureBox.Bounds = new System.Drawing.Rectangle(1, this.quickSearchListView.Bottom + 2, 16, 16);
            this.contactsFilterPictureBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contextPictureBox.Right, this.contextPictureBox.Top, 16, 16);
            // Starts just after the filter icon and fills the rest of the width. With
            // contextPictureBox.Left 1 and contactsFilterPictureBox.Right 34, the box starts at x
            // 35 and is Width - 2 - 34 wide.
            this.filterTextInputTextBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contactsFilterPictureBox.Right, this.contextPictureBox.Top - 1, this.QuickSearchPanel.Width - this.contextPictureBox.Left * 2 - this.contactsFilterPictureBox.Right, quickSearchInputBoxHeight);

            // Repaints whichever list is showing so it draws at its new bounds.
            RefleshListView();
        }

        /// <summary>
        /// The same steps as SetUIforPortrait, except that chat rows are 32 px high.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            naviBar.NavigationWidth = 109;

            this.contactsHeaderPanel.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 42);

            this.productLogoPictureBox.Bounds = new System.Drawing.Rectangle(2, 5, 32, 32);
            this.PresenceStatusPictureBox.Bounds = new System.Drawing.Rectangle(this.productLogoPictureBox.Left + this.productLogoPictureBox.Right, this.productLogoPictureBox.Top, 22, 22);

            int userNameWidth = this.contactsHeaderPanel.Width - this.PresenceStatusPictureBox.Right - 6;
            int userNameHeight = 17;
            this.userNameLabel.Bounds = new System.Drawing.Rectangle(this.PresenceStatusPictureBox.Right + 3, 6, userNameWidth, userNameHeight);
            this.lastUpdatedLabel.Bounds = new System.Drawing.Rectangle(this.userNameLabel.Left, this.userNameLabel.Bottom + 1, userNameWidth, userNameHeight);

            this.naviBar.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.Height - 17 - panelHeight, this.Width, 17);

            this.allContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.allContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.allContactsTabPage.Width, this.allContactsTabPage.Height);

            this.onlineContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.onlineContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.onlineContactsTabPage.Width, this.onlineContactsTabPage.Height);

            this.skypeOutContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.skypeOutContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.skypeOutContactsTabPage.Width, this.skypeOutContactsTabPage.Height);

            this.chatTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.chatListView.ItemHeight = 32;
            this.chatListView.Bounds = new System.Drawing.Rectangle(0, 0, this.chatTabPage.Width, this.chatTabPage.Height);

            int quickSearchInputBoxHeight = 19;
            this.quickSearchPanel.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.quickSearchListView.Bounds = new System.Drawing.Rectangle(0, 0, this.QuickSearchPanel.Width, this.quickSearchPanel.Height - quickSearchInputBoxHeight - 2);

            this.contextPictureBox.Bounds = new System.Drawing.Rectangle(1, this.quickSearchListView.Bottom + 2, 16, 16);
            this.contactsFilterPictureBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contextPictureBox.Right, this.contextPictureBox.Top, 16, 16);
            this.filterTextInputTextBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contactsFilterPictureBox.Right, this.contextPictureBox.Top - 1, this.QuickSearchPanel.Width - this.contextPictureBox.Left * 2 - this.contactsFilterPictureBox.Right, quickSearchInputBoxHeight);

            RefleshListView();
        }

        /// <summary>
        /// Used for screens with equal width and height. It matches SetUIforPortrait, including the
        /// 34 px chat rows.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            naviBar.NavigationWidth = 109;

            this.contactsHeaderPanel.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, 42);

            this.productLogoPictureBox.Bounds = new System.Drawing.Rectangle(2, 5, 32, 32);
            this.PresenceStatusPictureBox.Bounds = new System.Drawing.Rectangle(this.productLogoPictureBox.Left + this.productLogoPictureBox.Right, this.productLogoPictureBox.Top, 22, 22);

            int userNameWidth = this.contactsHeaderPanel.Width - this.PresenceStatusPictureBox.Right - 6;
            int userNameHeight = 17;
            this.userNameLabel.Bounds = new System.Drawing.Rectangle(this.PresenceStatusPictureBox.Right + 3, 6, userNameWidth, userNameHeight);
            this.lastUpdatedLabel.Bounds = new System.Drawing.Rectangle(this.userNameLabel.Left, this.userNameLabel.Bottom + 1, userNameWidth, userNameHeight);

            this.naviBar.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.Height - 17 - panelHeight, this.Width, 17);

            this.allContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.allContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.allContactsTabPage.Width, this.allContactsTabPage.Height);

            this.onlineContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.onlineContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.onlineContactsTabPage.Width, this.onlineContactsTabPage.Height);

            this.skypeOutContactsTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.skypeOutContactsListView.Bounds = new System.Drawing.Rectangle(0, 0, this.skypeOutContactsTabPage.Width, this.skypeOutContactsTabPage.Height);

            this.chatTabPage.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.naviBar.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.chatListView.ItemHeight = 34;
            this.chatListView.Bounds = new System.Drawing.Rectangle(0, 0, this.chatTabPage.Width, this.chatTabPage.Height);

            int quickSearchInputBoxHeight = 19;
            this.quickSearchPanel.Bounds = new System.Drawing.Rectangle(this.contactsHeaderPanel.Left, this.contactsHeaderPanel.Bottom, this.Width, this.Height - this.contactsHeaderPanel.Height - panelHeight);
            this.quickSearchListView.Bounds = new System.Drawing.Rectangle(0, 0, this.QuickSearchPanel.Width, this.quickSearchPanel.Height - quickSearchInputBoxHeight - 2);

            this.contextPictureBox.Bounds = new System.Drawing.Rectangle(1, this.quickSearchListView.Bottom + 2, 16, 16);
            this.contactsFilterPictureBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contextPictureBox.Right, this.contextPictureBox.Top, 16, 16);
            this.filterTextInputTextBox.Bounds = new System.Drawing.Rectangle(this.contextPictureBox.Left + this.contactsFilterPictureBox.Right, this.contextPictureBox.Top - 1, this.QuickSearchPanel.Width - this.contextPictureBox.Left * 2 - this.contactsFilterPictureBox.Right, quickSearchInputBoxHeight);

            RefleshListView();
        }

        /// <summary>
        /// Menu texts are loaded before the menu is attached, so the menu never shows the
        /// placeholder English texts set in InitializeComponent.
        /// </summary>
        private void loadMenu()
        {
            LoadMenuText();
            this.Menu = contactMainMenu;
        }

        private void InitializeBrandedTitle()
        {
            this.Text = ResourceManager.Instance.GetResourceString("product_name_short");
        }

        /// <summary>
        /// Called from Load and from every ResetForm. The existing timer is disposed first, so
        /// repeated resets do not leave several 300 s header timers ticking.
        /// </summary>
        private void InitializeContactsScreenHeader()
        {
            if (refreshLastTimeTimer != null)
            {
                refreshLastTimeTimer.Dispose();
            }
            // The username is passed through WordWrap.GetOmittedText with the label's width and
            // font before display. CallbackRefreshLastTime later writes the full username without
            // this step.
            string shortStateText = WordWrap.GetOmittedText(this.userNameLabel.Width, ConfigManager.Instance.Username, this.userNameLabel.Font, this.CreateGraphics());

            Image image = Utils.AltenoUtils.GetUserStateImage();
            userNameLabel.Text = shortStateText;
            PresenceStatusPictureBox.Image = image;
            // The text depends on isConnection, which is false until ConnectionBegins runs.
            lastUpdatedLabel.Text = Utils.AltenoUtils.GetLastDateTimeSpace(isConnection);

            refreshLastTimeTimer = new System.Windows.Forms.Timer();
            refreshLastTimeTimer.Tick += new EventHandler(CallbackRefreshLastTime);
            refreshLastTimeTimer.Enabled = true;
            refreshLastTimeTimer.Interval = REFRESH_LAST_TIME * 1000;

            refreshLogo.LogoPictureBox = productLogoPictureBox;
            // Attaches the logo animation to the header picture and shows its resting image until
            // a connection starts.
            refreshLogo.SetDefaultImage();
        }

        /// <summary>
        /// Fills both chat image lists with the same three keys in the same order, then sets each
        /// list's empty-state text. ConnectionBegins and ConnectionEnds later overwrite these
        /// texts.
        /// </summary>
        private void InitializeContactsResource()
        {
            chatListView.ChatTypeImageList.Add(ResourceManager.Instance.GetViewItemImage("img_chat_missed"));  //IMG_VIEW_CHAT_MISSED
            chatListView.ChatTypeImageList.Add(ResourceManager.Instance.GetViewItemImage("img_chat"));  //IMG_VIEW_CHAT
            chatListView.ChatTypeImageList.Add(ResourceManager.Instance.GetViewItemImage("img_chat_multi"));  //IMG_VIEW_CHAT_MULTI

            chatListView.ChatTypeBackImageList.Add(ResourceManager.Instance.GetBackViewItemImage("img_chat_missed"));  //IMG_VIEW_CHAT_MISSED
            chatListView.ChatTypeBackImageList.Add(ResourceManager.Instance.GetBackViewItemImage("img_chat"));  //IMG_VIEW_CHAT
            chatListView.ChatTypeBackImageList.Add(ResourceManager.Instance.GetBackViewItemImage("img_chat_multi"));  //IMG_VIEW_CHAT_MULTI

            string emptyString = ResourceManager.Instance.GetResourceString("empty_list_contacts");
            allContactsListView.NoContentInfor = emptyString;
            onlineContactsListView.NoContentInfor = emptyString;
            skypeOutContactsListView.NoContentInfor = emptyString;
            quickSearchListView.NoContentInfor = emptyString;
            string emptyChat = ResourceManager.Instance.GetResourceString("empty_list_chats");
            chatListView.NoContentInfor = emptyChat;
        }

        /// <summary>
        /// The order of the Items.Add calls defines tab indices 0 to 3, which every index test in
        /// this class relies on. Each page also gets naviBar as its TabBarCtrl.
        /// </summary>
        private void InitailizeTabBar()
        {
            TabBarItem allTabBarItem = new TabBarItem();
            allTabBarItem.TabDescription = ResourceManager.Instance.GetResourceString("nav_contacts_all");
            allContactsTabPage.TabBarCtrl = naviBar;
            allTabBarItem.TabPage = allContactsTabPage;
            naviBar.Items.Add(allTabBarItem);

            TabBarItem onlineTabBarItem = new TabBarItem();
            onlineTabBarItem.TabDescription = ResourceManager.Instance.GetResourceString("nav_contacts_online");
            onlineContactsTabPage.TabBarCtrl = naviBar;
            onlineTabBarItem.TabPage = onlineContactsTabPage;
            naviBar.Items.Add(onlineTabBarItem);

            TabBarItem skypeOutTabBarItem = new TabBarItem();
            skypeOutTabBarItem.TabDescription = ResourceManager.Instance.GetResourceString("nav_contacts_skypeout");
            skypeOutContactsTabPage.TabBarCtrl = naviBar;
            skypeOutTabBarItem.TabPage = skypeOutContactsTabPage;
            naviBar.Items.Add(skypeOutTabBarItem);

            TabBarItem chatTabBarItem = new TabBarItem();
            chatTabBarItem.TabDescription = ResourceManager.Instance.GetResourceString("nav_chat_list");
            chatTabPage.TabBarCtrl = naviBar;
            chatTabBarItem.TabPage = chatTabPage;
            naviBar.Items.Add(chatTabBarItem);
            naviBar.SelectedIndex = 0;
            this.allContactsListView.Focus();
        }

        /// <summary>
        /// Replaces every designer text with a resource string. ProcessAllResponse keeps rewriting
        /// contactCallMenuItem1's text after this, choosing between cmd_call and cmd_phoneout.
        /// </summary>
        private void LoadMenuText()
        {
            contactMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_menu");
            contactCallMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_contact_call");
            contactNormalViewItem.Text = ResourceManager.Instance.GetResourceString("cmd_view_normal");
            contactChatMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_contact_chat");
            contactSkypeOutMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_dial");
            contactRefreshMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");
            contactChangeStatusMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_status_change");
            contactAddMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_contact_add");
            contactAddSkypeMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_add");
            contactEditSkypeMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_edit");
            contactRemoveMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_contact_remove");
            balanceMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_balance");
            contactOptionMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_settings");
            contactAboutMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_about");
            contactHelpMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_help");
            contactSignOutMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_sign_out");
            contactExitMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_exit");

            chatOpenItem.Text = ResourceManager.Instance.GetResourceString("cmd_open");
            chatMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_menu");
            chatRemoveItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_remove");
            chatCallItem.Text = ResourceManager.Instance.GetResourceString("cmd_contact_call");
            chatSkypeOutItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_dial");
            chatRefreshItem.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");
            chatChangeStatusItem.Text = ResourceManager.Instance.GetResourceString("cmd_status_change");
            chatOptionItem.Text = ResourceManager.Instance.GetResourceString("cmd_settings");
            chatAboutItem.Text = ResourceManager.Instance.GetResourceString("cmd_about");
            chatHelpItem.Text = ResourceManager.Instance.GetResourceString("cmd_help");
            chatSignOutItem.Text = ResourceManager.Instance.GetResourceString("cmd_sign_out");
            chatExitItem.Text = ResourceManager.Instance.GetResourceString("cmd_exit");

            contextCallMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_contact_call");
            contextSkypeOutMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_dial");
            contextEditSkypeOutNumberMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_edit");
            contextRemoveContactMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_contact_remove");
            contextRefreshNowMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");

            contextCallMenuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_contact_call");
            contextChatMenuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_contact_chat");
            contextSkypeOutMenuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_dial");
            contextRemoveContactMenuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_contact_remove");
            contextRefreshNowMenuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");

            contextOpenMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_open");
            contextRemoveChatMenuItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_remove");
            contextCallMenuItem3.Text = ResourceManager.Instance.GetResourceString("cmd_contact_call");
            contextSkypeOutMenuItem3.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout_dial");
            contextRefreshNowMenuItem3.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");
        }

        /// <summary>
        /// Copies the buddy list for the selected tab into its view. If quick search is on, it
        /// reapplies the current filter text, lowercased, to the refreshed data.
        /// </summary>
        private void InitContactsData()
        {
            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
            if (this.quickSearchPanel.Enabled)
            {
                string searchKey = this.filterTextInputTextBox.Text;
                QuickSearchMode(searchKey.ToLower());
            }
        }

        /// <summary>
        /// For the contact tabs (0 to 2) it returns false unless DataRepository reports a contact
        /// or SkypeOut change. Both flags are cleared before the null check, so a null list still
        /// uses up the change. Only the visible tab is refreshed. For example, tab 1 with only
        /// HasChangeSkypeOut set clears both flags and reloads the online list. The chat tab (3)
        /// ignores the flags and the argument, and reloads from lastChatRoomId. The method returns
        /// true once a view was updated.
        /// </summary>
        public bool UpdateContacts(ContactsList contacts)
        {
            if (naviBar.SelectedIndex != 3)
            {
                if ((!DataRepository.Instance.HasChangeContact) && !DataRepository.Instance.HasChangeSkypeOut)
                {
                    return false ;
                }
                DataRepository.Instance.HasChangeContact = false;
                DataRepository.Instance.HasChangeSkypeOut = false;
                if (contacts == null)
                {
                    return false;
                }
            }
            if (naviBar.SelectedIndex == 0)
            {
                allContactsListView.UpdateContactsItem(contacts);
            }
            else if (naviBar.SelectedIndex == 1)
            {
                onlineContactsListView.UpdateContactsItem(contacts);
            }
            else if (naviBar.SelectedIndex == 2)
            {
                skypeOutContactsListView.UpdateContactsItem(contacts);
            }
            else if (naviBar.SelectedIndex == 3)
            {
                // After use the id is reset to "", so a later reload does not target that room
                // again.
                chatListView.UpdateContactsItem(lastChatRoomId);
                lastChatRoomId = "";
            }
            return true ;
        }


        /// <summary>
        /// In quick search only the filtered list is repainted. Otherwise the visible tab list is
        /// repainted.
        /// </summary>
        public void RefleshListView()
        {
            if (this.quickSearchPanel.Enabled)
            {
                quickSearchListView.Invalidate();
            }
            else
            {
                RefleshContactsListView();
            }
        }

        /// <summary>
        /// Repaints only the visible tab's list. On the chat tab it also resets lastChatRoomId, as
        /// UpdateContacts does.
        /// </summary>
        private void RefleshContactsListView()
        {
            if (naviBar.SelectedIndex == 0)
            {
                allContactsListView.Invalidate();
            }
            else if (naviBar.SelectedIndex == 1)
            {
                onlineContactsListView.Invalidate();
            }
            else if (naviBar.SelectedIndex == 2)
            {
                skypeOutContactsListView.Invalidate();
            }
            else if (naviBar.SelectedIndex == 3)
            {
                chatListView.Invalidate();
                lastChatRoomId = "";
            }
        }

        /// <summary>
        /// Shared by the four tab lists. Left and Right step between tabs but are ignored during
        /// quick search. Enter calls the contact or opens the selected chat. Escape leaves quick
        /// search. The event is then passed on to the form's own OnKeyDown.
        /// </summary>
        private void ContactsListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Right:
                    if (!this.quickSearchPanel.Enabled)
                    {
                        int selectIndex = naviBar.SelectedIndex;
                        // Stops at the last tab instead of wrapping. From tab 3 Right does
                        // nothing, and from tab 0 Left does nothing.
                        if (selectIndex < 3)
                        {
                            selectIndex++;
                            // Because the index was already checked, the modulo leaves it
                            // unchanged. For example, 2 becomes 3, and (3 + 4) % 4 = 3.
                            naviBar.SelectedIndex = (selectIndex + naviBar.Items.Count) % naviBar.Items.Count;
                        }
                    }
                    break;
                case Keys.Left:
                    if (!this.quickSearchPanel.Enabled)
                    {
                        int selectIndex = naviBar.SelectedIndex;
                        if(selectIndex > 0)
                        {
                            selectIndex--;
                            naviBar.SelectedIndex = (selectIndex + naviBar.Items.Count) % naviBar.Items.Count;
                        }
                    }
                    break;
                case Keys.Enter:
                    if (naviBar.SelectedIndex != 3)
                    {
                        // On the contact tabs Enter behaves like the Call command, including the
                        // dial dialog when nothing is selected.
                        contactCallMenuItem1_Click(sender, e);
                    }
                    else
                    {
                        chatOpenItem_Click(sender, e);
                    }
                    break;
                case Keys.Escape:
                    if (this.quickSearchPanel.Enabled)
                    {
                        NormalView_Click(sender, e);
                    }
                    break;
                case Keys.Up:
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Handles typed characters for every list, including quickSearchListView. Character 27
        /// leaves quick search. Character 8 removes the selected contact or chat in normal view,
        /// but leaves quick search instead of deleting one character while the filter is active.
        /// </summary>
        private void allContactsListView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                if (this.quickSearchPanel.Enabled)
                {
                    NormalView_Click(sender, e);
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == 8)
            {
                if (!this.quickSearchPanel.Enabled)
                {
                    if (naviBar.SelectedIndex == 3)
                    {
                        // On the chat tab the key removes the selected chat through
                        // RemoveChatAction. On the other tabs it goes through the confirmation in
                        // contactRemoveMenuItem_Click.
                        chatRemoveItem_Click(sender, e);
                    }
                    else
                    {
                        contactRemoveMenuItem_Click(sender, e);
                    }
                }
                else
                {
                    NormalView_Click(sender, e);
                    e.Handled = true;
                }
            }
            else if ((e.KeyChar >= 'a' && e.KeyChar <= 'z') || (e.KeyChar >= 'A' && e.KeyChar <= 'Z') || (e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == '-' || e.KeyChar == '_' || e.KeyChar == ',' || e.KeyChar == '.')
            {
                if (naviBar.SelectedIndex != 3)
                {
                    // Appending to the filter box fires its TextChanged, which enters quick
                    // search. Typing a letter on a contact tab therefore starts filtering. On the
                    // chat tab these keys are ignored.
                    this.filterTextInputTextBox.Text += e.KeyChar;
                    // Moves the caret to the end so the next appended character follows the last
                    // one.
                    this.filterTextInputTextBox.SelectionStart = this.filterTextInputTextBox.Text.Length;
                }
            }
        }

        /// <summary>
        /// Casts e to MouseEventArgs, so a caller must pass one. The contact's status picks the
        /// menu in the same way as the LongTap handler.
        /// </summary>
        private void allContactsListView_TapAndHold(object sender, System.EventArgs e)
        {
            if (getSelectContact().Status == Status.SKYPEOUT)
            {
                this.contextMenu1.Show(this.allContactsListView, new Point(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y));
            }
            else
            {
                this.contextMenu2.Show(this.allContactsListView, new Point(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y));
            }
        }

        private void ContactsListView_TapAndHold(object sender, EventArgs e)
        {
            this.contextMenu2.Show(this.onlineContactsListView, new Point(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y));
        }

        private void skypeOutContactsListView_TapAndHold(object sender, EventArgs e)
        {
            this.contextMenu1.Show(this.skypeOutContactsListView, new Point(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y));
        }

        private void filterTextInputTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// A tab switch always reloads the newly shown contact list from the repository, whatever
        /// the change flags say. This is unlike UpdateContacts. The chat tab reloads from
        /// lastChatRoomId and then clears it.
        /// </summary>
        private void naviBar_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (naviBar.SelectedIndex == 0)
            {
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                allContactsListView.UpdateContactsItem(list);
            }
            else if (naviBar.SelectedIndex == 1)
            {
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                onlineContactsListView.UpdateContactsItem(list);
            }
            else if (naviBar.SelectedIndex == 2)
            {
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                skypeOutContactsListView.UpdateContactsItem(list);
            }
            else if (naviBar.SelectedIndex == 3)
            {
                chatListView.UpdateContactsItem(lastChatRoomId);
                lastChatRoomId = "";
            }

            // The chat tab uses its own soft-key menu. contactMainMenu is assigned only when it is
            // not already the current menu.
            if (naviBar.SelectedIndex == 3)
            {
                this.Menu = chatMainMenu;
            }
            else if (this.Menu != contactMainMenu)
            {
                this.Menu = contactMainMenu;
            }
        }

        /// <summary>
        /// Ignores events where the raw text equals the last seen key, and the single-character
        /// text "\r". Otherwise it stores the raw text, lowercases a copy for matching, and reruns
        /// the search.
        /// </summary>
        private void filterTextInputTextBox_TextChanged(object sender, System.EventArgs e)
        {
            string searchKey = this.filterTextInputTextBox.Text;
            if (string.CompareOrdinal(searchKey, oldSearchKey) == 0 || string.CompareOrdinal(searchKey, "\r") == 0)
            {
                return;
            }
            else
            {
                oldSearchKey = searchKey;
            }
            searchKey = searchKey.ToLower();
            QuickSearchMode(searchKey);
            this.filterTextInputTextBox.Focus();
        }

        /// <summary>
        /// Filters the current tab's displayed items, not the whole buddy list. An empty tab, or
        /// the chat tab (3), leaves contactsList null, and quickSearchListView is then given null.
        /// The left icon shows which tab the results came from. On the chat tab the icon is left
        /// unchanged. The panel is then enabled, brought in front of the tab pages and naviBar, and
        /// focus goes to the filter box.
        /// </summary>
        private void QuickSearchMode(string searchKey)
        {
            ContactsList contactsList = null;
            if (naviBar.SelectedIndex == 0)
            {
                if(allContactsListView.Items.Count > 0)
                contactsList = (ContactsList)allContactsListView.Items;
                contextPictureBox.Image = ResourceManager.Instance.GetImage("img_nav_contacts_all");
            }
            else if (naviBar.SelectedIndex == 1)
            {
                if (onlineContactsListView.Items.Count > 0)
                contactsList = (ContactsList)onlineContactsListView.Items;
                contextPictureBox.Image = ResourceManager.Instance.GetImage("img_nav_contacts_online");
            }
            else if (naviBar.SelectedIndex == 2)
            {
                if (skypeOutContactsListView.Items.Count > 0 )
                contactsList = (ContactsList)skypeOutContactsListView.Items;
                contextPictureBox.Image = ResourceManager.Instance.GetImage("img_nav_contacts_phoneout");
            }

            if (contactsList != null)
            {
                contactsList = contactsList.GetContactsBySearchKey(searchKey);
                quickSearchListView.UpdateContactsItem(contactsList);
            }
            else
            {
                quickSearchListView.UpdateContactsItem(contactsList);
            }
            
            contactsFilterPictureBox.Image = ResourceManager.Instance.GetImage("img_quick_search_contacts");
            this.quickSearchPanel.Enabled = true;
            this.quickSearchPanel.BringToFront();
            this.filterTextInputTextBox.Focus();
        }

        /// <summary>
        /// Enter in the filtered list calls the selected contact. If nothing is selected, it opens
        /// the dial dialog.
        /// </summary>
        private void quickSearchListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            if (key == Keys.Enter)
            {
                contactCallMenuItem1_Click(sender, e);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A pending volume value held in TempInitVol becomes InitVol once. It is then cleared so
        /// later activations do not apply it again. Each activation also re-arms the focus timer
        /// and recomputes the layout from the current screen bounds and input panel state.
        /// </summary>
        private void ContactsListForm_Activated(object sender, System.EventArgs e)
        {
            if (ConfigManager.Instance.HasSoundValueRegedit()
                && ConfigManager.Instance.TempInitVol != null
                && ConfigManager.Instance.TempInitVol.Trim().Length > 0)
            {
                ConfigManager.Instance.InitVol = ConfigManager.Instance.TempInitVol;
                ConfigManager.Instance.TempInitVol = "";
            }
            this.isActived = true;
            OpenFocusTimer();
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width)
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforTreo(panelHeight);
                }
                else
                {
                    this.SetUIforTreo(0);
                }
            }
            else if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforPortrait(panelHeight);
                }
                else
                {
                    this.SetUIforPortrait(0);
                }
            }
            else
            {
                if (this.InputPanel1.Enabled)
                {
                    int panelHeight = this.InputPanel1.Bounds.Height;
                    this.SetUIforLandscape(panelHeight);
                }
                else
                {
                    this.SetUIforLandscape(0);
                }
            }
        }

        private void ContactsListForm_Deactivate(object sender, System.EventArgs e)
        {
            this.isActived = false;
        }

        /// <summary>
        /// With no selected contact, the dial dialog collects a number.
        /// DataRepository.TempDataModel carries its result, and a call starts only when that result
        /// is OK and AltenoUtils.CallWifi() returns true. The call uses a temporary ONLINE contact
        /// and a CancelPacker keyed by DateTime.Now.Ticks, which ShowProcess shares so the progress
        /// view can cancel it. With a selected contact the work is handed to the CallAction
        /// controller action.
        /// </summary>
        private void contactCallMenuItem1_Click(object sender, System.EventArgs e)
        {
            Context context = new Context();
            Contacts selectContact = getSelectContact();
            if (selectContact == null)
            {
                DialNumberForm dialNumberForm = new DialNumberForm();
                dialNumberForm.RefleshData();
                dialNumberForm.ShowDialog();
                dialNumberForm.Dispose();
                TempData data = DataRepository.Instance.TempDataModel;

                if (data != null && data.ExeRlt == ExeResult.OK)
                {
                    actionType = ContactsListForm.ActionType.DIAL_NUMBER_ACTION;
                    Contacts toContact = new Contacts(data.SkypeName, data.FullName, "", Status.ONLINE);
                    CancelPacker cancelPacker = new CancelPacker(DateTime.Now.Ticks, false);
                    if (Utils.AltenoUtils.CallWifi())
                    {
                        AlteNoEngine.Instance.Call(data.SkypeName, this, toContact, cancelPacker, DataRepository.Instance.IsPhoneBookNum);
                        string text1 = ResourceManager.Instance.GetResourceString("note_calling", new string[] { data.SkypeName });
                        this.ShowProcess(text1, cancelPacker);
                    }
                }
            }
            else
            {
                context.SetAttribute("contact", selectContact);
                UIController.Instance.DoAction(this, "CallAction", context);
            }
            OpenFocusTimer();
        }

        /// <summary>
        /// Leaves quick search and shows the selected tab again, reloading its list from the
        /// repository.
        /// </summary>
        private void NormalView_Click(object sender, System.EventArgs e)
        {
            // Clearing the text fires TextChanged, which runs QuickSearchMode and enables the
            // panel again. The panel is disabled on the next line, after that has happened, so
            // these two lines must stay in this order.
            this.filterTextInputTextBox.Text = "";
            this.quickSearchPanel.Enabled = false;
            if (naviBar.SelectedIndex == 0)
            {
                this.allContactsTabPage.Enabled = true;
                this.allContactsTabPage.BringToFront();
                this.allContactsListView.Focus();
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                allContactsListView.UpdateContactsItem(list);
            }
            else if(naviBar.SelectedIndex == 1)
            {
                this.onlineContactsTabPage.Enabled = true;
                this.onlineContactsTabPage.BringToFront();
                this.onlineContactsListView.Focus();
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                onlineContactsListView.UpdateContactsItem(list);
            }
            else if (naviBar.SelectedIndex == 2)
            {
                this.skypeOutContactsTabPage.Enabled = true;
                this.skypeOutContactsTabPage.BringToFront();
                this.skypeOutContactsListView.Focus();
                ContactsList list = DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex);
                skypeOutContactsListView.UpdateContactsItem(list);
            }
            // The tab bar is brought in front last because the quick-search panel covered it.
            naviBar.Enabled = true;
            naviBar.BringToFront();
        }

        private void contactChatMenuItem_Click(object sender, System.EventArgs e)
        {
            this.openChat(null);
        }

        private void contactRefreshMenuItem_Click(object sender, System.EventArgs e)
        {
            RefleshContactData();
        }

        /// <summary>
        /// The choice list is preselected with the current status. ImageIndex 0 to 3 maps to
        /// ONLINE, AWAY, NOT_AVAILABLE and INVISIBLE. The new status and icon are shown at once,
        /// and previousStatus is saved so a failed HTTP_STATE_SET_MY_STATUS response can restore
        /// it. Each of these cases returns, so OpenFocusTimer runs only when the dialog is
        /// cancelled or another index is chosen.
        /// </summary>
        private void contactChangeStatusMenuItem_Click(object sender, System.EventArgs e)
        {
            actionType = ContactsListForm.ActionType.CHANGE_STATUS_ACTION;
            ListQueryForm listForm = AltenoUtils.alertListQuery("SM-2", DataRepository.Instance.SelfInfo.Status);
            if (listForm.State == ClickStates.CLICK_LEFT)
            {
                previousStatus = DataRepository.Instance.SelfInfo.Status;
                ListItem s = listForm.SelectItem;
                switch (s.ImageIndex)
                {
                    case 0:
                        selfstatus = Status.ONLINE;
                        DataRepository.Instance.SelfInfo.Status = selfstatus;
                        Image imageOnline = Alteno.Utils.AltenoUtils.GetUserStateImage();
                        PresenceStatusPictureBox.Image = imageOnline;
                        AlteNoEngine.Instance.ChangeStatus(Status.ONLINE, this);
                        return;
                    case 1:
                        selfstatus = Status.AWAY;
                        DataRepository.Instance.SelfInfo.Status = selfstatus;
                        Image imageAway = Alteno.Utils.AltenoUtils.GetUserStateImage();
                        PresenceStatusPictureBox.Image = imageAway;
                        AlteNoEngine.Instance.ChangeStatus(Status.AWAY, this);
                        return;
                    case 2:
                        selfstatus = Status.NOT_AVAILABLE;
                        DataRepository.Instance.SelfInfo.Status = selfstatus;
                        Image imageNavail = Alteno.Utils.AltenoUtils.GetUserStateImage();
                        PresenceStatusPictureBox.Image = imageNavail;
                        AlteNoEngine.Instance.ChangeStatus(Status.NOT_AVAILABLE, this);
                        return;
                    case 3:
                        selfstatus = Status.INVISIBLE;
                        DataRepository.Instance.SelfInfo.Status = selfstatus;
                        Image imageInvisi = Alteno.Utils.AltenoUtils.GetUserStateImage();
                        PresenceStatusPictureBox.Image = imageInvisi;
                        AlteNoEngine.Instance.ChangeStatus(Status.INVISIBLE, this);
                        return;
                }
            }
            OpenFocusTimer();
        }

        private void contactAddMenuItem_Click(object sender, System.EventArgs e)
        {
            addContact("");
        }

        /// <summary>
        /// A null Contact puts the dialog in add mode. A null EditContact afterwards means nothing
        /// was entered. The number is normalized with FilterSkypeOutNumber and added locally as a
        /// SKYPEOUT buddy with id "-1" only if no buddy has that number yet. The views are
        /// refreshed, and only then is the engine asked to add it. A failed response removes the
        /// local entry again, using the name carried in ExtMessage.
        /// </summary>
        private void contactAddSkypeMenuItem_Click(object sender, System.EventArgs e)
        {
            SkypeOutNumberAddForm skypeNumberAdd = new SkypeOutNumberAddForm();
            skypeNumberAdd.Contact = null;
            skypeNumberAdd.RefleshData();
            skypeNumberAdd.ShowDialog();
            Contacts contact = skypeNumberAdd.EditContact;
            if (contact != null)
            {
                contact.SkypeName = Utils.AltenoUtils.FilterSkypeOutNumber(contact.SkypeName);
                actionType = ContactsListForm.ActionType.ADD_SKYPEOUT_ACTION;
                {
                    ContactManager bud = DataRepository.Instance.BuddyList;
                    if (!bud.FindBuddy(contact.SkypeName))
                    {
                        bud.AddBuddy(new Contacts(contact.SkypeName, contact.FullName, "-1", Status.SKYPEOUT), true);
                    }
                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                    if (this.quickSearchPanel.Enabled)
                    {
                        string searchKey = this.filterTextInputTextBox.Text;
                        QuickSearchMode(searchKey.ToLower());
                    }
                    // Pumps pending messages so the refreshed list draws before the engine request
                    // starts.
                    Application.DoEvents();
                    AlteNoEngine.Instance.AddSkypeoutBuddy(Utils.AltenoUtils.FilterSkypeOutNumber(contact.SkypeName), contact.FullName, this);
                }
            }

            skypeNumberAdd.Dispose();
            OpenFocusTimer();
        }

        /// <summary>
        /// The copy taken before the dialog keeps the original number, which is the key used to
        /// remove the old buddy. The edited contact is then added, the views are refreshed, and the
        /// engine gets both old and new values. Edit responses trigger only a refresh.
        /// </summary>
        private void contactEditSkypeMenuItem_Click(object sender, System.EventArgs e)
        {
            Contacts contact = getSelectContact();
            Contacts oldContact = new Contacts(contact.SkypeName, contact.FullName, contact.BuddyId, contact.Status);
            if (contact == null || contact.SkypeName == null || contact.SkypeName.Trim().Equals(""))
            {
                return;
            }
            SkypeOutNumberAddForm skypeNumberAdd = new SkypeOutNumberAddForm();
            skypeNumberAdd.Contact = contact;
            skypeNumberAdd.RefleshData();
            skypeNumberAdd.ShowDialog();
            Contacts newContact = skypeNumberAdd.EditContact;
            if (newContact != null)
            {
                newContact.SkypeName = Utils.AltenoUtils.FilterSkypeOutNumber(newContact.SkypeName);
                actionType = ContactsListForm.ActionType.EDIT_SKYPEOUT_ACTION;
                {
                    ContactManager bud = DataRepository.Instance.BuddyList;
                    bud.RemoveBuddy(oldContact.SkypeName);
                    bud.AddBuddy(newContact, true);
                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                    if (this.quickSearchPanel.Enabled)
                    {
                        string searchKey = this.filterTextInputTextBox.Text;
                        QuickSearchMode(searchKey.ToLower());
                    }
                    Application.DoEvents();
                    AlteNoEngine.Instance.EditSkypeOutBuddy(oldContact, newContact, this);
                }
            }
            skypeNumberAdd.Dispose();
            OpenFocusTimer();
        }

        /// <summary>
        /// The confirmation text depends on the contact. Non-SKYPEOUT contacts with a full name use
        /// SM-3-1 with both names. All other cases use SM-3-2 with the SkypeName.
        /// alertRemoveNotification presets ClickState to CLICK_LEFT, the value tested below. After
        /// confirmation the buddy is removed locally at once, and a failed
        /// HTTP_STATE_REMOVE_CONTACT response adds it back.
        /// </summary>
        private void contactRemoveMenuItem_Click(object sender, System.EventArgs e)
        {
            Context context = new Context();
            Contacts contact = getSelectContact();
            if (contact == null)
            {
                return;
            }
            ContactManager bud = DataRepository.Instance.BuddyList;
            NotificationForm nf;
            if (contact.Status != Status.SKYPEOUT)
            {
                if (AltenoUtils.IsEmpty(contact.FullName))
                {
                    nf = alertRemoveNotification("SM-3-2", new string[] { contact.SkypeName });
                }
                else
                {
                    nf = alertRemoveNotification("SM-3-1", new string[] { contact.FullName, contact.SkypeName });
                }
            }
            else
            {
                nf = alertRemoveNotification("SM-3-2", new string[] { contact.SkypeName });
            }
            if (nf.ClickState == ClickStates.CLICK_LEFT)
            {
                if (bud.FindBuddy(contact.SkypeName))
                {
                    bud.RemoveBuddy(contact.SkypeName);
                }
                UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                if (this.quickSearchPanel.Enabled)
                {
                    string searchKey = this.filterTextInputTextBox.Text;
                    QuickSearchMode(searchKey.ToLower());
                }
                Application.DoEvents();
                AlteNoEngine.Instance.RemoveBuddy(contact, true, this);
            }
            OpenFocusTimer();
        }

        /// <summary>
        /// Always opens the dial dialog, whatever is selected, and starts the call without the
        /// CallWifi check. It passes the dialog's TempData as the call target.
        /// </summary>
        private void contactSkypeOutMenuItem_Click(object sender, System.EventArgs e)
        {
            Contacts contactAdd = getSelectContact();
            DialNumberForm dialNumberForm = new DialNumberForm();
            dialNumberForm.RefleshData();
            dialNumberForm.ShowDialog();
            dialNumberForm.Dispose();
            TempData data = DataRepository.Instance.TempDataModel;

            if (data != null && data.ExeRlt == ExeResult.OK)
            {
                actionType = ContactsListForm.ActionType.DIAL_NUMBER_ACTION;
                CancelPacker cancelPacker = new CancelPacker(DateTime.Now.Ticks, false);
                AlteNoEngine.Instance.Call(data.SkypeName, this, data, cancelPacker, DataRepository.Instance.IsPhoneBookNum);
                string text1 = ResourceManager.Instance.GetResourceString("note_calling", new string[] { data.SkypeName });
                this.ShowProcess(text1, cancelPacker);
            }
            OpenFocusTimer();
        }

        private void contactOptionMenuItem_Click(object sender, System.EventArgs e)
        {
            SettingDialogForm settingDialog = new SettingDialogForm();
            settingDialog.ShowDialog();
            settingDialog.Dispose();
            OpenFocusTimer();
        }

        /// <summary>
        /// Progress stays up until the HTTP_STATE_GET_HELP response closes it and opens the
        /// returned WebUrl.
        /// </summary>
        private void contactHelpMenuItem_Click(object sender, System.EventArgs e)
        {
            CancelPacker cp = new CancelPacker(DateTime.Now.Ticks, false);
            AlteNoEngine.Instance.FetchHelp(this, cp);
            this.ShowProcess(ResourceManager.Instance.GetResourceString("note_launching_help"), cp);
            OpenFocusTimer();
        }

        private void contactAboutMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutDialogForm aboutDiaolog = new AboutDialogForm();
            aboutDiaolog.BackFormName = "Alteno.Form.ContactsListForm";
            aboutDiaolog.ShowDialog();
            aboutDiaolog.Dispose();
            OpenFocusTimer();
        }

        /// <summary>
        /// Returns to tab 0, stops every timer, and turns off automatic login so the next start
        /// does not sign in again. Quick search is dismissed by hand, in the same order as
        /// NormalView_Click. It then runs SignOutAction, blocks the UI thread for 1000 ms, and
        /// hides the form. With processResponseTimer stopped, queued responses wait until OpenTimer
        /// runs.
        /// </summary>
        private void contactSignOutMenuItem_Click(object sender, System.EventArgs e)
        {
            actionType = ContactsListForm.ActionType.SIGNOUT_ACTION;
            Context context = new Context();
            naviBar.SelectedIndex = 0;
            CloseTimer();
            ConfigManager.Instance.IsAutoLogin = "N";
            if (this.quickSearchPanel.Enabled)
            {
                this.filterTextInputTextBox.Text = "";
                this.quickSearchPanel.Enabled = false;
                this.allContactsTabPage.Enabled = true;
                this.allContactsTabPage.BringToFront();
                naviBar.Enabled = true;
                naviBar.BringToFront();
            }
            UIController.Instance.DoAction(this, "SignOutAction", context);
            System.Threading.Thread.Sleep(1000);
            this.Hide();
        }

        /// <summary>
        /// Chat history is cleared before ExitAction. A successful logout response processed with
        /// EIXT_ACTION clears it again and calls Application.Exit.
        /// </summary>
        private void contactExitMenuItem_Click(object sender, System.EventArgs e)
        {
            CloseTimer();
            actionType = ContactsListForm.ActionType.EIXT_ACTION;
            Context context = new Context();
            DataRepository.Instance.ChatRoomList.ClearHistory();
            UIController.Instance.DoAction(this, "ExitAction", context);
        }

        /// <summary>
        /// The SkypeOut info string is the only parameter of notification SM-84.
        /// </summary>
        private void balanceMenuItem_Click(object sender, System.EventArgs e)
        {
            string[] strParms = new String[] { Utils.AltenoUtils.GetSkypeOutInfo() };
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.IsSpecialPrcs = true;
            notificationForm.Alert("SM-84", strParms);
            OpenFocusTimer();
        }

        private void chatBalanceMenuItem_Click(object sender, System.EventArgs e)
        {
            balanceMenuItem_Click(sender, e);
        }

        /// <summary>
        /// The selection is read under lock(this), as in the other chat handlers. An empty list or
        /// no selection does nothing. IsRefreshNaviBar is set so the next unread message repaints
        /// the tab bar.
        /// </summary>
        private void chatOpenItem_Click(object sender, System.EventArgs e)
        {
            ChatRoom chatRoom;
            int j;
            lock (this)
            {
                if (chatListView.Items.Count == 0 || chatListView.SelectedIndex < 0)
                {
                    return;
                }
                j = chatListView.SelectedIndex;
                chatRoom = ((ChatListItem)chatListView.Items[chatListView.SelectedIndex]).ChatRoom;
            }
            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);
            actionType = ContactsListForm.ActionType.OPEN_CHAT_FROM_CHATlIST;
            IsRefreshNaviBar = true;
            UIController.Instance.DoAction(this, "OpenChatScreenAction", context);
        }

        /// <summary>
        /// Returns when no row is selected. After RemoveChatAction it calls UpdateContacts, which
        /// reloads the chat list when tab 3 is showing.
        /// </summary>
        private void chatRemoveItem_Click(object sender, System.EventArgs e)
        {
            ChatRoom chatRoom;
            int j;
            ChatListItem chatListItem;
            lock (this)
            {
                j = chatListView.SelectedIndex;
                if (j < 0)
                {
                    return;
                }
                chatListItem = (ChatListItem)chatListView.Items[j];
                chatRoom = chatListItem.ChatRoom;
            }
            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);
            actionType = ContactsListForm.ActionType.REMOVE_CHAT_ACTION;
            UIController.Instance.DoAction(this, "RemoveChatAction", context);
            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
        }

        private void chatCallItem_Click(object sender, System.EventArgs e)
        {
            ChatRoom chatRoom;
            int j;
            ChatListItem chatListItem;
            lock (this)
            {
                j = chatListView.SelectedIndex;
                if (j < 0)
                {
                    return;
                }
                chatListItem = (ChatListItem)chatListView.Items[j];
                chatRoom = chatListItem.ChatRoom;
            }
            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);
            UIController.Instance.DoAction(this, "ChatCallAction", context);
            OpenFocusTimer();
        }

        private void chatSkypeOutItem_Click(object sender, System.EventArgs e)
        {
            contactSkypeOutMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Unlike contactRefreshMenuItem_Click, which records DEFAULT_ACTION, this records
        /// REFRESH_FIRST before asking the engine for a buddy refresh.
        /// </summary>
        private void chatRefreshItem_Click(object sender, EventArgs e)
        {
            actionType = ContactsListForm.ActionType.REFRESH_FIRST;
            AlteNoEngine.Instance.RefreshBuddies(false, this);
        }

        private void chatChangeStatusItem_Click(object sender, EventArgs e)
        {
            contactChangeStatusMenuItem_Click(sender, e);
        }

        private void chatOptionItem_Click(object sender, EventArgs e)
        {
            contactOptionMenuItem_Click(sender, e);
        }

        private void chatAboutItem_Click(object sender, EventArgs e)
        {
            contactAboutMenuItem_Click(sender, e);
        }

        private void chatHelpItem_Click(object sender, EventArgs e)
        {
            contactHelpMenuItem_Click(sender, e);
        }

        private void chatSignOutItem_Click(object sender, EventArgs e)
        {
            contactSignOutMenuItem_Click(sender, e);
        }

        private void chatExitItem_Click(object sender, EventArgs e)
        {
            contactExitMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Rebuilds the soft-key menu each time it opens. The loop removes all items but the last,
        /// so the menu is never empty during the rebuild. Items are appended by state: Normal View
        /// only in quick search, Chat and SkypeOut only for a selected non-SKYPEOUT contact, Edit
        /// only for a selected SKYPEOUT contact, and Remove for any selection. Finally the leftover
        /// item at index 0 is removed and Exit is appended at the end. For example, 20 items become
        /// one, the new items are added, and the old item is removed.
        /// </summary>
        private void contactMenuItem_Popup(object sender, System.EventArgs e)
        {
            Contacts curContact = getSelectContact();
            int iCount = this.contactMenuItem.MenuItems.Count;
            for (int i = 0; i < iCount - 1; i++)
            {
                this.contactMenuItem.MenuItems.RemoveAt(0);
            }
            if (this.quickSearchPanel.Enabled)
            {
                this.contactMenuItem.MenuItems.Add(contactNormalViewItem);
                // Each position uses its own separator object, separator10 to separator14, instead
                // of the designer's separator1 to separator5.
                this.contactMenuItem.MenuItems.Add(separator10);
            }
            if (curContact != null && curContact.Status != Status.SKYPEOUT)
            {
                this.contactMenuItem.MenuItems.Add(contactChatMenuItem);
                this.contactMenuItem.MenuItems.Add(contactSkypeOutMenuItem);
                this.contactMenuItem.MenuItems.Add(separator11);
            }
            this.contactMenuItem.MenuItems.Add(contactRefreshMenuItem);
            this.contactMenuItem.MenuItems.Add(contactChangeStatusMenuItem);
            this.contactMenuItem.MenuItems.Add(separator12);
            this.contactMenuItem.MenuItems.Add(contactAddMenuItem);
            this.contactMenuItem.MenuItems.Add(contactAddSkypeMenuItem);
            if (curContact != null && curContact.Status == Status.SKYPEOUT)
            {
                this.contactMenuItem.MenuItems.Add(contactEditSkypeMenuItem);
            }
            if (curContact != null)
            {
                this.contactMenuItem.MenuItems.Add(contactRemoveMenuItem);
            }
            this.contactMenuItem.MenuItems.Add(separator13);
            this.contactMenuItem.MenuItems.Add(balanceMenuItem);
            this.contactMenuItem.MenuItems.Add(contactOptionMenuItem);
            this.contactMenuItem.MenuItems.Add(contactAboutMenuItem);
            this.contactMenuItem.MenuItems.Add(contactHelpMenuItem);
            this.contactMenuItem.MenuItems.Add(separator14);
            this.contactMenuItem.MenuItems.Add(contactSignOutMenuItem);
            this.contactMenuItem.MenuItems.RemoveAt(0);
            this.contactMenuItem.MenuItems.Add(contactExitMenuItem);
        }

        /// <summary>
        /// Rebuilt the same way as contactMenuItem_Popup. Remove, Call and SkypeOut appear only
        /// when the chat list has at least one item.
        /// </summary>
        private void chatMenuItem_Popup(object sender, System.EventArgs e)
        {
            int iCount = this.chatMenuItem.MenuItems.Count;
            for (int i = 0; i < iCount - 1; i++)
            {
                this.chatMenuItem.MenuItems.RemoveAt(0);
            }
            if (chatListView.Items.Count > 0)
            {
                this.chatMenuItem.MenuItems.Add(chatRemoveItem);
                this.chatMenuItem.MenuItems.Add(chatSeparator1);
                this.chatMenuItem.MenuItems.Add(chatCallItem);
                this.chatMenuItem.MenuItems.Add(chatSkypeOutItem);
                this.chatMenuItem.MenuItems.Add(chatSeparator2);
            }
            this.chatMenuItem.MenuItems.Add(chatRefreshItem);
            this.chatMenuItem.MenuItems.Add(chatChangeStatusItem);
            this.chatMenuItem.MenuItems.Add(chatSeparator3);
            this.chatMenuItem.MenuItems.Add(chatOptionItem);
            this.chatMenuItem.MenuItems.Add(chatAboutItem);
            this.chatMenuItem.MenuItems.Add(chatHelpItem);
            this.chatMenuItem.MenuItems.Add(chatSeparator4);
            this.chatMenuItem.MenuItems.Add(chatSignOutItem);
            this.chatMenuItem.MenuItems.RemoveAt(0);
            this.chatMenuItem.MenuItems.Add(chatExitItem);
        }
        #endregion

        #region Utility Methods
        public void RefreshChatList()
        {
            chatListView.Refresh();
        }

        public void RefreshAllContacts()
        {
            allContactsListView.Refresh();
        }

        public void RefreshOnline()
        {
            onlineContactsListView.Refresh();
        }

        public void RefreshSkypeOut()
        {
            skypeOutContactsListView.Refresh();
        }

        /// <summary>
        /// Returns isActived, which Activated sets to true and Deactivate sets to false.
        /// </summary>
        public bool InBackground
        {
            get 
            {
                return isActived;
            }
        }

        /// <summary>
        /// Does no UI work itself. Buddy and chat refresh events both just raise isChangeData under
        /// the lock, and CallbackRefreshData applies it within about 1000 ms. Error events are
        /// ignored.
        /// </summary>
        public void HandleRefresh(AlteNoControllerInterfaceFields eventId)
        {
            switch (eventId)
            {
                case AlteNoControllerInterfaceFields.REFRESH_BUDDYLIST:
                    lock (refreshDataSyncLock)
                    {
                        isChangeData = true;
                    }
                    break;
                case AlteNoControllerInterfaceFields.REFRESH_CHATLIST:
                    lock (refreshDataSyncLock)
                    {
                        isChangeData = true;
                    }
                    break;
                case AlteNoControllerInterfaceFields.REFRESH_BUDDYLIST_ERROR:
                    break;
            }
        }

        /// <summary>
        /// Invoke runs CallbackRefreshConnection on the UI thread and waits for it, so the label
        /// and logo animation change before the empty-list texts switch to the fetching messages.
        /// An ObjectDisposedException, raised when the form has already been disposed, is logged
        /// and ignored.
        /// </summary>
        public void ConnectionBegins()
        {
            try
            {
                isConnection = true;
                this.Invoke(new EventHandler(CallbackRefreshConnection));
                string freshTip = ResourceManager.Instance.GetResourceString("fetching_contacts");
                allContactsListView.NoContentInfor = freshTip;
                onlineContactsListView.NoContentInfor = freshTip;
                skypeOutContactsListView.NoContentInfor = freshTip;
                string freshTipChat = ResourceManager.Instance.GetResourceString("fetching_chats");
                chatListView.NoContentInfor = freshTipChat;
                RefleshContactsListView();
            }
            catch (System.ObjectDisposedException e)
            {
                Utils.Logger.Log.Error("At ConnectionBegins :" + e.Message);
            }
        }

        /// <summary>
        /// Mirrors ConnectionBegins: it stops the logo animation through the same callback and
        /// restores the empty-list texts.
        /// </summary>
        public void ConnectionEnds()
        {
            try
            {
                isConnection = false;
                this.Invoke(new EventHandler(CallbackRefreshConnection));
                string freshTip = ResourceManager.Instance.GetResourceString("empty_list_contacts");
                allContactsListView.NoContentInfor = freshTip;
                onlineContactsListView.NoContentInfor = freshTip;
                skypeOutContactsListView.NoContentInfor = freshTip;
                string freshTipChat = ResourceManager.Instance.GetResourceString("empty_list_chats");
                chatListView.NoContentInfor = freshTipChat;
                RefleshContactsListView();
            }
            catch (System.ObjectDisposedException e)
            {
                Utils.Logger.Log.Error("At ConnectionEnds :" + e.Message);
            }
        }

        /// <summary>
        /// Runs every 1000 ms on the UI thread. isChangeData is cleared even when UpdateContacts
        /// returns false, which on the contact tabs happens unless the repository's change flags
        /// are set.
        /// </summary>
        private void CallbackRefreshData(object o, EventArgs e)
        {
            lock (refreshDataSyncLock)
            {
                if (isChangeData)
                {
                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                    isChangeData = false;
                }
            }
        }

        /// <summary>
        /// Runs through Invoke from ConnectionBegins and ConnectionEnds. It updates the
        /// last-updated text and starts or stops the logo animation according to isConnection.
        /// </summary>
        private void CallbackRefreshConnection(object o, EventArgs e)
        {
            Application.DoEvents();
            lastUpdatedLabel.Text = Utils.AltenoUtils.GetLastDateTimeSpace(isConnection);
            if (isConnection)
            {
                refreshLogo.StartRefreshImage();
            }
            else
            {
                refreshLogo.StopRefreshImage();
            }
        }

        /// <summary>
        /// Every 300 s this redraws the header from current data: the time text, the username and
        /// the presence icon.
        /// </summary>
        private void CallbackRefreshLastTime(object o, EventArgs e)
        {
            lastUpdatedLabel.Text = Utils.AltenoUtils.GetLastDateTimeSpace(IsConnection);
            userNameLabel.Text = ConfigManager.Instance.Username;
            PresenceStatusPictureBox.Image = Alteno.Utils.AltenoUtils.GetUserStateImage();
        }

        /// <summary>
        /// Shows at most one pending authorization request per 30 s tick. A request is skipped if
        /// it is null, already shown, or another one is being processed. A second notification
        /// confirms the choice, and the answer is sent only when its ClickState is CLICK_RIGHT, the
        /// value alertNotification presets. IsAgree sends approval (true), otherwise refusal
        /// (false). ResetForm then reloads the lists and header and restarts the timers.
        /// </summary>
        private void RefreshAuthResponse(object o, EventArgs e)
        {
            if (DataRepository.Instance.AuthorizationList.HasAuthorizationRequests())
            {
                AuthorizationRequestEntry authRequestUnApprov = DataRepository.Instance.AuthorizationList.FetchAuthorizationRequest();
                if (authRequestUnApprov != null && !isProcess && !authorList.Contains(authRequestUnApprov))
                {
                    // Recorded before the dialog opens, so a later tick that fetches the same
                    // request object does not show it again.
                    authorList.Add(authRequestUnApprov);
                    isProcess = true;
                    AuthorizationRequestForm authorizationForm = new AuthorizationRequestForm();
                    authorizationForm.AuthReq = authRequestUnApprov;
                    authorizationForm.RefleshData();
                    authorizationForm.ShowDialog();

                    if (authorizationForm.IsAgree)
                    {
                        if (alertNotification("SM-37", new string[] { authRequestUnApprov.BuddyFullName }).ClickState == ClickStates.CLICK_RIGHT)
                        {
                            AlteNoEngine.Instance.AuthRequest(authRequestUnApprov, true, this);
                        }
                    }
                    else
                    {
                        if (alertNotification("SM-38", new string[] { authRequestUnApprov.BuddyFullName }).ClickState == ClickStates.CLICK_RIGHT)
                        {
                            AlteNoEngine.Instance.AuthRequest(authRequestUnApprov, false, this);
                        }
                    }

                    authorizationForm.Dispose();
                    ResetForm();
                    isProcess = false;
                }
            }
        }
        #endregion

        #region AlteNoForm

        /// <summary>
        /// Runs every 2000 ms on the UI thread and does nothing once the engine is exiting. The
        /// whole queue is processed under syncResponse, so the ProcessResponse overloads wait on
        /// the lock while a handler here has a dialog open. Afterwards the queue is cleared and the
        /// call soft key's label is updated.
        /// </summary>
        public void ProcessAllResponse(object o, EventArgs e)
        {
            if (AlteNoEngine.Instance.IsExit)
            {
                return;
            }
            lock (syncResponse)
            {
                if (hasResponse)
                {
                    hasResponse = false;
                    foreach (ActionResponse curResponse in listResponse)
                    {
                        ProcessCurResponse(curResponse);
                    }
                    listResponse.Clear();
                }
                // checkSelectContact is true unless the visible contact list is empty, so the soft
                // key reads cmd_call when there are contacts and cmd_phoneout when there are none.
                // On the chat tab it is always cmd_call.
                if (this.checkSelectContact())
                {
                    contactCallMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_call");
                }
                else
                {
                    contactCallMenuItem1.Text = ResourceManager.Instance.GetResourceString("cmd_phoneout");
                }
                // Repaints naviBar once for unread messages, then waits until IsRefreshNaviBar is
                // set again.
                if (DataRepository.Instance.RedChatMessages.HasReceiveMessage()&&isRefreshNaviBar)
                {
                    isRefreshNaviBar = false;
                    naviBar.Refresh();
                }
            }
        }

        /// <summary>
        /// Status checks come before the request type. NOT_LOGGED_IN closes any progress view and
        /// alerts. SIGN_IN_NO_NETWORK_CONNECTION with a failure returns to sign-in. All other
        /// responses branch on RepuestState. A return inside a case ends handling of this response
        /// only, and ProcessAllResponse goes on with the next one.
        /// </summary>
        private void ProcessCurResponse(ActionResponse actionResponse)
        {
            Utils.Logger log_obj = Alteno.Utils.Logger.Log;
            log_obj.Debug("ProcessCurResponse[actionResponse.RepuestState]" + actionResponse.RepuestState +
                 "," + actionResponse.Status);
            if (actionResponse.Status == ActionResponse.ResponseStatus.NOT_LOGGED_IN)
            {
                CloseProcess();
                NotificationForm notificationForm = new NotificationForm();
                notificationForm.AlertErrorMessage("", ResourceManager.Instance.GetResourceString("note_call_not_logged_in"));
            }
            else if (actionResponse.Status == ActionResponse.ResponseStatus.SIGN_IN_NO_NETWORK_CONNECTION)
            {
                if (!actionResponse.OK)
                {
                    NotificationForm notificationForm = new NotificationForm();
                    notificationForm.AlertErrorMessage("", actionResponse.Message);
                    GoToSignInForm();
                }
            }
            else
            {
                switch (actionResponse.RepuestState)
                {
                    // Failed delta updates are ignored without a message, unlike the full-list
                    // case below.
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES:
                        if (actionResponse.OK)
                        {
                            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                        }
                        break;

                    case PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES:
                        if (!actionResponse.OK)
                        {
                            ProcessNetWorkError(actionResponse);
                        }
                        else
                        {
                            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                        }
                        break;

                    // Only successful logouts are handled. SIGNOUT_ACTION needs no more work here
                    // because contactSignOutMenuItem_Click already hid the form.
                    case PrepareUrl.HttpStates.HTTP_STATE_LOGOUT:
                        if (actionResponse.OK)
                        {
                            switch (actionType)
                            {
                                case ContactsListForm.ActionType.SIGNOUT_ACTION:
                                    break;
                                case ContactsListForm.ActionType.EIXT_ACTION:
                                    DataRepository.Instance.ChatRoomList.ClearHistory();
                                    System.Windows.Forms.Application.Exit();
                                    break;
                            }
                        }
                        break;
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_HELP:
                        if (!actionResponse.OK)
                        {
                            CloseProcess();
                            ProcessNetWorkError(actionResponse);
                        }
                        else
                        {
                            CloseProcess();
                            HelpUtil.exec(((HelpResponse)actionResponse).WebUrl, null);
                        }
                        break;
                    // ExtMessage carries the temporary room id. On failure that room is deleted
                    // from ChatRoomList after SM-7 is shown. On success the room is marked as
                    // permanent. Either way, the chat list is reloaded only while this form is
                    // active and the chat tab is showing.
                    case PrepareUrl.HttpStates.HTTP_STATE_CREATE_CHAT:
                        if (!actionResponse.OK)
                        {
                            NotificationForm notificationForm = new NotificationForm();
                            notificationForm.Alert("SM-7");
                            Alteno.Utils.Logger.Log.Debug("close InitialRoomProcess[create error]");
                            string tempId = actionResponse.ExtMessage.ToString();
                            ChatRoomList chatRoomList = DataRepository.Instance.ChatRoomList;
                            ChatRoom chatRoom = chatRoomList.FetchChatRoom(tempId);
                            chatRoomList.DeleteRoomFromList(chatRoom);
                            if (this.isActived && (NaviBar.SelectedIndex == 3))
                            {
                                this.Invoke(new EventHandler(RefreshChatListView));
                            }
                        }
                        else
                        {
                            ChatRoom roomComplete = ((CreateChatResponse)actionResponse).NewRoom;
                            roomComplete.IsTempChatRoom = false;
                            string roomTempId = actionResponse.ExtMessage.ToString();
                            if (this.isActived && (NaviBar.SelectedIndex == 3))
                            {
                                this.Invoke(new EventHandler(RefreshChatListView));
                            }
                            // When the chat screen was opened for this temporary room, ChatForm
                            // gets the finished room and reloads.
                            if (lastChatRoomId == roomTempId)
                            {
                                ChatForm chatForm = (ChatForm)FormManager.Instance.GetBaseForm("Alteno.Form.ChatForm");
                                chatForm.ChatRoom = roomComplete;
                                this.Invoke(new EventHandler(ResetChatForm));
                            }
                        }
                        break;
                    // Handled only when ExtMessage is the removed Contacts object. The message
                    // uses the FullName, or the SkypeName, or "" when both are empty. On failure
                    // the contact is added back if it is missing, undoing the early local removal.
                    case PrepareUrl.HttpStates.HTTP_STATE_REMOVE_CONTACT:
                        if (actionResponse.ExtMessage != null && actionResponse.ExtMessage is Contacts)
                        {
                            Contacts contact = (Contacts)actionResponse.ExtMessage;
                            string name = "";
                            if (!AltenoUtils.IsEmpty(contact.FullName))
                            {
                                name = contact.FullName;
                            }
                            else if (!AltenoUtils.IsEmpty(contact.SkypeName))
                            {
                                name = contact.SkypeName;
                            }
                            if (actionResponse.OK)
                            {
                                alertNotification("SM-36", new string[] { name });
                                UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                            }
                            else
                            {
                                ContactManager bud = DataRepository.Instance.BuddyList;
                                if (!bud.FindBuddy(contact.SkypeName))
                                {
                                    bud.AddBuddy(contact, true);
                                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                                }
                                alertNotification("SM-35", new string[] { name });
                            }
                        }
                        break;
                    // The dialed name is recorded first, because the phone-state handlers later
                    // pass LastCallDialName to NativeContacts.DelAltenoSerice. A failure closes
                    // progress and, unless the user cancelled, shows the decoded server message.
                    // Success sets isLocalCalling and then dials, either through SipCallForm when
                    // CallType is WIFI or through the native phone with the returned number, the
                    // session id and Dtmf. A response of another type is treated as a network
                    // error.
                    case PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL:
                        if (actionResponse is CallResponse)
                        {
                            DataRepository.Instance.LastCallDialName = ((CallResponse)actionResponse).Name;
                            DataRepository.Instance.IsPhoneBookNum = false;
                            if (!actionResponse.OK)
                            {
                                CloseProcess();
                                if (ActionResponse.ResponseStatus.CANCEL_CALL == actionResponse.Status)
                                    return;
                                NotificationForm notificationForm = new NotificationForm();
                                notificationForm.AlertErrorMessage("Call Failure", UrlEncoder.UTF8Decode(actionResponse.Message));
                                ProcessNetWorkError(actionResponse);
                            }
                            else
                            {
                                if (ActionResponse.ResponseStatus.CANCEL_CALL != actionResponse.Status)
                                {
                                    isLocalCalling = true;
                                    if (DataRepository.Instance.CallType == CallType.WIFI)
                                    {
                                        SipCallForm sipCallForm = SipCallForm.Instance;
                                        sipCallForm.OpenSip();
                                        sipCallForm.Contact = (Contacts)actionResponse.ExtMessage;
                                        sipCallForm.RefleshData();
                                        sipCallForm.DoWifiCall(actionResponse);
                                    }
                                    else
                                    {
                                        Alteno.Utils.Phone.AltenoCall(((CallResponse)actionResponse).Number, ConfigManager.Instance.SessionId, ((CallResponse)actionResponse).Dtmf);
                                    }
                                }
                                CloseProcess();
                            }
                        }
                        else
                        {
                            ProcessNetWorkError(actionResponse);
                            CloseProcess();
                        }
                        break;
                    case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION:
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY:
                        // A login response carrying a non-blank Url opens the upgrade form, whose
                        // Continue resumes as IN_PROGRESS does, with the first buddy refresh. Any
                        // other failure returns to sign-in.
                        if (actionResponse is LoginResponse &&
                            ((LoginResponse)actionResponse).Url != null &&
                            ((LoginResponse)actionResponse).Url.Trim().Length > 0)
                        {
                            UpgradeForm upgradeForm = new UpgradeForm();
                            upgradeForm.InitText((LoginResponse)actionResponse);
                            upgradeForm.ShowDialog();
                            if (upgradeForm.ContinueStates)
                                AlteNoEngine.Instance.RefreshFrist(this, actionResponse.CancelPacker);
                            upgradeForm.Dispose();
                        }
                        else if (actionResponse.Status == ActionResponse.ResponseStatus.IN_PROGRESS)
                        {
                            // Registers again as the contact-list target before the engine runs
                            // RefreshFrist with this response's CancelPacker.
                            AlteNoEngine.Instance.SaveContactListHandle = this;
                            AlteNoEngine.Instance.RefreshFrist(this, actionResponse.CancelPacker);
                        }
                        else if (!actionResponse.OK)
                        {
                            NotificationForm notificationForm = new NotificationForm();
                            notificationForm.AlertErrorMessage("", actionResponse.Message);
                            GoToSignInForm();
                        }
                        break;
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_BUDDIES_FOR_IS_LOGIN:
                        if (!actionResponse.OK)
                        {
                            NotificationForm notificationForm = new NotificationForm();
                            notificationForm.AlertErrorMessage("", actionResponse.Message);
                            GoToSignInForm();
                        }
                        else
                        {
                            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                        }
                        break;
                    // Adds were shown locally before the server answered. Any status except
                    // STATUS_OK removes the buddy named by ExtMessage.ToString(), so ExtMessage
                    // must be set on failures. ADD_CONTACT_FAILED shows SM-34, and any other
                    // status shows SM-56.
                    case PrepareUrl.HttpStates.HTTP_STATE_ADD_CONTACT:
                    case PrepareUrl.HttpStates.HTTP_STATE_ADD_SKYPEOUT_CONTACT:

                        switch (actionResponse.Status)
                        {
                            case ActionResponse.ResponseStatus.STATUS_OK:
                                UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                                if (this.quickSearchPanel.Enabled)
                                {
                                    string searchKey = this.filterTextInputTextBox.Text;
                                    QuickSearchMode(searchKey.ToLower());
                                }
                                break;
                            case ActionResponse.ResponseStatus.ADD_CONTACT_FAILED:
                                {
                                    ContactManager bud = DataRepository.Instance.BuddyList;
                                    bud.RemoveBuddy(actionResponse.ExtMessage.ToString());
                                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                                    if (this.quickSearchPanel.Enabled)
                                    {
                                        string searchKey = this.filterTextInputTextBox.Text;
                                        QuickSearchMode(searchKey.ToLower());
                                    }
                                    alertNotification("SM-34", new string[] { actionResponse.ExtMessage.ToString() });
                                }
                                break;
                            default:
                                {
                                    ContactManager bud = DataRepository.Instance.BuddyList;
                                    bud.RemoveBuddy(actionResponse.ExtMessage.ToString());
                                    UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                                    if (this.quickSearchPanel.Enabled)
                                    {
                                        string searchKey = this.filterTextInputTextBox.Text;
                                        QuickSearchMode(searchKey.ToLower());
                                    }
                                    alertNotification("SM-56", new string[] { actionResponse.ExtMessage.ToString() });
                                }
                                break;
                        }
                        break;
                    // Only failures are reported, with the server message URL-decoded.
                    case PrepareUrl.HttpStates.HTTP_STATE_CALL_FORWARD:
                        if (!actionResponse.OK)
                        {
                            NotificationForm notificationForm = new NotificationForm();
                            notificationForm.AlertErrorMessage("Mobile Number Verfication", UrlEncoder.UTF8Decode(actionResponse.Message));
                        }
                        break;
                    // Refreshes after either edit step whether or not it succeeded, and reapplies
                    // the quick-search filter when it is active.
                    case PrepareUrl.HttpStates.HTTP_STATE_EDIT_REMOVE_SKYPE_OUT:
                    case PrepareUrl.HttpStates.HTTP_STATE_EDIT_ADD_SKYPE_OUT:
                        {
                            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                            if (this.quickSearchPanel.Enabled)
                            {
                                string searchKey = this.filterTextInputTextBox.Text;
                                QuickSearchMode(searchKey.ToLower());
                            }
                        }
                        break;
                    // Confirms or rolls back the early status change from
                    // contactChangeStatusMenuItem_Click, using selfstatus or previousStatus.
                    case PrepareUrl.HttpStates.HTTP_STATE_SET_MY_STATUS:
                        if (!actionResponse.OK)
                        {
                            ProcessNetWorkError(actionResponse);
                            DataRepository.Instance.SelfInfo.Status = previousStatus;
                            PresenceStatusPictureBox.Image = Alteno.Utils.AltenoUtils.GetUserStateImage();
                            PresenceStatusPictureBox.Refresh();
                            contactsHeaderPanel.Refresh();
                        }
                        else
                        {
                            DataRepository.Instance.SelfInfo.Status = selfstatus;
                        }
                        break;
                    case PrepareUrl.HttpStates.HTTP_STATE_REDIRECT:
                    case PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT:
                    case PrepareUrl.HttpStates.HTTP_STATE_AUTHORIZE:
                    case PrepareUrl.HttpStates.HTTP_STATE_CREATE_SESSION_NEW_ACC:
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_REG_KEY_NEW_ACC:
                    case PrepareUrl.HttpStates.HTTP_STATE_GET_CHATS:
                    case PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC:
                    case PrepareUrl.HttpStates.HTTP_STATE_LEAVE_CHAT:
                    case PrepareUrl.HttpStates.HTTP_STATE_ADD_CHAT_BUDDY:
                    // Responses for any other request refresh the visible list on success. On
                    // failure they reset actionType to DEFAULT_ACTION after the error handling.
                    default:
                        //Refresh form
                        if (!actionResponse.OK)
                        {
                            ProcessNetWorkError(actionResponse);
                            actionType = ContactsListForm.ActionType.DEFAULT_ACTION;
                        }
                        else
                        {
                            UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows an alert only for NO_NETWORK_CONNECTION. Every other error status is only logged.
        /// </summary>
        private void ProcessNetWorkError(ActionResponse actionResponse)
        {
            Alteno.Utils.Logger.Log.Debug("error status ===>" + actionResponse.Status + " RepuestState ===>" + actionResponse.RepuestState);
            if (actionResponse.Status == ActionResponse.ResponseStatus.NO_NETWORK_CONNECTION)
            {
                NotificationForm notificationForm = new NotificationForm();
                notificationForm.AlertErrorMessage("", actionResponse.Message);
            }
        }

        /// <summary>
        /// Called from outside the UI thread as well. It only queues the response under
        /// syncResponse, and ProcessAllResponse handles it on its next tick.
        /// </summary>
        public override void ProcessResponse(CallResponse loginResponse)
        {
            if (loginResponse == null)
            {
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                listResponse.Add(loginResponse);
            }
        }

        /// <summary>
        /// C# picks an overload by the argument's compile-time type, so a derived response passed
        /// as ActionResponse is queued here. The base class sees it first. SESSION_EXPIRED
        /// responses are never queued.
        /// </summary>
        public override void ProcessResponse(ActionResponse serverResponse)
        {
            if (serverResponse == null)
            {
                return;
            }
            base.ProcessResponse(serverResponse);
            if (ActionResponse.ResponseStatus.SESSION_EXPIRED == serverResponse.Status)
            {   
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                listResponse.Add(serverResponse);
            }
        }

        public override void ProcessResponse(HelpResponse helpResponse)
        {
            if (helpResponse == null)
            {
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                listResponse.Add(helpResponse);
            }
        }

        public override void ProcessResponse(CreateChatResponse createChatResponse)
        {
            if (createChatResponse == null)
            {
                return;
            }
            // Create-chat responses skip the queue, whose timer is stopped while the chat screen
            // shows, and are handled on the UI thread as soon as it is free.
            this.BeginInvoke(new MethodInvoker(delegate { ProcessCurResponse(createChatResponse); }));
        }

        /// <summary>
        /// Queued like the other responses, so the upgrade and first-refresh steps in
        /// ProcessCurResponse run on the UI thread.
        /// </summary>
        public override void ProcessResponse(LoginResponse loginResponse)
        {
            if (loginResponse == null)
            {
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                listResponse.Add(loginResponse);
            }
        }
        #endregion

        #region Timer Methods
        /// <summary>
        /// Stops everything that polls or animates, including the focus timer. refreshLastTimeTimer
        /// and focusTimer must already exist, so this depends on Load having run.
        /// </summary>
        public override void CloseTimer()
        {
            refreshLogo.StopRefreshImage();
            refreshLastTimeTimer.Enabled = false;
            refreshIsChangeDataTimer.Enabled = false;
            processResponseTimer.Enabled = false;
            refreshAuthTimer.Enabled = false;
            focusTimer.Enabled = false;
        }

        /// <summary>
        /// Restarts the four polling timers. The focus timer and the logo animation are not started
        /// here.
        /// </summary>
        public void OpenTimer()
        {
            refreshLastTimeTimer.Enabled = true;
            refreshIsChangeDataTimer.Enabled = true;
            processResponseTimer.Enabled = true;
            refreshAuthTimer.Enabled = true;
        }

        /// <summary>
        /// Null-checked because focusTimer is created only in Load. The timer switches itself off
        /// after one tick.
        /// </summary>
        public void OpenFocusTimer()
        {
            if (focusTimer != null)
                focusTimer.Enabled = true;
        }
        #endregion

        #region Management Methods
        /// <summary>
        /// Makes this form the engine's target again. It starts a login only when automatic login
        /// is "Y" and the engine is not logged in. The name label shows LastUsername until the
        /// header is rebuilt.
        /// </summary>
        public override void RefleshData()
        {
            AlteNoEngine.Instance.SaveContactListHandle = this;
            AlteNoEngine.Instance.RegEventHandle(this);
            if (ConfigManager.Instance.IsAutoLogin == "Y"
                && !AlteNoEngine.Instance.IsLoggedIn)
            {
                Utils.Logger.Log.Debug("Reflesh Data Auto Login");
                AlteNoEngine.Instance.Login(this);
            }
            userNameLabel.Text = ConfigManager.Instance.LastUsername;
       }

        /// <summary>
        /// Clears chat rooms and both message lists before logging in again, so data from the
        /// rejected session does not mix with the new one.
        /// </summary>
        public void BadSidAutoSignIn()
        {
            AlteNoEngine.Instance.SaveContactListHandle = this;
            AlteNoEngine.Instance.RegEventHandle(this);
            Utils.Logger.Log.Debug("BadSidAutoSignIn Auto Login");
            DataRepository.Instance.ChatRoomList.ClearList();
            DataRepository.Instance.ReceiveMessages.ClearList();
            DataRepository.Instance.RedChatMessages.ClearList();
            AlteNoEngine.Instance.Login(this);
            userNameLabel.Text = ConfigManager.Instance.LastUsername;
        }

        /// <summary>
        /// Reloads the list, rebuilds the header (which replaces refreshLastTimeTimer), then
        /// restarts the timers. OpenTimer must run after the header is rebuilt so it enables the
        /// new timer.
        /// </summary>
        public override void ResetForm()
        {
            InitContactsData();
            InitializeContactsScreenHeader();
            OpenTimer();
            Application.DoEvents();
        }

        /// <summary>
        /// After the add dialog reports OK through TempDataModel, the buddy is added locally as
        /// PENDING with id "-1" and shown at once. Only then is the engine asked to send the
        /// request with the message the user typed. Unlike the SkypeOut add, there is no FindBuddy
        /// check before AddBuddy.
        /// </summary>
        public void addContact(String SkypeName)
        {
            SkypeContactAddForm skypeContactAdd = new SkypeContactAddForm(SkypeName);
            skypeContactAdd.RefleshData(SkypeName);
            skypeContactAdd.ShowDialog();
            skypeContactAdd.Dispose();
            TempData data = DataRepository.Instance.TempDataModel;
            if (data != null && data.ExeRlt == ExeResult.OK)
            {
                actionType = ContactsListForm.ActionType.ADD_CONTACT_ACTION;
                ContactManager bud = DataRepository.Instance.BuddyList;
                bud.AddBuddy(new Contacts(data.SkypeName, data.FullName, "-1", Status.PENDING), true);
                UpdateContacts(DataRepository.Instance.BuddyList.CopyArrayListToContactsList(naviBar.SelectedIndex));
                if (this.quickSearchPanel.Enabled)
                {
                    string searchKey = this.filterTextInputTextBox.Text;
                    QuickSearchMode(searchKey.ToLower());
                }
                Application.DoEvents();
                AlteNoEngine.Instance.AddBuddy(data.SkypeName, data.AddMsg, this);
            }
        }

        /**
         * @param contact -- If contact is not specified, the selected contact will be checked
         **/
        public void openChat(Contacts contact)
        {
            // When not logged in, only an error is shown. Otherwise a null argument falls back to
            // the selected contact, and nothing happens if there is none.
            if (!AlteNoEngine.Instance.IsLoggedIn)
            {
                NotificationForm notificationForm = new NotificationForm();
                notificationForm.AlertErrorMessage("", ResourceManager.Instance.GetResourceString("note_call_not_logged_in"));
            }
            else
            {
                Context context = new Context();
                if (contact == null)
                {
                    contact = getSelectContact();
                    if (contact == null)
                    {
                        return;
                    }
                }
                IsRefreshNaviBar = true;
                context.SetAttribute("contact", contact);
                UIController.Instance.DoAction(this, "ChatAction", context);
            }
        }

        /// <summary>
        /// Runs on the UI thread through ShowConfirmPhone. The action's fwdNumber is read from
        /// ShowNumber before the new number is stored, so the action receives the previous value.
        /// ForwardEnabled takes the combo's selected index, ForwardNumber the filtered number, and
        /// ShowNumber the number as typed.
        /// </summary>
        private void SetUserPhoneNumber(object o, EventArgs e)
        {
            Application.DoEvents();
            MobileNumberVerificationForm mobileVerForm = new MobileNumberVerificationForm();
            mobileVerForm.ShowDialog();

            if (mobileVerForm.ClickState == ClickStates.CLICK_LEFT)
            {
                int receiveCallOpt = mobileVerForm.ReceiveComboBox.SelectedIndex;
                string forwardNumber = mobileVerForm.MobileNumber;
                Context context = new Context();
                context.SetAttribute("fwdNumber", Alteno.Framework.ConfigManager.Instance.ShowNumber);

                Alteno.Framework.ConfigManager.Instance.ForwardEnabled = receiveCallOpt;
                Alteno.Framework.ConfigManager.Instance.ForwardNumber = Alteno.Utils.AltenoUtils.FilterSkypeOutNumber(forwardNumber);
                Alteno.Framework.ConfigManager.Instance.ShowNumber = forwardNumber;

                UIController.Instance.DoAction(this, "SetforwardNumberAction", context);
            }
            mobileVerForm.Dispose();

        }

        private void ResetChatForm(object o, EventArgs e)
        {
            Application.DoEvents();
            ChatForm chatForm = (ChatForm)FormManager.Instance.GetBaseForm("Alteno.Form.ChatForm");
            chatForm.ReloadForm(false);
        }

        /// <summary>
        /// Passing "" reloads the chat list without targeting a particular room.
        /// </summary>
        private void RefreshChatListView(object o, EventArgs e)
        {
            Application.DoEvents();
            chatListView.UpdateContactsItem("");
        }

        /// <summary>
        /// Asks for a phone number only when SelfInfo.IsMatch is the string "0". Invoke moves the
        /// dialog onto the UI thread.
        /// </summary>
        public void ShowConfirmPhone()
        {
            if ("0" == DataRepository.Instance.SelfInfo.IsMatch)
                this.Invoke(new EventHandler(SetUserPhoneNumber));
        }

        /// <summary>
        /// Gives focus to the visible tab's list, ignoring quick search, and restarts the polling
        /// timers.
        /// </summary>
        public override void ResetGetFouse()
        {
            if (naviBar.SelectedIndex == 0)
            {
                allContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 1)
            {
                onlineContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 2)
            {
                skypeOutContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 3)
            {
                chatListView.Focus();
            }
            OpenTimer();
            Application.DoEvents();
        }

        public void RefleshPresentStatus(Status status)
        {
            PresenceStatusPictureBox.Image = Alteno.Utils.AltenoUtils.GetUserStateImage(status);
            PresenceStatusPictureBox.Refresh();
            contactsHeaderPanel.Refresh();
        }

        private void RefleshContactData()
        {
            actionType = ContactsListForm.ActionType.DEFAULT_ACTION;
            AlteNoEngine.Instance.RefreshBuddies(false, this);
        }

        /// <summary>
        /// Stops the timers, disables automatic login and logs out without a callback target. It
        /// then shows the form mapped to CONTACTLIST/SignOut, cast to SignInForm, and hides this
        /// one. ResetForm on the sign-in form runs after it is shown.
        /// </summary>
        private void GoToSignInForm()
        {
            CloseTimer();
            ConfigManager.Instance.IsAutoLogin = "N";
            AlteNoEngine.Instance.Logout(null);
            string viewName = ActionMappingManager.Instance.GetActionMapping("CONTACTLIST", "SignOut", "");
            SignInForm baseForm = (SignInForm)FormManager.Instance.GetBaseForm(viewName);
            baseForm.BringToFront();
            baseForm.RefleshData();
            baseForm.Show();
            this.Hide();
            baseForm.ResetForm();
        }

        /// <summary>
        /// Presets ClickState to CLICK_RIGHT. Callers treat CLICK_RIGHT after Alert returns as the
        /// confirming answer.
        /// </summary>
        private NotificationForm alertNotification(String smNo, String[] strParms)
        {
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.ClickState = ClickStates.CLICK_RIGHT;
            notificationForm.Alert(smNo, strParms);
            return notificationForm;
        }

        /// <summary>
        /// Presets ClickState to CLICK_LEFT, the value contactRemoveMenuItem_Click tests before
        /// removing.
        /// </summary>
        private NotificationForm alertRemoveNotification(String smNo, String[] strParms)
        {
            NotificationForm notificationForm = new NotificationForm();
            notificationForm.ClickState = ClickStates.CLICK_LEFT;
            notificationForm.Alert(smNo, strParms);
            return notificationForm;
        }

        /// <summary>
        /// Quick search takes priority over the tab index. Each branch checks that the index is in
        /// range and that the item is not null before casting. The chat tab (3), or no valid
        /// selection, returns null, which callers treat as nothing selected.
        /// </summary>
        private Contacts getSelectContact()
        {
            Contacts curContact = null;
            if (this.quickSearchPanel.Enabled)
            {
                if (quickSearchListView != null
                    && quickSearchListView.SelectedIndex >= 0
                    && quickSearchListView.Items.Count>quickSearchListView.SelectedIndex
                    && quickSearchListView.Items[quickSearchListView.SelectedIndex] !=null)
                {
                    curContact = (Contacts)quickSearchListView.Items[quickSearchListView.SelectedIndex];
                }
            }
            else if (naviBar.SelectedIndex == 0)
            {
                if (allContactsListView != null
                    && allContactsListView.SelectedIndex >= 0
                    && allContactsListView.Items.Count>allContactsListView.SelectedIndex
                    && allContactsListView.Items[allContactsListView.SelectedIndex] !=null)
                {
                    curContact = (Contacts)allContactsListView.Items[allContactsListView.SelectedIndex];
                }
            }
            else if (naviBar.SelectedIndex == 1)
            {
                if (onlineContactsListView != null
                    && onlineContactsListView.SelectedIndex >= 0
                    && onlineContactsListView.Items.Count>onlineContactsListView.SelectedIndex
                    && onlineContactsListView.Items[onlineContactsListView.SelectedIndex] !=null)
                {
                    curContact = (Contacts)onlineContactsListView.Items[onlineContactsListView.SelectedIndex];
                }
            }
            else if (naviBar.SelectedIndex == 2)
            {
                if (skypeOutContactsListView != null
                    && skypeOutContactsListView.SelectedIndex >= 0
                    && skypeOutContactsListView.Items.Count>skypeOutContactsListView.SelectedIndex
                    && skypeOutContactsListView.Items[skypeOutContactsListView.SelectedIndex] != null)
                {
                    curContact = (Contacts)skypeOutContactsListView.Items[skypeOutContactsListView.SelectedIndex];
                }
            }
            return curContact;
        }

        /// <summary>
        /// Removes the same object from all four contact views' item collections. The repository's
        /// buddy list is not changed here.
        /// </summary>
        public void RemoveContact(Contacts contact)
        {
            if (contact == null)
            {
                return;
            }
            if (quickSearchListView != null)
            {
                quickSearchListView.Items.Remove(contact);
            }
            if (allContactsListView != null)
            {
                allContactsListView.Items.Remove(contact);
            }
            if (onlineContactsListView != null)
            {
                onlineContactsListView.Items.Remove(contact);
            }
            if (skypeOutContactsListView != null)
            {
                skypeOutContactsListView.Items.Remove(contact);
            }
        }

        /// <summary>
        /// Returns false only when the visible contact list, or the filtered list in quick search,
        /// has no items. On the chat tab it returns true.
        /// </summary>
        private bool checkSelectContact()
        {
            if (this.quickSearchPanel.Enabled)
            {
                if (quickSearchListView.Items.Count == 0)
                {
                    return false;
                }
            }
            else if (naviBar.SelectedIndex == 0)
            {
                if (allContactsListView.Items.Count == 0)
                {
                    return false;
                }
            }
            else if (naviBar.SelectedIndex == 1)
            {
                if (onlineContactsListView.Items.Count == 0)
                {
                    return false;
                }
            }
            else if (naviBar.SelectedIndex == 2)
            {
                if (skypeOutContactsListView.Items.Count == 0)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Disables itself first so it fires once per OpenFocusTimer call. It then focuses the
        /// filter box in quick search, or else the visible tab's list.
        /// </summary>
        private void CallbackFocusTimer(object o, EventArgs e)
        {
            focusTimer.Enabled = false;
            if (this.quickSearchPanel.Enabled)
            {
                this.filterTextInputTextBox.Focus();
            }
            else if (naviBar.SelectedIndex == 0)
            {
                allContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 1)
            {
                onlineContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 2)
            {
                skypeOutContactsListView.Focus();
            }
            else if (naviBar.SelectedIndex == 3)
            {
                chatListView.Focus();
            }
        }

        /// <summary>
        /// Ignored while the logo is already animating, so repeated taps do not start overlapping
        /// refreshes.
        /// </summary>
        private void productLogoPictureBox_Click(object sender, EventArgs e)
        {
            if (refreshLogo.IsProcessRefresh() )
            {
                return;
            }
            AlteNoEngine.Instance.RefreshBuddies(false, this);
        }

        #region DtmfKeypad
        /// <summary>
        /// Asks the base form's keyboard hook to report the GREENKEY special key. That key is
        /// routed to hook_TalkKeyPressed.
        /// </summary>
        protected override void CaptureKeys()
        {
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.GREENKEY);
        }

        /// <summary>
        /// The talk key calls the selected contact on the contact tabs, or the selected chat's
        /// participants on the chat tab.
        /// </summary>
        protected override void hook_TalkKeyPressed(object sender, EventArgs e)
        {
            if (naviBar.SelectedIndex != 3)
            {
                contactCallMenuItem1_Click(sender, e);
            }
            else
            {
                chatCallItem_Click(sender, e);
            }
        }
        #endregion

        private void PresenceStatusPictureBox_Click(object sender, EventArgs e)
        {
            contactChangeStatusMenuItem_Click(sender, e);
        }

        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("coredll.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        private static extern void SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Looks for a window with class "#NETCF_AGL_PARK_" whose title equals the assembly path in
        /// path.
        /// </summary>
        private static IntPtr findInstance(string path)
        {
            IntPtr hWnd = FindWindow("#NETCF_AGL_PARK_",path);
            return hWnd;
        }

        /// <summary>
        /// Acts only while isLocalCalling is set and the event comes from PhoneTalking. A new value
        /// of 0 clears both call flags, passes the last dialed name to
        /// NativeContacts.DelAltenoSerice, and brings this process's window to the foreground. Any
        /// other value records that talking started.
        /// </summary>
        protected void PhoneTalking_Changed(object sender, ChangeEventArgs args)
        {
            if (isLocalCalling)
            {
                if (sender == PhoneTalking)
                {
                    if (args.NewValue.Equals(0))
                    {
                        ContactsListForm.isLocalCalling = false;
                        isLocalTalking = false;
                        NativeContacts.DelAltenoSerice(DataRepository.Instance.LastCallDialName);
                        IntPtr hres = findInstance(path);
                        int mainWindow = (int)hres | 1;
                        SetForegroundWindow((IntPtr)mainWindow);
                    }
                    else
                    {
                        isLocalTalking = true;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed only to PhoneRing. When that value becomes 0 during a local call, it starts
        /// the 500 ms interception timer instead of acting at once.
        /// </summary>
        protected void PhoneRing_Changed(object sender, ChangeEventArgs args)
        {
            if (isLocalCalling)
            {
                if (sender == PhoneTalking)
                {
                    if (args.NewValue.Equals(0))
                    {
                        ContactsListForm.isLocalCalling = false;
                    }
                }
                else if (sender == PhoneRing)
                {
                    if (args.NewValue.Equals(0))
                    {
                        callInterceptionTimer.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Runs once per arming. If isLocalCalling is still set and PhoneTalking never reported
        /// talking, it performs the same cleanup and foreground switch as PhoneTalking_Changed.
        /// </summary>
        private void callInterceptionTimer_Tick(object o, EventArgs e)
        {
            callInterceptionTimer.Enabled = false;
            if (isLocalCalling && !isLocalTalking)
            {
                ContactsListForm.isLocalCalling = false;
                NativeContacts.DelAltenoSerice(DataRepository.Instance.LastCallDialName);
                IntPtr hres = findInstance(path);
                int mainWindow = (int)hres | 1;
                SetForegroundWindow((IntPtr)mainWindow);
            }
        }
    }
}
