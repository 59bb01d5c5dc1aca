using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using Alteno.Model;
using Alteno.Utils;
using Alteno.Framework;

namespace Alteno.Component 
{
	/// <summary>
	/// Summary description for AltenoChatListBox.
	/// </summary>
	public partial class AltenoChatListBox:IMEControl
	{
		#region SubClass

		/// <summary>
		/// Colours and fonts for one chat item: the header title, the message text, and underlined
		/// link text.
		/// </summary>
		public class AltenoChatListBoxItemStyle
		{
			public AltenoChatListBoxItemStyle(){
                titleForeColor = System.Drawing.SystemColors.HighlightText;
				titleBackColor = Color.FromArgb(0,64,128);
                messageForeColor = System.Drawing.SystemColors.WindowText;
				this.titleFont = new Font("Nina",9,FontStyle.Regular);
				this.messageFont = new Font("Nina",10,FontStyle.Regular);
                this.HttpMessageFont = new Font("Nina", 10, FontStyle.Underline);

			}

			/// <summary>
			/// The copy constructor creates new Font objects instead of sharing them, so the
			/// property setters can dispose the copy's fonts without affecting the source style.
			/// </summary>
			public AltenoChatListBoxItemStyle(AltenoChatListBoxItemStyle style){
				this.titleForeColor = style.TitleForeColor;
				this.titleBackColor  = style.TitleBackColor;
				this.messageForeColor = style.MessageForeColor;

				this.titleFont = new Font(style.TitleFont.Name,style.TitleFont.Size,style.TitleFont.Style);
                this.messageFont = new Font(style.MessageFont.Name, style.MessageFont.Size, style.MessageFont.Style);
                // The link font is built from the message font plus underline, not from the
                // source's own link font.
                this.HttpMessageFont = new Font(style.MessageFont.Name, style.MessageFont.Size, style.MessageFont.Style|FontStyle.Underline);
			}

			public System.Drawing.Font TitleFont{
				get{
					return this.titleFont ;
				}
				// The setter disposes the old font and keeps a copy of the value, so a caller can
				// keep or dispose its own font independently.
				set{
					if(titleFont != null)
						titleFont.Dispose();
					this.titleFont = new Font(value.Name,value.Size,value.Style);
				}
			}

			public System.Drawing.Font MessageFont{
				get{
					return this.messageFont ;
				}
				set{
					if(messageFont != null)
						messageFont.Dispose();
					this.messageFont = new Font(value.Name,value.Size,value.Style);
				}
			}

			public System.Drawing.Color TitleForeColor{
				get{
					return this.titleForeColor ;
				}
				set{
					if(titleForeColor != value)
					{
						titleForeColor = value;
					}
				}
			}

			public System.Drawing.Color TitleBackColor{
				get{
					return this.titleBackColor;
				}
				set{
					if(titleBackColor != value)
					{
						titleBackColor = value;
					}
				}
			}

			public System.Drawing.Color MessageForeColor{
				get{
					return this.messageForeColor;
				}
				set{
					if(messageForeColor != value)
						messageForeColor = value;
				}
			}
            public System.Drawing.Color HttpForeColor
            {
                get
                {
                    return this.httpForeColor;
                }
                set
                {
                    if (httpForeColor != value)
                        httpForeColor = value;
                }
            }
            public System.Drawing.Color HttpBackColor
            {
                get
                {
                    return this.httpBackColor;
                }
                set
                {
                    if (httpBackColor != value)
                        httpBackColor = value;
                }
            }
            public System.Drawing.Font HttpMessageFont
            {
                get
                {
                    return this.httpMessageFont;
                }
                set
                {
                    if (httpMessageFont != value)
                        httpMessageFont = value;
                }
            }
            public System.Drawing.Color HttpFocusColor
            {
                get
                {
                    return this.httpFocusColor;
                }
                set
                {
                    this.httpFocusColor = value;
                }
            }

			private System.Drawing.Font titleFont;
			private System.Drawing.Color titleForeColor;
			private System.Drawing.Color titleBackColor;
            private System.Drawing.Font messageFont;
            private System.Drawing.Color messageForeColor;

            private System.Drawing.Color httpForeColor;
            private System.Drawing.Color httpFocusColor;
            private System.Drawing.Color httpBackColor;
            private System.Drawing.Font httpMessageFont ;
		}

		/// <summary>
		/// Each change keeps the parent's allitemHeight total in step and refreshes the scrollbar.
		/// </summary>
		public class ItemCollection :CollectionBase
		{
			private AltenoChatListBox parent = null ;

