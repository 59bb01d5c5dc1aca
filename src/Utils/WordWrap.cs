using System;
using System.Drawing;
using System.Text;

namespace Alteno.Utils
{
    /// <summary>
    /// Fits text to a width: wraps it into lines separated by LineSeparator, or cuts it short.
    /// </summary>
    public static class WordWrap
    {
        public const char LineSeparator = '\n';

        /// <summary>
        /// Wraps the text to the box width; the height is not used.
        /// </summary>
        public static string GetWrappedText(Size box, string text, Font font, Graphics g)
        {
            return GetWrappedText(box, box, text, font, g);
        }

        /// <summary>
        /// Wraps the text so that the first line fits firstLineFree.Width (the rest of a line
        /// already in use) and every other line fits full.Width. When not even the first word
        /// fits the rest of the line, the first line is empty. Lines break after the spaces that
        /// follow a word, and a word wider than a whole line is cut between characters. Line
        /// separators already in the text are kept.
        /// </summary>
        public static string GetWrappedText(Size full, Size firstLineFree, string text, Font font, Graphics g)
        {
            if (String.IsNullOrEmpty(text))
                return text;
            StringBuilder result = new StringBuilder();
            int lineWidth = firstLineFree.Width;
            string line = "";
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == LineSeparator)
                {
                    result.Append(line).Append(LineSeparator);
                    line = "";
                    lineWidth = full.Width;
                    i++;
                    continue;
                }
                int end = i;
                while (end < text.Length && text[end] != ' ' && text[end] != LineSeparator)
                    end++;
                while (end < text.Length && text[end] == ' ')
                    end++;
                string word = text.Substring(i, end - i);
                if (g.MeasureString(line + word.TrimEnd(), font).Width <= lineWidth)
                {
                    line += word;
                    i = end;
                }
                else if (line.Length > 0 || lineWidth < full.Width)
                {
                    result.Append(line).Append(LineSeparator);
                    line = "";
                    lineWidth = full.Width;
                }
                else
                {
                    int n = 1;
                    while (n < word.Length && g.MeasureString(word.Substring(0, n + 1), font).Width <= lineWidth)
                        n++;
                    result.Append(word.Substring(0, n)).Append(LineSeparator);
                    i += n;
                }
            }
            return result.Append(line).ToString();
        }

        /// <summary>
        /// Same as GetWrappedText: a number too long for a line is cut between digits.
        /// </summary>
        public static string GetWrappedPhoneText(Size box, string text, Font font, Graphics g)
        {
            return GetWrappedText(box, text, font, g);
        }

        /// <summary>
        /// Cuts a one-line text that is wider than width and ends it with "...".
        /// </summary>
        public static string GetOmittedText(int width, string text, Font font, Graphics g)
        {
            if (text == null || g.MeasureString(text, font).Width <= width)
                return text;
            return Omit(width, text, font, g);
        }

        public static string GetOmittedText(Size box, string text, Font font, Graphics g)
        {
            return GetOmittedText(box.Width, text, font, g);
        }

        /// <summary>
        /// Wraps the text to the box width and keeps at most maxLines lines; when lines are
        /// dropped, the last kept line ends with "...".
        /// </summary>
        public static string GetOmittedText(Size box, int maxLines, string text, Font font, Graphics g)
        {
            string wrapped = GetWrappedText(box, text, font, g);
            if (wrapped == null)
                return null;
            string[] lines = wrapped.Split(LineSeparator);
            if (lines.Length <= maxLines)
                return wrapped;
            lines[maxLines - 1] = Omit(box.Width, lines[maxLines - 1], font, g);
            return String.Join(LineSeparator.ToString(), lines, 0, maxLines);
        }

        /// <summary>
        /// Cuts a text that may overflow width without adding an ellipsis. No character is wider
        /// than maxCharWidth, so the first width / maxCharWidth characters always fit; more are
        /// added while they still fit.
        /// </summary>
        public static string TrimOverstep(string text, int width, int maxCharWidth, Font font, Graphics g)
        {
            int n = Math.Min(text.Length, width / Math.Max(1, maxCharWidth));
            while (n < text.Length && g.MeasureString(text.Substring(0, n + 1), font).Width <= width)
                n++;
            return text.Substring(0, n);
        }

        /// <summary>
        /// Drops one character at a time until the text plus "..." fits the width.
        /// </summary>
        private static string Omit(int width, string text, Font font, Graphics g)
        {
            while (text.Length > 0 && g.MeasureString(text + "...", font).Width > width)
                text = text.Substring(0, text.Length - 1);
            return text + "...";
        }
    }
}
