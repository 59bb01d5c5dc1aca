/*
 * Converts strings to and from form-style percent encoding. Letters, digits and the characters
 * space - _ . * are kept, with space written as '+', and every other character becomes '%' plus
 * two uppercase hex digits of its low byte. Encode(String) sends each character through
 * Encode(char), which asks NeedToEncode and uses URShift to isolate the low byte. Of the two
 * decoders, Decode turns '+' into a space and restores only escapes below 128 as text, while
 * DecodeWithUTF8, also reached through UTF8Decode, gathers every escape as a raw byte and reads
 * the whole byte sequence as UTF-8. Parse errors are logged through Logger.Log instead of being
 * thrown.
 */
using System;
using System.Text;

namespace Alteno.Utils
{
    public class UrlEncoder
    {
        /// <summary>
        /// Table indexed by character code (0 to 255), filled by the static constructor with the
        /// characters that need no escape; NeedToEncode tests the same set by direct comparisons.
        /// </summary>
        private static bool[] dontNeedEncoding;

        /// <summary>
        /// Private, since every member is static.
        /// </summary>
        private UrlEncoder() { }

        public static String Encode(String original)
        {
            // A null input gives an empty string, not an exception.
            if (original == null) return "";

            // The capacity is only a starting guess; each escaped character takes three output
            // characters, so the builder may still grow.
            StringBuilder outStr = new StringBuilder(original.Length * 2);
            for (int i = 0; i < original.Length; i++)
            {
                outStr.Append(Encode(original[i]));
            }

            return outStr.ToString();
        }

        /// <summary>
        /// Returns "" for null, empty or whitespace-only input; otherwise the work is done by
        /// DecodeWithUTF8, which makes the same test.
        /// </summary>
        public static String UTF8Decode(String iUtfEncoded)
        {

            if (iUtfEncoded==null)
                return "";


            if ((iUtfEncoded == null) || (iUtfEncoded.Trim().Equals("")))
                return "";
            return UrlEncoder.DecodeWithUTF8(iUtfEncoded);
        }


        
        public static String DecodeWithUTF8(String original)
        {
            if (original == null || original.Trim().Equals(""))
                return "";

            // Each input character yields at most one byte, so the input length bounds the buffer;
            // j counts the bytes actually written and is the length handed to the UTF-8 decoder.
            SByte[] origBytes = new SByte[original.Length];
            String hex = "";
            char ch;
            int j = 0;
            int i = 0;

            while(i < original.Length)
            {
                try
                {
                    ch = original[i];
                    //if char is %, convert the next two chars to byte
                    if(ch == '%')
                    {
                        hex = "";
                        // Takes up to two characters after '%'. If '%' is the last character, hex
                        // becomes "%", the parse below throws, and the catch logs it without
                        // storing a byte, so a trailing '%' is dropped.
                        if((i = i +1)<original.Length)
                        {
                            //append next two chars to hex
                            hex = hex + original[i];
                            if ((i = i + 1) < original.Length)
                                hex = hex + original[i];


                        }
                        else {
                            hex = "" + ch;
                            
                            
                        }

                        int hxi= System.Convert.ToInt32(hex, 16);
                        // Both branches store the parsed value; casting 0x80 to 0xFF to SByte
                        // wraps it negative, and the bit pattern is kept for the UTF-8 step.
                        if (hxi < 128)
                        {
                            ch = (char)hxi;
                            origBytes[j] = (SByte)ch;
                        }
                        else {

                            origBytes[j] = (SByte)System.Convert.ToInt32(hex, 16);
                        }

                    }//end if
                    else
                    {
                        // A plain character is stored by a cast to SByte, which keeps only its low
                        // byte.
                        origBytes[j] = (SByte)ch;
                    }
                    i++;
                    j++;
                }//end try    
                catch(Exception e)
                {
                    Logger.Log.Error("UrlEncoder.DecodeWithUTF8() Exception message:"+e.Message);

                }
            }//end while
            String s_decodet= "";
            try
            {
                // Only the first j bytes are decoded. For example "caf%C3%A9" fills 63 61 66 C3 A9
                // with j = 5 and decodes to "café". If decoding throws, the error is logged and ""
                // is returned.
                string decoded = System.Text.Encoding.GetEncoding("UTF-8").GetString(SupportClass.ToByteArray(origBytes), 0, j);
                s_decodet = decoded;

            }
            catch (Exception e)
            {

                Logger.Log.Error("UrlEncoder.DecodeWithUTF8() Exception message:" + e.Message);
            }
            return s_decodet;
        }


