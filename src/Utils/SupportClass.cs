using System;

namespace Alteno.Utils
{
	/// <summary>
	/// Conversions between strings, bytes and signed bytes used by the engine and the model.
	/// Strings are taken as UTF-8.
	/// </summary>
	public class SupportClass
	{
		public static byte[] ToByteArray(string sourceString)
		{
			return System.Text.Encoding.UTF8.GetBytes(sourceString);
		}

		public static byte[] ToByteArray(sbyte[] sbyteArray)
		{
			byte[] byteArray = new byte[sbyteArray.Length];
			Buffer.BlockCopy(sbyteArray, 0, byteArray, 0, sbyteArray.Length);
			return byteArray;
		}

		public static sbyte[] ToSByteArray(byte[] byteArray)
		{
			sbyte[] sbyteArray = new sbyte[byteArray.Length];
			Buffer.BlockCopy(byteArray, 0, sbyteArray, 0, byteArray.Length);
			return sbyteArray;
		}

		/// <summary>
		/// One char per byte, as Latin-1.
		/// </summary>
		public static char[] ToCharArray(byte[] byteArray)
		{
			char[] charArray = new char[byteArray.Length];
			for (int i = 0; i < byteArray.Length; i++)
				charArray[i] = (char)byteArray[i];
			return charArray;
		}
	}
}
