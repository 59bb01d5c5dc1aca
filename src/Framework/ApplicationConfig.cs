/*
 * Declares a configuration type with no state; its constructor does nothing.
 */
namespace Alteno.Framework
{
	public class ApplicationConfig
	{
		public ApplicationConfig()
		{
			
		}
	}
}
