/*
 * Resolves navigation: given the current page, an action and a qualifier, it returns the
 * namespace-qualified name of the form to show next. One instance, built on first use of the type,
 * fills a shared static table once. Both lookup methods build the same concatenated key through
 * FormMapping, read that table, and return null when no route exists.
 */
using System.Collections;

namespace Alteno.Framework
{
	public class ActionMappingManager
	{
		/// <summary>
		/// Must stay declared above actionMapping: static initializers run in textual order, so the
		/// constructor can fill this table only because it already exists; swapping them would
		/// leave it null there.
		/// </summary>
		private static Hashtable hmConfig = new Hashtable( ) ;

		private static ActionMappingManager actionMapping	= new ActionMappingManager( ) ;

		/// <summary>
		/// Private so the static field holds the sole instance; creating it runs loadPageConfig
		/// during type initialization.
		/// </summary>
		private ActionMappingManager( )
		{

			loadPageConfig( );
		
		}

		public static ActionMappingManager Instance
		{
			get 
			{
				return actionMapping;
			}
		}

        
		/// <summary>
		/// Keys compare case-sensitively after each part is trimmed, so (" CHAT ", "View", "")
		/// finds the ParticipantListForm entry but ("chat", "View", "") does not.
		/// </summary>
		public string GetActionMapping   ( string strPageName , string strAction , string strExtends )
		{
						
			FormMapping  formMapping = new FormMapping( strPageName , strAction , strExtends ) ;

			string strKey = formMapping.SeekKey( ) ;

			// The Hashtable indexer yields null for an absent key, so an unmapped route returns
			// null rather than throwing.
			string strValue = (string)hmConfig[strKey];

			return strValue;

		}

		public  string GetActionMapping   ( Alteno.Form.BaseForm  baseForm , string action , string extends)
		{
			// The page name is the form's runtime type name with its namespace, e.g.
			// Alteno.Form.ChatForm, so only entries registered under that exact string match.
			FormMapping  formMapping = new FormMapping( baseForm.GetType( ).FullName , action , extends );

			string strKey = formMapping.SeekKey( ) ;

			string strValue = (string)hmConfig[strKey];

			return strValue;

		}
		/// <summary>
		/// Hashtable.Add throws ArgumentException on a key already present, so every triple here
		/// must give a distinct key and the method can fill a table only once.
		/// </summary>
		public void loadPageConfig(  )
		{

			// Parts join with no separator: this triple becomes the key MAINYES, and ("MAI",
			// "NYES", "") would produce the same key.
			FormMapping  formMapping = new FormMapping( "MAIN"  , "YES"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SplashScreenForm") ;

			formMapping  = new FormMapping( "MAIN"  , "NO"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SignInForm") ;

			formMapping  = new FormMapping( "SIGNIN"   , "PAGE_NAME_CREATE_ACCOUNT_DIALOG" , "") ;
            hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.CreateAccountDialogForm") ;

			formMapping  = new FormMapping( "SIGNIN"   , "YES"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ContactsListForm") ;

			formMapping  = new FormMapping( "PAGE_NAME_CREATE_ACCOUNT_DIALOG"   , "YES"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ContactsListForm") ;

            formMapping = new FormMapping("PAGE_NAME_CREATE_ACCOUNT_DIALOG", "NO","");
            hmConfig.Add(formMapping.SeekKey(), "Alteno.Form.ContactsListForm");
			formMapping  = new FormMapping( "CHATLIST"   , "Call"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ContactSelectForm") ;
			formMapping  = new FormMapping( "CHATLIST"   , "Open"  , "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ChatForm") ;

			formMapping  = new FormMapping( "CHAT"   , "View", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ParticipantListForm") ;

			formMapping  = new FormMapping( "CHAT"   , "ChatList", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ContactsListForm") ;

			//CONTACTLIST
			formMapping  = new FormMapping( "CONTACTLIST"   , "AddSkypeContact", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SkypeContactAddForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "AddSkypeOutNumber", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SkypeOutNumberAddForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "SkypeOut", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.DialNumberForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "AuthorizationRequest", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.AuthorizationRequestForm") ;


			formMapping  = new FormMapping( "CONTACTLIST"   , "SignOut", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SignInForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "Chat", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.ChatForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "About", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.AboutDialogForm") ;

			formMapping  = new FormMapping( "CONTACTLIST"   , "Options", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.SettingDialogForm") ;
			
			formMapping  = new FormMapping( "SPLASH"   , "YES", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.TermsOfServiceForm") ;

			formMapping  = new FormMapping( "TERMOFSERVICE"   , "AGREE", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.FirstLaunchMessageForm1") ;

			formMapping  = new FormMapping( "FIRSTLAUNCHONE"   , "CONTINUE", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.FirstLaunchMessageForm2") ;

			formMapping  = new FormMapping( "FIRSTLAUNCHTWO"   , "CONTINUE", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.FirstLaunchMessageForm3") ;

			// Ends the chain begun at SPLASH: YES, then AGREE, then CONTINUE steps through the
			// first-launch message forms.
			formMapping  = new FormMapping( "FIRSTLAUNCHTHREE"   , "CONTINUE", "") ;
			hmConfig.Add( formMapping.SeekKey() ,"Alteno.Form.FirstLaunchMessageForm3") ;

			
		}

	
	}
}
