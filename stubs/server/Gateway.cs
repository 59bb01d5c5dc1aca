// The gateway's state and its scripts: accounts, sessions, contacts, authorization requests,
// presence, chat rooms and events, prepared calls and call forwarding. Every member is used under
// the lock Gate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using static ChatServer.Program;

namespace ChatServer
{
    public static class Gateway
    {
        public class User
        {
            public string Name, Pass, State = "ONLINE", Shown = "OFFLINE", Fwd = "", Currency = "EUR";
            public bool FwdOn;
            public int Credit = 1000, Acked, Sent;
            public List<Contact> Contacts = new List<Contact>();
        }

        /// <summary>A user's contact: another user (Key = user name) or a phone number (Key = "+digits").</summary>
        public class Contact
        {
            public string Key, Id, Name;
            public bool Phone, Authorized;
        }

        public class AuthRequest
        {
            public string From, To, Text;
        }

        public class Session
        {
            public string Key, Refusal;
            public User User;
            public DateTime Seen = DateTime.Now;
            public bool Gcd, Btl;
            public TcpClient Push;
            public Dictionary<string, string> Listed = new Dictionary<string, string>();
        }

        public class Room
        {
            public int Id;
            public string Adder, Topic = "";
            public long Start = Now;
            public bool OneToOne;
            public List<string> Members = new List<string>();
        }

        public class Event
        {
            public int Id;
            public Room Room;
            public string Kind, Actor, Text;
            public long Sent = Now;
            public List<string> To;
        }

        public static readonly object Gate = new object();

        public static Version Newest;

        /// <summary>The number the phone dials to reach the gateway's call service.</summary>
        private const string AccessNumber = "+15550100";
        private const int RefreshSeconds = 10, LiveSeconds = 40;

        private static readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private static readonly HashSet<string> tempIds = new HashSet<string>();
        private static readonly List<AuthRequest> requests = new List<AuthRequest>();
        private static readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        private static readonly List<Event> events = new List<Event>();
        private static readonly Dictionary<string, string> calls = new Dictionary<string, string>();
        private static readonly Random random = new Random();
        private static int nextRoom = 1000, nextEvent;

        private static long Now => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

        private static string Fail(string msg) => "status=fail&msg=" + Enc(msg);

        private static string Enc3(string s) => Enc(s).Replace("%", "%25").Replace("%", "%25");

        private static string Fresh(string chars, int n) => new string(Enumerable.Range(0, n).Select(_ => chars[random.Next(chars.Length)]).ToArray());

