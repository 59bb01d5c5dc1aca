using System;
using System.Windows.Forms;

namespace Alteno.Utils
{
	/// <summary>
	/// Clipboard formats, numbered as the system clipboard numbers them.
	/// </summary>
	public enum ClipboardFormats
	{
		Text = 1,
		Bitmap = 2,
		SymbolicLink = 4,
		Dif = 5,
		Tiff = 6,
		OemText = 7,
		Dib = 8,
		Palette = 9,
		PenData = 10,
		Riff = 11,
		WaveAudio = 12,
		UnicodeText = 13
	}

	public interface IDataObject
	{
		object GetData(string format);
		bool GetDataPresent(string format);
		void SetData(string format, object data);
	}

	/// <summary>
	/// Text copy and paste for the edit boxes, over the system clipboard.
	/// </summary>
	public class Clipboard
	{
		private Clipboard()
		{
		}

		public static void SetText(string text)
		{
			System.Windows.Forms.Clipboard.SetDataObject(text, true);
		}

		/// <summary>
		/// The clipboard text, or "" when it holds none.
		/// </summary>
		public static string GetText()
		{
			string text = System.Windows.Forms.Clipboard.GetText();
			return text == null ? "" : text;
		}

		public static bool ContainsText()
		{
			return System.Windows.Forms.Clipboard.ContainsText();
		}

		/// <summary>
		/// The box's whole text with the clip put in place of its selection.
		/// </summary>
		public static string PasteTextSuitable(string clip, TextBox box)
		{
			return box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, clip);
		}
	}
}
