/*
 * Gathers, as string constants, the message keys that NotificationForm.Alert looks up, so callers
 * pass a named constant instead of a hand-typed key string.
 */
using System.Windows.Forms;

using Alteno.Framework;

namespace Alteno.Form
{
	/// <summary>
	/// The class is abstract and has only a protected constructor, so it holds constants and cannot
	/// be instantiated directly.
	/// </summary>
	public abstract class SMNumber
	{
		/// <summary>
		/// Each value is looked up verbatim in NotificationForm's table. A value with no entry
		/// there makes the unboxing cast in Alert throw.
		/// </summary>
		public const string SM_3_1 = "SM-3-1";
		public const string SM_3_2 = "SM-3-2";
		public const string SM_4 = "SM-4";
		public const string SM_7 = "SM-7";
		public const string SM_8 = "SM-8";
		public const string SM_9 = "SM-9";
		public const string SM_10 = "SM-10";
		public const string SM_12 = "SM-12";
		public const string SM_13 = "SM-13";
		public const string SM_14 = "SM-14";
		public const string SM_15 = "SM-15";
		public const string SM_16 = "SM-16";
		public const string SM_17 = "SM-17";
		public const string SM_18 = "SM-18";
		public const string SM_19 = "SM-19";
		public const string SM_20 = "SM-20";
		public const string SM_21 = "SM-21";
		public const string SM_22 = "SM-22";
		public const string SM_23 = "SM-23";
		public const string SM_24 = "SM-24";
		public const string SM_25 = "SM-25";
		public const string SM_26 = "SM-26";
		public const string SM_27 = "SM-27";
		public const string SM_28 = "SM-28";
		public const string SM_29 = "SM-29";
		public const string SM_30 = "SM-30";
		public const string SM_31 = "SM-31";
		public const string SM_32 = "SM-32";
		public const string SM_33 = "SM-33";
		public const string SM_34 = "SM-34";
		public const string SM_35 = "SM-35";
		public const string SM_36 = "SM-36";
		public const string SM_37 = "SM-37";
		public const string SM_38 = "SM-38";
		public const string SM_40 = "SM-40";
		public const string SM_41 = "SM-41";
		public const string SM_42 = "SM-42";
		public const string SM_43 = "SM-43";
		public const string SM_54 = "SM-54";
		public const string SM_55 = "SM-55";
		public const string SM_56 = "SM-56";
		public const string SM_75 = "SM-75";
		public const string SM_79 = "SM-79";
		public const string SM_80 = "SM-80";
		public const string SM_81 = "SM-81";
		public const string SM_82 = "SM-82";
		public const string SM_83 = "SM-83";
		public const string SM_84 = "SM-84";
		/// <summary>
		/// These two values use an underscore where their neighbours use a hyphen, matching the
		/// "SM_93" and "SM_94" keys in InitHashtable. Using the constant avoids that mismatch.
		/// </summary>
		public const string SM_93 = "SM_93";
		public const string SM_94 = "SM_94";
		public const string SM_95 = "SM-95";
		public const string SM_1001 = "SM-1001";
		public const string SM_1005 = "SM-1005";
		public const string SM_1006 = "SM-1006";

		protected SMNumber()
		{
		}
	}
}
