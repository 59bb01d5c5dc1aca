using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alteno.Framework;

namespace Alteno.Tests
{
	/// <summary>
	/// Runs the server stand-in on free loopback ports and the program itself, started through
	/// its own Main on a UI thread of this process, pointed at that server. One per test run: the
	/// program keeps its state in singletons, as on the phone.
	/// </summary>
	public sealed class AppHost
	{
		private static AppHost instance;
		private static readonly object sync = new object();
		private Thread uiThread;
		public string ServerUrl;
		public readonly List<string> ServerLog = new List<string>();

		public static AppHost Instance
		{
			get
			{
				lock (sync)
				{
					if (instance == null)
						instance = new AppHost();
					return instance;
				}
			}
		}

		public static string RepoRoot
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "Alteno.sln")))
					dir = Path.GetDirectoryName(dir);
				return dir;
			}
		}

		private static string LogFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.log"); }
		}

		private static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private AppHost()
		{
			// Kept in server.log beside the tests too, to read after a failed run.
			File.Delete(LogFile);
			ServerUrl = StartServer(ServerLog);

			// The settings live in Mono's registry: start from none, as a new install.
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\alteNo", false);
			StartProgram();
		}

		/// <summary>
		/// The program started once more (in another domain of this process, since its state is
		/// in singletons), with the settings the first run left, pointed at the server.
		/// </summary>
		public AppHost(string serverUrl)
		{
			ServerUrl = serverUrl;
			StartProgram();
		}

		/// <summary>
		/// Starts the server stand-in on free loopback ports, with the newest client version if one
		/// is given, and returns its address; its lines go to the log.
		/// </summary>
		public static string StartServer(List<string> log, string newest = "")
		{
			int http = FreePort(), push = FreePort();
			Process server = Process.Start(new ProcessStartInfo("mono", "stubs/server/bin/Debug/net48/ChatServer.exe " + http + " " + push + " " + newest)
			{
				WorkingDirectory = RepoRoot, UseShellExecute = false, RedirectStandardOutput = true
			});
			server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) { log.Add(e.Data); File.AppendAllText(LogFile, e.Data + "\n"); } };
			server.BeginOutputReadLine();
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
			WaitFor(() => { lock (log) return log.Any(l => l.Contains("listening")); });
			return "http://127.0.0.1:" + http;
		}

		private void StartProgram()
		{
			uiThread = new Thread(() =>
			{
				MethodInfo main = typeof(Alteno.Form.BaseForm).Assembly.EntryPoint;
				main.Invoke(null, new object[] { new string[] { ServerUrl } });
			});
			uiThread.SetApartmentState(ApartmentState.STA);
			uiThread.IsBackground = true;
			uiThread.Start();
		}

		/// <summary>
		/// Whether one line of the server's log holds all the parts.
		/// </summary>
		public bool ServerSaid(params string[] parts)
		{
			return ServerSaidSince(0, parts);
		}

		/// <summary>
		/// The same, among the lines after the mark (a count of lines taken earlier).
		/// </summary>
		public bool ServerSaidSince(int mark, params string[] parts)
		{
			lock (ServerLog)
				return ServerLog.Skip(mark).Any(l => parts.All(l.Contains));
		}

		public int Mark()
		{
			lock (ServerLog)
				return ServerLog.Count;
		}

		/// <summary>
		/// Polls until the condition holds; false after the timeout.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				if (condition())
					return true;
				Thread.Sleep(100);
			}
			return condition();
		}

		/// <summary>
		/// Runs on the program's UI thread (through an open form) and returns the result.
		/// </summary>
		public T Ui<T>(Func<T> f)
		{
			System.Windows.Forms.Form anchor = null;
			WaitFor(() => (anchor = Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(x => x.IsHandleCreated)) != null);
			return (T)anchor.Invoke(f);
		}

		public void Ui(System.Action a)
		{
			Ui<object>(() => { a(); return null; });
		}

		/// <summary>
		/// Waits for a visible form of the given type and returns it.
		/// </summary>
		public T Form<T>(Func<T, bool> where = null, int milliseconds = 20000) where T : System.Windows.Forms.Form
		{
			T found = null;
			// A screen counts once it has been shown, after its Load filled its fields (Mono's flag).
			FieldInfo shown = typeof(System.Windows.Forms.Form).GetField("shown_raised", BindingFlags.Instance | BindingFlags.NonPublic);
			WaitFor(() => (found = Ui(() => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (bool)shown.GetValue(f) && (where == null || where(f))))) != null, milliseconds);
			Assert(found != null, "no open " + typeof(T).Name);
			return found;
		}

		public bool IsOpen<T>() where T : System.Windows.Forms.Form
		{
			return Ui(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
		}

		/// <summary>
		/// Clicks the soft-key or menu entry whose text is the resource text of the key (or the
		/// key itself, for entries that show stored text).
		/// </summary>
		public void Click(System.Windows.Forms.Form form, string key)
		{
			string text = ResourceManager.Instance.GetResourceString(key);
			if (text == "")
				text = key;
			// An entry may be disabled until the screen is ready for it.
			MenuItem item = null;
			WaitFor(() => (item = Ui(() => Find(form.Menu.MenuItems, text))) != null);
			Assert(item != null, "no menu item " + key + " on " + form.GetType().Name);
			form.BeginInvoke(new MethodInvoker(item.PerformClick));
			// A notice closes on either soft key, and a progress note behind it closes with the
			// reply; the next step waits for both, as a user would.
			if (form is Alteno.Form.NotificationForm)
			{
				WaitFor(() => Ui(() => !form.Visible));
				ProgressClosed();
			}
		}

		/// <summary>
		/// Waits until no progress note is shown, and a moment more: a dialog's loop ends only
		/// after the dialog is hidden, and a click before that would land inside it.
		/// </summary>
		public void ProgressClosed()
		{
			WaitFor(() => !IsOpen<Alteno.Form.ProgressForm>());
			Thread.Sleep(500);
			Ui(() => 0);
		}

		/// <summary>
		/// Clicks a menu entry named by its field, where two entries show the same text.
		/// </summary>
		public void ClickItem(System.Windows.Forms.Form form, string field)
		{
			form.BeginInvoke(new MethodInvoker(() => Field<MenuItem>(form, field).PerformClick()));
		}

		private static MenuItem Find(Menu.MenuItemCollection items, string text)
		{
			foreach (MenuItem item in items)
			{
				if (item.Text == text && item.Enabled)
					return item;
				// Opening a menu fills it, as when the user opens it.
				if (item.MenuItems.Count > 0)
					typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });
				MenuItem inner = Find(item.MenuItems, text);
				if (inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>
		/// Presses a button of a screen (a private field).
		/// </summary>
		public void Press(System.Windows.Forms.Form form, string button)
		{
			form.BeginInvoke(new MethodInvoker(() => Field<Button>(form, button).PerformClick()));
		}

		/// <summary>
		/// Types a character into a control, as the phone's keypad does.
		/// </summary>
		public void Type(Control control, char key)
		{
			Ui(() => typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyPressEventArgs(key) }));
		}

		/// <summary>
		/// Presses a key on a control, as the phone's navigation keys do.
		/// </summary>
		public void Key(Control control, Keys key)
		{
			Ui(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(key) }));
		}

		[System.Runtime.InteropServices.DllImport("libc")] private static extern int dup(int fd);
		[System.Runtime.InteropServices.DllImport("libc")] private static extern int dup2(int fd, int to);
		[System.Runtime.InteropServices.DllImport("libc")] private static extern int close(int fd);

		/// <summary>
		/// What the phone stand-in printed (on this process's stderr) while the action ran.
		/// </summary>
		public string NativeOutput(System.Action action)
		{
			string file = Path.GetTempFileName();
			int saved = dup(2);
			using (FileStream stream = new FileStream(file, FileMode.Create))
			{
				dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 2);
				try { action(); }
				finally { dup2(saved, 2); close(saved); }
			}
			string text = File.ReadAllText(file);
			File.Delete(file);
			return text;
		}

		/// <summary>
		/// Waits for the notice whose text is the resource text of the key.
		/// </summary>
		public Alteno.Form.NotificationForm Notice(string key, params string[] args)
		{
			// Without the arguments, the text up to its first placeholder.
			string text = Res(key, args);
			if (args.Length == 0 && text.Contains("{"))
				text = text.Substring(0, text.IndexOf('{'));
			return Form<Alteno.Form.NotificationForm>(f => Field<string>(f, "content").StartsWith(text));
		}

		/// <summary>
		/// A private field of a screen (its text boxes and lists).
		/// </summary>
		public static T Field<T>(object owner, string name)
		{
			Type t = owner.GetType();
			FieldInfo f = null;
			while (f == null && t != null)
			{
				f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				t = t.BaseType;
			}
			return (T)f.GetValue(owner);
		}

		public void SetText(System.Windows.Forms.Form form, string field, string text)
		{
			Ui(() => Field<TextBox>(form, field).Text = text);
		}

		/// <summary>
		/// The texts shown by a message screen (title and content).
		/// </summary>
		public string TextOf(Alteno.Form.MsgScrollForm form)
		{
			return Ui(() => Field<string>(form, "title") + "|" + Field<string>(form, "content"));
		}

		public static string Res(string key, params string[] args)
		{
			return ResourceManager.Instance.GetResourceString(key, args);
		}

		private static void Assert(bool condition, string message)
		{
			if (!condition)
				throw new Xunit.Sdk.XunitException(message);
		}
	}
}
