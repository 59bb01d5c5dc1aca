using System;

namespace Alteno.Model
{
	/// <summary>
	/// The signed-in user's own state: presence (the inherited Status), phone-out credit and its
	/// currency code, the time of the last buddy-list update, and the forward-number match flag
	/// ("0" means the forward number does not match).
	/// </summary>
	public class SelfInfo : Contacts
	{
		private string skypeCredit;
		private string skypeCurrency;
		private DateTime lastUpdateTime = DateTime.Now;
		private string isMatch;

		public string SkypeCredit
		{
			get { return skypeCredit; }
			set { skypeCredit = value; }
		}

		public string SkypeCurrency
		{
			get { return skypeCurrency; }
			set { skypeCurrency = value; }
		}

		public DateTime LastUpdateTime
		{
			get { return lastUpdateTime; }
			set { lastUpdateTime = value; }
		}

		public string IsMatch
		{
			get { return isMatch; }
			set { isMatch = value; }
		}
	}
}
