namespace Alteno.Model
{
	/// <summary>
	/// Carries a dialog's result back to its caller: the picked or entered contact in the
	/// inherited fields, the outcome in ExeRlt and the request text of an add-contact dialog in
	/// AddMsg.
	/// </summary>
	public class TempData : Contacts
	{
		private ExeResult exeRlt = ExeResult.NONE;
		private string addMsg;

		public ExeResult ExeRlt
		{
			get { return exeRlt; }
			set { exeRlt = value; }
		}

		public string AddMsg
		{
			get { return addMsg; }
			set { addMsg = value; }
		}
	}
}
