namespace Alteno.Form
{
	/// <summary>
	/// Which soft key or button closed a dialog. BaseForm starts at NONE; some screens preset
	/// their own default.
	/// </summary>
	public enum ClickStates
	{
		NONE = 0,
		CLICK_LEFT,
		CLICK_RIGHT,
		CLICK_OK
	}
}