        /// <summary>
        /// Answers one HTTP request; null means no such page. who is the user (or session) for the log.
        /// </summary>
        public static string Handle(string path, Dictionary<string, string> q, out string who)
        {
            who = null;
            string Q(string key) => q.TryGetValue(key, out string v) ? v : "";
            if (path.StartsWith("/help/"))
                return "<html><body><h1>Help</h1><p>Help for language " + path.Substring(6).Replace(".html", "") + ".</p></body></html>";
            if (!path.StartsWith("/script/") || !path.EndsWith(".pl"))
                return null;
            string script = path.Substring(8, path.Length - 11);
            switch (script)
            {
                case "create_session":
                    if (sessions.TryGetValue(Q("oldsid"), out Session old)) End(old);
                    string temp = "T" + Fresh("0123456789abcdef", 12);
                    tempIds.Add(temp);
                    who = temp;
                    return "status=good&sid=" + temp + "&baseurl=" + BaseUrl + "&callurl=" + BaseUrl;
                case "get_reg_key":
                    who = Q("name");
                    return RegKey(Q("name"), Q("pass"), Q("sid"), Q("new") == "1", Q("fwdnbr"), Q("version"));
                case "logoff":
                    if (sessions.TryGetValue(Q("sid"), out Session gone)) { who = gone.User?.Name ?? Q("sid"); End(gone); }
                    return "status=good";
                case "getHelp":
                    string lang = new string(Q("lang").Where(char.IsLetter).ToArray()).ToLowerInvariant();
                    return BaseUrl + "/help/" + (lang.Length > 0 ? lang : "en") + ".html";
            }
            if (!sessions.TryGetValue(Q("sid"), out Session s) || (s.Refusal != null && script != "buddy_txt_list"))
                return "status=BADSID";
            User u = s.User;
            who = u?.Name ?? s.Key;
            s.Seen = DateTime.Now;
            switch (script)
            {
                case "buddy_txt_list":
                    if (s.Refusal == "5") return "status=5&msg=" + Enc("name already taken");
                    if (s.Refusal == "6") return "status=6&msg=" + Enc("wrong name or password");
                    return BuddyList(s, Q("full") == "1");
                case "change_own_state":
                    string state = Q("status");
                    if (state == "") state = "AWAY";
                    if (!new[] { "ONLINE", "AWAY", "NA", "DND", "SKYPEME", "INVISIBLE" }.Contains(state)) return Fail("unknown state");
                    u.State = state;
                    return "status=good";
                case "addbuddy":
                    return AddBuddy(u, Q("buddy").Trim(), Q("msg"), Q("dname"));
                case "rembuddy":
                    return RemoveBuddy(u, Q("buddy").Trim());
                case "auth":
                    return Authorize(u, Q("id"), Q("resp"));
                case "set_call_fwd":
                    if (Q("act") == "1" && Q("nbr").Trim() == "") return Fail("no forward number");
                    u.Fwd = Q("nbr").Trim();
                    u.FwdOn = Q("act") == "1";
                    Log("forward " + u.Name + " " + (u.FwdOn ? "on " : "off ") + u.Fwd);
                    return "status=good";
                case "prepare_call":
                    return PrepareCall(u, Q("dest").Trim(), Q("name").Trim());
                case "createChatRoom":
                    List<User> targets = Q("target").Split(',').Select(n => Find(n.Trim())).ToList();
                    if (targets.Any(t => t == null || t == u)) return Fail("no such user");
                    Room made = targets.Count == 1 ? OneToOne(u, targets[0]) : NewRoom(u, targets);
                    return "status=good&altenoId=" + made.Id;
                case "getChatData":
                    return ChatData(s, Q("lastevent"));
            }
            Room room = FindRoom(u, Q("chatroom"));
            if (room == null && new[] { "send_txt", "changeChatTopic", "addChatBuddies", "leaveChat" }.Contains(script))
                return Fail("no such chat");
            switch (script)
            {
                case "send_txt":
                    AddEvent(room, "message", u.Name, Q("message"));
                    return "status=good";
                case "changeChatTopic":
                    room.Topic = Q("topic");
                    AddEvent(room, "topic", u.Name, room.Topic);
                    return "status=good";
                case "addChatBuddies":
                    List<User> added = Q("buddies").Split(',').Select(n => Find(n.Trim())).Where(b => b != null && !room.Members.Contains(b.Name)).ToList();
                    if (added.Count == 0) return Fail("no one to add");
                    foreach (User b in added)
                    {
                        room.Members.Add(b.Name);
                        room.OneToOne = false;
                        AddEvent(room, "newmember", u.Name, b.Name);
                    }
                    return "status=good";
                case "leaveChat":
                    AddEvent(room, "leftmember", u.Name, u.Name);
                    room.Members.Remove(u.Name);
                    return "status=good";
            }
            return null;
        }

        private static User Find(string name) => users.TryGetValue(name ?? "", out User u) ? u : null;

        private static string RegKey(string name, string pass, string temp, bool create, string sentFwd, string version)
        {
            if (!tempIds.Contains(temp)) return Fail("session not created");
            User u = Find(name);
            string refusal = null;
            if (create && u != null) refusal = "5";
            else if (create)
            {
                if (!Regex.IsMatch(name, "^[a-zA-Z][a-zA-Z0-9-_.,]{5,31}$") || pass.Length == 0) return Fail("invalid name or password");
                users[name] = u = new User { Name = name, Pass = pass };
                Log("account " + name + " created");
            }
            else if (u == null || u.Pass != pass) refusal = "6";
            var s = new Session { Key = Fresh("ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789", 16), Refusal = refusal, User = refusal == null ? u : null };
            sessions[s.Key] = s;
            if (refusal == null) u.State = "ONLINE";
            Log("session " + s.Key + " for " + name + (refusal == null ? "" : " refused with status " + refusal));
            // A refused session echoes the sent number: the client stores whatever fwdnbr comes back.
            string fwd = refusal == null ? u.Fwd : sentFwd.Trim();
            string match = refusal != null || (fwd != "" && fwd == sentFwd.Trim()) ? "1" : "0";
            return "status=good&key=" + s.Key + "&baseurl=" + BaseUrl + "&dial=" + AccessNumber + "&fwdnbr=" + Enc(fwd).Replace("%2B", "+")
                + "&match=" + match + "&ver=1.0&pushurl=" + PushUrl + Upgrade(version);
        }

