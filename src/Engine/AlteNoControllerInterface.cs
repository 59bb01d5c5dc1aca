namespace Alteno.Engine
{
	/// <summary>
	/// What the engine tells a screen that shows server data: a list to refresh, and when a
	/// request starts and ends.
	/// </summary>
	public interface AlteNoControllerInterface
	{
		void HandleRefresh(AlteNoControllerInterfaceFields eventId);
		void ConnectionBegins();
		void ConnectionEnds();
	}

	public enum AlteNoControllerInterfaceFields
	{
		REFRESH_BUDDYLIST,
		REFRESH_CHATLIST,
		REFRESH_BUDDYLIST_ERROR
	}

	public class AlteNoBaseFormFields
	{
		/// <summary>
		/// Passed to BaseForm.Notify as an int; ChatForm.Notify acts on REFRESH_CHATMESSAGE (0).
		/// </summary>
		public enum FORM_REFRESH
		{
			REFRESH_CHATMESSAGE = 0,
			REFRESH_CHATEVENT = 1
		}
	}
}