			internal ItemCollection (AltenoChatListBox parent )
			{
				this.parent = parent ;
			}

			/// <summary>
			/// The parent is assigned before the height is totalled, because assigning it runs
			/// FormatMessage, which sets item.Height.
			/// </summary>
			internal int Add(ChatListItem item)
			{
				item.Parent = parent ;
				int index =  this.List.Add(item);
				if(parent != null)
				{
					parent.allitemHeight += item.Height;
					parent.RefreshItems();
				}
				return index ;
			}
			internal void Remove (ChatListItem item )
			{
				this.List.Remove(item);
				if(parent != null)
				{
					parent.allitemHeight -= item.Height;
					parent.RefreshItems();
				}
			}

			internal ChatListItem this[int index]
			{
				get
				{
					ChatListItem item = (ChatListItem)List[index] ;
					return item ;
				}
				set
				{
					List[index] = value ;
				}
			}

			/// <summary>
			/// Clear resets the height total to zero instead of subtracting each item's height.
			/// </summary>
			new internal void Clear()
			{
				base.Clear ();
				if(parent != null)
				{
					parent.allitemHeight = 0;
					parent.RefreshItems();
				}
			}
		}

		#endregion
		public enum TimeStampType
		{
			HOUR_12 =12,
			HOUR_24 =24,
		}

		public class ChatListItem : System.ComponentModel.Component
		{
			private const string HTTP_TAG = "HTTP://";
            private const string HTTPS_TAG = "HTTPS://";

			private AltenoChatListBoxItemStyle itemStyle;
			private PresenceStatus.Status status;
			private Size size;
			private string fromtext = "";
			private string timetext = "";
			private AltenoChatListBox parent = null;
			private int titleHeight = 16;
			private ArrayList inputMessageList = null;
			private ArrayList outputMessageList = new ArrayList();

			public ChatListItem()
			{
				if(itemStyle == null)
					itemStyle = new AltenoChatListBoxItemStyle();
			}
			public ChatListItem(string from_text, string time_text,  ArrayList messagelist):this()
			{
				fromtext = from_text;
				timetext = time_text;
                this.inputMessageList = messagelist;
				if(itemStyle == null)
					itemStyle = new AltenoChatListBoxItemStyle();
			}

			public ChatListItem(ChatListItem item):this()
			{
				fromtext = item.fromtext;
				timetext = item.timetext;
				inputMessageList = item.inputMessageList;
				itemStyle = new AltenoChatListBoxItemStyle(item.itemStyle);
			}

			public static int HttpIndex
			{
				get
				{
					return httpIndex;
				}
			}

			public int Height
			{
				get
				{
					return this.size.Height;
				}
				set
				{
					size.Height = value;
				}
			}
			public int Width
			{
				get
				{
					return size.Width;
				}
				set
				{
					size.Width = value;
				}
			}
			public Size Size
			{
				get
				{
					return this.size;
				}
				set
				{
					size = value;
				}
			}

			public int TitleHeight
			{
				get
				{
					return titleHeight;
				}
			}
			public AltenoChatListBoxItemStyle ItemStyle
			{
				get 
				{
					return itemStyle;
				}
				set
				{
					if(itemStyle == null)
						itemStyle = new AltenoChatListBoxItemStyle();
					itemStyle = value;
				}
			}

            public ArrayList InputMessageList
			{
				get 
				{
                    return inputMessageList;
				}
				set
				{
                    inputMessageList = value;
				}
			}
			
			public ArrayList OutputMessageList
			{
				get
				{
					return outputMessageList;
				}
			}
			public string Title
			{
				get
				{
					return fromtext + " " + timetext;
				}
			}
			public string FromText
			{
				get
				{
					return this.fromtext;
				}
				set
				{
					this.fromtext = value;
					if(parent != null)
						parent.Invalidate();

				}
			}
			public string TimeText
			{
				get
				{
					return this.timetext;
				}
				set
				{
					timetext = value;
					if(parent !=null)
						parent.Invalidate();
				}
			}
			public PresenceStatus.Status Status
			{
				get
				{
					return this.status;
				}
				set
				{
					this.status = value;
				}
			}

			/// <summary>
			/// Setting the parent lays out the message straight away at the parent's item width, so
			/// itemWidth must be set before items are added.
			/// </summary>
			internal AltenoChatListBox Parent
			{
				set
				{
					this.parent = value;
					Width = parent.itemWidth;
					using(System.Drawing.Graphics g = parent.CreateGraphics())
					{
						FormatMessage(g);
					}
				}
				get
				{
					return parent;
				}
			}


