using System;
using System.Net;

namespace Alteno.Tests
{
	/// <summary>
	/// Another user of the same server, on another phone: speaks the gateway's HTTP scripts
	/// directly, as that phone's engine would.
	/// </summary>
	public sealed class Peer
	{
		private readonly string server;
		private string key;

		public Peer(string server, string name, string password, bool create)
		{
			this.server = server;
			string sid = Field(Get("create_session.pl"), "sid");
			key = Field(Get("get_reg_key.pl?name=" + name + "&pass=" + password + "&version=1.0.0&sid=" + sid + (create ? "&new=1" : "")), "key");
			Get("buddy_txt_list.pl?sid=" + key + "&full=1");
		}

		public string Get(string script)
		{
			using (WebClient web = new WebClient())
				return web.DownloadString(server + "/script/" + script);
		}

		/// <summary>
		/// Runs a script of this user's session ("addbuddy.pl?buddy=x" and so on).
		/// </summary>
		public string Do(string script)
		{
			return Get(script + (script.Contains("?") ? "&" : "?") + "sid=" + key);
		}

		public static string Field(string reply, string name)
		{
			foreach (string pair in reply.Split('&'))
				if (pair.StartsWith(name + "="))
					return pair.Substring(name.Length + 1);
			return null;
		}
	}
}
