using System;
using System.Drawing;

namespace Alteno.Component
{
	/// <summary>
	/// One laid-out line of chat text. The Http arrays hold, per link part on the line, its first
	/// and last character, its link number, and the screen box it had at the last paint.
	/// </summary>
	public class ChatMessage
	{
		public ChatMessage()
		{
		}

		public string Text { get; set; }
		public Size Size { get; set; }
		public Point Location { get; set; }
		public bool HasHttp { get; set; }
		public int[] HttpStart { get; set; }
		public int[] HttpEnd { get; set; }
		public int[] HttpInedx { get; set; }
		public Rectangle[] HttpRectangle { get; set; }

		public int Width
		{
			get { return Size.Width; }
		}
	}

	/// <summary>
	/// An animated emoticon: its frames and the one shown now.
	/// </summary>
	public class ChatMessageGif
	{
		private Image[] images;
		private int frame;

		public ChatMessageGif(Image[] frames)
		{
			images = frames;
		}

		public Point Location { get; set; }

		public Image[] Images
		{
			get { return images; }
		}

		public Image CurImage
		{
			get { return images[frame]; }
		}

		/// <summary>
		/// Moves to the next frame, back to the first after the last.
		/// </summary>
		public void Next()
		{
			frame = (frame + 1) % images.Length;
		}
	}
}