        /// <summary>The newest client (the third start argument) offered to an older one, downloaded from here.</summary>
        private static string Upgrade(string version) =>
            Newest != null && Version.TryParse(version, out Version v) && v < Newest
                ? "&upg=1&caption=Upgrade&msg=" + Enc("Version " + Newest + " is available.") + "&url=" + BaseUrl + "/alteno.cab" : "";

        private static void End(Session s)
        {
            s.Push?.Close();
            s.Push = null;
            sessions.Remove(s.Key);
            Log("session " + s.Key + " ended");
        }

        private static bool Live(User u) =>
            sessions.Values.Any(s => s.User == u && (s.Push != null || (DateTime.Now - s.Seen).TotalSeconds < LiveSeconds));

        private static string Presence(User u) => !Live(u) || u.State == "INVISIBLE" ? "OFFLINE" : u.State;

        private static string StatusOf(Contact c) => c.Phone ? "SKYPEOUT" : !c.Authorized ? "PENDING" : Presence(Find(c.Key));

        /// <summary>Flags BTL for the contacts of every user whose presence others see has changed.</summary>
        public static void CheckPresence()
        {
            foreach (User u in users.Values)
            {
                string now = Presence(u);
                if (now == u.Shown) continue;
                u.Shown = now;
                Log("presence " + u.Name + " " + now);
                foreach (User w in users.Values.Where(w => w.Contacts.Any(c => !c.Phone && c.Authorized && c.Key == u.Name)).ToList())
                    Notify(w, "BTL");
            }
        }

        /// <summary>
        /// Raises GCD or BTL for every session of u: sent now on an open push socket, and kept until
        /// the session fetches its chat data or buddy list, so a later push connection repeats it.
        /// </summary>
        private static void Notify(User u, string line)
        {
            foreach (Session s in sessions.Values.Where(s => s.User == u).ToList())
            {
                if (line == "GCD") s.Gcd = true; else s.Btl = true;
                Log("push " + u.Name + " " + line + (Send(s, line) ? "" : " (waits for the next connection)"));
            }
        }

        private static bool Send(Session s, string line)
        {
            if (s.Push == null) return false;
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
                s.Push.GetStream().Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception)
            {
                s.Push.Close();
                s.Push = null;
                return false;
            }
        }

        public static void PingAll()
        {
            foreach (Session s in sessions.Values.Where(s => s.Push != null).ToList())
                Send(s, "PING");
        }

        public static Session OpenPush(string sid, TcpClient client)
        {
            if (!sessions.TryGetValue(sid, out Session s) || s.User == null)
            {
                Log("push refused for unknown session " + sid);
                return null;
            }
            s.Push?.Close();
            s.Push = client;
            s.Seen = DateTime.Now;
            Send(s, "HTTP/1.0 200 OK\r\n");
            Log("push " + s.User.Name + " connected" + (s.Gcd ? ", GCD" : "") + (s.Btl ? ", BTL" : ""));
            if (s.Gcd) Send(s, "GCD");
            if (s.Btl) Send(s, "BTL");
            return s;
        }

        public static void ClosePush(Session s, TcpClient client)
        {
            if (s.Push != client) return;
            s.Push = null;
            s.Seen = DateTime.Now;
            Log("push " + s.User.Name + " closed");
        }

