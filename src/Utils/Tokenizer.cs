using System;
using System.Collections;

namespace Alteno.Utils
{
	/// <summary>
	/// Cuts the server's "key=value&amp;key=value" replies into fields. Entries of the buddy list
	/// and of authorization requests hold four ':'-separated fields, each sent percent-encoded, so
	/// no field contains a raw ':' or '&amp;'. Every method accepts a null source.
	/// </summary>
	public class Tokenizer
	{
		private const string FIELD_END = "&";
		private const string BUDDY_PREFIX = "buddy=";
		private const char ENTRY_SEPARATOR = ':';

		private Tokenizer()
		{
		}

		/// <summary>
		/// The text after the first occurrence of iKey up to the next '&amp;', or null when the
		/// source is null or has no such key.
		/// </summary>
		public static string ExtractSingleField(string iSrc, string iKey)
		{
			return ExtractSingleField(iSrc, iKey, FIELD_END);
		}

		/// <summary>
		/// The text after the first occurrence of iStart up to the next iEnd, or to the end of the
		/// source when no iEnd follows. Null when iStart is not found.
		/// </summary>
		public static string ExtractSingleField(string iSrc, string iStart, string iEnd)
		{
			if (iSrc == null || iStart == null)
				return null;
			int start = iSrc.IndexOf(iStart, StringComparison.Ordinal);
			if (start < 0)
				return null;
			start += iStart.Length;
			int end = iSrc.IndexOf(iEnd, start, StringComparison.Ordinal);
			if (end < 0)
				end = iSrc.Length;
			return iSrc.Substring(start, end - start);
		}

		/// <summary>
		/// The value after each occurrence of iStart, each up to the next '&amp;'.
		/// </summary>
		public static ArrayList ExtractTokensOnly(string iSrc, string iStart)
		{
			return ExtractTokensOnly(iSrc, iStart, FIELD_END);
		}

		/// <summary>
		/// Every text between an iStart and the following iEnd. The next search starts at that
		/// iEnd, so with ("&amp;", "&amp;") each parameter of the reply is one token. The list is
		/// empty, never null, when nothing is found.
		/// </summary>
		public static ArrayList ExtractTokensOnly(string iSrc, string iStart, string iEnd)
		{
			ArrayList tokens = new ArrayList();
			if (iSrc == null || iStart == null || iStart.Length == 0)
				return tokens;
			int start = iSrc.IndexOf(iStart, StringComparison.Ordinal);
			while (start >= 0)
			{
				start += iStart.Length;
				int end = iSrc.IndexOf(iEnd, start, StringComparison.Ordinal);
				if (end < 0)
				{
					tokens.Add(iSrc.Substring(start));
					break;
				}
				tokens.Add(iSrc.Substring(start, end - start));
				start = iSrc.IndexOf(iStart, end, StringComparison.Ordinal);
			}
			return tokens;
		}

		/// <summary>
		/// Splits the source at every separator; a null source gives an empty list.
		/// </summary>
		public static ArrayList ExtractFieldByToken(string iSrc, string iSeparator)
		{
			if (iSrc == null)
				return new ArrayList();
			return new ArrayList(iSrc.Split(new string[] { iSeparator }, StringSplitOptions.None));
		}

		/// <summary>
		/// A buddy entry "buddy=id:name:fullName:STATUS" as {id, name, fullName, status}, still
		/// encoded; null for any other token.
		/// </summary>
		public static string[] ExtractSingleBuddy(string iToken)
		{
			if (iToken == null || !iToken.StartsWith(BUDDY_PREFIX, StringComparison.Ordinal))
				return null;
			return SplitEntry(iToken.Substring(BUDDY_PREFIX.Length));
		}

		/// <summary>
		/// An authorization request "name:id:fullName:message" as its four fields, still encoded;
		/// null when it does not have four fields.
		/// </summary>
		public static string[] ExtractSingleAuthRequest(string iToken)
		{
			if (iToken == null)
				return null;
			return SplitEntry(iToken);
		}

		private static string[] SplitEntry(string iEntry)
		{
			string[] fields = iEntry.Split(ENTRY_SEPARATOR);
			return fields.Length == 4 ? fields : null;
		}
	}
}