			/// <summary>
			/// Lays out the input list of strings and emoticon frame arrays into positioned
			/// ChatMessage and ChatMessageGif entries, finds web links, and sets Height. It returns
			/// 0 and leaves Height unchanged when there is no input.
			/// </summary>
			internal int FormatMessage(System.Drawing.Graphics g)
			{
                if (inputMessageList == null || inputMessageList.Count == 0)
					return 0 ;

				int lineheight =0;
				ChatMessage  chatMessage = null ;
                ChatMessageGif chatGif = null;
				Point textPoint = new  Point(0, 0) ;
				Size freeSize = new Size(0,0);
				Size gifSize=new Size(19,19);
				string[] splitText = null;
                // The title height only grows to fit the font and never shrinks below 16.
                if(titleHeight < (int)g.MeasureString("Agy", itemStyle.TitleFont).Height)
                    titleHeight  =(int)g.MeasureString("Agy",itemStyle.TitleFont).Height ;
				int messageHeight = (int)g.MeasureString("Agy", itemStyle.MessageFont).Height;
				lineheight = messageHeight;

				// The output is rebuilt from scratch, so calling this again, as the resize handler
				// does, replaces the earlier layout.
				outputMessageList.Clear();
				bool bmove = true ;

                for (int i = 0; i < inputMessageList.Count; i++)
                {
                    if ((inputMessageList[i] is string))
                    {
                        freeSize = new Size(Width - textPoint.X - 10, 0);

                        string s = inputMessageList[i] as string;
                        string[] wholeline = s.Split(WordWrap.LineSeparator);
                        ArrayList arraryLines = new ArrayList();
                        for (int number = 0; number < wholeline.Length; number++)
                        {
                            string str = WordWrap.GetWrappedText(new Size(Size.Width - 10, Size.Height), freeSize,
                                wholeline[number], itemStyle.HttpMessageFont, g);
                            string[] splitLines = str.Split(WordWrap.LineSeparator);
                            for (int j = 0; j < splitLines.Length; j++)
                                arraryLines.Add(splitLines[j]);
                        }
                        splitText = new string[arraryLines.Count];
                        arraryLines.CopyTo(splitText);
                        for (int index = 0; index < splitText.Length;index++ )
                        {
                            chatMessage = new ChatMessage();
                            chatMessage.Size = new Size((int)g.MeasureString(splitText[index], itemStyle.HttpMessageFont).Width, messageHeight);
                            chatMessage.Text = splitText[index];
                            int start = -1;
                            int istart = 0;
                            int httpNumber = 0;
                            while ((start = (" " + chatMessage.Text).ToUpper().IndexOf(" HTTP://", istart)) != -1)
                            {
                                httpNumber++;
                                if (start + 1 < chatMessage.Text.Length - 1)
                                    istart = start + 1;
                                else
                                {
                                    break;														 // if http:// at the end	
                                }
                            }


                            // A link left open by the previous wrapped line (bmove false) ends
                            // there if this line starts with a space or a new link; otherwise this
                            // line continues it and needs one more slot.
                            if (bmove == false)
                            {
                                if (chatMessage.Text.StartsWith(" ") || chatMessage.Text.ToUpper().StartsWith(HTTP_TAG))
                                    if (this.outputMessageList.Count > 0)
                                    {
                                        ChatMessage message = (ChatMessage)outputMessageList[outputMessageList.Count - 1];
                                        // Closes the previous line's open link at its last
                                        // character, replacing the int.MaxValue marker it was left
                                        // with.
                                        message.HttpEnd[message.HttpEnd.Length - 1] = message.Text.Length - 1;
                                        bmove = true;
                                    }
                                    else
                                        httpNumber++;
                                else
                                    httpNumber++;
                            }
                            // At least one slot is kept so the Http arrays are never empty; a line
                            // with no link still gets a zero entry.
                            if (httpNumber == 0)
                                httpNumber = 1;
                            start = 0;
                            istart = 0;
                            chatMessage.HttpStart = new int[httpNumber];
                            chatMessage.HttpEnd = new int[httpNumber];
                            chatMessage.HttpInedx = new int[httpNumber];
                            chatMessage.HttpRectangle = new System.Drawing.Rectangle[httpNumber];
                            int number = 0;
                            // Walks the line alternating between finding a link start (bmove true)
                            // and its end (bmove false). The bmove state carries across wrapped
                            // lines and across calls.
                            while (start != -1 && start < chatMessage.Text.Length)
                            {
                                if (bmove)
                                {
                                    if ((start = chatMessage.Text.ToUpper().IndexOf(HTTP_TAG, istart)) != -1)
                                        if (start == 0 || (chatMessage.Text[start - 1] == ' '))
                                        {
                                            chatMessage.HasHttp = true;
                                            chatMessage.HttpStart[number] = start;
                                            // httpIndex is static, so link numbers grow across
                                            // every item and every reformat; the control sets its
                                            // focus to the latest value after adding or resizing.
                                            httpIndex++;
                                            chatMessage.HttpInedx[number] = httpIndex;
                                            bmove = false;
                                            istart = start;
                                            continue;
                                        }
                                        else
                                            istart = start + 1;
                                    start = -1;
                                }

                                if (bmove == false)
                                {
                                    chatMessage.HasHttp = true;
                                    // When a link continues from the previous line, its part on
                                    // this line starts at column 0.
                                    start = (start == -1) ? 0 : start;
                                    istart = start;
                                    if ((start = chatMessage.Text.IndexOf(" ", istart)) != -1)
                                    {
                                        // The link's last character, just before the space.
                                        chatMessage.HttpEnd[number] = start - 1;
                                        bmove = true;
                                        istart = start;
                                    }
                                    else
                                        if (index == splitText.Length - 1)
                                        {
                                            // On the last wrapped line of a string, a link without
                                            // a trailing space ends at the last character.
                                            chatMessage.HttpEnd[number] = chatMessage.Text.Length - 1;
                                            bmove = true;
                                        }
                                        else
                                        {
                                            // int.MaxValue marks a link that runs on past this
                                            // line; the next line's processing either closes it or
                                            // continues it.
                                            chatMessage.HttpEnd[number] = int.MaxValue;
                                            bmove = false;
                                        }

                                    chatMessage.HttpInedx[number] = httpIndex;
                                }
                                number++;
                            }


                            if (index != 0)
                            {
                                textPoint.X = 0;
                                textPoint.Y += lineheight;
                            }
                            // The last text segment before an emoticon keeps room for the icon and
                            // is pushed down so its baseline lines up with the 19-pixel-high
                            // image. Example: with messageHeight 14, it is placed at Y + 5.
                            if (index == splitText.Length - 1 && i < inputMessageList.Count - 1
                                                && Width - textPoint.X - chatMessage.Width > gifSize.Width)
                            {
                                chatMessage.Location = new Point(textPoint.X, textPoint.Y + (gifSize.Height - messageHeight));
                                textPoint.X += chatMessage.Width;
                                lineheight = gifSize.Height;
                            }
                            else
                            {
                                chatMessage.Location = new Point(textPoint.X, textPoint.Y + (lineheight - messageHeight));
                                textPoint.X += chatMessage.Width;
                            }
                            outputMessageList.Add(chatMessage);
                        }
                    }
                    else if (inputMessageList[i] is System.Drawing.Image[])
                    {
                        chatGif = new ChatMessageGif(inputMessageList[i] as System.Drawing.Image[]);
                        // An emoticon that does not fit on the current line wraps to a new line at
                        // X = 0, and the next content goes right after it.
                        if (textPoint.X + gifSize.Width > this.Width)
                        {
                            textPoint.X = 0;
                            textPoint.Y += lineheight;
                            lineheight = messageHeight;
                            chatGif.Location = new Point(textPoint.X, textPoint.Y);
                            textPoint.X = gifSize.Width;
							
                        }
                        else
                        {
                            lineheight = gifSize.Height;
                            chatGif.Location = new Point(textPoint.X, textPoint.Y);
                            textPoint.X += gifSize.Width;
                        }
                        outputMessageList.Add(chatGif);
                    }
                }

				// The item height adds one emoticon height below the last line, whether or not the
				// last line holds an image.
				this.Height = titleHeight + textPoint.Y + gifSize.Height ;
				return Height;
			}
			private static int httpIndex = 0;
		}
		
