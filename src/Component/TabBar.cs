using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alteno.Framework;
using Alteno.Model;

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

	/// <summary>
	/// The contact list's bottom navigation. It shows the selected tab's description at the left
	/// and, at the right, the strip image of the four tabs with the selected one marked; the
	/// strips with a message mark are used while a received chat message is unread. Selecting a
	/// tab brings its TabPage to the front and gives it the focus.
	/// </summary>
	public class TabBar : System.Windows.Forms.Control
	{
		/// <summary>
		/// The tabs, in the order they are added.
		/// </summary>
		public class TabBarItemCollection : CollectionBase
		{
			public int Add(TabBarItem item)
			{
				return List.Add(item);
			}

			public TabBarItem this[int index]
			{
				get { return (TabBarItem)List[index]; }
			}
		}

		/// <summary>
		/// Strip image of each tab, by position: all, online, phone-out, chats.
		/// </summary>
		private static readonly string[] stripKeys = { KeyIcons.IMG_NAVITAB_CONTACTS_ALL, KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE,
			KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT, KeyIcons.IMG_NAVITAB_CHAT_LIST };
		private static readonly string[] stripMsgKeys = { KeyIcons.IMG_NAVITAB_CONTACTS_ALL_MSG, KeyIcons.IMG_NAVITAB_CONTACTS_ONLINE_MSG,
			KeyIcons.IMG_NAVITAB_CONTACTS_SKYPEOUT_MSG, KeyIcons.IMG_NAVITAB_CHAT_LIST_MSG };

		private TabBarItemCollection items = new TabBarItemCollection();
		private int selectedIndex = -1;
		private int navigationWidth;

		public event EventHandler SelectedIndexChanged;

		public TabBarItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// Width kept at the left for the selected tab's description.
		/// </summary>
		public int NavigationWidth
		{
			get { return navigationWidth; }
			set
			{
				navigationWidth = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Setting it, even to the current tab, shows that tab's page and raises
		/// SelectedIndexChanged.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = value;
				TabPage page = items[value].TabPage;
				if (page != null)
				{
					page.BringToFront();
					page.Focus();
				}
				Invalidate();
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		private Image StripImage
		{
			get
			{
				if (selectedIndex < 0 || selectedIndex >= stripKeys.Length)
					return null;
				bool unread = DataRepository.Instance.RedChatMessages.HasReceiveMessage();
				return ResourceManager.Instance.GetImage(unread ? stripMsgKeys[selectedIndex] : stripKeys[selectedIndex]);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (selectedIndex >= 0 && selectedIndex < items.Count)
			{
				using (SolidBrush brush = new SolidBrush(ForeColor))
				using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
				{
					format.LineAlignment = StringAlignment.Center;
					format.Trimming = StringTrimming.EllipsisCharacter;
					e.Graphics.DrawString(items[selectedIndex].TabDescription, Font, brush, new RectangleF(2, 0, navigationWidth - 2, Height), format);
				}
			}
			Image strip = StripImage;
			if (strip != null)
				Alteno.Utils.DrawTools.PaintForeground(strip, Width - strip.Width, (Height - strip.Height) / 2, e.Graphics);
		}

		/// <summary>
		/// A tap on the strip selects the tab under it; the strip is divided evenly between the
		/// tabs.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Image strip = StripImage;
			if (strip != null && e.X >= Width - strip.Width && items.Count > 0)
				SelectedIndex = Math.Min(items.Count - 1, (e.X - Width + strip.Width) * items.Count / strip.Width);
		}
	}
}
