namespace Alteno.Form
{
	/// <summary>
	/// Storing a list of strings used for query string. Done for consistency across
	/// source files.
	/// </summary>
	public abstract class ListQueryKey
	{
		/// <summary>
		/// Shared query-string value, kept in one place for consistency.
		/// </summary>
		public const string SM_2 = "SM-2";

		protected ListQueryKey()
		{ 
		}
	}
}
