using Alteno.Form;

namespace Alteno.Framework
{
	/// <summary>
	/// Result of an action step. AbstractAction runs the next step only after ProcessOk.
	/// </summary>
	public enum ProcessResult
	{
		ProcessNG,
		ProcessOk
	}

	/// <summary>
	/// An action that UIController creates by name from the Alteno.Action namespace and runs for a
	/// screen.
	/// </summary>
	public interface IBaseAction
	{
		ProcessResult DoAction(BaseForm form, Context context);
	}
}
