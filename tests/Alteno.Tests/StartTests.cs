/*
 * Checks that ActionMappingManager maps a screen and its result, with an empty third value, to the
 * full class name of the next form at start-up.
 */
using Alteno.Framework;
using Xunit;

namespace Alteno.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainAndFirstLaunchMappingsNameTheScreens()
		{
			ActionMappingManager mapping = ActionMappingManager.Instance;
			Assert.Equal("Alteno.Form.SignInForm", mapping.GetActionMapping("MAIN", "NO", ""));
			Assert.Equal("Alteno.Form.TermsOfServiceForm", mapping.GetActionMapping("SPLASH", "YES", ""));
			Assert.Equal("Alteno.Form.FirstLaunchMessageForm1", mapping.GetActionMapping("TERMOFSERVICE", "AGREE", ""));
		}
	}
}