		#region constant variables define.
		private const int SCROLL_WIDTH = 10;
		public const int LEFT_BLANK = 10;
		#endregion

		#region  private var

		private ItemCollection listItems;

		private AltenoChatListBoxItemStyle itemStyle;
		internal int allitemHeight = 0;

		internal int topIndex;
		internal int btmIndex;
		internal System.Drawing.Point topPoint;

		internal int itemWidth;
		private bool isOnPaint = false ;
		
		private bool showScrollbar = false;
		private System.Windows.Forms.VScrollBar vScroll;

		
		//draw operation
		
		private System.Drawing.Image backgroundImage;
		private bool bStopDrawing = false;

		private TimeStampType timeStampType = TimeStampType.HOUR_12 ;
		
		private System.Collections.ArrayList httpFocusedItemList = new ArrayList();
		int httpFocusedIndex = -1;
        private bool isFocusedLast = true;
		#endregion

		public void AltenoChatListBox_GotFocus(object o, System.EventArgs e) 
		{
			Invalidate();
		}
		public void AltenoChatListBox_LostFocus(object o, System.EventArgs e) 
		{
			Invalidate();
		}

		#region public method
		internal int AddItem(ChatListItem item)
		{
			int index = listItems.Add(item);
			if (allitemHeight > vScroll.Height )
				Page_End();
			else
				Invalidate();
			// Focus moves to the newest link number, which is the last link in the added item, or
			// an older one if the item has no links.
			httpFocusedIndex = ChatListItem.HttpIndex;
			// One scroll step equals the item's title height.
			vScroll.SmallChange = listItems[index].TitleHeight;
			return index ;
		}

