namespace Alteno.Form
{
	/// <summary>
	/// Which soft key or button closed a dialog. NONE until one is pressed.
	/// </summary>
	public enum ClickStates
	{
		NONE = 0,
		CLICK_LEFT,
		CLICK_RIGHT,
		CLICK_OK
	}
}
