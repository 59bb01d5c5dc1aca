/*
 * Builds lookup keys for the navigation table by trimming the page name, action and qualifier and
 * joining them with no separator.
 */
using System;
using System.Text;

namespace Alteno.Framework
{
	public struct FormMapping
	{
		string pageName;
		string action;
		string extends;

		public FormMapping( string strPageName , string strAction , string strExtends)
		{
			pageName = strPageName;
			action   = strAction;
			extends  = strExtends;

		}

		public string SeekKey( )
		{
			StringBuilder strBuilder = new StringBuilder();
			// A null part throws NullReferenceException here, including all three fields of
			// default(FormMapping).
			strBuilder.Append( pageName.Trim() );
			strBuilder.Append( action.Trim() );
			strBuilder.Append( extends.Trim() );

			return strBuilder.ToString() ;

		}
	}
}