        /// <summary>
        /// Unlike DecodeWithUTF8, this works one character at a time: "a+b%41%E9" becomes "a
        /// bA%E9". The escape %41 (below 128) turns into 'A', and %E9 stays as its literal text.
        /// </summary>
        public static String Decode(String original)
        {
            if (original == null) return "";

            StringBuilder outStr = new StringBuilder(original.Length * 2);
            String hex = "";
            char ch;
            int i = 0;

            while(i < original.Length)
            {
                try
                {

                    ch = original[i];
                    if(ch == '+')
                    {
                        hex = " ";
                    }
                    else if(ch == '%')
                    {
                        hex = "";
                        if((i = i + 1) < original.Length)
                        {
                            //append next two chars to hex
                            hex = hex + original[i];
                            if((i = i + 1) < original.Length)
                                hex = hex + original[i];

                        }
                        else hex = "" + ch;  
                        //convert hex to int and then to char
                        int hxi = System.Convert.ToInt32(hex, 16);
                        // Escapes of 128 or more are put back as "%" plus their hex digits, since
                        // a single byte there may be only part of a multi-byte character.
                        if (hxi < 128)
                        {
                            ch = (char)hxi;
                            hex = "" + ch;
                        }
                        else hex = "%" + hex;
                        
                    }
                    else hex = "" + ch;
                    i++;
                    
                }
                catch(System.Exception ex)
                {
                    Logger.Log.Error("UrlEncoder.Decode() Exception message:" + ex.Message);
                }
                // This also runs after a caught exception, so a lone trailing '%' (hex = "%",
                // which fails to parse) comes out as "%".
                outStr.Append(hex);
            }//end while
            return outStr.ToString();
        }


        /// <summary>
        /// A kept character is returned as is, except that a space becomes "+". Any other character
        /// becomes "%" plus two hex digits, e.g. '/' (0x2F) gives "%2F" and a newline (0x0A) gives
        /// "%0A" after zero-padding.
        /// </summary>
        public static String Encode(char ch)
        {
            String cString = "";
            if (!NeedToEncode(ch))
            {
                if (ch == ' ') cString = "+";
                else cString = "" + ch;
                return cString;
            }

            // Shifting left 8 inside a 16-bit char discards the high byte, and the unsigned shift
            // right brings the low byte back, so a character above 255 is encoded by its low byte
            // only.
            ch = (char)(ch << 8);
            ch = (char)URShift(ch, 8);

            int iChar = ch;

            cString = System.Convert.ToString(iChar, 16).ToUpper();
            String prefix = "%";
            cString = cString.Length < 2 ? prefix + "0" + cString : prefix + cString;
            return cString;
        }
        /// <summary>
        /// Fills the lookup with a-z, A-Z, 0-9 and space - _ . *, the same set NeedToEncode
        /// accepts.
        /// </summary>
        static UrlEncoder()
        {
            dontNeedEncoding = new bool[256];
            int i;
            for (i = 'a'; i <= 'z'; i++) dontNeedEncoding[i] = true;
            for (i = 'A'; i <= 'Z'; i++) dontNeedEncoding[i] = true;
            for (i = '0'; i <= '9'; i++) dontNeedEncoding[i] = true;
            dontNeedEncoding[' '] = true;
            dontNeedEncoding['-'] = true;
            dontNeedEncoding['_'] = true;
            dontNeedEncoding['.'] = true;
            dontNeedEncoding['*'] = true;
        }
        private static bool NeedToEncode(char o_char) {


            if (o_char >= 'a' && o_char <= 'z') return false;
            if (o_char >= 'A' && o_char <= 'Z') return false;
            if (o_char >= '0' && o_char <= '9') return false;
            if (o_char == ' ') return false;
            if (o_char == '-') return false;
            if (o_char == '_') return false;
            if (o_char == '.') return false;
            if (o_char == '*') return false;

            return true;
        }

        /// <summary>
        /// Emulates an unsigned right shift. For a negative number, 2 &lt;&lt; ~bits adds back the
        /// high bits that sign extension filled. For bits = 8, ~8 = -9 is masked to a shift of 23,
        /// giving 2^24, so -256 becomes -1 + 16777216 = 0x00FFFFFF.
        /// </summary>
        public static int URShift(int number, int bits)
        {
            if (number >= 0)
                return number >> bits;
            else
                return (number >> bits) + (2 << ~bits);
        }

       

          
    }
}
