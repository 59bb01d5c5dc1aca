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
			Application.Run(mainForm);
			// The request thread runs in the foreground until the engine is told to exit.
			engine.IsExit = true;
		}
	}
}
