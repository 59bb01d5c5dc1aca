namespace Alteno.Model
{
	/// <summary> The line a call goes out on: the phone network, or a SIP call over Wi-Fi.</summary>
	public enum CallType
	{
		CELLULAR = 0,
		WIFI
	}
}
