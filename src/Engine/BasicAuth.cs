/*
 * Builds the credential string for HTTP Basic authentication. It joins name and password with a
 * colon, turns the text into bytes through SupportClass, and Base64-encodes them with its own loop
 * over cvtTable. Each started group of three bytes becomes four characters, and a short last group
 * is padded with '='.
 */
using System;
using Alteno.Utils;

namespace Alteno.Engine
{
	public abstract class BasicAuth
	{
		public static String Encode(String name, String passwd)
		{
			sbyte[] bytes = SupportClass.ToSByteArray(SupportClass.ToByteArray(name + ":" + passwd));
			// Rounds up to whole groups: 5 bytes give (5 + 2) / 3 * 4 = 8 characters.
			sbyte[] encoded = new sbyte[(bytes.Length + 2) / 3 * 4];
			int wcount = 0;
			int temp = 0;

			for (int i = 0; i < bytes.Length; i += 3) 
			{
				int rslt = bytes.Length - i;
				if (rslt > 2) 
				{
					// Packs three bytes into one 24-bit value. The masks drop the sign extension
					// an sbyte carries when shifted, so a byte of -1 adds 0xFF rather than all
					// ones.
					temp =  ((bytes[i]     << 16) & 0xFF0000) | ((bytes[i+1] <<  8) & 0x00FF00) | (bytes[i+2] & 0xFF);
					encoded[wcount++] = cvtTable[(temp & 0xFC0000) >> 18];
					encoded[wcount++] = cvtTable[(temp & 0x03F000) >> 12];
					encoded[wcount++] = cvtTable[(temp & 0x000FC0) >>  6];
					encoded[wcount++] = cvtTable[(temp & 0x00003F)       ];
				}
					
				else if (rslt == 2) 
				{
					// With two bytes left there are 16 bits, which fill three characters (the
					// third ends in two zero bits), followed by one '='.
					temp =  ((bytes[i]     << 16) & 0xFF0000) | ((bytes[i+1] <<  8) & 0x00FF00);
					encoded[wcount++] = cvtTable[(temp & 0xFC0000) >> 18];
					encoded[wcount++] = cvtTable[(temp & 0x03F000) >> 12];
					encoded[wcount++] = cvtTable[(temp & 0x000FC0) >>  6];
					encoded[wcount++] = (sbyte)'=';
				} 
				else  
				{
					// With one byte left, two characters carry its 8 bits and two '=' complete the
					// group.
					temp =  ((bytes[i]     << 16) & 0xFF0000);
					encoded[wcount++] = cvtTable[(temp & 0xFC0000) >> 18];
					encoded[wcount++] = cvtTable[(temp & 0x03F000) >> 12];
					encoded[wcount++] = (sbyte)'=';
					encoded[wcount++] = (sbyte)'=';
				}
			}
				
			return new String(SupportClass.ToCharArray(SupportClass.ToByteArray(encoded)));
		}
		
		/// <summary>
		/// Holds the 64 characters of the standard Base64 alphabet in index order: upper-case
		/// letters, lower-case letters, digits, '+', '/'.
		/// </summary>
		private static sbyte[]cvtTable = {
			(sbyte)'A', (sbyte)'B', (sbyte)'C', (sbyte)'D', (sbyte)'E', (sbyte)'F', (sbyte)'G', (sbyte)'H',
			(sbyte)'I', (sbyte)'J', (sbyte)'K', (sbyte)'L', (sbyte)'M', (sbyte)'N', (sbyte)'O', (sbyte)'P',
			(sbyte)'Q', (sbyte)'R', (sbyte)'S', (sbyte)'T', (sbyte)'U', (sbyte)'V', (sbyte)'W', (sbyte)'X',
			(sbyte)'Y', (sbyte)'Z',
			(sbyte)'a', (sbyte)'b', (sbyte)'c', (sbyte)'d', (sbyte)'e', (sbyte)'f', (sbyte)'g', (sbyte)'h',
			(sbyte)'i', (sbyte)'j', (sbyte)'k', (sbyte)'l', (sbyte)'m', (sbyte)'n', (sbyte)'o', (sbyte)'p',
			(sbyte)'q', (sbyte)'r', (sbyte)'s', (sbyte)'t', (sbyte)'u', (sbyte)'v', (sbyte)'w', (sbyte)'x',
			(sbyte)'y', (sbyte)'z',
			(sbyte)'0', (sbyte)'1', (sbyte)'2', (sbyte)'3', (sbyte)'4', (sbyte)'5', (sbyte)'6', (sbyte)'7',
			(sbyte)'8', (sbyte)'9', (sbyte)'+', (sbyte)'/'
		};
	}
}
