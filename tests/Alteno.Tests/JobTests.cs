using Alteno.Form;
using Alteno.Framework;
using Xunit;

namespace Alteno.Tests
{
	/// <summary>
	/// The jobs of the program, run from its start against the server stand-in, in the order a
	/// user meets them.
	/// </summary>
	[Collection("2 jobs")]
	[TestCaseOrderer("Alteno.Tests.ByNameOrderer", "Alteno.Tests")]
	public class JobTests
	{
		private static AppHost App { get { return AppHost.Instance; } }

		[Fact]
		public void J01_FirstLaunchShowsTermsAndIntroThenSignInOrCreate()
		{
			TermsOfServiceForm terms = App.Form<TermsOfServiceForm>();
			Assert.Contains(AppHost.Res("tos_title"), App.TextOf(terms));
			App.Click(terms, "cmd_agree");
			App.Click(App.Form<FirstLaunchMessageForm1>(), "cmd_continue");
			App.Click(App.Form<FirstLaunchMessageForm2>(), "cmd_continue");
			App.Click(App.Form<FirstLaunchMessageForm3>(), "cmd_continue");
			App.Form<SignInOrCreateAccountForm>();
			Assert.True(AppHost.WaitFor(() => !App.IsOpen<SignInForm>()));
			Assert.NotEqual("", ConfigManager.Instance.FirstTime);
		}
	}
}