		internal void RemoveItem(ChatListItem item)
		{
			listItems.Remove (item);
			if (allitemHeight > vScroll.Height)
				Page_End();
			else
				Invalidate();
		}

		internal int AddChatMessage(Alteno.Model.ChatEvent e)
		{
			ChatListItem chatItem = new ChatListItem ();
		

			string time_message = "";
			if (e.Timestamp != 0)
			{
				switch(TimeStamp_Type)
				{
					case TimeStampType.HOUR_12:  //12-hour 
						time_message = DateTime.FromFileTime(e.Timestamp).ToString("hh:mm tt");
						break;
					case TimeStampType.HOUR_24:  //24-hour 
						time_message = DateTime.FromFileTime(e.Timestamp).ToString("HH:mm");
						break;
				}

				// Messages from an earlier day get a day/month prefix, for example "3/7 10:15 AM".
				if (DateTime.Now.Date != DateTime.FromFileTime(e.Timestamp).Date)
					time_message = DateTime.FromFileTime(e.Timestamp).ToString("d/M") + " " + time_message;			
			}
			else
				time_message = "0/0 00:00";

			chatItem.FromText = e.Sender;
			chatItem.TimeText = time_message;
			chatItem.Status = e.UserStatus ;

			string[] mlArray ;
            string temp;
            string[] mlArray1;
            string temp1;

			int position; 
			
			switch(e.ChatEventType)
			{

				case ChatEvent.EventType.OUTGOING_MESSAGE:
					// Trailing spaces pad the time text in the header.
					chatItem.TimeText += "   ";
					chatItem.ItemStyle.TitleForeColor = SystemColors.WindowText;
					chatItem.ItemStyle.TitleBackColor = Color.FromArgb(224,224,224);
                    chatItem.ItemStyle.HttpForeColor = SystemColors.ActiveCaption;
                    chatItem.ItemStyle.HttpBackColor = SystemColors.GrayText;
                    chatItem.ItemStyle.HttpFocusColor = SystemColors.ActiveBorder;
					break;
				case ChatEvent.EventType.INCOMING_MESSAGE:
					chatItem.TimeText += "   ";
					chatItem.ItemStyle.TitleForeColor = SystemColors.HighlightText;
					chatItem.ItemStyle.TitleBackColor = SystemColors.Highlight;
                    chatItem.ItemStyle.HttpForeColor = SystemColors.ActiveCaption;
                    chatItem.ItemStyle.HttpBackColor = SystemColors.GrayText;
                    chatItem.ItemStyle.HttpFocusColor = SystemColors.ActiveBorder;
					break;
				case ChatEvent.EventType.MEMBER_ADDED:
				case ChatEvent.EventType.MEMBER_REMOVED:
				case ChatEvent.EventType.TOPIC_CHANGED:
				case ChatEvent.EventType.CHATROOM_EMPTY_NOTIFICATION:
					chatItem.FromText = "";
					chatItem.ItemStyle.TitleForeColor = SystemColors.ActiveCaptionText;
					chatItem.ItemStyle.TitleBackColor = SystemColors.ActiveCaption;
					break;
				
				case ChatEvent.EventType.UNDELIVERED_MESSAGE:
					chatItem.FromText = "";
					mlArray = new string[]{chatItem.TimeText};
					temp = ResourceManager.Instance.GetResourceString("undeliverable_msg_hdr",mlArray);
					chatItem.TimeText = temp;
					chatItem.ItemStyle.TitleForeColor = SystemColors.ActiveCaptionText;
					chatItem.ItemStyle.TitleBackColor = SystemColors.ActiveCaption;
					break;
				
				case ChatEvent.EventType.TOPIC_CHANGED_FAILD:
					chatItem.FromText = "";
					mlArray1 = new string[]{chatItem.TimeText}; 
					temp1 = ResourceManager.Instance.GetResourceString("cannot_change_topic_msg_hdr",mlArray1);
					chatItem.TimeText = temp1;
					chatItem.ItemStyle.TitleForeColor = SystemColors.ActiveCaptionText;
					chatItem.ItemStyle.TitleBackColor = SystemColors.ActiveCaption;
					break;

				case ChatEvent.EventType.UNKOWN:
					break;

			}

			chatItem.InputMessageList  = TreeUtil.Instance.ConvertStringToObjList(e.Info);
			position = AddItem(chatItem);
			return position;
		}

