namespace Alteno.Utils
{
	/// <summary>
	/// The Wi-Fi call settings, numbered as the settings screen stores its choice (the index of
	/// the selected option, as text).
	/// </summary>
	public class Wifi
	{
		public const int WIFI_FIRST = 0;
		public const int WIFI_REVERSE = 1;
		public const int CELLUL_DIRECT = 2;
	}
}
