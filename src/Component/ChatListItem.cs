/*
 * Presents a ChatRoom as a list entry. Text gives the room's topic, or a name built from the room
 * when the topic is empty, shortened to the parent's width less 80 pixels. SubText gives the
 * trimmed Info of the room's first event, shortened to the parent's width less 60. ImageIndex
 * picks 0, 1 or 2 from the room type and from received messages. Both text getters create a
 * Graphics from Parent to measure the text and dispose of it afterwards, so Parent must be set
 * before they are read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

namespace Alteno.Component
{
	public class ChatListItem : ListItem
	{
        
        #region Private Attributes
		private ChatRoom chatRoom;
		#endregion
		
		#region Public Properties
		public ChatRoom ChatRoom
		{
			get { return this.chatRoom; }
			set { this.chatRoom = value; }
		}
		#endregion
		#region Constructors
		/// <summary>
		///  Construct a new Chat List Item
		/// </summary>
		/// <param name="room">the chat Room that this chat list item contains</param>
		public ChatListItem(ChatRoom room)
		{
			chatRoom = room;
		}
		#endregion
		
        #region Overridden Methods
		public override string Text
		{
			get
			{
			    using (Graphics gp = this.Parent.CreateGraphics())
			    {
			        string chatRoomName = chatRoom.Topic;

			        if (AltenoUtils.IsEmpty(chatRoomName))
			            chatRoomName = AltenoUtils.GetChatRoomName(chatRoom);

			        Size parentSize = new Size(this.Parent.Size.Width - 80, this.Parent.Size.Height);

			        return WordWrap.GetOmittedText(parentSize.Width, chatRoomName, this.Font, gp);
			    }   
			}
			
		}
		
		public override string SubText
		{
			get
			{
				Graphics gp = null;
				try
				{
					gp = this.Parent.CreateGraphics();
					ChatEvent[] ar_events = this.chatRoom.GetEvents();
					string chatInfo = "";
					
					// With a null or empty event list, an empty string is passed on to be
					// shortened.
					if (ar_events != null && ar_events.Length > 0)
						chatInfo = AltenoUtils.Trim(ar_events[0].Info);
					
					return WordWrap.GetOmittedText(this.Parent.Size.Width - 60, chatInfo, this.SubFont, gp);
					
				}
				finally
				{
					if(gp != null)gp.Dispose();
				}
			}
			
		}
		
		public override int ImageIndex
		{
			get
			{
				// Any type other than the three checked below keeps index 0.
				int index = 0;
				
				ChatRoom.ChatType type = this.chatRoom.Type;
				
				// A received message for this chat overrides the room's own type and gives index 0.
				if (DataRepository.Instance.RedChatMessages.HasReceiveMessage(chatRoom.ChatId))
					type = ChatRoom.ChatType.MISSED_CHAT;
				if (type == ChatRoom.ChatType.MISSED_CHAT)
					index = 0;
				else if (type == ChatRoom.ChatType.SINGLE_PARTY_CHAT)
					index = 1;
				else if (type == ChatRoom.ChatType.MULTI_PARTY_CHAT)
				{
					index = 2;

				    // A multi-party room with at most one participant is switched to single-party
				    // as a side effect of reading this getter, so later reads take the
				    // single-party branch and skip the participant count.
				    int n = this.chatRoom.FetchParticipantsSize();

				    // if only ONE participant, then we need to change the chatroom type to SINGLE_PARTY
                    if (n <= 1)
                    {
                        this.chatRoom.Type = ChatRoom.ChatType.SINGLE_PARTY_CHAT;
                        index = 1;
                    }
				}
					
				
				return index;
			}
			
		}
		#endregion
	}
}
