using System;
using System.Windows.Forms;
using Alteno.Engine;
using Alteno.Form;
using Alteno.Framework;

namespace Alteno
{
	/// <summary>
	/// Starts the program: resources, settings, emoticons and the engine, then the sign-in screen.
	/// The server to use may be named on the command line, e.g. "Alteno.exe http://127.0.0.1:8080".
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// ConfigManager reads resource strings while its type initialises, so this comes first.
			ResourceManager.InitResourceManager();
			// The defaults also restart the first-launch screens, so they are written only once.
			if (String.IsNullOrEmpty(ConfigManager.Instance.DefaultSkHost))
				ConfigManager.Instance.InitDefault();
			if (args.Length > 0)
			{
				ConfigManager.Instance.DefaultSkHost = args[0];
				ConfigManager.Instance.BackupHost = args[0];
			}
			EmoticonsManager.Initialize();
			AlteNoEngine engine = AlteNoEngine.Instance;

			BaseForm mainForm = FormManager.Instance.GetBaseForm(ActionMappingManager.Instance.GetActionMapping("MAIN", "NO", ""));
			// Mono: Application.Exit inside a dialog (the first-launch screens, the expired-session notice)
			// ends only that dialog's loop and disposes every form, so the loops around it would wait for
			// ever; the process (when it is this program's own) is ended if Run has not returned a little
			// later.
			bool ended = false;
			mainForm.FormClosing += delegate(object s, FormClosingEventArgs e)
			{
				if (e.CloseReason == CloseReason.ApplicationExitCall)
					new System.Threading.Thread(delegate()
					{
						System.Threading.Thread.Sleep(3000);
						if (!ended && System.Reflection.Assembly.GetEntryAssembly() == typeof(Program).Assembly)
							Environment.Exit(0);
					}) { IsBackground = true }.Start();
			};
			// Mono: Application.Exit inside the main form's Load (leaving the first-launch screens) disposes
			// the form while Run is still showing it, and Run then fails on it.
			try { Application.Run(mainForm); }
			catch (NullReferenceException) when (mainForm.IsDisposed) { }
			ended = true;
			// The request thread runs in the foreground until the engine is told to exit.
			engine.IsExit = true;
		}
	}
}
