namespace Alteno.Form
{
	/// <summary>
	/// The contact picker's list; ChatListBoxEx draws its NoContentInfor notice while it is empty.
	/// </summary>
	public class ContactSelectListBox : Alteno.Component.ChatListBoxEx
	{
	}
}