        private static string BuddyList(Session s, bool full)
        {
            User u = s.User;
            var sb = new StringBuilder("status=3&fg=" + RefreshSeconds + "&pstnbalance=" + u.Credit + "&pstncurrency=" + u.Currency + "&so=1&messages="
                + (events.Any(e => e.Id > Math.Max(u.Sent, u.Acked) && e.To.Contains(u.Name)) ? "yes" : "no"));
            if (full) s.Listed.Clear();
            var listed = new Dictionary<string, string>();
            foreach (Contact c in u.Contacts)
            {
                string entry = "&buddy=" + c.Id + ":" + Enc(c.Key) + ":" + Enc(c.Name) + ":" + StatusOf(c);
                if (!s.Listed.TryGetValue(c.Key, out string was) || was != entry) sb.Append(entry);
                listed[c.Key] = entry;
            }
            s.Listed = listed;
            foreach (AuthRequest r in requests.Where(r => r.To == u.Name))
                sb.Append("&auth=" + Enc(r.From) + ":" + Enc(r.From) + ":" + Enc3(r.From) + ":" + Enc3(r.Text));
            s.Btl = false;
            return sb.ToString();
        }

        private static string AddBuddy(User u, string name, string text, string dname)
        {
            if (name.StartsWith("+"))
            {
                string digits = name.Substring(1);
                if (digits.Length == 0 || !digits.All(char.IsDigit)) return Fail("not a phone number");
                Contact p = u.Contacts.FirstOrDefault(c => c.Key == name);
                if (p == null) u.Contacts.Add(p = new Contact { Key = name, Id = "p" + digits, Phone = true });
                p.Name = dname.Trim() != "" ? dname : name;
                Notify(u, "BTL");
                return "status=good";
            }
            User t = Find(name);
            if (t == null) return Fail("no such user");
            if (t == u) return Fail("you cannot add yourself");
            Contact k = u.Contacts.FirstOrDefault(c => c.Key == t.Name);
            if (k == null) u.Contacts.Add(k = new Contact { Key = t.Name, Id = t.Name, Name = t.Name });
            k.Authorized |= t.Contacts.Any(c => c.Key == u.Name && c.Authorized);
            if (!k.Authorized)
            {
                requests.RemoveAll(r => r.From == u.Name && r.To == t.Name);
                requests.Add(new AuthRequest { From = u.Name, To = t.Name, Text = text });
                Log("auth request " + u.Name + " -> " + t.Name);
            }
            Notify(t, "BTL");
            Notify(u, "BTL");
            return "status=good";
        }

        private static string RemoveBuddy(User u, string name)
        {
            Contact k = u.Contacts.FirstOrDefault(c => string.Equals(c.Key, name, StringComparison.OrdinalIgnoreCase));
            if (k == null) return Fail("no such contact");
            u.Contacts.Remove(k);
            if (requests.RemoveAll(r => r.From == u.Name && r.To == k.Key) > 0) Notify(Find(k.Key), "BTL");
            Notify(u, "BTL");
            return "status=good";
        }

        private static string Authorize(User u, string id, string resp)
        {
            AuthRequest r = requests.FirstOrDefault(x => x.To == u.Name && string.Equals(x.From, id, StringComparison.OrdinalIgnoreCase));
            if (r == null || (resp != "11" && resp != "30")) return Fail("no such request");
            requests.Remove(r);
            User from = Find(r.From);
            Log("auth " + from.Name + " -> " + u.Name + (resp == "11" ? " accepted" : " declined"));
            if (resp == "11")
            {
                foreach (Contact c in from.Contacts.Where(c => c.Key == u.Name)) c.Authorized = true;
                Contact back = u.Contacts.FirstOrDefault(c => c.Key == from.Name);
                if (back == null) u.Contacts.Add(back = new Contact { Key = from.Name, Id = from.Name, Name = from.Name });
                back.Authorized = true;
                Notify(from, "BTL");
            }
            Notify(u, "BTL");
            return "status=good";
        }

        /// <summary>
        /// Stores a prepared call under a fresh secret. dest is a contact id, else dest, then name, is
        /// a user name or a dialled number.
        /// </summary>
        private static string PrepareCall(User u, string dest, string name)
        {
            Contact c = u.Contacts.FirstOrDefault(x => x.Id == dest);
            string to = c != null ? c.Key : Callee(dest) ?? Callee(name);
            string shown = c != null ? c.Name : to;
            if (to == null) return Fail("nothing to call");
            string secret;
            do secret = Fresh("0123456789", 8); while (calls.ContainsKey(secret));
            calls[secret] = u.Name + " -> " + to;
            Log("call prepared " + calls[secret] + ", dial " + AccessNumber + " then " + secret);
            return "status=good&dial=" + AccessNumber + "&secret=" + secret + "&dial_name=" + Enc(shown);
        }