		internal void ClearItem()
		{
			listItems.Clear();
			Invalidate();
		}




		#endregion

		#region public property

		public TimeStampType TimeStamp_Type
		{
			get 
			{
				return timeStampType ;
			}
			set
			{
				timeStampType = value  ;
			}
		}


		public AltenoChatListBoxItemStyle ItemStyle
		{
			get
			{
				return itemStyle;
			}
			set
			{
				itemStyle = value;
			}
		}
		public int AllItemHeight
		{
			get
			{
				return allitemHeight;
			}
		}

		public int ScrollbarValue
		{
			get
			{
				return vScroll.Value ;
			}
		}
		public int Maximum
		{
			get
			{
				return vScroll.Maximum;
			}
			set
			{
				vScroll.Maximum = value;
			}
		}

		public int SmallChange
		{
			get
			{
				return vScroll.SmallChange;
			}
			set
			{
				vScroll.SmallChange = value;
			}
		}

		public bool ShowScrollbar
		{
			get
			{
				return this.showScrollbar;
			}

			set
			{
				if(showScrollbar != value)
				{
					showScrollbar = value ;
					vScroll.Visible = showScrollbar;
					OnResize(null);
				}
			}
		}
		public ItemCollection Items
		{
			get
			{
				return listItems;
			}
		}



		public System.Drawing.Image BackgroundImage
		{
			get
			{
				return backgroundImage;
			}
			set
			{
				backgroundImage = value ;
				Invalidate();
			}
		}

		public new int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height  = value;
				
