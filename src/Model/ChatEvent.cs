/*
 * Records one chat-room event: its type, sender, info text, timestamp, optional event id and the
 * sender's presence status. Every argument-taking constructor decodes the sender with
 * UrlEncoder.Decode and the text with UrlEncoder.UTF8Decode and marks the event new; IsNew reports
 * that flag until SetOld clears it. Constructors that take no status look it up from
 * DataRepository: the local user's own status when the sender is the configured user name,
 * otherwise the buddy list entry's status.
 */
namespace Alteno.Model
{
    using System;

    using Alteno.WLan;
    using Alteno.Framework;
    using Alteno.Utils;


    public class ChatEvent
    {
        public enum EventType 
        { 
            UNKOWN, 
            MEMBER_ADDED, 
            MEMBER_REMOVED, 
            TOPIC_CHANGED, 
            INCOMING_MESSAGE, 
            OUTGOING_MESSAGE, 
            UNDELIVERED_MESSAGE,
            TOPIC_CHANGED_FAILD,
            CHATROOM_EMPTY_NOTIFICATION
        };

        private EventType chatEventType;
        private string sender;
        private string info;
        private long timestamp;
        private string evtId;

        /// <summary>
        /// Here true means the event has not yet been marked old, the reverse of
        /// AuthorizationRequestEntry, where IsDirty marks an entry already handed out.
        /// </summary>
        private bool isDirty;
        PresenceStatus.Status userStatus;

        public PresenceStatus.Status UserStatus
        {
            get
            {
                return userStatus;
            }
        }

 
        public EventType ChatEventType
        {
            get
            {
                return chatEventType;
            }
        }
 
        public string Sender
        {
            get
            {
                return sender;
            }
        }
 
        public string Info
        {
            get
            {
                return info;
            }
        }
 
        public long Timestamp
        {
            get
            {
                return timestamp;
            }
        }

        public string EvtId
        {
            get
            {
                return AltenoUtils.Trim(evtId);
            }
        }

        /// <summary>
        /// Leaves every field at its default: type UNKOWN, which is the first enum member, and the
        /// new flag false, so IsNew returns false.
        /// </summary>
        public ChatEvent()
        {
        }
 
        public ChatEvent(EventType chatType, string From, string chatInfo, long time)
        {
            chatEventType = chatType;
            sender = UrlEncoder.Decode(From);
            info = UrlEncoder.UTF8Decode(chatInfo);
            timestamp = time;
            // The self check compares the raw From argument, before decoding, with ConfigManager's
            // Username, while the buddy lookup below uses the decoded sender.
            if (ConfigManager.Instance.Username == From)
                userStatus = Model.DataRepository.Instance.SelfInfo.Status;
            else
            {
                Contacts cont = Model.DataRepository.Instance.BuddyList.FetchBuddy(sender);
                // A sender missing from the buddy list is shown as PENDING.
                if (cont == null)
                    userStatus = PresenceStatus.Status.PENDING;
                else
                    userStatus = cont.Status;
            }
            isDirty = true;
        }

        public ChatEvent(EventType chatType, string From, string chatInfo, long time, string eventId)
        {
            chatEventType = chatType;
            sender = UrlEncoder.Decode(From);
            info = UrlEncoder.UTF8Decode(chatInfo);
            timestamp = time;
            evtId = eventId;
            if (ConfigManager.Instance.Username == From)
                userStatus = Model.DataRepository.Instance.SelfInfo.Status;
            else
            {
                Contacts cont = Model.DataRepository.Instance.BuddyList.FetchBuddy(sender);
                if (cont == null)
                    userStatus = PresenceStatus.Status.PENDING;
                else
                    userStatus = cont.Status;
            }
            isDirty = true;
        }

 
        /// <summary>
        /// Takes the status from the caller, so neither ConfigManager nor the buddy list is
        /// consulted.
        /// </summary>
        public ChatEvent(EventType chatType, string From, string chatInfo, long time, PresenceStatus.Status status)
        {
            chatEventType = chatType;
            sender = UrlEncoder.Decode(From);
            info = UrlEncoder.UTF8Decode(chatInfo);
            timestamp = time;

            userStatus = status;
            isDirty = true;
        }

        public ChatEvent(EventType chatType, string From, string chatInfo, long time, string eventId, PresenceStatus.Status status)
        {
            chatEventType = chatType;
            sender = UrlEncoder.Decode(From);
            info = UrlEncoder.UTF8Decode(chatInfo);
            timestamp = time;
            userStatus = status;
            evtId = eventId;

            isDirty = true;
        }
 
        public virtual void SetOld()
        {
            isDirty = false;
        }

        public virtual bool IsNew()
        {
            return isDirty;
        }

        /// <summary>
        /// Decided by event type alone: only OUTGOING_MESSAGE counts, even when Sender matches the
        /// local user.
        /// </summary>
        public virtual bool IsSelf()
        {
            return (chatEventType == EventType.OUTGOING_MESSAGE); 
        }

    }
}
