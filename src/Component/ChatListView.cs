/*
 * Fills a chat list control from the rooms in DataRepository.Instance.ChatRoomList and keeps the
 * chosen room selected across refreshes, and adds long-press detection on top of ChatListBoxEx.
 * UpdateContactsItem remembers the selected room's ChatId, rebuilds every item through
 * InitChatList, then finds that id again with GetRoomIndex. A press starts a one-shot Windows
 * Forms timer. If the timer ticks before the release, IsLongTap becomes true and the LongTap event
 * is raised; OnMouseUp stops the timer first, so a short press raises nothing. The lists set on
 * ChatTypeImageList and ChatTypeBackImageList reach the base list only when InitChatList runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Alteno.Model;
using Alteno.Utils;


namespace Alteno.Component
{
    public class ChatListView : ChatListBoxEx
    {
        // Single instance event delegation functions.
        private EventHandler longTapHandler;
        #region Attributes
        private System.Collections.ArrayList chatTypeImageList = null;             // 未读消息ImageList定义.
        private System.Collections.ArrayList chatTypeBackImageList = null;         // 未读消息ImageList背景定义.
        #endregion

        /// <summary>
        /// One-shot long-press timer. OnMouseDown enables it, and both OnMouseUp and its own tick
        /// disable it, so it fires at most once per press.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Position of the latest press. OnMouseDown sets it and it is not cleared on release.
        /// </summary>
        private Point tapPos;
        /// <summary>
        /// True from the tick until the next press. It stays set after release, so code reacting to
        /// the click can tell a long press from a short one.
        /// </summary>
        private bool isLongTap;
        #region Singleton support

        public event EventHandler LongTap
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a handler while the chain is rebuilt.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { longTapHandler = (EventHandler)System.Delegate.Combine(longTapHandler, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { longTapHandler = (EventHandler)System.Delegate.Remove(longTapHandler, value); }
        }

        /// <summary>
        /// This Contact is IsLongTap Hit.
        /// </summary>
        public bool IsLongTap
        {
            get { return isLongTap; }
        }

        /// <summary>
        /// Get or Set tap position
        /// </summary>
        public Point TapPos
        {
            get
            {
                return tapPos;
            }
            set
            {
                tapPos = value;
            }
        }

        /// <summary>
        /// Set the long tap hold time in seconds.
        /// </summary>
        public float HoldTime
        {
            set
            {
                // Converts seconds to the timer's milliseconds with truncation: 0.75 gives 750 and
                // 1.2345 gives 1234.
                timer.Interval = (int)(value * 1000);
            }
        }

        #endregion
        /// <summary>
        /// Holds the list object itself; a change only shows at the next InitChatList, which
        /// assigns it to ImageList.
        /// </summary>
        public System.Collections.ArrayList ChatTypeImageList
        {
            get
            {
                return chatTypeImageList;
            }
            set
            {
                chatTypeImageList = value;
            }
        }

        public System.Collections.ArrayList ChatTypeBackImageList
        {
            get
            {
                return chatTypeBackImageList;
            }
            set
            {
                chatTypeBackImageList = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChatListView()
        {
            this.chatTypeImageList = new ArrayList();
            this.chatTypeBackImageList = new ArrayList();
            this.ShowLines = false;
            
            // Chat sub-text font.
            this.SubTextFont = new System.Drawing.Font("Segoe Condensed", 8, FontStyle.Regular);

            // The default hold time is 600 ms until HoldTime changes it.
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Enabled = false;
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Interval = 600;
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            // Disabled first so the tick fires only once even if the finger stays down.
            this.timer.Enabled = false;
            this.isLongTap = true;

            OnLongTap(e);
        }

        #region Local Function
        /// <summary>
		/// init the chat list.
		/// </summary>
        private void InitChatList()
        {
            // Rebuilds from scratch. selectedIndex is set on the field rather than through
            // SelectedIndex, and the caller chooses the real selection afterwards.
            this.Items.Clear();
            this.selectedIndex = -1;

            // Update content.
            this.ImageList = this.chatTypeImageList;
            // 设置背景
            this.BackImageList = this.chatTypeBackImageList;

            ChatRoomList chatRoomList = DataRepository.Instance.ChatRoomList;
            for (int i = 0; i < chatRoomList.FetchSize(); i++)
            {
                ChatRoom cr = chatRoomList.FetchRoomAt(i);
                // Hidden rooms get no item, so list indexes can differ from repository indexes;
                // lookups therefore go by ChatId through GetRoomIndex.
                if (cr.IsHidden)
                {
                    continue;
                }

                ChatListItem cli = new ChatListItem(cr);
                cli.SubFont = this.SubTextFont;
                this.AddItem(cli);
            }
        }

        #endregion

        #region 公共方法
	
	    #region 更新
        /// <summary>
        /// 更新 Chat注入产品列表.
        /// </summary>
        /// <param name="lastChatRoomId">要选中的谈话室</param>
        /// <returns></returns>
        public bool UpdateContactsItem(string lastChatRoomId)
        {
            this.bStopDrawing = false;

            try
            {
                ChatRoomList chatRoomList = DataRepository.Instance.ChatRoomList;
                if (chatRoomList != null && chatRoomList.FetchSize() > 0)
                {
                    // Set the chat in the room.
                    int setIndex = 0;
                    // Refresh Item list.
                    // Full fill items.
                    string chatRoomId = lastChatRoomId;
                    // Store latest indexId
                    if (this.Items != null && this.Items.Count > 0 && AltenoUtils.IsEmpty(chatRoomId) && this.SelectedIndex >= 0)
                    {
                        // Guards against a stale index: an index at or past the end falls back to
                        // the first item.
                        if (this.SelectedIndex >= this.Items.Count)
                        {
                            this.SelectedIndex = 0;
                        }
                        
                        ChatListItem chatInfo = (ChatListItem)this.Items[this.SelectedIndex];
                        chatRoomId = chatInfo.ChatRoom.ChatId;
                    }
                   
                    this.InitChatList();
                    // Get the focus id.
                        
                    if (this.Items != null)
                    {
                        // Looks up the remembered id in the rebuilt list. A room that vanished or
                        // is now hidden gives -1, and the first item is selected instead.
                        setIndex = this.GetRoomIndex(chatRoomId);
                        if (setIndex < 0)
                        {
                            setIndex = 0;
                        }
                    }
                    this.SelectedIndex = setIndex;

                    // Repaint the list when it has focus.
                    if (this.Focused)
                    {
                        // Repaints at once, but only while the control has focus.
                        this.Refresh();
                    }
                }
                else
                {
                    // Clean up old data.
                    this.Items.Clear();
                    this.SelectedIndex = -1;
                    if (this.Focused)
                    {
                        this.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. The method still returns true, so its return value never
                // reports failure.
                Logger.Log.Error("UpdateContactsItem ==>" + this.selectedIndex + ", " + e.Message);
            }

            return true;
        }

        /// <summary>
        /// 获取当前roomId谈话室的index号.
        /// </summary>
        /// <param name="roomId"></param>
        /// <returns></returns>
        public int GetRoomIndex(string roomId)
        {
            if (this.Items.Count > 0)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    ChatListItem chatInfo = (ChatListItem)this.Items[i];
                    string chatRoomId = chatInfo.ChatRoom.ChatId;
                    // string.Compare is case-sensitive here. A null roomId matches only an item
                    // whose ChatId is also null, and the first match wins.
                    if (string.Compare(roomId, chatRoomId) == 0)
                    {
                        return i;
                    }
                }
            }
            // Also returned when the list is empty.
            return -1;
        }
        #endregion
	    #endregion

        #region Interface OnMouseDown support.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.isLongTap = false;
            this.TapPos = new Point(e.X, e.Y);
            // Each press restarts the hold period from zero.
            this.timer.Enabled = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Stopped before the base handler runs, so a release within the hold time means the
            // tick never fires.
            this.timer.Enabled = false;
            base.OnMouseUp(e);
        }

        protected void OnLongTap(EventArgs e)
        {
            if (longTapHandler != null)
            {
                longTapHandler(this, e);
            }
        }
        #endregion

    }
}