        /// <summary>
        /// The user named, or the dialled number with its digits only ("+" first); null for neither.
        /// </summary>
        private static string Callee(string n)
        {
            if (n == "" || n == "-1") return null;
            User user = Find(n);
            if (user != null) return user.Name;
            // A dialled number may come as typed, with spaces and the like between the digits.
            string number = new string(n.Where(ch => !" -()/.".Contains(ch)).ToArray()).TrimStart('+');
            return number.Length > 0 && number.All(char.IsDigit) ? "+" + number : null;
        }

        private static Room NewRoom(User adder, IEnumerable<User> others)
        {
            var r = new Room { Id = ++nextRoom, Adder = adder.Name };
            r.Members.Add(adder.Name);
            r.Members.AddRange(others.Select(o => o.Name));
            rooms[r.Id] = r;
            Log("room " + r.Id + " created: " + string.Join(",", r.Members));
            return r;
        }

        private static Room OneToOne(User a, User b)
        {
            Room r = rooms.Values.FirstOrDefault(x => x.OneToOne && x.Members.Count == 2 && x.Members.Contains(a.Name) && x.Members.Contains(b.Name));
            if (r == null) (r = NewRoom(a, new[] { b })).OneToOne = true;
            return r;
        }

        /// <summary>A numeric id names a room the user is in; a user name names the one-to-one room with that user.</summary>
        private static Room FindRoom(User u, string id)
        {
            if (int.TryParse(id, out int n))
                return rooms.TryGetValue(n, out Room r) && r.Members.Contains(u.Name) ? r : null;
            User other = Find(id);
            return other == null || other == u ? null : OneToOne(u, other);
        }

        /// <summary>Records an event for the room's members other than the actor and raises GCD for them.</summary>
        private static void AddEvent(Room room, string kind, string actor, string text)
        {
            var e = new Event { Id = ++nextEvent, Room = room, Kind = kind, Actor = actor, Text = text, To = room.Members.Where(m => m != actor).ToList() };
            events.Add(e);
            Log("event " + e.Id + " " + kind + " in room " + room.Id + " by " + actor + ": " + text);
            foreach (string m in e.To) Notify(Find(m), "GCD");
        }

        private static string ChatData(Session s, string lastEvent)
        {
            User u = s.User;
            if (int.TryParse(lastEvent, out int acked) && acked > u.Acked) u.Acked = acked;
            List<Event> due = events.Where(e => e.Id > u.Acked && e.To.Contains(u.Name)).ToList();
            var sb = new StringBuilder("status=good");
            foreach (Room r in due.Select(e => e.Room).Distinct())
                sb.Append("&modchat=id:" + r.Id + ";adder:" + r.Adder + ";start:" + r.Start + ";topic:" + Enc(r.Topic) + ";chatname:;members:"
                    + string.Join("|", r.Members.Select(m => m + "+" + Enc(m).Replace("%", "%25"))) + ";");
            foreach (Event e in due)
            {
                string tail = "sent:" + e.Sent + ";roomid:" + e.Room.Id + ";evtid:" + e.Id + ";";
                if (e.Kind == "message") sb.Append("&message=body:" + Enc(e.Text) + ";from:" + e.Actor + ";" + tail);
                else if (e.Kind == "topic") sb.Append("&topic=changer:" + e.Actor + ";name:" + Enc(e.Text) + ";" + tail);
                else if (e.Kind == "newmember") sb.Append("&newmember=member:" + e.Text + "+" + Enc(e.Text) + ";adder:" + e.Actor + ";" + tail);
                else sb.Append("&leftmember=member:" + e.Text + ";" + tail);
            }
            if (due.Count > 0) u.Sent = Math.Max(u.Sent, due.Max(e => e.Id));
            s.Gcd = false;
            return sb.Append("&").ToString();
        }
    }
}
