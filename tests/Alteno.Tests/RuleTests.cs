/*
 * Checks, with xUnit facts, the parsing and state rules the engine rests on, before any screen is
 * started. The static constructor loads resources and default settings once. Most facts feed a
 * literal server reply to Tokenizer or ProcessBuddyList and read the result back from the shared
 * DataRepository singleton, clearing it first and last so facts do not see each other's contacts
 * or chats. Other facts write a password to the current user's registry through ConfigManager, run
 * the validation checks, and scan the source tree for resource keys and icon pictures.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Alteno.Engine;
using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;
using Xunit;

namespace Alteno.Tests
{
	/// <summary>
	/// The rules the jobs rest on: reading the server's replies into the model, the stored
	/// settings, the checks sign-in and the number check use, and the resources every screen
	/// reads. Runs before the program is started (collection "1").
	/// </summary>
	[Collection("1 rules")]
	public class RuleTests
	{
		/// <summary>
		/// Runs once, before xUnit creates the first instance of this class, so every fact sees
		/// loaded resources and default settings.
		/// </summary>
		static RuleTests()
		{
			// As the program's start does on a new install.
			ResourceManager.InitResourceManager();
			ConfigManager.Instance.InitDefault();
		}

		[Fact]
		public void TokenizerReadsReplyFieldsEntriesAndEvents()
		{
			string list = "status=3&fg=30&buddy=bob01:bob01:Bob%20B:ONLINE&buddy=p7:%2B4455:Mum:SKYPEOUT&messages=no";
			Assert.Equal("30", Tokenizer.ExtractSingleField(list, "fg="));
			Assert.Null(Tokenizer.ExtractSingleField(list, "key="));
			Assert.Null(Tokenizer.ExtractSingleField(null, "status="));
			// Index 3 of the '&' split is the second buddy entry (status, fg, bob01, then p7); its
			// parts come back split on ':' and still URL-encoded, as %2B shows.
			string[] phone = Tokenizer.ExtractSingleBuddy((string)Tokenizer.ExtractFieldByToken(list, "&")[3]);
			Assert.Equal(new[] { "p7", "%2B4455", "Mum", "SKYPEOUT" }, phone);
			// Pieces without the buddy= or auth= prefix give null rather than a split.
			Assert.Null(Tokenizer.ExtractSingleBuddy("fg=30"));
			Assert.Null(Tokenizer.ExtractSingleAuthRequest("carol1:carol1:Carol"));

			string chat = "status=good&message=body:Hi;from:bob01;sent:5;roomid:1001;evtid:7;&topic=name:X;evtid:9;&";
			// The reply ends with '&', so cutting between each '&' and the next can leave empty
			// pieces; the filter drops them, leaving the two event entries.
			Assert.Equal(new[] { "message=body:Hi;from:bob01;sent:5;roomid:1001;evtid:7;", "topic=name:X;evtid:9;" },
				Tokenizer.ExtractTokensOnly(chat, "&", "&").Cast<string>().Where(t => t.Length > 0).ToArray());
			// Each evtid value comes back in reply order.
			Assert.Equal(new[] { "7", "9" }, Tokenizer.ExtractTokensOnly(chat, "evtid:", ";").Cast<string>().ToArray());
			Assert.Equal("1001", Tokenizer.ExtractSingleField(chat, "roomid:", ";"));
			// A null reply gives an empty list, not an exception.
			Assert.Empty(Tokenizer.ExtractTokensOnly(null, "&auth="));
		}

		[Fact]
		public void BuddyListReplyFillsContactsAndTabsShowTheirSubsets()
		{
			// The repository is a shared singleton, so it is emptied before and after this fact.
			DataRepository.Instance.Clear();
			// Three Skype names in different presences plus one SkypeOut number.
			new ProcessBuddyList(null, ConfigManager.Instance, DataRepository.Instance).SaveBuddies(
				"status=3&buddy=ann01:ann01:Ann:ONLINE&buddy=ben01:ben01:Ben:OFFLINE&buddy=cal01:cal01:Cal:AWAY&buddy=p1:%2B4455:Mum:SKYPEOUT");
			ContactManager buddies = DataRepository.Instance.BuddyList;
			Assert.Equal(4, buddies.FetchSize());
			// The number is stored decoded, so "+4455" is its lookup key.
			Assert.Equal("Mum", buddies.FetchBuddy("+4455").FullName);
			Assert.Equal(4, buddies.CopyArrayListToContactsList(0).Count);
			// Tab 1 keeps ONLINE and AWAY contacts but drops the OFFLINE one and the number; tab 2
			// keeps only the SkypeOut entry.
			Assert.Equal(new[] { "ann01", "cal01" }, Names(buddies.CopyArrayListToContactsList(1)));
			Assert.Equal(new[] { "+4455" }, Names(buddies.CopyArrayListToContactsList(2)));
			Assert.True(DataRepository.Instance.HasChangeContact && DataRepository.Instance.HasChangeSkypeOut);

			// A later list changes a known contact in place.
			new ProcessBuddyList(null, ConfigManager.Instance, DataRepository.Instance).SaveBuddies("status=3&buddy=ben01:ben01:Ben:ONLINE");
			// The count stays 4: ben01 is updated rather than added, and contacts missing from the
			// later list are kept.
			Assert.Equal(4, buddies.FetchSize());
			Assert.Equal(PresenceStatus.Status.ONLINE, buddies.FetchBuddy("ben01").Status);
			DataRepository.Instance.Clear();
		}

		/// <summary>
		/// Sorting makes the comparison independent of list order.
		/// </summary>
		private static string[] Names(ContactsList list)
		{
			return list.Cast<Contacts>().Select(c => c.SkypeName).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void AuthorizationRequestInReplyReachesTheRequestList()
		{
			DataRepository.Instance.Clear();
			// The entry is cut from the decoded reply and decoded twice more, so its texts come
			// encoded three times.
			string reply = UrlEncoder.Decode("status=3&auth=carol1:carol1:Carol%252520C:Hi%25252C%252520add%252520me");
			new ProcessBuddyList(null, ConfigManager.Instance, DataRepository.Instance).SaveAuthRequests(reply);
			AuthorizationRequestEntry entry = DataRepository.Instance.FetchAuthorizationRequest();
			Assert.Equal("carol1", entry.AuthId);
			// Carol%252520C decodes to Carol%2520C, then Carol%20C, then Carol C.
			Assert.Equal("Carol C", entry.BuddyFullName);
			Assert.Equal("Hi, add me", entry.AuthTxt);
			DataRepository.Instance.Clear();
		}

		[Fact]
		public void ChatEventsReachTheirRoomInTimeOrder()
		{
			DataRepository.Instance.Clear();
			// Starting from "0" means the final value can only come from this reply.
			ConfigManager.Instance.LastEvent = "0";
			// modchat opens room 1001 with two members; the messages arrive newest first.
			new ProcessBuddyList(null, ConfigManager.Instance, DataRepository.Instance).SaveChatRequests(
				"status=good&modchat=id:1001;adder:bob01;start:1;topic:;chatname:;members:bob01+Bob|ann01+Ann;" +
				"&message=body:second;from:bob01;sent:1700000020;roomid:1001;evtid:8;" +
				"&message=body:first;from:ann01;sent:1700000010;roomid:1001;evtid:7;&");
			ChatRoom room = DataRepository.Instance.ChatRoomList.FetchChatRoom("1001");
			// Ordered by sent time, 1700000010 before 1700000020, which reverses the reply order.
			Assert.Equal(new[] { "first", "second" }, room.GetChatMessages().Select(e => e.Info).ToArray());
			Assert.True(DataRepository.Instance.ReceiveMessages.HasReceiveMessage("1001"));
			// It ends at 8, the larger evtid, although the reply lists 8 before 7.
			Assert.Equal("8", ConfigManager.Instance.LastEvent);
			DataRepository.Instance.Clear();
		}

		[Fact]
		public void PasswordIsStoredEncryptedAndReadBack()
		{
			ConfigManager config = ConfigManager.Instance;
			config.Username = "rule01";
			config.Password = "pa$$w0rd";
			byte[] stored = (byte[])Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\alteNo\Skype\User\rule01").GetValue("Password");
			// The stored bytes read as ASCII must not hold the plain text.
			Assert.DoesNotContain("pa$$w0rd", System.Text.Encoding.ASCII.GetString(stored));
			Assert.Equal("pa$$w0rd", config.Password);
			config.LastLoginUser = "rule01";
			// LastPassword follows LastLoginUser to that user's stored password.
			Assert.Equal("pa$$w0rd", config.LastPassword);
			// The program started later in this run begins with no user, as a new install does.
			config.Username = "";
			config.LastLoginUser = "";
		}

		[Fact]
		public void SignInAndNumberChecksPassValidInput()
		{
			Assert.Equal(SkypeValidCode.STATUS_OK, ValidUtils.IsValidSkypeName("alice.01", false));
			Assert.Equal(SkypeValidCode.STATUS_OK, ValidUtils.IsValidSkypePassword("secret1"));
			Assert.Equal(SkypeValidCode.STATUS_OK, ValidUtils.IsValidNumber("+44 20 7946 0958"));
		}

		[Fact]
		public void EveryKeyTheCodeNamesHasATextAndEveryIconAVisiblePicture()
		{
			// Values of every public static field in the four key classes, then every literal
			// passed to GetResourceString anywhere under src.
			var keys = new[] { typeof(KeyNonBrand), typeof(KeyBrand), typeof(KeyHelp), typeof(KeyTerms) }
				.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).Select(f => (string)f.GetValue(null)).ToList();
			foreach (string file in Directory.GetFiles(Path.Combine(AppHost.RepoRoot, "src"), "*.cs", SearchOption.AllDirectories))
				foreach (Match m in Regex.Matches(File.ReadAllText(file), "GetResourceString\\(\"([^\"]+)\""))
					keys.Add(m.Groups[1].Value);
			// An empty string marks a key with no text.
			Assert.DoesNotContain(keys.Distinct(), k => ResourceManager.Instance.GetResourceString(k) == "");

			System.Resources.ResourceManager pictures = new System.Resources.ResourceManager("Alteno.Properties.Resources", typeof(ResourceManager).Assembly);
			foreach (string table in new[] { "htNormalIconsInfo", "htHighIconsInfo" })
			{
				// Private static tables in ResourceManager map icons to picture names and are read
				// here by reflection.
				Hashtable icons = (Hashtable)typeof(ResourceManager).GetField(table, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				Assert.DoesNotContain(icons.Values.Cast<string>(), name => !(pictures.GetObject(name) is System.Drawing.Image));
				// Drawn with their top-left colour as the transparent one, they keep a visible body.
				Assert.DoesNotContain(icons.Values.Cast<string>().Select(name => (System.Drawing.Bitmap)pictures.GetObject(name)),
					b => Alteno.Component.ListBoxEx.GetMaskColor(b).ToArgb() == b.GetPixel(b.Width / 2, b.Height / 2).ToArgb());
			}
		}
	}
}
