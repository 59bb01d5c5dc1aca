namespace Alteno.Model
{
	/// <summary>
	/// Result of a modal dialog, carried back in TempData.ExeRlt. NONE is the default, so a
	/// TempData that no dialog has written never reads as OK.
	/// </summary>
	public enum ExeResult
	{
		NONE = 0,
		OK,
		CANCEL
	}
}
