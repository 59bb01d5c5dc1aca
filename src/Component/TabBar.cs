using System;
using System.ComponentModel;
using System.Windows.Forms;
using Alteno.Framework;

namespace Alteno.Component
{
	/// <summary>
	/// Summary description for TabbarItem.
	/// </summary>
	public class TabBarItem
	{
		#region attributes
		private string		tabDescription;
		private TabPage	tabPage;
		#endregion

		#region TabBarItem Functions
		/// <summary>
		/// Constructor and Initializer
		/// </summary>
		public TabBarItem()
		{
			// A new item starts with an empty description and no page, so TabPage may be null
			// until it is set.
			tabDescription	= "";
			tabPage			= null;
		}
		/// <summary>
		/// A property to set or get the description of this control
		/// </summary>
		[DefaultValueAttribute(""),
		Category("2.Data"),
		Description("Type Tab description here")]
		public string TabDescription
		{
			set
			{
				tabDescription=value;
			}
			get
			{
				return tabDescription;
			}
		}

		/// <summary>
		/// A property to set or get the tabPage of this control
		/// </summary>
		public TabPage TabPage
		{
			set
			{
				tabPage=value;
			}
			get
			{
				return tabPage;
			}
		}
		#endregion
	}

	/// <summary>
	/// Summary description for TabPage.
	/// </summary>
	public class TabPage : System.Windows.Forms.Panel
	{
		#region attributes
		/// <summary>
		/// A private variable which is a reference tho the TabBar control
		/// </summary>
		private TabBar	tabBarCtrl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region TabBar Functions
		/// <summary>
		/// Constructor and Initializer
		/// </summary>
		public TabPage()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here. Child controls are left to
			// base.Dispose.
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// A property to set or get TabBarCtrl
		/// </summary>
		[Browsable(false)]
		public TabBar TabBarCtrl
		{
			// This is a back-reference only. The page neither creates nor disposes the tab bar.
			set
			{
				tabBarCtrl=value;
			}

			get
			{
				return	tabBarCtrl;
			}
		}
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
			
		/// <summary>
		/// base.OnGotFocus is not called, so GotFocus handlers added to this page are not raised.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			// Focus goes to the first child only. If the page has no children, it keeps focus and
			// nothing else happens.
			if (Controls != null && Controls.Count > 0)
				Controls[0].Focus();
		}
	}
}
