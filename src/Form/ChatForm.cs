/*
 * Runs the chat screen for one ChatRoom. It shows the room's event history in a list, takes typed
 * text, emoticons and template text into an input box, and sends messages through the engine
 * singleton. Server replies arrive through the ProcessResponse overloads, which queue them under a
 * lock; DataTimer or a direct Invoke later drains that queue on the UI thread, and
 * ProcessCurResponse acts on each reply by its request state. New chat data comes in through
 * Notify, which hands off to RefreshData on the UI thread. Layout is rebuilt for square, portrait
 * or landscape screens, and leaving the screen hides the form instead of closing it.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alteno.Component;
using Alteno.Engine;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;
using static Alteno.Utils.Logger;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;

#endregion

namespace Alteno.Form
{
    /// <summary>
    /// Summary description for ChatForm.
    /// </summary>
    public class ChatForm : BaseForm, AlteNoControllerInterface
    {
        #region members

        /// <summary>
        /// Set by ConnectionBegins and ConnectionEnds, then read on the UI thread by
        /// CallbackRefreshConnection to start or stop the logo animation.
        /// </summary>
        private bool isConnection = false;
        /// <summary>
        /// The status chosen in statusIcon_Click; it is written back to SelfInfo when the server
        /// confirms HTTP_STATE_SET_MY_STATUS.
        /// </summary>
        private PresenceStatus.Status selfstatus;
        /// <summary>
        /// SelfInfo's status from before the last change in statusIcon_Click; it is restored if the
        /// server rejects the change.
        /// </summary>
        private PresenceStatus.Status previousStatus;
        private Alteno.Component.AltenoIconGrid altenoIconGrid1;
        private MenuItem menuItem;
        private MenuItem subSeparator1;
        private MenuItem editTemplateItem;
        private MenuItem MenuSelectEmot;
        private object refreshConnectionSyncLock = new object();

        // the following two members(hasResponse,listResponse) are for once FETCH BUDDIES . 
        private ArrayList listResponse = new ArrayList();
        /// <summary>
        /// Lock shared by the ProcessResponse overloads, which run on the caller's thread, and
        /// DataTimer_Tick, which runs on the UI thread; it guards both listResponse and
        /// hasResponse.
        /// </summary>
        private object syncResponse = new object();
        /// <summary>
        /// True while listResponse holds replies not yet handled; DataTimer_Tick checks it so an
        /// empty queue costs only the lock.
        /// </summary>
        private bool hasResponse = false;

        /// <summary>
        /// Drives the logo picture box; InitHeader assigns its target, connection callbacks start
        /// and stop it, and logoImage_Click uses its busy state to ignore taps.
        /// </summary>
        private LogoRefresh refreshLogo = new LogoRefresh(false);
        private System.Windows.Forms.Panel headPanel;
        private System.Windows.Forms.PictureBox logoImage;
        private System.Windows.Forms.PictureBox statusIcon;
        private System.Windows.Forms.PictureBox typeIcon;
        private System.Windows.Forms.Label fullName;
        private Alteno.Component.AltenoChatListBox chatMessage;
        private System.Windows.Forms.Label topic;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem sendItem;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem emoticonsItem;
        private MenuItem templatesItem;
        private System.Windows.Forms.MenuItem refreshItem;
        private System.Windows.Forms.MenuItem setTopicItem;
        private System.Windows.Forms.MenuItem viewParticipantsItem;
        private System.Windows.Forms.MenuItem clearHistoryItem;
        private System.Windows.Forms.MenuItem callItem;
        private System.Windows.Forms.MenuItem switchItem;
        private System.Windows.Forms.MenuItem chatListItem;
        private System.Windows.Forms.MenuItem leaveItem;
        private System.Windows.Forms.MenuItem helpItem;
        private System.Windows.Forms.MenuItem exitItem;
        private System.Windows.Forms.TextBox msgInput;
        private MenuItem separator1;
        private MenuItem separator2;
        private MenuItem separator3;
        private MenuItem separator4;
        private ChatRoom chatRoom;
        /// <summary>
        /// Polls the reply queue every 2000 ms and is enabled at construction; CloseTimer turns it
        /// off while the form is hidden, and then replies are drained by an immediate Invoke.
        /// </summary>
        private System.Windows.Forms.Timer DataTimer;
        /// <summary>
        /// One-shot 500 ms timer started by OpenFocusTimer; its tick turns itself off and moves
        /// focus back to the input box.
        /// </summary>
        private System.Windows.Forms.Timer refreshFocusTimer;
        private MenuItem subTemplate1;
        private MenuItem subTemplate2;
        private MenuItem subTemplate3;
        private MenuItem subTemplate4;
        private MenuItem subTemplate5;
        private MenuItem subTemplate6;
        private MenuItem subTemplate7;
        private MenuItem subTemplate8;
        private MenuItem subTemplate9;
        private MenuItem subTemplate10;
        private MainMenu mainMenu2;
        private MenuItem ItemEmotSelect;
        private MenuItem ItemEmotCancel;
        private ContextMenu contextMenu1;
        private MenuItem menuItemCopy;
        private MenuItem menuItemCut;
        private MenuItem menuItemPaste;

        #endregion

        #region properties

        public ChatRoom ChatRoom
        {
            get { return chatRoom; }
            set { chatRoom = value; }
        }

        public bool IsConnection
        {
            set { isConnection = value; }
            get { return isConnection; }
        }


        #endregion

        #region construct && init & dispose

        public ChatForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public ChatForm(ChatRoom room)
        {
            // The room is set before InitializeComponent, so it is ready when Load later builds
            // the header and history from it.
            chatRoom = room;
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region component designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.headPanel = new System.Windows.Forms.Panel();
            this.logoImage = new System.Windows.Forms.PictureBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.typeIcon = new System.Windows.Forms.PictureBox();
            this.fullName = new System.Windows.Forms.Label();
            this.topic = new System.Windows.Forms.Label();
            this.chatMessage = new Alteno.Component.AltenoChatListBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.sendItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.emoticonsItem = new System.Windows.Forms.MenuItem();
            this.templatesItem = new System.Windows.Forms.MenuItem();
            this.subTemplate1 = new System.Windows.Forms.MenuItem();
            this.subTemplate2 = new System.Windows.Forms.MenuItem();
            this.subTemplate3 = new System.Windows.Forms.MenuItem();
            this.subTemplate4 = new System.Windows.Forms.MenuItem();
            this.subTemplate5 = new System.Windows.Forms.MenuItem();
            this.subTemplate6 = new System.Windows.Forms.MenuItem();
            this.subTemplate7 = new System.Windows.Forms.MenuItem();
            this.subTemplate8 = new System.Windows.Forms.MenuItem();
            this.subTemplate9 = new System.Windows.Forms.MenuItem();
            this.subTemplate10 = new System.Windows.Forms.MenuItem();
            this.subSeparator1 = new System.Windows.Forms.MenuItem();
            this.editTemplateItem = new System.Windows.Forms.MenuItem();
            this.refreshItem = new System.Windows.Forms.MenuItem();
            this.separator1 = new System.Windows.Forms.MenuItem();
            this.callItem = new System.Windows.Forms.MenuItem();
            this.separator2 = new System.Windows.Forms.MenuItem();
            this.setTopicItem = new System.Windows.Forms.MenuItem();
            this.viewParticipantsItem = new System.Windows.Forms.MenuItem();
            this.clearHistoryItem = new System.Windows.Forms.MenuItem();
            this.separator3 = new System.Windows.Forms.MenuItem();
            this.switchItem = new System.Windows.Forms.MenuItem();
            this.chatListItem = new System.Windows.Forms.MenuItem();
            this.leaveItem = new System.Windows.Forms.MenuItem();
            this.separator4 = new System.Windows.Forms.MenuItem();
            this.helpItem = new System.Windows.Forms.MenuItem();
            this.exitItem = new System.Windows.Forms.MenuItem();
            this.msgInput = new System.Windows.Forms.TextBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.DataTimer = new System.Windows.Forms.Timer();
            this.mainMenu2 = new System.Windows.Forms.MainMenu();
            this.ItemEmotSelect = new System.Windows.Forms.MenuItem();
            this.ItemEmotCancel = new System.Windows.Forms.MenuItem();
            this.menuItem = new System.Windows.Forms.MenuItem();
            this.MenuSelectEmot = new System.Windows.Forms.MenuItem();
            this.altenoIconGrid1 = new Alteno.Component.AltenoIconGrid();
            this.refreshFocusTimer = new System.Windows.Forms.Timer();
            this.headPanel.Controls.Add(this.logoImage);
            this.headPanel.Controls.Add(this.statusIcon);
            this.headPanel.Controls.Add(this.typeIcon);
            this.headPanel.Controls.Add(this.fullName);
            this.headPanel.Controls.Add(this.topic);
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Size = new System.Drawing.Size(320, 47);
            // 
            // logoImage
            // 
            this.logoImage.Location = new System.Drawing.Point(5, 5);
            this.logoImage.Size = new System.Drawing.Size(32, 32);
            this.logoImage.Click += new System.EventHandler(this.logoImage_Click);
            // 
            // statusIcon
            // 
            this.statusIcon.Location = new System.Drawing.Point(43, 5);
            this.statusIcon.Size = new System.Drawing.Size(16, 16);
            this.statusIcon.Click += new System.EventHandler(this.statusIcon_Click);
            // 
            // typeIcon
            // 
            this.typeIcon.Location = new System.Drawing.Point(43, 23);
            this.typeIcon.Size = new System.Drawing.Size(16, 16);
            // 
            // fullName
            // 
            this.fullName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.fullName.Location = new System.Drawing.Point(69, 5);
            this.fullName.Size = new System.Drawing.Size(216, 18);
            this.fullName.Text = "label1";
            // 
            // topic
            // 
            this.topic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.topic.Location = new System.Drawing.Point(69, 23);
            this.topic.Size = new System.Drawing.Size(213, 18);
            this.topic.Text = "label2";
            // 
            // chatMessage
            // 
            this.chatMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.chatMessage.Location = new System.Drawing.Point(0, 47);
            this.chatMessage.ShowScrollbar = true;
            this.chatMessage.Size = new System.Drawing.Size(320, 114);
            this.chatMessage.Text = "chatBox";
            this.chatMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chatMessage_KeyDown);
            this.chatMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chatListBox1_KeyPress);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.sendItem);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // sendItem
            // 
            this.sendItem.Text = "Send";
            this.sendItem.Click += new System.EventHandler(this.sendItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.emoticonsItem);
            this.menuItem2.MenuItems.Add(this.templatesItem);
            this.menuItem2.MenuItems.Add(this.refreshItem);
            this.menuItem2.MenuItems.Add(this.separator1);
            this.menuItem2.MenuItems.Add(this.callItem);
            this.menuItem2.MenuItems.Add(this.separator2);
            this.menuItem2.MenuItems.Add(this.setTopicItem);
            this.menuItem2.MenuItems.Add(this.viewParticipantsItem);
            this.menuItem2.MenuItems.Add(this.clearHistoryItem);
            this.menuItem2.MenuItems.Add(this.separator3);
            this.menuItem2.MenuItems.Add(this.switchItem);
            this.menuItem2.MenuItems.Add(this.chatListItem);
            this.menuItem2.MenuItems.Add(this.leaveItem);
            this.menuItem2.MenuItems.Add(this.separator4);
            this.menuItem2.MenuItems.Add(this.helpItem);
            this.menuItem2.MenuItems.Add(this.exitItem);
            this.menuItem2.Text = "Menu";
            this.menuItem2.Popup += new System.EventHandler(this.menuItem2_Popup);
            // 
            // emoticonsItem
            // 
            this.emoticonsItem.Text = "Emoticons";
            this.emoticonsItem.Click += new System.EventHandler(this.emoticonsItem_Click);
            // 
            // templatesItem
            // 
            this.templatesItem.MenuItems.Add(this.subTemplate1);
            this.templatesItem.MenuItems.Add(this.subTemplate2);
            this.templatesItem.MenuItems.Add(this.subTemplate3);
            this.templatesItem.MenuItems.Add(this.subTemplate4);
            this.templatesItem.MenuItems.Add(this.subTemplate5);
            this.templatesItem.MenuItems.Add(this.subTemplate6);
            this.templatesItem.MenuItems.Add(this.subTemplate7);
            this.templatesItem.MenuItems.Add(this.subTemplate8);
            this.templatesItem.MenuItems.Add(this.subTemplate9);
            this.templatesItem.MenuItems.Add(this.subTemplate10);
            this.templatesItem.MenuItems.Add(this.subSeparator1);
            this.templatesItem.MenuItems.Add(this.editTemplateItem);
            this.templatesItem.Text = "Templates";
            this.templatesItem.Popup += new System.EventHandler(this.templatesItem_Popup);
            // 
            // subTemplate1
            // 
            this.subTemplate1.Text = "<Template 1>";
            this.subTemplate1.Click += new System.EventHandler(this.subTemplate1_Click);
            // 
            // subTemplate2
            // 
            this.subTemplate2.Text = "<Template 2>";
            this.subTemplate2.Click += new System.EventHandler(this.subTemplate2_Click);
            // 
            // subTemplate3
            // 
            this.subTemplate3.Text = "<Template 3>";
            this.subTemplate3.Click += new System.EventHandler(this.subTemplate3_Click);
            // 
            // subTemplate4
            // 
            this.subTemplate4.Text = "<Template 4>";
            this.subTemplate4.Click += new System.EventHandler(this.subTemplate4_Click);
            // 
            // subTemplate5
            // 
            this.subTemplate5.Text = "<Template 5>";
            this.subTemplate5.Click += new System.EventHandler(this.subTemplate5_Click);
            // 
            // subTemplate6
            // 
            this.subTemplate6.Text = "<Template 6>";
            this.subTemplate6.Click += new System.EventHandler(this.subTemplate6_Click);
            // 
            // subTemplate7
            // 
            this.subTemplate7.Text = "<Template 7>";
            this.subTemplate7.Click += new System.EventHandler(this.subTemplate7_Click);
            // 
            // subTemplate8
            // 
            this.subTemplate8.Text = "<Template 8>";
            this.subTemplate8.Click += new System.EventHandler(this.subTemplate8_Click);
            // 
            // subTemplate9
            // 
            this.subTemplate9.Text = "<Template 9>";
            this.subTemplate9.Click += new System.EventHandler(this.subTemplate9_Click);
            // 
            // subTemplate10
            // 
            this.subTemplate10.Text = "<Template 10>";
            this.subTemplate10.Click += new System.EventHandler(this.subTemplate10_Click);
            // 
            // subSeparator1
            // 
            this.subSeparator1.Text = "-";
            // 
            // editTemplateItem
            // 
            this.editTemplateItem.Text = "Edit Templates";
            this.editTemplateItem.Click += new System.EventHandler(this.editTemplateItem_Click);
            // 
            // refreshItem
            // 
            this.refreshItem.Text = "Refresh Now";
            this.refreshItem.Click += new System.EventHandler(this.refreshItem_Click);
            // 
            // separator1
            // 
            this.separator1.Text = "-";
            // 
            // callItem
            // 
            this.callItem.Text = "Call";
            this.callItem.Click += new System.EventHandler(this.callItem_Click);
            // 
            // separator2
            // 
            this.separator2.Enabled = false;
            this.separator2.Text = "-";
            // 
            // setTopicItem
            // 
            this.setTopicItem.Text = "Set Topic";
            this.setTopicItem.Click += new System.EventHandler(this.setTopicItem_Click);
            // 
            // viewParticipantsItem
            // 
            this.viewParticipantsItem.Text = "View Participants";
            this.viewParticipantsItem.Click += new System.EventHandler(this.viewParticipantsItem_Click);
            // 
            // clearHistoryItem
            // 
            this.clearHistoryItem.Text = "Clear Chat History";
            this.clearHistoryItem.Click += new System.EventHandler(this.clearHistoryItem_Click);
            // 
            // separator3
            // 
            this.separator3.Enabled = false;
            this.separator3.Text = "-";
            // 
            // switchItem
            // 
            this.switchItem.Text = "Switch Chat Room";
            this.switchItem.Click += new System.EventHandler(this.switchItem_Click);
            // 
            // chatListItem
            // 
            this.chatListItem.Text = "Chat List";
            this.chatListItem.Click += new System.EventHandler(this.chatListItem_Click);
            // 
            // leaveItem
            // 
            this.leaveItem.Text = "Leave Chat";
            this.leaveItem.Click += new System.EventHandler(this.leaveItem_Click);
            // 
            // separator4
            // 
            this.separator4.Enabled = false;
            this.separator4.Text = "-";
            // 
            // helpItem
            // 
            this.helpItem.Text = "Help";
            this.helpItem.Click += new System.EventHandler(this.helpItem_Click);
            // 
            // exitItem
            // 
            this.exitItem.Text = "Exit";
            this.exitItem.Click += new System.EventHandler(this.exitItem_Click);
            // 
            // msgInput
            // 
            this.msgInput.ContextMenu = this.contextMenu1;
            this.msgInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
            this.msgInput.Location = new System.Drawing.Point(3, 161);
            this.msgInput.Size = new System.Drawing.Size(318, 20);
            this.msgInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.msgInput_KeyPress);
            this.msgInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.msgInput_KeyDown);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.menuItemCopy);
            this.contextMenu1.MenuItems.Add(this.menuItemCut);
            this.contextMenu1.MenuItems.Add(this.menuItemPaste);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemCut
            // 
            this.menuItemCut.Text = "Cut";
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Text = "Paste";
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // DataTimer
            // 
            this.DataTimer.Enabled = true;
            this.DataTimer.Interval = 2000;
            this.DataTimer.Tick += new System.EventHandler(this.DataTimer_Tick);
            // 
            // mainMenu2
            // 
            this.mainMenu2.MenuItems.Add(this.ItemEmotSelect);
            this.mainMenu2.MenuItems.Add(this.ItemEmotCancel);
            // 
            // ItemEmotSelect
            // 
            this.ItemEmotSelect.Text = "Select";
            this.ItemEmotSelect.Click += new System.EventHandler(this.ItemEmotSelect_Click);
            // 
            // ItemEmotCancel
            // 
            this.ItemEmotCancel.Text = "Cancel";
            this.ItemEmotCancel.Click += new System.EventHandler(this.ItemEmotCancel_Click);
            // 
            // menuItem
            // 
            this.menuItem.Text = "Select";
            // 
            // MenuSelectEmot
            // 
            this.MenuSelectEmot.Text = "Select";
            // 
            // altenoIconGrid1
            // 
            this.altenoIconGrid1.Location = new System.Drawing.Point(217, 81);
            
            this.altenoIconGrid1.Size = new System.Drawing.Size(100, 100);
            this.altenoIconGrid1.Text = "altenoIconGrid1";
            this.altenoIconGrid1.Visible = false;
            this.altenoIconGrid1.LostFocus += new System.EventHandler(this.altenoIconGrid1_LostFocus);
            this.altenoIconGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.altenoIconGrid1_MouseDown);
            this.altenoIconGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.altenoIconGrid1_KeyDown);
            // 
            // refreshFocusTimer
            // 
            this.refreshFocusTimer.Interval = 500;
            this.refreshFocusTimer.Tick += new System.EventHandler(this.refreshFocusTimer_Tick);
            // 
            // ChatForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.altenoIconGrid1);
            this.Controls.Add(this.headPanel);
            this.Controls.Add(this.chatMessage);
            this.Controls.Add(this.msgInput);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "alteNo";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChatForm_MouseDown);
            this.Load += new System.EventHandler(this.ChatForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ChatForm_KeyPress);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ChatForm_Closing);

        }

        #endregion

        #region form life cycle control

        private void ChatForm_Load(object sender, EventArgs e)
        {
            // load texts
            LoadMenuText();
            // Registers this form as the engine's chat-room handle and event sink before the
            // header and history are built, so replies and notifications that arrive during
            // loading reach this form.
            AlteNoEngine.Instance.SaveChatRoomHandle = this;
            // register data handle
            AlteNoEngine.Instance.RegEventHandle(this);
            // init header
            InitHeader();
            // reload menu
            ReloadMenu();
            // init chat message 
            InitChatMessage();
            // to handle chat emoticon phrases replacement
            TreeUtil.Instance.Initialize();
            // Listener registration comes after the history is drawn, so RefreshData only appends
            // events that are new since InitChatMessage.
            AlteNoEngine.Instance.AddChatListener(this);
            msgInput.Focus();
            // ClickState and ResLoaded are set last, so they signal that loading has finished.
            ClickState = ClickStates.CLICK_OK;
            ResLoaded = true;
        }

        /// <summary>
        /// Points an existing form at its current chatRoom again, for example after switching
        /// rooms. It re-registers with the engine, rebuilds the header and history, and then lays
        /// out for the current screen shape. Temporary rooms get a rebuilt menu with Send,
        /// participants, history and topic disabled; other rooms have them enabled again.
        /// isClearInputText decides whether a draft in the input box survives the reload.
        /// </summary>
        public void ReloadForm(bool isClearInputText)
        {
            // register data handle
            AlteNoEngine.Instance.SaveChatRoomHandle = this;
            AlteNoEngine.Instance.RegEventHandle(this);
            // init header
            InitHeader();

            if (ChatRoom.IsTempChatRoom)
            {
                ReloadMenu();
                sendItem.Enabled = false;
                viewParticipantsItem.Enabled = false;
                clearHistoryItem.Enabled = false;
                setTopicItem.Enabled = false;
            }
            else
            {
                sendItem.Enabled = true;
                viewParticipantsItem.Enabled = true;
                clearHistoryItem.Enabled = true;
                setTopicItem.Enabled = true;
            }
            // init chat message 
            InitChatMessage();

            // A square screen takes the Treo layout, a taller one portrait, anything else
            // landscape. In each case the soft input panel's height is passed on when the panel is
            // shown, and zero when it is hidden.
            if (Screen.PrimaryScreen.Bounds.Height == Screen.PrimaryScreen.Bounds.Width) //treo
            {
                if (InputPanel1.Enabled == true)
                {
                    int panelHeight = InputPanel1.Bounds.Height;
                    SetUIforTreo(panelHeight);
                }
                else
                {
                    SetUIforTreo(0);
                }
            }
            else
            {
                if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width) //portrait
                {
                    if (InputPanel1.Enabled == true)
                    {
                        int panelHeight = InputPanel1.Bounds.Height;
                        SetUIforPortrait(panelHeight);
                    }
                    else
                    {
                        SetUIforPortrait(0);
                    }
                }
                else
                {
                    if (InputPanel1.Enabled == true) //landscape
                    {
                        int panelHeight = InputPanel1.Bounds.Height;
                        SetUIforLandscape(panelHeight);
                    }
                    else
                    {
                        SetUIforLandscape(0);
                    }
                }
            }

            // Clears the room's dirty flag once its history has been redrawn here.
            chatRoom.IsDirty = false;
            if (isClearInputText)
            {
                msgInput.Text = "";
            }
            msgInput.Focus();
        }



        /// <summary>
        /// Fills the header: the logo's default image, the user's status icon and name, the
        /// room-type icon and the topic. Topic text falls back to the room name when the trimmed
        /// topic is empty, and it is shortened to fit the label. The Graphics object exists only
        /// for text measuring and is disposed in finally, even if a step throws.
        /// </summary>
        public void InitHeader()
        {
            Graphics g = null;

            try
            {
                g = CreateGraphics();

                refreshLogo.LogoPictureBox = logoImage;
                refreshLogo.SetDefaultImage();

                // self info
                RefreshUserInfo(g);

                // chat info
                RefreshStatusIcon(chatRoom.Type);

                String _topic = AltenoUtils.Trim(chatRoom.Topic);
                if (AltenoUtils.IsEmpty(_topic))
                {
                    _topic = AltenoUtils.GetChatRoomName(chatRoom);
                }

                _topic = WordWrap.GetOmittedText(topic.Size, _topic, topic.Font, g);
                topic.Text = _topic;

            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds the drop-down menu to match the current room. It removes all but the last
        /// existing item, appends the standard items, drops the leftover item and appends Exit, so
        /// the menu always holds at least one item while it is rebuilt. Switch Chat Room appears
        /// only when more than one room is active, and Leave Chat only for multi-party rooms. With
        /// the 16 designer items, 15 are removed, the leftover Exit is removed after Help is added,
        /// and Exit is appended again as the last item.
        /// </summary>
        private void ReloadMenu()
        {

            int num = menuItem2.MenuItems.Count;

            for (int i = 0; i < num - 1; i++)
            {
                menuItem2.MenuItems.RemoveAt(0);
            }

            menuItem2.MenuItems.Add(emoticonsItem);
            menuItem2.MenuItems.Add(templatesItem);
            menuItem2.MenuItems.Add(refreshItem);
            menuItem2.MenuItems.Add(separator1);
            menuItem2.MenuItems.Add(callItem);
            menuItem2.MenuItems.Add(separator2);
            menuItem2.MenuItems.Add(setTopicItem);
            menuItem2.MenuItems.Add(viewParticipantsItem);
            menuItem2.MenuItems.Add(clearHistoryItem);
            menuItem2.MenuItems.Add(separator3);

            int size = DataRepository.Instance.ChatRoomList.FetchActiveRoomSize();
            if (size > 1)
            {
                menuItem2.MenuItems.Add(switchItem);
            }

            menuItem2.MenuItems.Add(chatListItem);

            ChatRoom.ChatType chatType = chatRoom.Type;

            if (chatType == ChatRoom.ChatType.MULTI_PARTY_CHAT)
            {
                menuItem2.MenuItems.Add(leaveItem);
            }

            menuItem2.MenuItems.Add(separator4);
            menuItem2.MenuItems.Add(helpItem);

            // Removes the single item kept from before the rebuild; at this point it sits at index
            // 0.
            menuItem2.MenuItems.RemoveAt(0);

            menuItem2.MenuItems.Add(exitItem);
        }

        /// <summary>
        /// Redraws the whole history from chatRoom.GetEvents(). Painting is suspended during the
        /// adds, so a long history repaints once instead of once per event.
        /// </summary>
        private void InitChatMessage()
        {
            chatMessage.ClearItem();
            ChatEvent[] events = chatRoom.GetEvents();
            chatMessage.DisablePaint();
            for (int i = 0; i < events.Length; i++)
            {
                ChatEvent chatEvent = events[i];
                chatMessage.AddChatMessage(chatEvent);

            }
            chatMessage.EnablePaint();
        }

        /// <summary>
        /// Replaces designer texts with localized strings looked up by resource key. Load calls it
        /// first, so every menu shows translated labels before it is first displayed.
        /// </summary>
        private void LoadMenuText()
        {
            chatMessage.Text = "chatBox";
            sendItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_send");
            menuItem2.Text = ResourceManager.Instance.GetResourceString("cmd_menu");

            emoticonsItem.Text = ResourceManager.Instance.GetResourceString("cmd_insert_emoticon");
            templatesItem.Text = ResourceManager.Instance.GetResourceString("cmd_insert_template");
            refreshItem.Text = ResourceManager.Instance.GetResourceString("cmd_refresh");
            setTopicItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_topic");
            viewParticipantsItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_participants");
            clearHistoryItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_history_clear");
            callItem.Text = ResourceManager.Instance.GetResourceString("cmd_call");
            switchItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_switch");
            chatListItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_list");
            leaveItem.Text = ResourceManager.Instance.GetResourceString("cmd_chat_leave");
            helpItem.Text = ResourceManager.Instance.GetResourceString("cmd_help");
            exitItem.Text = ResourceManager.Instance.GetResourceString("cmd_exit");
            editTemplateItem.Text = ResourceManager.Instance.GetResourceString("templates_edit_title");
        }

        /// <summary>
        /// Sizes the emoticon grid at 260 px wide in landscape and 210 px otherwise, and 82% of the
        /// client height. It is centred horizontally and aligned to the bottom. Example: a 240x268
        /// client area gives a height of (int)219.76 = 219, an x of (240-210)/2 = 15 and a y of
        /// 268-219 = 49.
        /// </summary>
        private void InitIconGrid(bool isLandscape)
        {
            int width = 0;
            int height = 0;

            if (isLandscape)
                width = 260;
            else
                width = 210;

            // here must be: ClientSize 
            height = (int)(ClientSize.Height * 0.82);

            altenoIconGrid1.Location = new Point((this.ClientSize.Width - width) / 2, this.ClientSize.Height - height);
            altenoIconGrid1.Size = new Size(width, height);

            altenoIconGrid1.AlteNoGifList = EmoticonsManager.Instance.EmotIconList;
        }

        /// <summary>
        /// When the room has new messages, checks whether the event at index FetchMessagesNum()-1
        /// is older than the configured number of hours. If it is, the code shows alert "SM-8" with
        /// that age as text. Example: with ChatMsgOldHour "24" and that event at 08:00 yesterday,
        /// the limit is 08:00 today, so at 09:00 the alert shows "24 hours". int.Parse throws if
        /// the setting is not a whole number.
        /// </summary>
        public void NotifyOldMsg()
        {
            if (this.ChatRoom.FetchNumOfNewMessages() > 0)
            {
                string hours = ConfigManager.Instance.ChatMsgOldHour;

                // Timestamps are Windows file times, which is why FromFileTime and ToFileTime are
                // used for the comparison.
                long first_timestamp = this.ChatRoom.GetEvents()[this.ChatRoom.FetchMessagesNum() - 1].Timestamp;
                DateTime first_msg = DateTime.FromFileTime(first_timestamp);
                first_msg = first_msg.AddHours(int.Parse(hours));
                long first_timestamp_plus = first_msg.ToFileTime();

                long new_time_stamp = System.DateTime.Now.ToFileTime();

                if (first_timestamp_plus < new_time_stamp)
                {
                    String[] args = { hours + " hours" };
                    NotificationForm notifyOld = new NotificationForm();
                    notifyOld.Alert("SM-8", args);
                }
            }
        }

        #endregion

        #region menu event handle

        /// <summary>
        /// Sends the typed message. The room must still be in the repository, otherwise alert
        /// "SM_94" is shown and nothing is sent. Blank input after trimming is ignored. The message
        /// is recorded in the room list and shown at once as an outgoing event. Only after that is
        /// the input cleared and the engine asked to send, with this form as the reply target. Send
        /// failures come back later as HTTP_STATE_SENDCHAT or HTTP_STATE_SENDCHAT_ERROR replies.
        /// </summary>
        private void sendItem_Click(object sender, EventArgs e)
        {
            ChatRoomList roomList = DataRepository.Instance.ChatRoomList;

            ChatRoom room = roomList.FetchChatRoom(chatRoom.ChatId);

            if (room == null)
            {
                NotificationForm alert = new NotificationForm();
                alert.Alert("SM_94");
                return;
            }

            string message = AltenoUtils.Trim(this.msgInput.Text);
            if (AltenoUtils.IsEmpty(message))
            {
                return;
            }
            // One timestamp is shared by the stored event and the one on screen, so both carry the
            // same time.
            long timestamp = System.DateTime.Now.ToFileTime();
            roomList.NewMessageEvent(false, chatRoom.ChatId, ConfigManager.Instance.Username,
                    message, timestamp);

            ChatEvent itemEvent = new ChatEvent(ChatEvent.EventType.OUTGOING_MESSAGE,
                    ConfigManager.Instance.Username, message, timestamp, DataRepository.Instance.SelfInfo.Status);

            this.chatMessage.AddChatMessage(itemEvent);

            this.msgInput.Text = "";
            this.msgInput.Focus();

            AlteNoEngine.Instance.SendChat(chatRoom, message, this);
        }

        /// <summary>
        /// Opens the emoticon picker. The soft keys switch to mainMenu2 (Select or Cancel), the
        /// grid is shown on top and takes focus, and both special keys are captured so End can
        /// close the grid.
        /// </summary>
        private void emoticonsItem_Click(object sender, EventArgs e)
        {
            this.Menu = this.mainMenu2;
            altenoIconGrid1.Visible = true;

            altenoIconGrid1.BringToFront();
            altenoIconGrid1.Focus();

            //为了支持下一个页面的两个软键处理
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
        }

        /// <summary>
        /// Asks the engine for a buddy refresh; any reply comes back through ProcessResponse.
        /// </summary>
        private void refreshItem_Click(object sender, EventArgs e)
        {
            AlteNoEngine.Instance.RefreshBuddies(false, this);
        }

        /// <summary>
        /// Checks the room still exists, as sendItem_Click does, then hands the room to the
        /// "SetTopicAction" UI action in a Context.
        /// </summary>
        private void setTopicItem_Click(object sender, EventArgs e)
        {
            Alteno.Model.ChatRoomList roomList = Alteno.Model.DataRepository.Instance.ChatRoomList;
            Alteno.Model.ChatRoom room = roomList.FetchChatRoom(chatRoom.ChatId);
            if (room == null)
            {
                NotificationForm alert = new NotificationForm();
                alert.Alert("SM_94");
                return;
            }


            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);
            UIController.Instance.DoAction(this, "SetTopicAction", context);
        }

        /// <summary>
        /// Shows the participant list as a modal dialog and disposes it. If the dialog left
        /// TempDataModel with ExeRlt OK, a call is placed to that participant, but only when
        /// CallWifi returns true. The progress note names the contact by full name, or by Skype
        /// name when the full name is empty. The shared CancelPacker lets the progress screen
        /// cancel the call; the outcome comes back as HTTP_STATE_PREPARE_CALL.
        /// </summary>
        private void viewParticipantsItem_Click(object sender, EventArgs e)
        {
            ParticipantListForm form = new ParticipantListForm();
            form.ChatRoom = this.chatRoom;

            form.RefleshData();
            form.ShowDialog();
            form.Dispose();

            Alteno.Model.TempData tempData = Alteno.Model.DataRepository.Instance.TempDataModel;
            if ((tempData != null) && (tempData.ExeRlt == ExeResult.OK))
            {

                CancelPacker packer = new CancelPacker(System.DateTime.Now.Ticks, false);
                if (AltenoUtils.CallWifi())
                {
                    AlteNoEngine.Instance.Call(tempData, this, packer, false);

                    if (AltenoUtils.IsEmpty(tempData.FullName))
                    {
                        ShowProcess(ResourceManager.Instance.GetResourceString("note_calling", new String[] { tempData.SkypeName }), packer);
                    }
                    else
                    {
                        ShowProcess(ResourceManager.Instance.GetResourceString("note_calling", new String[] { tempData.FullName }), packer);
                    }

                }
            }
        }

        /// <summary>
        /// Clears the room history only after alert "SM-10" comes back with the left soft key. The
        /// room is fetched again after the prompt, because it may have gone while the dialog was
        /// open. Both the stored history and the list on screen are cleared.
        /// </summary>
        private void clearHistoryItem_Click(object sender, EventArgs e)
        {
            String chatId = chatRoom.ChatId;

            NotificationForm clearItemConfirmForm = new NotificationForm();
            clearItemConfirmForm.Alert("SM-10");

            if (clearItemConfirmForm.ClickState == ClickStates.CLICK_LEFT)
            {
                ChatRoom room = DataRepository.Instance.ChatRoomList.FetchChatRoom(chatId);
                if (room == null)
                {
                    NotificationForm alert = new NotificationForm();
                    alert.Alert("SM_94");
                    return;
                }
                room.ClearHistory();
                chatMessage.ClearItem();
            }
        }

        private void callItem_Click(object sender, EventArgs e)
        {
            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);

            UIController.Instance.DoAction(this, "ChatCallAction", context);

        }

        /// <summary>
        /// Captures both special keys whenever the base form asks, so Talk and End reach the hook
        /// handlers below.
        /// </summary>
        protected override void CaptureKeys()
        {
            hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
        }

        //call
        protected override void hook_TalkKeyPressed(object sender, EventArgs e)
        {
            // The Talk key starts a call only while the emoticon grid is hidden.
            if (!this.altenoIconGrid1.Visible)
                callItem_Click(sender, e);
        }

        //abort
        protected override void hook_EndKeyPressed(object sender, EventArgs e)
        {
            // 如果使用了表情，关闭表情组件。
            if (this.altenoIconGrid1.Visible)
            {
                // While the grid is open, End closes it and captures the keys again; otherwise End
                // goes back to the chat list.
                ItemEmotCancel_Click(sender, e);
                hook.CaptureSpecialKeys(KeyboardHook.SpecialKeys.BOTH);
            }
            else
                chatListItem_Click(sender, e);
        }

        /// <summary>
        /// Lists the active rooms for a manual switch; it does nothing unless there are at least
        /// two. Each row shows the room name, or the derived name when that is blank. Temporary
        /// rooms and rooms with unread messages get the missed-chat icon; the others get the single
        /// or multi chat icon. The current room is preselected. On confirmation, the room at the
        /// chosen position in the same cloned list is opened through "OpenChatScreenAction".
        /// </summary>
        private void switchItem_Click(object sender, EventArgs e)
        {
            // A clone of the active rooms is used, so indexes stay stable while the selection
            // dialog is open.
            ChatRoomList roomList = DataRepository.Instance.ChatRoomList.CloneActiveRoom();
            int size = roomList.FetchSize();
            if (size > 1)
            {
                String[] joinMembers = new String[size];
                String[] imgs = new String[size];

                for (int i = 0; i < size; i++)
                {
                    ChatRoom myChatRoom = roomList.FetchRoomAt(i);

                    String chatRoomName = AltenoUtils.Trim(myChatRoom.ChatRoomName);
                    if (AltenoUtils.IsEmpty(chatRoomName))
                    {
                        chatRoomName = AltenoUtils.GetChatRoomName(myChatRoom);
                    }
                    ChatRoom.ChatType chatType = myChatRoom.Type;

                    // check for the unread message in chat room
                    String img = "";
                    if (myChatRoom.IsTempChatRoom ||
                        DataRepository.Instance.RedChatMessages.HasReceiveMessage(myChatRoom.ChatId))
                    {
                        img = "img_chat_missed";
                    }
                    else
                    {
                        if (chatType == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
                            img = "img_chat";
                        else if (chatType == ChatRoom.ChatType.MULTI_PARTY_CHAT)
                            img = "img_chat_multi";
                    }

                    joinMembers[i] = chatRoomName;
                    imgs[i] = img;
                }

                int index = roomList.GetRoomIndex(chatRoom.ChatId);

                ListQueryForm queryForm = new ListQueryForm();
                queryForm.QueryEx("query_chat_room_selection", null, joinMembers, imgs, index, false);

                if (queryForm.State == ClickStates.CLICK_LEFT)
                {
                    ListItem item = queryForm.SelectItem;

                    // The selected item's ImageIndex is used as its position in roomList, matching
                    // the order in which the arrays were filled.
                    int indexCurrent = item.ImageIndex;

                    Alteno.Model.ChatRoom myChatRoom = roomList.FetchRoomAt(indexCurrent);

                    Context context = new Alteno.Framework.Context();
                    context.SetAttribute("chatRoom", myChatRoom);

                    UIController.Instance.DoAction(this,
                            "OpenChatScreenAction", context);
                }
            }
        }

        /// <summary>
        /// Leaves the chat for the contact list. This form's timers stop first, the room list is
        /// sorted, and the shared contact list form gets a cleared filter and remembers this room.
        /// Its navigation bar is focused on index 3, and its timer is started before this form is
        /// hidden.
        /// </summary>
        private void chatListItem_Click(object sender, EventArgs e)
        {
            CloseTimer();

            String chatId = chatRoom.ChatId;
            ChatRoomList roomList = DataRepository.Instance.ChatRoomList;

            roomList.Sort();

            ContactsListForm form = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
            form.LastChatRoomId = chatRoom.ChatId;
            form.FilterTextInputTextBox.Text = "";
            form.QuickSearchPanel.Enabled = false;

            form.NaviBar.Enabled = true;
            form.NaviBar.BringToFront();
            form.NaviBar.Focus();

            form.NaviBar.SelectedIndex = 3;
            form.IsRefreshNaviBar = true;
            form.Show();

            form.OpenTimer();
            this.Hide();
        }

        private void leaveItem_Click(object sender, EventArgs e)
        {
            Context context = new Context();
            context.SetAttribute("chatRoom", chatRoom);

            UIController.Instance.DoAction(this, "LeaveChatAction", context);
        }

        private void helpItem_Click(object sender, EventArgs e)
        {
            CancelPacker packer = new CancelPacker(System.DateTime.Now.Ticks, false);
            AlteNoEngine.Instance.FetchHelp(this, packer);

            ShowProcess(ResourceManager.Instance.GetResourceString("note_launching_help"), packer);
        }

        public void OpenTimer()
        {
            this.DataTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the logo animation and both timers. From then on, replies are handled through the
        /// direct Invoke path in ProcessResponse instead of DataTimer.
        /// </summary>
        public override void CloseTimer()
        {
            
            refreshLogo.StopRefreshImage();
            this.DataTimer.Enabled = false;
            this.refreshFocusTimer.Enabled = false;
        }

        public void OpenFocusTimer()
        {
            this.refreshFocusTimer.Enabled = true;
        }

        /// <summary>
        /// The form takes focus before the text box, so focus lands in the input even if another
        /// window held it.
        /// </summary>
        private void refreshFocusTimer_Tick(object sender, EventArgs e)
        {
            this.refreshFocusTimer.Enabled = false;
            this.Focus();
            msgInput.Focus();
        }

        /// <summary>
        /// The order matters: timers stop so no queued reply is handled during shutdown, settings
        /// are saved to the ini file, and chat history is cleared before "ExitAction" runs.
        /// </summary>
        private void exitItem_Click(object sender, EventArgs e)
        {
            
            CloseTimer();

            IniFile.SaveToInitFile();

            Alteno.Model.DataRepository.Instance.ChatRoomList.ClearHistory();

            UIController.Instance.DoAction(this, "ExitAction", null);
        }

        /// <summary>
        /// Reloads the templates from storage each time the submenu opens and copies the first ten
        /// onto the ten items. The list must hold at least ten entries, because ArrayList indexing
        /// throws beyond Count.
        /// </summary>
        private void templatesItem_Popup(object sender, EventArgs e)
        {
            DataRepository.Instance.CopyTemplateFromReg();
            ArrayList templates = DataRepository.Instance.ChatTemplates;
            subTemplate1.Text = (String)templates[0];
            subTemplate2.Text = (String)templates[1];
            subTemplate3.Text = (String)templates[2];
            subTemplate4.Text = (String)templates[3];
            subTemplate5.Text = (String)templates[4];
            subTemplate6.Text = (String)templates[5];
            subTemplate7.Text = (String)templates[6];
            subTemplate8.Text = (String)templates[7];
            subTemplate9.Text = (String)templates[8];
            subTemplate10.Text = (String)templates[9];
        }

        #endregion

        #region private operations

        /// <summary>
        /// Called with type 0 when chat data changed. Invoke runs NotifyChatMessage on the UI
        /// thread and waits for it; other types are ignored.
        /// </summary>
        public override void Notify(int type)
        {
            if (type == 0)
                this.Invoke(new EventHandler(this.NotifyChatMessage));
        }

        /// <summary>
        /// Appends new events without clearing the draft in the input box.
        /// </summary>
        private void NotifyChatMessage(object o, EventArgs e)
        {
            RefreshData(false);
        }

        /// <summary>
        /// Each template item appends its own text to the input and moves the caret to the end; the
        /// other nine handlers do the same with their own item.
        /// </summary>
        private void subTemplate1_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate1.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate2_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate2.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate3_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate3.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate4_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate4.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate5_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate5.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate6_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate6.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate7_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate7.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate8_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate8.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate9_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate9.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void subTemplate10_Click(object sender, EventArgs e)
        {
            msgInput.Text += subTemplate10.Text;
            msgInput.SelectionStart = msgInput.Text.Length;
            msgInput.Focus();
        }

        private void editTemplateItem_Click(object sender, EventArgs e)
        {
            EditTemplatesDialog dlg = new EditTemplatesDialog();
            dlg.ShowDialog();
            dlg.Dispose();
        }

        /// <summary>
        /// Closes the emoticon picker without inserting anything and puts back the normal soft-key
        /// menu.
        /// </summary>
        private void ItemEmotCancel_Click(object sender, EventArgs e)
        {
            altenoIconGrid1.Visible = false;
            msgInput.Focus();
            //重组菜单
            this.Menu = this.mainMenu1;
        }
        /// <summary>
        /// Escape cancels the grid and Enter picks the highlighted emoticon, matching the two soft
        /// keys of mainMenu2.
        /// </summary>
        private void altenoIconGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    ItemEmotCancel_Click(sender, e);
                    break;
                case Keys.Enter:
                    ItemEmotSelect_Click(sender, e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Inserts the grid's selected emoticon code at the caret and puts the caret right after
        /// it. Example: text "hi" with the caret at 2 and sign ":)" gives "hi:)" with the caret at
        /// 4. Errors are only logged, so focus and the normal menu are still restored afterwards.
        /// </summary>
        private void ItemEmotSelect_Click(object sender, EventArgs e)
        {
            try
            {
                //存放表情
                String emotDefine;

                //隐藏组件
                altenoIconGrid1.Visible = false;

                emotDefine = altenoIconGrid1.EmotSign;

                string tmpStr = msgInput.Text;
                // The caret position is saved first, because assigning Text resets SelectionStart.
                int tmpI = msgInput.SelectionStart;
                msgInput.Text = tmpStr.Insert(msgInput.SelectionStart, emotDefine);
                msgInput.SelectionStart = tmpI + emotDefine.Length;

            }
            catch (Exception ex)
            {
                Log.Error("emotsign select :error " + ex.Message);
            }

            msgInput.Focus();
            //重组菜单
            this.Menu = this.mainMenu1;
        }

        /// <summary>
        /// Keeps focus on the grid while it is visible, so key presses keep reaching
        /// altenoIconGrid1_KeyDown.
        /// </summary>
        private void altenoIconGrid1_LostFocus(object sender, EventArgs e)
        {
            if (altenoIconGrid1.Visible)
                altenoIconGrid1.Focus();
        }

        private void ChatForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape, which leaves the chat for the contact list.
            if (e.KeyChar == 27)
            { //esc
                chatListItem_Click(sender, e); //back to contact list
                e.Handled = true;
            }
        }

        private void msgInput_KeyPress(object sender, KeyPressEventArgs e)
        {
        }


        /// <summary>
        /// Enter sends the message, and Shift+Enter cycles to the next room instead. Neither works
        /// in a temporary room, where sending is disabled. The Up arrow moves focus into the
        /// history list.
        /// </summary>
        private void msgInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // FOR KEYBOARD
                if (!ChatRoom.IsTempChatRoom)
                {
                    //SHIFT + ENTER
                    if (e.Shift)
                    {
                        SwitchChatRoom();
                    }
                    else
                    {
                        sendItem_Click(sender, e);
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                this.chatMessage.Focus();
            }
        }

        /// <summary>
        /// Handles typing while the history list has focus. Escape returns to the contact list and
        /// carriage return sends. Other characters except '&amp;' and '(' move focus to the input
        /// box. Of these, only ASCII letters, digits and , . ' ; are also appended, so the first
        /// key of a message is not lost.
        /// </summary>
        private void chatListBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            { //esc
                chatListItem_Click(sender, e); //back to contact list
                e.Handled = true;
            }
            else if ((e.KeyChar != '&') && (e.KeyChar != '(') && (e.KeyChar != '\r'))
            {

                msgInput.Focus();

                //判断是否是英文字母和数字
                if (((e.KeyChar >= 'A') && (e.KeyChar <= 'Z')) ||
                        ((e.KeyChar >= 'a') && (e.KeyChar <= 'z')) ||
                        ((e.KeyChar >= '0') && (e.KeyChar <= '9')) ||
                        (e.KeyChar == ',' ||
                        e.KeyChar == '.' ||
                        e.KeyChar == '\'' ||
                        e.KeyChar == ';'))
                {
                    msgInput.Text += e.KeyChar;
                    msgInput.SelectionStart = msgInput.Text.Length;
                }
            }
            else if (e.KeyChar == '\r')
            {
                sendItem_Click(sender, e);
            }
        }

        /// <summary>
        /// The menu is rebuilt on every open, so the room count and room type are read at that
        /// moment.
        /// </summary>
        private void menuItem2_Popup(object sender, EventArgs e)
        {
            ReloadMenu();
        }

        /// <summary>
        /// Called with server replies, possibly from another thread. The base class handles common
        /// cases first, and an expired session stops here. Otherwise the reply is queued under
        /// syncResponse. While DataTimer runs, its next tick handles the reply. When DataTimer is
        /// off, as it is while the form is hidden, the reply is handled at once through Invoke on
        /// the UI thread.
        /// </summary>
        public override void ProcessResponse(ActionResponse serverResponse)
        {
            if (serverResponse == null)
            {
                return;
            }
            // super. to handle some common action first. if any more special handle for child,
            // call child special handle later.
            base.ProcessResponse(serverResponse);
            if (serverResponse.Status == ActionResponse.ResponseStatus.SESSION_EXPIRED)
            {
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                this.listResponse.Add(serverResponse);
            }
            if (!this.DataTimer.Enabled)
            {
                this.Invoke(new EventHandler(this.DataTimer_Tick));
            }

        }

        /// <summary>
        /// Queues call replies the same way as the ActionResponse overload, but without the base
        /// handling or the expired-session check.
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
                this.listResponse.Add(loginResponse);
            }
            if (!this.DataTimer.Enabled)
            {
                this.Invoke(new EventHandler(this.DataTimer_Tick));
            }
        }
        /// <summary>
        /// Queues help replies the same way; HTTP_STATE_GET_HELP later closes the progress note and
        /// opens the returned URL.
        /// </summary>
        public override void ProcessResponse(HelpResponse helpResponse)
        {
            if (helpResponse == null)
            {
                return;
            }
            lock (syncResponse)
            {
                hasResponse = true;
                this.listResponse.Add(helpResponse);
            }

            if (!this.DataTimer.Enabled)
            {
                this.Invoke(new EventHandler(this.DataTimer_Tick));
            }

        }
        /// <summary>
        /// Drains the reply queue on the UI thread. Nothing is done once the engine is exiting. The
        /// lock is held while every reply is handled and until the list is cleared, so replies
        /// queued by other threads during that time wait for the next drain. Each entry is cast to
        /// ActionResponse, so the call and help replies must be of that type.
        /// </summary>
        private void DataTimer_Tick(object sender, EventArgs e)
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

                    foreach (ActionResponse response in listResponse)
                    {
                        this.ProcessCurResponse(response);
                    }
                    listResponse.Clear();
                }
            }
        }

        /// <summary>
        /// Acts on one reply according to the request that produced it; a return in a case only
        /// ends this reply, not the drain loop.
        /// </summary>
        private void ProcessCurResponse(ActionResponse actionResponse)
        {
            switch (actionResponse.RepuestState)
            {
                case PrepareUrl.HttpStates.HTTP_STATE_LOGOUT:
                    if (!actionResponse.OK)
                    {
                    }
                    else
                    {
                        // After a successful logout, cached data and chat history are wiped and
                        // the application quits; a failed logout is ignored.
                        DataRepository.Instance.Clear();
                        ChatRoomList roomList = Alteno.Model.DataRepository.Instance.ChatRoomList;
                        roomList.ClearHistory();
                        System.Windows.Forms.Application.Exit();
                    }
                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC:
                case PrepareUrl.HttpStates.HTTP_STATE_LEAVE_CHAT:
                    if (!actionResponse.OK)
                    {
                        ProcessNetWorkError(actionResponse);
                    }
                    else
                    {
                        ChatRoomList roomList = Alteno.Model.DataRepository.Instance.ChatRoomList;
                        roomList.Sort();

                    }

                    break;
                case PrepareUrl.HttpStates.HTTP_STATE_PREPARE_CALL:

                    // The dialled name is stored before success is checked, so it is kept for
                    // failed calls too.
                    DataRepository.Instance.LastCallDialName = ((CallResponse)actionResponse).Name;
                    if (!actionResponse.OK)
                    {
                        CloseProcess();

                        // A cancelled call only closes the progress note; other failures show
                        // "Call Failure" with the server message and then go through the network
                        // check.
                        if (ActionResponse.ResponseStatus.CANCEL_CALL == actionResponse.Status)
                        {
                            return;
                        }

                        NotificationForm error = new NotificationForm();
                        error.AlertErrorMessage("Call Failure", actionResponse.Message);

                        ProcessNetWorkError(actionResponse);

                    }
                    else
                    {
                        if (ActionResponse.ResponseStatus.CANCEL_CALL != actionResponse.Status)
                        {
                            ContactsListForm.isLocalCalling = true;

                            // Wi-Fi calls go through the SipCallForm singleton with the contact
                            // from ExtMessage; otherwise a phone call is placed with the number,
                            // the session id and DTMF digits from the reply.
                            if (DataRepository.Instance.CallType == CallType.WIFI)
                            {
                                SipCallForm form = SipCallForm.Instance;
                                form.OpenSip();
                                form.Contact = ((Alteno.Model.Contacts)actionResponse.ExtMessage);
                                form.RefleshData();
                                form.DoWifiCall(actionResponse);
                            }
                            else
                            {
                                //Call with phone
                                Alteno.Utils.Phone.AltenoCall(((CallResponse)actionResponse).Number,
                                    ConfigManager.Instance.SessionId, ((CallResponse)actionResponse).Dtmf);
                            }
                        }

                        CloseProcess();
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
                        Alteno.Framework.HelpUtil.exec(((HelpResponse)actionResponse).WebUrl, null);
                    }
                    break;

                // Sending chat and buddy updates are only reported when the network is down, and
                // their successes need no action here. The empty HTTP_STATE_SENDCHAT label shares
                // this branch.
                case PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT:

                case PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES:
                case PrepareUrl.HttpStates.HTTP_STATE_SENDCHAT_ERROR:
                    if (!actionResponse.OK)
                        ProcessNetWorkError(actionResponse);

                    break;

                case PrepareUrl.HttpStates.HTTP_STATE_CHANGE_CHAT_TOPIC_ERROR:
                    // When a topic change fails, the label goes back to the room's stored topic if
                    // it differs from the text shown.
                    if (!chatRoom.Topic.Equals(AltenoUtils.Trim(this.topic.Text)))
                    {
                        this.topic.Text = this.chatRoom.Topic;
                    }
                    break;

                // Completes the change started in statusIcon_Click. On failure, previousStatus is
                // restored and both this header and the contact list show it again. On success,
                // selfstatus is written back.
                case PrepareUrl.HttpStates.HTTP_STATE_SET_MY_STATUS:
                    if (!actionResponse.OK)
                    {
                        ProcessNetWorkError(actionResponse);
                        DataRepository.Instance.SelfInfo.Status = previousStatus;
                        statusIcon.Image = AltenoUtils.GetUserStateImage();
                        this.statusIcon.Refresh();
                        this.headPanel.Refresh();
                        ContactsListForm contactListForm = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                        contactListForm.RefleshPresentStatus(DataRepository.Instance.SelfInfo.Status);
                    }
                    else
                    {
                        DataRepository.Instance.SelfInfo.Status = selfstatus;

                    }
                    break;

                // Any other request state shows an untitled error with the reply message.
                default:

                    NotificationForm normalerror = new NotificationForm();

                    normalerror.AlertErrorMessage("", actionResponse.Message);

                    break;

            }

        }

        /// <summary>
        /// Every error status is logged, but only NO_NETWORK_CONNECTION raises a visible alert.
        /// </summary>
        private void ProcessNetWorkError(ActionResponse actionResponse)
        {
            Log.Debug("error status ===>" + actionResponse.Status);
            if (actionResponse.Status == ActionResponse.ResponseStatus.NO_NETWORK_CONNECTION)
            {
                NotificationForm networkerror = new NotificationForm();

                networkerror.AlertErrorMessage("", actionResponse.Message);
            }

        }
        public bool InBackground
        {
            get { return false; }
        }

        #region AlteNoControllerInterface

        public void HandleRefresh(AlteNoControllerInterfaceFields eventId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Engine callback, possibly from another thread. The flag is set before the Invoke, so the
        /// UI-thread callback sees it. If the form has been disposed, Invoke throws
        /// ObjectDisposedException, which is logged and ignored.
        /// </summary>
        public void ConnectionBegins()
        {
            try
            {
                isConnection = true;
                this.Invoke(new EventHandler(this.CallbackRefreshConnection));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error("At ConnectionBegins :" + ex.Message);
            }
        }

        /// <summary>
        /// Same as ConnectionBegins, but clears the flag so the logo animation stops.
        /// </summary>
        public void ConnectionEnds()
        {
            try
            {
                isConnection = false;
                this.Invoke(new EventHandler(this.CallbackRefreshConnection));
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error("At ConnectionEnds :" + ex.Message);
            }


        }

        /// <summary>
        /// DoEvents handles pending messages first, then the logo animation is started or stopped
        /// to match isConnection.
        /// </summary>
        private void CallbackRefreshConnection(object o, EventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
            if (isConnection)
            {
                refreshLogo.StartRefreshImage();
            }
            else
            {
                refreshLogo.StopRefreshImage();
            }
        }

        #endregion AlteNoControllerInterface

        /// <summary>
        /// Appends events that arrived for this room since the last call and reacts to their types.
        /// Paint is suspended during the batch, and the room's received queue is emptied
        /// afterwards. The Graphics object used for measuring the topic is disposed in finally.
        /// isClearText clears the input only after all of this.
        /// </summary>
        public void RefreshData(bool isClearText)
        {
            Graphics g = null;

            try
            {
                g = CreateGraphics();

                if (DataRepository.Instance.ReceiveMessages.HasReceiveMessage(chatRoom.ChatId))
                {
                    ArrayList messages = DataRepository.Instance.ReceiveMessages.GetReceiveMessage(chatRoom.ChatId);

                    if ((messages != null) && (messages.Count > 0))
                    {
                        chatMessage.DisablePaint();

                        ChatRoomList list = DataRepository.Instance.ChatRoomList;

                        int num = messages.Count;
                        for (int i = 0; i < num; i++)
                        {
                            ReceiveMessageList.ReceiveMessageEntry msg =
                                    (ReceiveMessageList.ReceiveMessageEntry)messages[i];

                            chatMessage.AddChatMessage(msg);

                            if (msg.ChatEventType == ChatEvent.EventType.INCOMING_MESSAGE)
                            {
                                // An incoming message makes its room visible. If the room was
                                // hidden and the active rooms already reach MaxChatSize, the
                                // oldest is hidden first. Example: MaxChatSize "5" with 5 active
                                // rooms hides one and then shows this room, leaving 5.
                                ChatRoom room = list.FetchChatRoom(msg.RoomId);
                                if (room.IsHidden == true)
                                {
                                    int maxChatSize = int.Parse(ConfigManager.Instance.MaxChatSize);
                                    ArrayList activeRoom = DataRepository.Instance.ChatRoomList.GetActiveRoom();
                                    if ((activeRoom != null) && (activeRoom.Count >= maxChatSize))
                                    {
                                        DataRepository.Instance.ChatRoomList.HideOldestRoom();
                                    }
                                }

                                room.Show();
                            }
                            else if (msg.ChatEventType == ChatEvent.EventType.TOPIC_CHANGED)
                            {
                                String _topic = AltenoUtils.Trim(chatRoom.Topic);
                                if (AltenoUtils.IsEmpty(_topic))
                                {
                                    _topic = AltenoUtils.GetChatRoomName(chatRoom);
                                }

                                SizeF sf = this.topic.Size;
                                // The topic is shortened to 20 px less than the label width.
                                Size sz = new Size((int)(sf.Width) - 20, (int)(sf.Height));

                                _topic = WordWrap.GetOmittedText(sz, _topic, this.topic.Font, g);
                                this.topic.Text = _topic;
                            }
                            else if (msg.ChatEventType == ChatEvent.EventType.TOPIC_CHANGED_FAILD)
                            {
                                ResetTopic(false);
                            }
                            else if (msg.ChatEventType == ChatEvent.EventType.MEMBER_ADDED
                                || msg.ChatEventType == ChatEvent.EventType.MEMBER_REMOVED)
                            {
                                // When participants drop to one or fewer, the room becomes
                                // single-party, and the header icon and menu are rebuilt to match.
                                if (chatRoom.FetchParticipantsSize() <= 1)
                                {
                                    chatRoom.Type = ChatRoom.ChatType.SINGLE_PARTY_CHAT;
                                }

                                RefreshUserInfo(g);
                                RefreshStatusIcon(chatRoom.Type);

                                ReloadMenu();
                            }
                        }

                        chatMessage.EnablePaint();

                        DataRepository.Instance.ReceiveMessages.Remove(chatRoom.ChatId);

                        // to remove the chat from "chat received list", through this
                        // list can chatRome in contact list be marked as read.

                        if (this.DataTimer.Enabled)
                        {
                            // The unread marker for the contact list is cleared only while
                            // DataTimer runs, that is while this form is showing. Messages handled
                            // while it is hidden stay marked as unread.
                            DataRepository.Instance.RedChatMessages.Remove(chatRoom.ChatId);
                        }
                    }
                }
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }

            if (isClearText)
            {
                msgInput.Text = "";
            }
        }

        /// <summary>
        /// Opens the next room in the cloned list and wraps from the last room to the first.
        /// Example: with 3 rooms, index 2 becomes 0 and index 0 becomes 1. Nothing happens with
        /// fewer than two rooms or when the current room is not in the list (index -1).
        /// </summary>
        private void SwitchChatRoom()
        {
            String chatId = chatRoom.ChatId;

            ChatRoomList roomList = DataRepository.Instance.ChatRoomList.Clone();
            int size = roomList.FetchSize();
            if (size > 1)
            {
                int index = roomList.GetRoomIndex(chatId);

                if (index != -1)
                {
                    if (index == size - 1)
                    {
                        index = 0;
                    }
                    else
                    {
                        index++;
                    }

                    ChatRoom nextRoom = roomList.FetchRoomAt(index);

                    Context context = new Context();
                    context.SetAttribute("chatRoom", nextRoom);
                    UIController.Instance.DoAction(this, "OpenChatScreenAction", context);
                }
            }
        }

        /// <summary>
        /// Any room type other than multi-party or single-party gets the missed-chat header image.
        /// </summary>
        private void RefreshStatusIcon(ChatRoom.ChatType type)
        {
            Image status;

            if (type == ChatRoom.ChatType.MULTI_PARTY_CHAT)
            {
                status = ResourceManager.Instance.GetImage("img_hdr_chat_multi");
            }
            else if (type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
            {
                status = ResourceManager.Instance.GetImage("img_hdr_chat");
            }
            else
            {
                status = ResourceManager.Instance.GetImage("img_hdr_chat_missed");
            }

            typeIcon.Image = status;
        }

        /// <summary>
        /// Shows the self status image and the username, shortened to the label width less 8 px.
        /// </summary>
        private void RefreshUserInfo(Graphics g)
        {
            Image userState = AltenoUtils.GetUserStateImage();
            statusIcon.Image = userState;

            String fn = ConfigManager.Instance.Username;

            fn = WordWrap.GetOmittedText(new Size(fullName.Width - 8, 1), fn, fullName.Font, g);
            fullName.Text = fn;
        }

        /// <summary>
        /// Redraws the topic label from the room's stored topic, or from the room name when the
        /// topic is blank. With isAddMsg, a local TOPIC_CHANGED event with the formatted
        /// "evt_chat_topic_changed" text and the current time is also appended to the history. The
        /// header panel is refreshed at the end, so the new label is painted.
        /// </summary>
        public void ResetTopic(bool isAddMsg)
        {
            Graphics g = null;

            try
            {
                g = CreateGraphics();

                String _topic = AltenoUtils.Trim(chatRoom.Topic);
                if (AltenoUtils.IsEmpty(_topic))
                {
                    _topic = AltenoUtils.GetChatRoomName(chatRoom);
                }

                _topic = WordWrap.GetOmittedText(new Size(topic.Width - 8, 1), _topic, topic.Font, g);
                topic.Text = _topic;
                if (isAddMsg)
                {
                    long timestamp = System.DateTime.Now.ToFileTime();
                    String[] args = { ConfigManager.Instance.Username, AltenoUtils.Trim(chatRoom.Topic) };
                    String text = ResourceManager.Instance.GetResourceString(
                            "evt_chat_topic_changed", args);

                    ChatEvent chatEvent = new ChatEvent(ChatEvent.EventType.TOPIC_CHANGED,
                            ConfigManager.Instance.Username, text, timestamp);
                    chatMessage.AddChatMessage(chatEvent);
                }

                //refresh out size title
                this.headPanel.Refresh();
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }
        }

        #endregion private operations

        #region Views Operations


        /// <summary>
        /// Portrait layout: the name label is made as tall as the measured text "Apy", whose
        /// letters reach both above and below the line, and the topic copies its size. The width is
        /// 240 px, and the history is 196 px high less the input panel. Example: a panel of 80
        /// leaves 116 px, with the 22 px input box placed 1 px below it.
        /// </summary>
        protected override void SetUIforPortrait(int panelHeight)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                this.fullName.Bounds = new Rectangle(this.fullName.Left,
                        this.fullName.Top, this.Width - this.fullName.Left,
                        (int)graphics.MeasureString("Apy", this.fullName.Font).Height);
                this.topic.Size = this.fullName.Size;

                //refresh TITLE
                RefreshUserInfo(graphics);
                ResetTopic(false);

                //通过添加输入面板高度来增大界面垂直区域
                this.headPanel.Width = 240;
                this.chatMessage.Bounds = new Rectangle(0, this.chatMessage.Top,
                        240, 196 - panelHeight);
                this.msgInput.Bounds = new Rectangle(0,
                        this.chatMessage.Bottom + 1, 240, 22);


                InitIconGrid(false);
            }
            this.chatMessage.Refresh();

        }

        /// <summary>
        /// Landscape uses the same steps at 320 px wide, with a 116 px history less the input panel
        /// and the wider emoticon grid.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                this.fullName.Bounds = new Rectangle(this.fullName.Left,
                        this.fullName.Top, this.Width - this.fullName.Left,
                        (int)graphics.MeasureString("Apy", this.fullName.Font).Height);
                this.topic.Size = this.fullName.Size;

                //refresh
                RefreshUserInfo(graphics);
                ResetTopic(false);

                this.headPanel.Width = 320;
                this.chatMessage.Bounds = new Rectangle(0, this.chatMessage.Top,
                        320, 116 - panelHeight);

                this.msgInput.Bounds = new Rectangle(0, this.chatMessage.Bottom + 1,
                        320, 22);

                InitIconGrid(true);
            }
            this.chatMessage.Refresh();
        }

        /// <summary>
        /// Square screens get the 240 px width and a 116 px history. The grid is sized inline the
        /// same way InitIconGrid sizes it in portrait.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                this.fullName.Bounds = new Rectangle(this.fullName.Left,
                        this.fullName.Top, this.Width - this.fullName.Left,

                        (int)graphics.MeasureString("Apy", this.fullName.Font).Height);

                this.topic.Size = this.fullName.Size;

                //Refresh
                RefreshUserInfo(graphics);
                ResetTopic(false);

                this.headPanel.Width = 240;
                this.chatMessage.Bounds = new Rectangle(0, this.chatMessage.Top,
                        240, 116 - panelHeight);
                this.msgInput.Bounds = new Rectangle(0, this.chatMessage.Bottom + 1,
                        240, 22);
                int width = 210;
                int height = (int)(ClientSize.Height * 0.82);

                altenoIconGrid1.Bounds = new Rectangle
                        ((this.ClientSize.Width - width) / 2, this.ClientSize.Height - height,
                        width, height);

                altenoIconGrid1.AlteNoGifList = EmoticonsManager.Instance.EmotIconList;
            }
            this.chatMessage.Refresh();

        }

        #endregion Views Operations

        /// <summary>
        /// A tap on the form inside the grid's bounds (edges excluded) counts as choosing an
        /// emoticon.
        /// </summary>
        private void ChatForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.X > altenoIconGrid1.Left && e.Y > altenoIconGrid1.Top
                && e.X < altenoIconGrid1.Right && e.Y < altenoIconGrid1.Bottom)
            {
                ItemEmotSelect_Click(sender, e);
            }
        }

        private void altenoIconGrid1_MouseDown(object sender, MouseEventArgs e)
        {
            ItemEmotSelect_Click(sender, e);
        }

        /// <summary>
        /// Lets the user pick a presence status from alert "SM-2". Rows 0 to 3 map to online, away,
        /// not available and invisible. The choice shows locally at once, and the engine is asked
        /// to change it; the old status is kept in previousStatus so HTTP_STATE_SET_MY_STATUS can
        /// roll back. The contact list is told of the new status straight away.
        /// </summary>
        private void statusIcon_Click(object sender, EventArgs e)
        {
            ListQueryForm buddyStatusListQF = AltenoUtils.alertListQuery("SM-2", Alteno.Model.DataRepository.Instance.SelfInfo.Status);
            if (buddyStatusListQF.State == ClickStates.CLICK_LEFT)
            {
                previousStatus = Alteno.Model.DataRepository.Instance.SelfInfo.Status;
                ListItem qlStatus = buddyStatusListQF.SelectItem;

                if (qlStatus.ImageIndex == 0)
                {
                    selfstatus = Alteno.Model.PresenceStatus.Status.ONLINE;
                    Alteno.Model.DataRepository.Instance.SelfInfo.Status = selfstatus;
                    Image userState = AltenoUtils.GetUserStateImage();
                    statusIcon.Image = userState;
                    AlteNoEngine.Instance.ChangeStatus(PresenceStatus.Status.ONLINE, this);
                }
                else if (qlStatus.ImageIndex == 1)
                {
                    selfstatus = Alteno.Model.PresenceStatus.Status.AWAY;
                    Alteno.Model.DataRepository.Instance.SelfInfo.Status = selfstatus;
                    Image userState = AltenoUtils.GetUserStateImage();
                    statusIcon.Image = userState;
                    AlteNoEngine.Instance.ChangeStatus(PresenceStatus.Status.AWAY, this);
                }
                else if (qlStatus.ImageIndex == 2)
                {
                    selfstatus = Alteno.Model.PresenceStatus.Status.NOT_AVAILABLE;
                    Alteno.Model.DataRepository.Instance.SelfInfo.Status = selfstatus;
                    Image userState = AltenoUtils.GetUserStateImage();
                    statusIcon.Image = userState;
                    AlteNoEngine.Instance.ChangeStatus(PresenceStatus.Status.NOT_AVAILABLE, this);
                }
                else if (qlStatus.ImageIndex == 3)
                {
                    selfstatus = Alteno.Model.PresenceStatus.Status.INVISIBLE;
                    Alteno.Model.DataRepository.Instance.SelfInfo.Status = selfstatus;
                    Image userState = AltenoUtils.GetUserStateImage();
                    statusIcon.Image = userState;
                    AlteNoEngine.Instance.ChangeStatus(PresenceStatus.Status.INVISIBLE, this);
                }
                ContactsListForm contactListForm = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                contactListForm.RefleshPresentStatus(selfstatus);
            }
        }

        /// <summary>
        /// Taps are ignored while the logo is animating, so a second buddy refresh does not start
        /// while one is running.
        /// </summary>
        private void logoImage_Click(object sender, EventArgs e)
        {
            if (refreshLogo.IsProcessRefresh())
                return;
            AlteNoEngine.Instance.RefreshBuddies(false, this);
        }

        /// <summary>
        /// Closing is cancelled, so the form stays alive and hidden. The close action takes the
        /// user back to the chat list instead.
        /// </summary>
        private void ChatForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.chatListItem_Click(sender, e);
            e.Cancel = true;
        }

        /// <summary>
        /// When the form comes forward and a sound value is stored in the registry, a saved volume
        /// in TempInitVol that is not blank becomes InitVol. TempInitVol is then emptied, so the
        /// volume is applied only once.
        /// </summary>
        public override void BaseForm_Activated(object sender, EventArgs e)
        {
            base.BaseForm_Activated(sender, e);
            //恢复能听到声音
            if (ConfigManager.Instance.HasSoundValueRegedit())
            {
                if (ConfigManager.Instance.TempInitVol != null && (ConfigManager.Instance.TempInitVol.Trim().Length > 0))
                {
                    ConfigManager.Instance.InitVol = ConfigManager.Instance.TempInitVol;
                    ConfigManager.Instance.TempInitVol = "";
                }
            }
        }

        public override void BaseForm_Deactivate(object sender, EventArgs e)
        {
            base.BaseForm_Deactivate(sender, e);
        }

        private void chatMessage_KeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow moves to the input box only when the list is scrolled to the bottom
            // (ScrollbarValue equals Maximum minus Height) and the last item has focus.
            if (e.KeyCode == Keys.Down
                && chatMessage.ScrollbarValue == (chatMessage.Maximum - chatMessage.Height)
                && chatMessage.IsFocusedLast)
            {
                msgInput.Focus();
            }
        }

        // copy, cut, paste
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            string copyedS = msgInput.SelectedText;
            Alteno.Utils.Clipboard.SetText(copyedS);
        }

        private void menuItemCut_Click(object sender, EventArgs e)
        {
            // Cut copies the selection to the clipboard first and then removes it from the input.
            string copyedS = msgInput.SelectedText;
            Alteno.Utils.Clipboard.SetText(copyedS);
            msgInput.SelectedText = "";

        }

        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            // After a paste, the caret moves to the old caret position plus the clipboard text's
            // full length. PasteTextSuitable builds the new text.
            int initialPose = msgInput.SelectionStart;
            msgInput.Text = Alteno.Utils.Clipboard.PasteTextSuitable(
                    Alteno.Utils.Clipboard.GetText(), msgInput);
            msgInput.SelectionStart = initialPose + Alteno.Utils.Clipboard.GetText().Length;
        }

        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            // Paste is offered only when the clipboard holds text, and Copy and Cut only when some
            // input text is selected.
            if (!Alteno.Utils.Clipboard.ContainsText())
            {
                menuItemPaste.Enabled = false;
            }
            else
            {
                menuItemPaste.Enabled = true;
            }

            if ((msgInput.SelectedText == null) || (msgInput.SelectedText.Length == 0))
            {
                menuItemCopy.Enabled = false;
                menuItemCut.Enabled = false;
            }
            else
            {
                menuItemCopy.Enabled = true;
                menuItemCut.Enabled = true;
            }

        }
    }
}