				Invalidate();
			}
		}

        public bool IsFocusedLast
        {
            get
            {
                return this.isFocusedLast;
            }
            set
            {
                isFocusedLast = value;
            }
        }
		#endregion

		#region UI related method 

		/// <summary>
		/// The scrollbar is shown only when enabled and the content is taller than the control;
		/// otherwise the view snaps back to the top.
		/// </summary>
		public void RefreshItems()
		{
			if (Width == 0 || Height == 0)
				return ;
			if (showScrollbar == false)
				vScroll.Visible = false  ;
			else
			{
				vScroll.Bounds =new System.Drawing.Rectangle(Width - SCROLL_WIDTH, 0, SCROLL_WIDTH, Height);
				if (allitemHeight > Height)
				{
                    // The scroll position is scaled proportionally to the new range. This divides
                    // by the old range, so it is skipped when that range is zero.
                    int oldMax = vScroll.Maximum - vScroll.LargeChange + 1;
					
					vScroll.Visible = true;
					vScroll.LargeChange = Height;
					// Maximum is set 2 pixels past the content so the last line is not clipped.
					vScroll.Maximum = allitemHeight +2;

                    if (oldMax > 0)
                        vScroll.Value = vScroll.Value * (vScroll.Maximum - vScroll.LargeChange + 1) / oldMax;
				}		
				else
				{
					vScroll.Value  = 0;
					vScroll.Visible = false ;
					vScroll.Maximum = Height;
				}
			

			
			}
		}
		public void Page_Up()
		{
			if (vScroll.Value  != 0)
				if (vScroll.Value - vScroll.SmallChange > 0)
					vScroll.Value = vScroll.Value - vScroll.SmallChange;
				else
					vScroll.Value = 0 ; 
		}
		public void Page_Down()
		{

			// Scrolls one step but never past Maximum minus the control height, so the final page
			// fills the view.
			if (vScroll.Value != vScroll.Maximum)
				if (vScroll.Value + vScroll.Height + vScroll.SmallChange < vScroll.Maximum)
					vScroll.Value = vScroll.Value + vScroll.SmallChange  ;
				else
					if(vScroll.Maximum - vScroll.Height > 0)
						vScroll.Value = vScroll.Maximum - vScroll.Height ;

		}
		public void Page_End()
		{
			
			if(vScroll.Maximum - vScroll.Height > 0)
				vScroll.Value = vScroll.Maximum - vScroll.Height ;
		}
		#endregion

		#region event handler

		protected override void OnGotFocus(System.EventArgs e)
		{	
			vScroll.Invalidate();
			base.OnGotFocus (e);
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//do not paint background
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
		}
		/// <summary>
		/// A tap on a link rectangle drawn during the last paint focuses that link; then the
		/// focused link's text is gathered from every wrapped part and opened. A tap that hits no
		/// link clears the focus, so nothing opens.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
            if (!Focused)
                Focus();
            httpFocusedIndex = -1;
            for (int number = 0; number < httpFocusedItemList.Count; number++)
            {
                ChatMessage chatMessage = (ChatMessage)httpFocusedItemList[number];
                for (int i = 0; i < chatMessage.HttpInedx.Length; i++)
                    if (e.X >= chatMessage.HttpRectangle[i].X
                        && e.X <= chatMessage.HttpRectangle[i].X + chatMessage.HttpRectangle[i].Width
                        && e.Y >= chatMessage.HttpRectangle[i].Y
                        && e.Y <= chatMessage.HttpRectangle[i].Y + chatMessage.HttpRectangle[i].Height)
                        httpFocusedIndex = chatMessage.HttpInedx[i];
            }
            if (httpFocusedIndex != -1)
            {				// show http
                StringBuilder strbuilder = new StringBuilder();
                for (int number = 0; number < httpFocusedItemList.Count; number++)
                {
                    ChatMessage chatMessage = (ChatMessage)httpFocusedItemList[number];
                    for (int i = 0; i < chatMessage.HttpInedx.Length; i++)
                        if (httpFocusedIndex == chatMessage.HttpInedx[i])
                            if (chatMessage.HttpEnd[i] != 0 && chatMessage.HttpEnd[i] != int.MaxValue)
                                strbuilder.Append(chatMessage.Text.Substring(chatMessage.HttpStart[i], chatMessage.HttpEnd[i] + 1 - chatMessage.HttpStart[i]));
                            else
                                strbuilder.Append(chatMessage.Text.Substring(chatMessage.HttpStart[i], chatMessage.Text.Length - chatMessage.HttpStart[i]));
                }
                if (strbuilder.ToString().Length > 0)
                    HelpUtil.exec(strbuilder.ToString(),null);

           
            }

            base.OnMouseUp(e);
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Down:
                        // IsFocusedLast records whether focus was already on the last visible
                        // link, or there were no links, before this key press.
                        if (httpFocusedItemList.Count == 0 || httpFocusedIndex == ((ChatMessage)httpFocusedItemList[httpFocusedItemList.Count - 1]).HttpInedx[((ChatMessage)httpFocusedItemList[httpFocusedItemList.Count - 1]).HttpInedx.Length - 1])
                        {
                            this.IsFocusedLast = true;
                        }
                        else
                        {
                            this.IsFocusedLast = false;
                        }

                    // Down moves to the next link while one remains in the visible list; after the
                    // last one it scrolls instead. Up works the same way in reverse.
                    if (httpFocusedItemList.Count > 0 && httpFocusedIndex < ((ChatMessage)httpFocusedItemList[httpFocusedItemList.Count - 1]).HttpInedx[((ChatMessage)httpFocusedItemList[httpFocusedItemList.Count - 1]).HttpInedx.Length - 1])
						{
							httpFocusedIndex++;
							Invalidate();
						}
						else
							Page_Down();
					break;
				case System.Windows.Forms.Keys.Up:
					if (httpFocusedItemList.Count > 0 && httpFocusedIndex > ((ChatMessage)httpFocusedItemList[0]).HttpInedx[0])
					{
						httpFocusedIndex--;
						Invalidate();
					}
					else
						Page_Up();
					break;
				case System.Windows.Forms.Keys.Enter:
					StringBuilder strbuilder = new StringBuilder();
					for (int number = 0; number < httpFocusedItemList.Count; number++)
					{
						ChatMessage chatMessage = (ChatMessage)httpFocusedItemList[number];
						for (int i = 0; i < chatMessage.HttpInedx.Length; i++)
							if (httpFocusedIndex == chatMessage.HttpInedx[i])
								if (chatMessage.HttpEnd[i] != 0 && chatMessage.HttpEnd[i] != int.MaxValue)
									strbuilder.Append(chatMessage.Text.Substring(chatMessage.HttpStart[i], chatMessage.HttpEnd[i] + 1 - chatMessage.HttpStart[i]) );
								else
									strbuilder.Append(chatMessage.Text.Substring(chatMessage.HttpStart[i], chatMessage.Text.Length - chatMessage.HttpStart[i]));
					}
					if (strbuilder.ToString().Length > 0)
						HelpUtil.exec(strbuilder.ToString(),null);
					break;
				case System.Windows.Forms.Keys.Right:
					break;
			}
			base.OnKeyDown(e);
		}

		protected  override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			itemWidth = Width - LEFT_BLANK-SCROLL_WIDTH;
			// Every item is reformatted at the new width and the total height is rebuilt, since
			// wrapping changes each item's height.
			allitemHeight = 0 ;
			for( int i = 0 ; i < Items.Count ; i++)
			{
				Items[i].Width = itemWidth;
				allitemHeight += Items[i].FormatMessage (CreateGraphics());
			}
			httpFocusedIndex = ChatListItem.HttpIndex;
			RefreshItems();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// The guard flag stops re-entrant painting, and DisablePaint can also turn painting
			// off.
			if (bStopDrawing || isOnPaint)
				return ;
			isOnPaint = true;
            // Everything is drawn into an off-screen bitmap and copied in one step to avoid
            // flicker. This is also why OnPaintBackground draws nothing.
            Bitmap memImage = new Bitmap(Width, Height);
            Graphics fakeGraph = Graphics.FromImage(memImage);
            SolidBrush brush = new SolidBrush(BackColor);
            fakeGraph.FillRectangle(brush, 0, 0, Width, Height);
            brush.Dispose();

			if(backgroundImage != null)
				fakeGraph.DrawImage(backgroundImage,1,0);

			GetFirstDrawItemIndex();
			Point point = new Point(topPoint.X,topPoint.Y);
			if (listItems.Count > btmIndex )
			{
				// The clickable link list is rebuilt on each paint, so it holds only the links in
				// the visible items.
				httpFocusedItemList.Clear();
				for (int i = topIndex; i <= btmIndex; i++)
				{
					PaintItem (i, point, fakeGraph);
					point.Y = point.Y + listItems[i].Height;
				}
			}
			DrawBorder (fakeGraph);
			e.Graphics.DrawImage (memImage,0,0);
            if (fakeGraph != null)
                fakeGraph.Dispose();
            if (memImage != null)
                memImage.Dispose();
			isOnPaint = false;
		}

		/// <summary>
		/// Finds the first item whose bottom passes the scroll offset (topIndex, and topPoint as
		/// its possibly negative Y) and the last item reaching past the view bottom. topIndex stays
		/// -1 when the content is shorter than the offset.
		/// </summary>
		private int GetFirstDrawItemIndex ()
		{
			int height = 0 ;
			int index = -1 ;
			int btmindex = -2 ;
			for (int i = 0; i < listItems.Count; i++)
			{
				height += listItems[i].Height ;
				
				if (index == -1)
					if (height > vScroll.Value )
					{
						index = i;
						topPoint.X = LEFT_BLANK ;
						topPoint.Y = height - vScroll.Value - listItems[i].Height ;
					}
				btmindex = i ;
				if  (height > vScroll.Value + Height)
				{
					break;
				}
			}
			topIndex = index ;
			btmIndex = btmindex;
			return index;
		}
		
		#region Under Developing . . . 
		private void vScrollcroll_ValueChanged(object sender, System.EventArgs e)
		{
			Refresh();
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
		}
		private void DrawBorder (System.Drawing.Graphics gr)
		{
			Rectangle rec = ClientRectangle ;
			// The border is drawn one pixel inside so the right and bottom edges stay visible.
			rec.Height -=1 ;
			rec.Width -=1 ;
			gr.DrawRectangle(new Pen(Color.Black ),rec) ;
		}

		private string GetOmittedString(System.Drawing.Size size , string strToOmitted , System.Drawing.Font stringFont , Graphics drawGraph )
		{
			if(strToOmitted == null)
				return null ;
			if(drawGraph.MeasureString(strToOmitted,stringFont).Width > size.Width )
			{
				// Trims one character at a time until the text plus "..." fits the width.
				for(; drawGraph.MeasureString(strToOmitted+"...",stringFont).Width > size.Width ; strToOmitted = strToOmitted.Substring (0,strToOmitted.Length -1) ) ;
				strToOmitted += "..." ;
			}
			return strToOmitted ;
		}
		#endregion

		#region Graph Methods

		public void EnablePaint()
		{
			bStopDrawing = false;
			Invalidate();
		}

		public void DisablePaint()
		{
			this.bStopDrawing = true ;
		}
		#endregion
		
		#endregion

	}
}
