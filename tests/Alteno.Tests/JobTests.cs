/*
 * Runs the program's user journeys as one chain of xUnit tests that share a single running
 * program, so each step starts from the screens, account and settings the step before left.
 * Screens are driven through the shared AppHost. Private controls are reached with AppHost.Field,
 * and every read or change of a control runs on the program's thread inside App.Ui. Peer objects
 * act as other users against the same server. Results are checked in the server log (ServerSaid,
 * or ServerSaidSince after an App.Mark), in the ConfigManager and DataRepository singletons, and
 * in text that native calls print, caught by App.NativeOutput. The S-number prefixes give the
 * order the chain needs: alice01 is made in S02 and used by every later step.
 */
using System.Linq;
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
		/// <summary>
		/// Every test reaches the same host, so open screens, the server log and the program's
		/// singletons carry over from one test to the next.
		/// </summary>
		private static AppHost App { get { return AppHost.Instance; } }

		[Fact]
		public void S01_J1_FirstLaunchShowsTermsAndIntroThenSignInOrCreate()
		{
			TermsOfServiceForm terms = App.Form<TermsOfServiceForm>();
			Assert.Contains(AppHost.Res("tos_title"), App.TextOf(terms));
			// As on the phone, a screen fills the screen from its top-left corner.
			Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea, App.Ui(() => terms.Bounds));
			// The three intro screens come one after another, and each must be open before its
			// Continue is pressed.
			App.Click(terms, "cmd_agree");
			App.Click(App.Form<FirstLaunchMessageForm1>(), "cmd_continue");
			App.Click(App.Form<FirstLaunchMessageForm2>(), "cmd_continue");
			App.Click(App.Form<FirstLaunchMessageForm3>(), "cmd_continue");
			App.Form<SignInOrCreateAccountForm>();
			// On a first launch the chooser screen is shown, and the plain sign-in screen must not
			// stay open beside it.
			Assert.True(AppHost.WaitFor(() => !App.IsOpen<SignInForm>()));
			// The assert only needs FirstTime to be set to something other than the empty string
			// once the first launch has run.
			Assert.NotEqual("", ConfigManager.Instance.FirstTime);
		}

		[Fact]
		public void S01a_J23_HelpOpensFromTheFirstScreenOfANewInstall()
		{
			// No session has named a server address yet: help asks the server the program is set to.
			App.ClickItem(App.Form<SignInOrCreateAccountForm>(), "menuItemHelp");
			// ServerSaid matches a request name and a parameter text in the server log, here the
			// help request with its language.
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("getHelp.pl", "lang=EN")));
			// The step ends once the progress shown for help has closed, so the next test does not
			// find it on top.
			App.ProgressClosed();
		}

		[Fact]
		public void S02_J4_CreateAccountRefusesATakenNameThenOpensTheContactList()
		{
			// As used in this file, true is passed where the name is new on that server, and false
			// where an earlier step already made the account. Here bob001 exists before alice01
			// tries the same name.
			new Peer(App.ServerUrl, "bob001", "secret1", true);
			App.Press(App.Form<SignInOrCreateAccountForm>(), "cmdCreateAccount");
			App.Click(App.Form<TermsOfServiceForm>(), "cmd_agree");
			CreateAccountDialogForm create = App.Form<CreateAccountDialogForm>();
			App.SetText(create, "txtUserName", "bob001");
			App.SetText(create, "txtPassword", "secret1");
			App.SetText(create, "txtRetype", "secret1");
			App.Click(create, "cmd_create_acct");
			// The notice must carry the taken name as its argument, which shows that the refusal
			// is about bob001.
			App.Click(App.Notice("note_im_name_unavailable", "bob001"), "cmd_ok");

			// Only the name changes. Both password boxes still hold secret1 from the first try.
			App.SetText(create, "txtUserName", "alice01");
			App.Click(create, "cmd_create_acct");
			App.Click(App.Notice("note_acct_created", "alice01"), "cmd_ok");
			App.Form<ContactsListForm>();
			// The server log must record the account by the new name, and the stored Username is
			// what S31 later finds filled in at sign-in.
			Assert.True(App.ServerSaid("account alice01 created"));
			Assert.Equal("alice01", ConfigManager.Instance.Username);
		}

		[Fact]
		public void S03_J9_MobileNumberCheckRefusesLettersThenSetsTheForwardNumber()
		{
			// After the account is created, the number check is the screen that comes next.
			MobileNumberVerificationForm check = App.Form<MobileNumberVerificationForm>();
			App.SetText(check, "mobileNumberTextBox", "abc");
			App.Click(check, "cmd_continue");
			App.Click(App.Notice("note_tel_number_contains_letter"), "cmd_ok");
			Assert.True(App.IsOpen<MobileNumberVerificationForm>());

			// Spaces are allowed. The check must let this number through, and the stored form
			// drops them.
			App.SetText(check, "mobileNumberTextBox", "+44 20 7946 0958");
			App.Click(check, "cmd_continue");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("set_call_fwd.pl")));
			// "+44 20 7946 0958" is stored as "+442079460958", with the spaces gone.
			Assert.Equal("+442079460958", ConfigManager.Instance.ForwardNumber);
		}

		/// <summary>
		/// Looked up afresh on every use and never kept, so the contact list that opens again after
		/// S31's sign-in is still found.
		/// </summary>
		private static ContactsListForm Contacts { get { return App.Form<ContactsListForm>(); } }

		/// <summary>
		/// The names the contact list shows on a tab (0 all, 1 online, 2 phone-out).
		/// </summary>
		private static string[] Shown(int tab)
		{
			// The screen is awaited here, off the program's thread, which must stay free to show it.
			ContactsListForm list = Contacts;
			// The tab is selected and its list read in one call on the program's thread, so the
			// list read is the one that tab shows.
			return App.Ui(() =>
			{
				list.NaviBar.SelectedIndex = tab;
				// The tab number picks the list field by position. A tab outside 0 to 2 throws
				// IndexOutOfRangeException.
				string field = new[] { "allContactsListView", "onlineContactsListView", "skypeOutContactsListView" }[tab];
				// Each entry reads "name:STATUS", for example "bob001:PENDING" right after the
				// request in S04.
				return AppHost.Field<Alteno.Component.ContactsListView>(list, field).Items.Cast<Alteno.Model.Contacts>()
					.Select(c => c.SkypeName + ":" + c.Status).ToArray();
			});
		}

		[Fact]
		public void S04_J13_AddContactRefusesAnEmptyNameThenSendsTheRequest()
		{
			App.Click(Contacts, "cmd_contact_add");
			SkypeContactAddForm add = App.Form<SkypeContactAddForm>();
			// With the name still empty, Add must raise the empty-name notice and send nothing.
			App.Click(add, "cmd_add");
			App.Click(App.Notice("note_empty_im_name"), "cmd_ok");
			App.SetText(add, "txtName", "bob001");
			App.SetText(add, "txtMsg", "Hi Bob, it is Alice");
			App.Click(add, "cmd_add");
			// Log entries give the request name and the signed-in user in brackets, then its
			// parameters.
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("addbuddy.pl [alice01]", "buddy=bob001 msg=Hi Bob, it is Alice")));
			// A contact that has been asked but has not answered is listed as PENDING on the all
			// tab.
			Assert.Contains("bob001:PENDING", Shown(0));
		}

		[Fact]
		public void S05_J10_J11_TabsShowContactsAsTheServerReportsThem()
		{
			Peer bob = new Peer(App.ServerUrl, "bob001", "secret1", false);
			// Bob answers Alice's request through the server on his own session, without using the
			// program's screens.
			bob.Do("auth.pl?id=alice01&resp=11");
			App.Click(Contacts, "cmd_refresh");
			// The refresh runs apart from the test thread, so the list is polled until bob001
			// shows ONLINE.
			Assert.True(AppHost.WaitFor(() => Shown(0).Contains("bob001:ONLINE")));
			Assert.Contains("bob001:ONLINE", Shown(1));
			// No phone-out number exists yet (S07 adds the first one), so that tab must be empty.
			Assert.Empty(Shown(2));

			// A change of the contact's presence reaches the list by push.
			bob.Do("change_own_state.pl?status=AWAY");
			// No refresh is clicked here, so the AWAY state has to arrive without the user asking
			// for it.
			Assert.True(AppHost.WaitFor(() => Shown(0).Contains("bob001:AWAY")));
		}

		[Fact]
		public void S06_J17_AuthorizationRequestIsAcceptedFromItsScreen()
		{
			Peer carol = new Peer(App.ServerUrl, "carol01", "secret1", true);
			// Carol is new, so her account is made first and her request names alice01 with a
			// message.
			carol.Do("addbuddy.pl?buddy=alice01&msg=Hello%20Alice");
			// The contact list looks for waiting requests every 30 seconds.
			AuthorizationRequestForm request = App.Form<AuthorizationRequestForm>(null, 60000);
			Assert.Contains("Hello Alice", App.TextOf(request));
			App.Click(request, "cmd_accept");
			App.Click(App.Notice("note_contact_added", "carol01"), "cmd_ok");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("auth.pl [alice01]", "id=carol01 resp=11")));
			// Once accepted, carol01 appears on the all tab as ONLINE.
			Assert.True(AppHost.WaitFor(() => Shown(0).Contains("carol01:ONLINE")));
		}

		[Fact]
		public void S07_J14_J15_PhoneOutNumberIsCheckedAddedAndEdited()
		{
			App.Click(Contacts, "cmd_phoneout_add");
			SkypeOutNumberAddForm add = App.Form<SkypeOutNumberAddForm>();
			// A number containing letters must be refused by a notice while the add screen stays
			// open for correction.
			App.SetText(add, "txtNumber", "12ab");
			App.Click(add, "cmd_save");
			App.Click(App.Form<NotificationForm>(), "cmd_ok");
			App.SetText(add, "txtNumber", "+44 20 7946 0001");
			App.SetText(add, "txtName", "Mum");
			App.Click(add, "cmd_save");
			// The saved number is sent without spaces, "+442079460001", with the name as dname.
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("addbuddy.pl [alice01]", "buddy=+442079460001 dname=Mum")));
			// The phone-out tab must then hold exactly that one number, with the status SKYPEOUT.
			Assert.True(AppHost.WaitFor(() => Shown(2).Length == 1 && Shown(2)[0].StartsWith("+442079460001:SKYPEOUT")));
			// The next list from the server reports the new number (it would overwrite an edit made before it).
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("buddy_txt_list.pl [alice01]", "%2B442079460001:Mum")));

			// Selects the new number on the phone-out tab so that Edit opens it.
			Select(2, "+442079460001");
			App.Click(Contacts, "cmd_phoneout_edit");
			SkypeOutNumberAddForm edit = App.Form<SkypeOutNumberAddForm>();
			App.SetText(edit, "txtName", "Mother");
			App.Click(edit, "cmd_save");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("addbuddy.pl [alice01]", "buddy=+442079460001 dname=Mother")));
			// The repository's entry for the number must carry the edited name, not only the
			// request sent to the server.
			Assert.True(AppHost.WaitFor(() => Alteno.Model.DataRepository.Instance.BuddyList.FetchBuddy("+442079460001").FullName == "Mother"));
		}

		[Fact]
		public void S08_ArrowKeysMoveTheSelectionWithinTheList()
		{
			ContactsListForm contacts = Contacts;
			// The list control is fetched on the program's thread after the all tab has been made
			// current.
			Alteno.Component.ContactsListView all = App.Ui(() => { contacts.NaviBar.SelectedIndex = 0; return AppHost.Field<Alteno.Component.ContactsListView>(contacts, "allContactsListView"); });
			// Selection starts at the first entry, and last is the index of the final entry.
			int last = App.Ui(() => { all.SelectedIndex = 0; return all.Items.Count - 1; });
			// At least three contacts are needed so that Down, End and Home each move to a
			// distinct index.
			Assert.True(last >= 2);
			// Expected trace: Up at 0 stays 0; Down gives 1; End gives last; Down at last stays
			// last; Home gives 0.
			int[] keys = new int[5];
			App.Key(all, System.Windows.Forms.Keys.Up);
			keys[0] = App.Ui(() => all.SelectedIndex);
			App.Key(all, System.Windows.Forms.Keys.Down);
			keys[1] = App.Ui(() => all.SelectedIndex);
			App.Key(all, System.Windows.Forms.Keys.End);
			keys[2] = App.Ui(() => all.SelectedIndex);
			App.Key(all, System.Windows.Forms.Keys.Down);
			keys[3] = App.Ui(() => all.SelectedIndex);
			App.Key(all, System.Windows.Forms.Keys.Home);
			keys[4] = App.Ui(() => all.SelectedIndex);
			// The selection stops at either end.
			Assert.Equal(new[] { 0, 1, last, last, 0 }, keys);
		}

		[Fact]
		public void S09_J18_BalanceShowsTheCreditTheServerReported()
		{
			App.Click(Contacts, "cmd_phoneout_balance");
			// The balance notice must show the credit the server reported, "€10.00", before Done
			// closes it.
			App.Click(App.Notice("note_skypeout_balance_info", "€10.00"), "cmd_done");
		}

		[Fact]
		public void S10_J20_OwnPresenceChangeReachesOtherUsers()
		{
			App.Click(Contacts, "cmd_status_change");
			ListQueryForm query = App.Form<ListQueryForm>();
			// Entry 1 of the status list is the one the server log must then show as AWAY.
			App.Ui(() => AppHost.Field<Alteno.Component.ListBoxEx>(query, "listView").SelectedIndex = 1);
			App.Click(query, "cmd_select");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("change_own_state.pl [alice01]", "status=AWAY")));
			Peer bob = new Peer(App.ServerUrl, "bob001", "secret1", false);
			// A fresh session for bob001 asks for the full list, and its line for alice01 must
			// carry AWAY.
			Assert.Contains("buddy=alice01:alice01:alice01:AWAY", bob.Do("buddy_txt_list.pl?full=1"));
			// The program's own record of the signed-in user must match what was sent.
			Assert.Equal(Alteno.Model.PresenceStatus.Status.AWAY, Alteno.Model.DataRepository.Instance.SelfInfo.Status);
		}

		[Fact]
		public void S11_J21_SettingsAreSavedAndReadBack()
		{
			App.Click(Contacts, "cmd_settings");
			SettingDialogForm settings = App.Form<SettingDialogForm>();
			App.SetText(settings, "txtPhoneNo", "12ab");
			// Entry 0 of this box is the choice that later reads back as IsAutoLogin "Y".
			App.Ui(() => AppHost.Field<System.Windows.Forms.ComboBox>(settings, "cbxIsAtSgIn").SelectedIndex = 0);
			App.Click(settings, "cmd_done");
			// A wrong number keeps the screen open with the other changes.
			App.Click(App.Notice("note_tel_number_contains_letter"), "cmd_ok");
			Assert.True(App.IsOpen<SettingDialogForm>());
			Assert.Equal(0, App.Ui(() => AppHost.Field<System.Windows.Forms.ComboBox>(settings, "cbxIsAtSgIn").SelectedIndex));
			App.SetText(settings, "txtPhoneNo", "+44 20 7946 0002");
			App.Click(settings, "cmd_done");
			// The number is sent without spaces.
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("set_call_fwd.pl [alice01]", "nbr=+442079460002")));
			Assert.Equal("Y", ConfigManager.Instance.IsAutoLogin);
			// ShowNumber keeps the number as typed, with its spaces, unlike the value sent to the
			// server.
			Assert.Equal("+44 20 7946 0002", ConfigManager.Instance.ShowNumber);

			App.Click(Contacts, "cmd_settings");
			settings = App.Form<SettingDialogForm>();
			// Opening the settings again must show the stored number. Cancel then leaves
			// everything unchanged.
			Assert.Equal("+44 20 7946 0002", App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(settings, "txtPhoneNo").Text));
			App.Click(settings, "cmd_cancel");
		}

		[Fact]
		public void S12_J22_J23_AboutAndHelpOpenFromTheContactList()
		{
			App.Click(Contacts, "cmd_about");
			AboutDialogForm about = App.Form<AboutDialogForm>();
			App.Click(about, "cmd_done");
			// Done must close the about screen before help is tried, so the two screens never
			// overlap.
			Assert.True(AppHost.WaitFor(() => !App.IsOpen<AboutDialogForm>()));

			App.Click(Contacts, "cmd_help");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("getHelp.pl", "lang=EN")));
			App.ProgressClosed();
		}

		private static ChatForm Chat { get { return App.Form<ChatForm>(); } }

		/// <summary>
		/// The lines the chat screen shows, as "from: text".
		/// </summary>
		private static string[] ChatLines()
		{
			ChatForm chat = Chat;
			// Reads the private items of the chat list. Each line is the sender's text, ": ", then
			// the message's parts joined by single spaces.
			return App.Ui(() => AppHost.Field<System.Collections.CollectionBase>(AppHost.Field<object>(chat, "chatMessage"), "listItems")
				.Cast<Alteno.Component.AltenoChatListBox.ChatListItem>()
				.Select(i => i.FromText + ": " + string.Join(" ", i.InputMessageList.Cast<object>())).ToArray());
		}

		/// <summary>
		/// Shows the tab (0 all, 1 online, 2 phone-out) and selects the contact on it.
		/// </summary>
		private static void Select(int tab, string name)
		{
			// Same tab-to-field mapping as Shown. The index comes from the list's own
			// searchContact, and the whole selection runs on the program's thread.
			ContactsListForm contacts = Contacts;
			App.Ui(() =>
			{
				contacts.NaviBar.SelectedIndex = tab;
				string field = new[] { "allContactsListView", "onlineContactsListView", "skypeOutContactsListView" }[tab];
				Alteno.Component.ContactsListView list = AppHost.Field<Alteno.Component.ContactsListView>(contacts, field);
				list.SelectedIndex = ((Alteno.Model.ContactsList)list.Items).searchContact(name);
			});
		}

		[Fact]
		public void S13_J29_J31_J32_ChatIsOpenedAndMessagesGoBothWays()
		{
			// Alice opens a chat with bob001, and the program must ask the server for a room aimed
			// at him.
			Select(0, "bob001");
			App.Click(Contacts, "cmd_contact_chat");
			ChatForm chat = Chat;
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("createChatRoom.pl [alice01]", "target=bob001")));

			// An empty message is not sent.
			App.Click(chat, "cmd_chat_send");
			App.SetText(chat, "msgInput", "Hello Bob");
			App.Click(chat, "cmd_chat_send");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("send_txt.pl [alice01]", "message=Hello Bob")));
			// The earlier empty Send must have left no send_txt entry whose message is blank.
			Assert.False(App.ServerSaid("send_txt.pl [alice01]", "message= "));

			Peer bob = new Peer(App.ServerUrl, "bob001", "secret1", false);
			// Bob posts into the room alice01, and the line must appear on Alice's chat screen.
			bob.Do("send_txt.pl?chatroom=alice01&message=Hi%20Alice");
			Assert.True(AppHost.WaitFor(() => ChatLines().Any(l => l.Contains("Hi Alice"))));
			// Alice's own sent line must also stay in the list.
			Assert.Contains(ChatLines(), l => l.Contains("Hello Bob"));
		}

		[Fact]
		public void S14_J41_LinkInAMessageIsOpened()
		{
			Peer bob = new Peer(App.ServerUrl, "bob001", "secret1", false);
			// The address is longer than a line, so the list shows it in two parts.
			string url = "http://example.org/news/2026/12/14/the-whole-story-of-the-day.html";
			// The link is added to the message without escaping.
			bob.Do("send_txt.pl?chatroom=alice01&message=News%20at%20" + url);
			Assert.True(AppHost.WaitFor(() => ChatLines().Any(l => l.Contains(url))));
			ChatForm chat = Chat;
			System.Windows.Forms.Control list = App.Ui(() => AppHost.Field<System.Windows.Forms.Control>(chat, "chatMessage"));
			// The newest link is the one in focus once the list has drawn it.
			App.Ui(() => list.Refresh());
			// Enter on the list opens the link that has focus. The native call prints what it was
			// asked to open, and App.NativeOutput captures that print.
			string printed = App.NativeOutput(() => App.Key(list, System.Windows.Forms.Keys.Enter));
			Assert.Contains("ShellExecuteEx(file \"" + url + "\"", printed);

			// A link followed by more text opens without the text.
			bob.Do("send_txt.pl?chatroom=alice01&message=see%20http://example.org/page%20please");
			Assert.True(AppHost.WaitFor(() => ChatLines().Any(l => l.Contains("please"))));
			App.Ui(() => list.Refresh());
			printed = App.NativeOutput(() => App.Key(list, System.Windows.Forms.Keys.Enter));
			Assert.Contains("ShellExecuteEx(file \"http://example.org/page\"", printed);

			// A tap in the margin, on no link, opens nothing.
			printed = App.NativeOutput(() => App.Ui(() => typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(list, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 2, 2, 0) })));
			Assert.DoesNotContain("ShellExecuteEx", printed);
		}

		[Fact]
		public void S15_J33_TopicIsSetThroughItsQuery()
		{
			App.Click(Chat, "cmd_chat_topic");
			TextInputQueryForm query = App.Form<TextInputQueryForm>();
			App.SetText(query, "inputBox", "Lunch on Friday");
			App.Click(query, "cmd_save");
			// The topic typed in the query must reach the server unchanged, spaces included.
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("changeChatTopic.pl [alice01]", "topic=Lunch on Friday")));
		}

		[Fact]
		public void S16_J38_TemplatesAreEditedAndInserted()
		{
			App.Click(Chat, "templates_edit_title");
			EditTemplatesDialog edit = App.Form<EditTemplatesDialog>();
			// The first template box is emptied, and the dialog must then refuse to close.
			App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox[]>(edit, "textBoxes")[0].Text = "");
			App.Click(edit, "cmd_done");
			App.Click(App.Notice("note_empty_template_message"), "cmd_ok");
			App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox[]>(edit, "textBoxes")[0].Text = "See you soon");
			App.Click(edit, "cmd_done");
			Assert.True(AppHost.WaitFor(() => !App.IsOpen<EditTemplatesDialog>()));
			// A saved template is kept in ConfigManager.ChatTemplate1.
			Assert.Equal("See you soon", ConfigManager.Instance.ChatTemplate1);

			App.SetText(Chat, "msgInput", "");
			// The template command carries the template's own text, so clicking "See you soon"
			// inserts it into the empty message box.
			App.Click(Chat, "See you soon");
			ChatForm chat = Chat;
			Assert.True(AppHost.WaitFor(() => App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(chat, "msgInput").Text) == "See you soon"));
		}

		[Fact]
		public void S17_J39_J40_EmoticonAndClipboardEditTheMessage()
		{
			ChatForm chat = Chat;
			App.SetText(chat, "msgInput", "");
			App.Click(chat, "cmd_insert_emoticon");
			Assert.True(AppHost.WaitFor(() => App.Ui(() => AppHost.Field<System.Windows.Forms.Control>(chat, "altenoIconGrid1").Visible)));
			// Taps on the empty cell after the last emoticon, with the last row scrolled into view,
			// leave the selection as it was.
			System.Windows.Forms.Control grid = App.Ui(() => AppHost.Field<System.Windows.Forms.Control>(chat, "altenoIconGrid1"));
			// The number of emoticons and the number of columns are read from the grid's private
			// fields.
			int count = App.Ui(() => AppHost.Field<System.Collections.ArrayList>(grid, "alteNoGifList").Count);
			int columns = App.Ui(() => AppHost.Field<int>(grid, "colCount"));
			// One Down for each full row moves the grid far enough to bring its last row into
			// view.
			for (int i = 0; i < count / columns; i++)
				App.Key(grid, System.Windows.Forms.Keys.Down);
			int top = App.Ui(() => AppHost.Field<System.Windows.Forms.ScrollBar>(grid, "vScroll").Value);
			for (int i = 0; i < 2; i++)
				App.Ui(() => typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(grid, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, count % columns * 25 + 5, count / columns * 25 + 5 - top, 0) }));
			// Select then inserts the emoticon that is still selected.
			App.Ui(() => AppHost.Field<System.Windows.Forms.MenuItem>(chat, "ItemEmotSelect").PerformClick());
			Assert.True(AppHost.WaitFor(() => App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(chat, "msgInput").Text) != ""));
			string emoticon = App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(chat, "msgInput").Text);

			// Cut and two Pastes run in one call on the program's thread. Selecting all, cutting
			// and pasting twice must leave the emoticon text twice.
			App.Ui(() =>
			{
				System.Windows.Forms.TextBox input = AppHost.Field<System.Windows.Forms.TextBox>(chat, "msgInput");
				input.SelectAll();
				AppHost.Field<System.Windows.Forms.MenuItem>(chat, "menuItemCut").PerformClick();
				AppHost.Field<System.Windows.Forms.MenuItem>(chat, "menuItemPaste").PerformClick();
				AppHost.Field<System.Windows.Forms.MenuItem>(chat, "menuItemPaste").PerformClick();
			});
			Assert.Equal(emoticon + emoticon, App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(chat, "msgInput").Text));
			// The message box is emptied so that later chat steps start from a blank input.
			App.SetText(chat, "msgInput", "");
		}

		/// <summary>
		/// The server's reply to the call was handled: the phone dialled its access number (the
		/// stand-in prints it) and the progress note closed.
		/// </summary>
		private static void AssertCalled(string name)
		{
			// Callers reset LastCallDialName to null first, so a name left from an earlier call
			// cannot satisfy this wait.
			Assert.True(AppHost.WaitFor(() => Alteno.Model.DataRepository.Instance.LastCallDialName == name));
			App.ProgressClosed();
		}

		[Fact]
		public void S18_J34_J26_ParticipantIsCalledFromTheParticipantList()
		{
			// The mark limits the later log search to entries written after this point.
			int mark = App.Mark();
			App.Click(Chat, "cmd_chat_participants");
			ParticipantListForm participants = App.Form<ParticipantListForm>();
			// The chat from S13 has bob001 as its only participant.
			Assert.Equal(new[] { "bob001" }, App.Ui(() => AppHost.Field<Alteno.Component.ContactsListView>(participants, "participantsView").Items
				.Cast<Alteno.Model.Contacts>().Select(c => c.SkypeName).ToArray()));
			App.Ui(() => AppHost.Field<Alteno.Component.ContactsListView>(participants, "participantsView").SelectedIndex = 0);
			Alteno.Model.DataRepository.Instance.LastCallDialName = null;
			App.Click(participants, "cmd_call");
			// Every given text must appear in one request logged after the mark, the secret
			// included.
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "prepare_call.pl [alice01]", "name=bob001", "dest=bob001", "secret=")));
			AssertCalled("bob001");
		}

		[Fact]
		public void S19_J26_ChatPartnerIsCalledFromTheChat()
		{
			int mark = App.Mark();
			Alteno.Model.DataRepository.Instance.LastCallDialName = null;
			App.Click(Chat, "cmd_call");
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "prepare_call.pl [alice01]", "dest=bob001", "secret=")));
			AssertCalled("bob001");
		}

		[Fact]
		public void S20_J37_HistoryIsClearedAfterConfirmation()
		{
			// The lines from S13 and S14 are still there, so clearing has something to remove.
			Assert.NotEmpty(ChatLines());
			App.Click(Chat, "cmd_chat_history_clear");
			App.Click(App.Notice("confirm_chat_clear_history"), "cmd_clear");
			Assert.True(AppHost.WaitFor(() => ChatLines().Length == 0));
		}

		private static string[] ChatList()
		{
			ContactsListForm contacts = Contacts;
			// Each entry of the chat list is reduced to its room id.
			return App.Ui(() => contacts.ChatListView.Items.Cast<Alteno.Component.ChatListItem>().Select(i => i.ChatRoom.ChatId).ToArray());
		}

		[Fact]
		public void S21_J30_J32_ChatListShowsRoomsAndSwitchesBetweenThem()
		{
			Peer bob = new Peer(App.ServerUrl, "bob001", "secret1", false);
			// Bob opens a group room with alice01 and carol01, and its id is taken from the
			// altenoId field of the reply.
			string team = Peer.Field(bob.Do("createChatRoom.pl?target=alice01,carol01"), "altenoId");
			bob.Do("send_txt.pl?chatroom=" + team + "&message=Team%20meeting");
			// The letters in the assert messages tell which wait failed.
			Assert.True(AppHost.WaitFor(() => Alteno.Model.DataRepository.Instance.ChatRoomList.FetchChatRoom(team) != null), "A");

			App.Click(Chat, "cmd_chat_list");
			ContactsListForm contacts = Contacts;
			// Opening the chat list switches the contact screen to tab 3. It must list two rooms:
			// the chat from S13 and the team room.
			Assert.True(AppHost.WaitFor(() => App.Ui(() => contacts.NaviBar.SelectedIndex) == 3 && ChatList().Length == 2), "B " + string.Join(",", ChatList()));
			string[] rooms = ChatList();
			// The team room is selected by its place in the list that was just read.
			App.Ui(() => contacts.ChatListView.SelectedIndex = System.Array.IndexOf(rooms, team));
			App.Click(Contacts, "cmd_open");
			Assert.True(AppHost.WaitFor(() => ChatLines().Any(l => l.Contains("Team meeting"))), "C " + string.Join("|", ChatLines()));
			// Switching to room 1001 must make it the chat screen's current room. Switching back
			// must show the team message again.
			SwitchChat("1001");
			Assert.True(AppHost.WaitFor(() => { ChatForm chat = Chat; return App.Ui(() => AppHost.Field<Alteno.Model.ChatRoom>(chat, "chatRoom").ChatId) == "1001"; }));
			SwitchChat(team);
			Assert.True(AppHost.WaitFor(() => ChatLines().Any(l => l.Contains("Team meeting"))));
		}

		/// <summary>
		/// Switches the chat screen to the room through its room query.
		/// </summary>
		private static void SwitchChat(string roomId)
		{
			App.Click(Chat, "cmd_chat_switch");
			ListQueryForm query = App.Form<ListQueryForm>();
			// The index is looked for in a copy of the active rooms, which assumes the query lists
			// them in the same order. First throws if no room has the id.
			Alteno.Model.ChatRoomList rooms = Alteno.Model.DataRepository.Instance.ChatRoomList.CloneActiveRoom();
			int index = Enumerable.Range(0, rooms.FetchSize()).First(i => rooms.FetchRoomAt(i).ChatId == roomId);
			App.Ui(() => AppHost.Field<Alteno.Component.ListBoxEx>(query, "listView").SelectedIndex = index);
			App.Click(query, "cmd_select");
		}

		[Fact]
		public void S22_J35_GroupChatIsLeftAfterConfirmation()
		{
			App.Click(Chat, "cmd_chat_leave");
			App.Click(App.Notice("confirm_chat_leave"), "cmd_chat_leave");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("leaveChat.pl [alice01]")));
			// After leaving the team room, only the chat from S13 remains in the list.
			Assert.True(AppHost.WaitFor(() => ChatList().Length == 1));
		}

		[Fact]
		public void S23_J36_ChatIsRemovedFromTheChatList()
		{
			ContactsListForm contacts = Contacts;
			App.Ui(() => contacts.ChatListView.SelectedIndex = 0);
			App.Click(contacts, "cmd_chat_remove");
			App.Click(App.Notice("confirm_remove_chat"), "cmd_remove");
			// Removing the remaining chat empties the list.
			Assert.True(AppHost.WaitFor(() => ChatList().Length == 0));
		}

		[Fact]
		public void S24_J12_QuickSearchFiltersTheTab()
		{
			ContactsListForm contacts = Contacts;
			Alteno.Component.ContactsListView all = App.Ui(() => { contacts.NaviBar.SelectedIndex = 0; return AppHost.Field<Alteno.Component.ContactsListView>(contacts, "allContactsListView"); });
			// Typing "ca" on the all tab must narrow the quick search list to carol01 alone.
			App.Type(all, 'c');
			App.Type(all, 'a');
			Assert.True(AppHost.WaitFor(() => App.Ui(() => AppHost.Field<Alteno.Component.ContactsListView>(contacts, "quickSearchListView").Items
				.Cast<Alteno.Model.Contacts>().Select(c => c.SkypeName).SequenceEqual(new[] { "carol01" }))));
			App.Click(contacts, "cmd_view_normal");
			// The normal view turns the quick search off again.
			Assert.True(AppHost.WaitFor(() => !App.Ui(() => contacts.QuickSearchPanel.Enabled)));
		}

		[Fact]
		public void S25_J24_ContactIsCalled()
		{
			int mark = App.Mark();
			Select(0, "bob001");
			Alteno.Model.DataRepository.Instance.LastCallDialName = null;
			App.Click(Contacts, "cmd_call");
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "prepare_call.pl [alice01]", "dest=bob001", "secret=")));
			AssertCalled("bob001");
		}

		[Fact]
		public void S26_J25_DialledNumberIsCheckedThenCalled()
		{
			int mark = App.Mark();
			// The menu entry (the left soft key may carry the same text).
			App.ClickItem(Contacts, "contactSkypeOutMenuItem");
			DialNumberForm dial = App.Form<DialNumberForm>();
			// "12" is refused as too short, and the dial screen stays open.
			App.SetText(dial, "textBox1", "12");
			App.Click(dial, "cmd_call");
			App.Click(App.Notice("note_tel_number_too_short"), "cmd_ok");
			App.SetText(dial, "textBox1", "+44 20 7946 0003");
			Alteno.Model.DataRepository.Instance.LastCallDialName = null;
			App.Click(dial, "cmd_call");
			// The number is sent as typed, with spaces. The dialled name asserted next is
			// "+442079460003", without them.
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "prepare_call.pl [alice01]", "dest=+44 20 7946 0003", "secret=")));
			AssertCalled("+442079460003");
		}

		[Fact]
		public void S27_J16_ContactIsRemovedAfterConfirmation()
		{
			int mark = App.Mark();
			Select(0, "carol01");
			// Cancel leaves the contact; remove, asked again, sends the request once.
			App.Click(Contacts, "cmd_contact_remove");
			// Cancel must leave carol01 in place and send nothing.
			App.Click(App.Form<NotificationForm>(), "cmd_cancel");
			App.Click(Contacts, "cmd_contact_remove");
			App.Click(App.Form<NotificationForm>(), "cmd_remove");
			Assert.True(AppHost.WaitFor(() => App.ServerSaid("rembuddy.pl [alice01]", "buddy=carol01")));
			// The log is locked while it is read. Assert.Single proves that exactly one removal
			// was sent after the mark, so Cancel sent none.
			lock (App.ServerLog)
				Assert.Single(App.ServerLog.Skip(mark), l => l.Contains("rembuddy.pl"));
			Assert.True(AppHost.WaitFor(() => !Shown(0).Any(c => c.StartsWith("carol01:"))));
		}

		[Fact]
		public void S28_J3_NextStartSignsInByItself()
		{
			// Auto sign-in was chosen in the settings: a second start of the program, with the
			// settings this one stored, signs in without asking.
			Assert.Equal("Y", ConfigManager.Instance.IsAutoLogin);
			// A private home folder, named by this process's id, receives a copy of the stored
			// settings.
			string home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "alteno-j3-" + System.Diagnostics.Process.GetCurrentProcess().Id);
			// Mono keeps registry data under ~/.mono/registry, which is where this program's
			// settings are stored.
			string registry = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), ".mono", "registry");
			foreach (string file in System.IO.Directory.GetFiles(registry, "*", System.IO.SearchOption.AllDirectories))
			{
				// The path relative to the registry folder is kept, so the copy has the same
				// layout under the new home.
				string copy = System.IO.Path.Combine(home, ".mono", "registry", file.Substring(registry.Length + 1));
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
				System.IO.File.Copy(file, copy, true);
			}
			int mark = App.Mark();
			System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono", "Alteno.exe")
			{
				WorkingDirectory = System.AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false
			};
			// With HOME pointing at the copy, the second process reads the same settings without
			// sharing or changing the originals.
			start.EnvironmentVariables["HOME"] = home;
			using (System.Diagnostics.Process second = System.Diagnostics.Process.Start(start))
			{
				// The result is taken before the kill, so the second process is ended whether or
				// not it signed in.
				bool signedIn = AppHost.WaitFor(() => App.ServerSaidSince(mark, "buddy_txt_list.pl [alice01]", "full=1"));
				second.Kill();
				Assert.True(signedIn);
			}
			System.IO.Directory.Delete(home, true);
		}

		[Fact]
		public void S29_J7_ExpiredSessionAsksToSignInAgain()
		{
			// The second start of the program (J3) took over the account, which ended this session.
			int mark = App.Mark();
			App.Click(Contacts, "cmd_refresh");
			App.Click(App.Notice("note_session_expired"), "cmd_sign_in");
			// The refresh that met the ended session also reports its failure; the user closes it.
			Assert.True(AppHost.WaitFor(() =>
			{
				// Each round presses the right soft key on every visible notice, and then checks
				// whether the new sign-in has fetched the list.
				App.Ui(() => { foreach (NotificationForm n in System.Windows.Forms.Application.OpenForms.OfType<NotificationForm>().Where(f => f.Visible).ToList()) AppHost.Field<System.Windows.Forms.MenuItem>(n, "rskItem").PerformClick(); });
				return App.ServerSaidSince(mark, "buddy_txt_list.pl [alice01]", "full=1");
			}));
		}

		[Fact]
		public void S30_J5_SignOutEndsTheSessionAndShowsSignIn()
		{
			int mark = App.Mark();
			App.Click(Contacts, "cmd_sign_out");
			App.Form<SignInForm>();
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "logoff.pl")));
			// Signing out sets auto sign-in back to "N". S31 turns it on again.
			Assert.Equal("N", ConfigManager.Instance.IsAutoLogin);
		}

		[Fact]
		public void S31_J2_SignInRefusesAWrongPasswordThenOpensTheContactList()
		{
			SignInForm signIn = App.Form<SignInForm>();
			// The stored user name is filled in already.
			Assert.Equal("alice01", App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(signIn, "txtUserName").Text));
			App.SetText(signIn, "txtPassword", "wrong1");
			App.Click(signIn, "cmd_sign_in");
			App.Click(App.Notice("note_signin_err_mismatch"), "cmd_ok");
			// After a mismatch, the password box is emptied.
			Assert.Equal("", App.Ui(() => AppHost.Field<System.Windows.Forms.TextBox>(signIn, "txtPassword").Text));

			int mark = App.Mark();
			App.SetText(signIn, "txtPassword", "secret1");
			// From the next start on (S33), the program signs in by itself.
			App.Ui(() => AppHost.Field<System.Windows.Forms.CheckBox>(signIn, "chkBoxAuto").Checked = true);
			App.Click(signIn, "cmd_sign_in");
			// A sign-in counts as done once the full list fetched after it names bob001.
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "buddy_txt_list.pl [alice01]", "bob001")));
			Assert.Contains(Shown(0), c => c.StartsWith("bob001:"));
		}

		[Fact]
		public void S32_J6_ExitEndsTheProgram()
		{
			int mark = App.Mark();
			App.Click(Contacts, "cmd_exit");
			Assert.True(AppHost.WaitFor(() => App.ServerSaidSince(mark, "logoff.pl")));
			// Every screen is closed and the engine stops; outside a test, the process then ends.
			Assert.True(AppHost.WaitFor(() => Alteno.Engine.AlteNoEngine.Instance.IsExit && !App.IsOpen<ContactsListForm>()));
		}

		[Fact]
		public void S33_J3_J8_NextStartIsOfferedAnUpgradeThatIsContinuedThenAccepted()
		{
			Assert.Equal("Y", ConfigManager.Instance.IsAutoLogin);
			// A server that knows a newer client, and not the account (as after a restart).
			string server = AppHost.StartServer(new System.Collections.Generic.List<string>(), "2.0");
			// A separate AppDomain with the same setup gets fresh singletons, so the program can
			// start again within this process.
			System.AppDomain next = System.AppDomain.CreateDomain("next start", null, System.AppDomain.CurrentDomain.SetupInformation);
			next.SetData("server", server);
			string printed = App.NativeOutput(() => next.DoCallBack(NextStart));
			// Exceptions do not come back from DoCallBack here. NextStart stores them as text
			// under "failure", and a null value means every step passed.
			Assert.True(next.GetData("failure") == null, (string)next.GetData("failure"));
			// Accepting the upgrade must open the client file's address on the new server.
			Assert.Contains("ShellExecuteEx(file \"" + server + "/alteno.cab\"", printed);
		}

		/// <summary>
		/// The program's next start, in a domain of its own (its state is in singletons); a
		/// failure is handed back as text.
		/// </summary>
		private static void NextStart()
		{
			// Any exception is caught and stored as a string, which can cross the domain boundary.
			try { NextStartSteps(); }
			catch (System.Exception e) { System.AppDomain.CurrentDomain.SetData("failure", e.ToString()); }
		}

		private static void NextStartSteps()
		{
			string server = (string)System.AppDomain.CurrentDomain.GetData("server");
			// Creating the host starts the program in this domain, against the new server.
			AppHost next = new AppHost(server);
			// Signing in by itself, it is offered the upgrade; Continue goes on to the refusal,
			// which returns to sign-in.
			next.ClickItem(next.Form<UpgradeForm>(), "menuItem2");
			// The notice is picked by its content, so that only the wrong-password notice is
			// closed.
			next.Click(next.Form<NotificationForm>(f => AppHost.Field<string>(f, "content") == "wrong name or password"), "cmd_ok");

			// Signing in by hand, once the account is there (with this phone's number, so that it
			// is not asked for): Continue opens the contact list.
			new Peer(server, "alice01", "secret1", true).Do("set_call_fwd.pl?act=0&nbr=" + System.Uri.EscapeDataString(ConfigManager.Instance.ForwardNumber));
			SignIn(next);
			next.ClickItem(next.Form<UpgradeForm>(), "menuItem2");
			// Continue opens the contact list, and signing out there ends this session before the
			// next sign-in.
			next.Click(next.Form<ContactsListForm>(), "cmd_sign_out");

			// Accepted at the next sign-in: the address is opened and the program ends.
			SignIn(next);
			// menuItem1 accepts the upgrade. The program must then close all of its screens and
			// set IsExit.
			next.ClickItem(next.Form<UpgradeForm>(), "menuItem1");
			Assert.True(AppHost.WaitFor(() => Alteno.Engine.AlteNoEngine.Instance.IsExit && System.Windows.Forms.Application.OpenForms.Count == 0));
		}

		/// <summary>
		/// Signs in by hand once the session before has ended and the contact list has gone (a
		/// user takes longer than that).
		/// </summary>
		private static void SignIn(AppHost host)
		{
			// Waits until the session id is empty and the contact list has closed, so the sign-in
			// screen found next belongs to a new sign-in.
			Assert.True(AppHost.WaitFor(() => ConfigManager.Instance.SessionId == "" && !host.IsOpen<ContactsListForm>()));
			SignInForm signIn = host.Form<SignInForm>();
			host.SetText(signIn, "txtPassword", "secret1");
			host.Click(signIn, "cmd_sign_in");
		}
	}
}
