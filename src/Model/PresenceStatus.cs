namespace Alteno.Model
{
	/// <summary> Holds the presence states of a buddy or of the signed-in user.</summary>
	public class PresenceStatus
	{
		/// <summary> Presence states; the SKYPEOUT values mark phone-out entries. Numeric values carry no meaning.</summary>
		public enum Status
		{
			ONLINE,
			ONLINE_MOBILE,
			SKYPE_ME,
			AWAY,
			AWAY_MOBILE,
			NOT_AVAILABLE,
			NOT_AVAILABLE_MOBILE,
			DO_NOT_DISTURB,
			CALL_FORWARDED,
			OFFLINE_WITH_VOICEMAIL,
			OFFLINE,
			PENDING,
			BLOCKED,
			SKYPEOUT,
			SKYPEOUT_OFFLINE,
			SKYPEOUT_BLOCKED,
			INVISIBLE
		}
	}
}
