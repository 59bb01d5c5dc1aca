/*
 * Shows a modal prompt with a question icon, a wrapped bold message, a selectable list of items
 * and two soft-key commands. The public Query and QueryEx overloads turn resource keys or literal
 * text into list items and images, then call the private Query. The private Query builds every
 * control, runs the base layout and blocks in ShowDialog. Closing comes from a soft key or from
 * Enter or Back on the list, and each path sets State before Close. After Query returns, callers
 * read State and SelectItem to learn the choice.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Alteno.Framework;
using Alteno.Component;
using Alteno.Utils;
using Microsoft.WindowsMobile.Forms;

namespace Alteno.Form
{
	/// <summary>
    /// ListBox을 가진 화면 ListView 오른쪽 끝에 Scroll막대기가 있음
	/// </summary>
	public class ListQueryForm : BaseForm
	{
        private MainMenu mainMenu;
        private MenuItem lskItem;
        private MenuItem rskItem;
        /// <summary>
        /// Index the list selects when it is built; it must be set before the private Query runs,
        /// because that method copies it into listView.SelectedIndex.
        /// </summary>
        private int selectIndex = 0;
        /// <summary>
        /// Set only by the left command; a cancel keeps whatever value it held before.
        /// </summary>
        private ListItem selectItem = null;
        /// <summary>
        /// Keeps the default ClickStates value if the dialog closes any way other than the two
        /// command handlers.
        /// </summary>
        private ClickStates state;
        private PictureBox iconBox;
        private Label messageBody;
        private ListBoxEx listView;
        private string screenTitle;
        /// <summary>
        /// Static, so every instance shares this one regular list font; the message label makes its
        /// own bold font.
        /// </summary>
        private static Font font = new Font("Tahoma", 9, FontStyle.Regular);

        /// <summary>
        /// 선택한 항목
        /// </summary>
        public ListItem SelectItem
        {
            get { return this.selectItem; }
            set { this.selectItem = value; }
        }

        /// <summary>
        /// 클릭 결과 
        /// </summary>
        public ClickStates State
        {
            set
            {
                this.state = value;
            }
            get
            {
                return this.state;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		public ListQueryForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.ClientSize = new System.Drawing.Size(320, 214);
            this.Text = "alteNo";
            this.Load += new System.EventHandler(this.ListQueryForm_Load);

        }
		#endregion

		private void ListQueryForm_Load(object sender, EventArgs e)
		{
            screenTitle = ResourceManager.Instance.GetResourceString("product_name_short");
            this.Text = screenTitle;
            // listView exists only after Query has built it, and ShowDialog in Query is what
            // raises Load. Focus makes the list receive key presses, so Enter and Back reach
            // button_Click.
            listView.Focus();   // list항목을 클릭했을때 KeyDown이벤트 발생용
            ResLoaded = true;
        }


        /// <summary>
        /// Value type that bundles resource keys for the icon, message and soft keys with parallel
        /// arrays of item names and item image keys.
        /// </summary>
        public struct ListQueryStruct
        {
            private string iconBoxKey;
            private string messageBody;
            private string lskItemKey;
            private string rskItemKey;
            private string[] listViewItemImages;
            private string[] listViewItemNames;

            public string[] ListViewItemImages
            {
                set
                {
                    listViewItemImages = value;
                }
                get
                {
                    return listViewItemImages;
                }
            }
      
            public string IconBoxKey
            {
                set
                {
                    this.iconBoxKey = value;
                }
                get
                {
                    return this.iconBoxKey;
                }
            }

            public string MessageBody
            {
                set
                {
                    this.messageBody = value;
                }
                get
                {
                    return this.messageBody;
                }
            }

            public string LskItemKey
            {
                set
                {
                    this.lskItemKey = value;
                }
                get
                {
                    return this.lskItemKey;
                }
            }

            public string RskItemKey
            {
                set
                {
                    this.rskItemKey = value;
                }
                get
                {
                    return this.rskItemKey;
                }
            }

            public string[] ListViewItemNames
            {
                set
                {
                    this.listViewItemNames = value;
                }
                get
                {
                    return this.listViewItemNames;
                }
            }

        }

        /// <summary>
        /// Each item name is a resource key that is resolved to display text. The message key is
        /// resolved with arrParamForMessageBody as its arguments. Null or empty names give a dialog
        /// with an empty list.
        /// </summary>
        public void Query(string MessageBody, string[] arrParamForMessageBody, string[] ListViewItemNames, string[] ListViewItemImages, bool isSpecial)
        {
            string lskItemText = ResourceManager.Instance.GetResourceString("cmd_select");
            string rskItemText = ResourceManager.Instance.GetResourceString("cmd_cancel");
            string messageBodyText = ResourceManager.Instance.GetResourceString(MessageBody, arrParamForMessageBody);
            Image icon = ResourceManager.Instance.GetImage("img_note_question");
            ListItem[] listViewItems = null;
            ArrayList imageList = new ArrayList();
            ArrayList backImageList = new ArrayList();

            // listView 모드로 할 경우, ListViewItemNames에 null이나 길이가 0인 문자열배열을 넣어줌, images는 null로함
            if ((ListViewItemNames != null) && (ListViewItemNames.Length > 0))
            {
                listViewItems = new ListItem[ListViewItemNames.Length];
                for (int i = 0; i < ListViewItemNames.Length; i++)
                {
                    listViewItems[i] = new ListItem();
                    listViewItems[i].Text = ResourceManager.Instance.GetResourceString(ListViewItemNames[i]);
                    // Images are read at the same index as names, so a non-null image array must
                    // be at least as long as the names array. Example: 4 names with null images
                    // leave imageList empty, so no image lists are attached to the list.
                    if (ListViewItemImages != null)
                    {
                        imageList.Add(ResourceManager.Instance.GetImage(ListViewItemImages[i]));
                        backImageList.Add(ResourceManager.Instance.GetViewItemImage(ListViewItemImages[i]));
                    }
                }
            }
            Query(icon, messageBodyText, lskItemText, rskItemText, listViewItems, imageList, backImageList, isSpecial);
        }

        /// <summary>
        /// Stores the default selection first, because the overload it calls goes on to the private
        /// Query, which applies selectIndex.
        /// </summary>
        public void Query(string MessageBody, string[] arrParamForMessageBody, string[] ListViewItemNames, string[] ListViewItemImages, int defaultSelect, bool isSpecial)
        {
            selectIndex = defaultSelect;
            Query(MessageBody, arrParamForMessageBody, ListViewItemNames, ListViewItemImages, isSpecial);
        }

		/// <summary>
		/// 이 메서드는  ListsItem이 status인 경우에 적합합니다.
        /// TalkListForm, MeListForm, Group presence에서 사용
		/// </summary>
		/// <param name="MessageBody">messageBody</param>
		///<param name="arrParamForMessageBody" >MessageBody 두번째 인자에 들어갈 값</param>
		/// <param name="ListViewItemNames">ListViewItem항목들의 키</param>
		/// <param name="ListViewItemImages">ListViewItem항목들의 status 이미지</param>
        /// <param name="defaultSelect">초기선택값</param>
		/// <param name="isSpecial">Special표시 여부</param>
        public void QueryEx(string MessageBody, string[] arrParamForMessageBody, string[] ListViewItemNames, string[] ListViewItemImages, int defaultSelect, bool isSpecial)
        {
            string lskItemText = ResourceManager.Instance.GetResourceString("cmd_select");
            string rskItemText = ResourceManager.Instance.GetResourceString("cmd_cancel");
            string messageBodyText = ResourceManager.Instance.GetResourceString(MessageBody, arrParamForMessageBody);
            Image icon = ResourceManager.Instance.GetImage("img_note_question");
            ListItem[] listViewItems = null;
            ArrayList imageList = new ArrayList();
            ArrayList backImageList = new ArrayList();

            // listView 모드로 할 경우, ListViewItemNames에 null이나 길이가 0인 문자열배열을 넣어줌, images는 null로함
            if ((ListViewItemNames != null) && (ListViewItemNames.Length > 0))
            {
                listViewItems = new ListItem[ListViewItemNames.Length];
                for (int i = 0; i < ListViewItemNames.Length; i++)
                {
                    listViewItems[i] = new ListItem();
                    // Unlike Query, the name is used as the literal display text and is not looked
                    // up as a resource key; status images are still resolved from keys.
                    listViewItems[i].Text = ListViewItemNames[i];
                    if (ListViewItemImages != null)
                    {
                        imageList.Add(ResourceManager.Instance.GetImage(ListViewItemImages[i]));
                        backImageList.Add(ResourceManager.Instance.GetViewItemImage(ListViewItemImages[i]));
                    }
                }
            }
            // Assigned here rather than through the other overload, and still before the private
            // Query reads it.
            selectIndex = defaultSelect;
            Query(icon, messageBodyText, lskItemText, rskItemText, listViewItems, imageList, backImageList, isSpecial);
        }

        // listView 옵션변수가 초기화되었을 경우
        // selectedIndex는 0이상이어야 함
        private void Query(Image icon, string messageBodyText, string lskText, string rskText, ListItem[] listViewItems, ArrayList imageList, ArrayList backImageList, bool isSpecial)
        {
            // The Graphics object is needed only to measure text for word wrapping, and the using
            // block releases it once the controls are built.
            using (Graphics g = this.CreateGraphics())
            {
                mainMenu = new MainMenu();
                lskItem = new MenuItem();
                // A blank or null label leaves the menu item with no text and no Click handler,
                // yet it is still added, so that soft-key position stays present but inert.
                if ((lskText != null) && (lskText.Trim().Length > 0))
                {
                    lskItem.Text = lskText;
                    lskItem.Click += new EventHandler(lskItem_Click);
                }

                rskItem = new MenuItem();
                if ((rskText != null) && (rskText.Trim().Length > 0))
                {
                    rskItem.Text = rskText;
                    rskItem.Click += new EventHandler(rskItem_Click);
                }

                mainMenu.MenuItems.Add(lskItem);
                mainMenu.MenuItems.Add(rskItem);
                this.Menu = mainMenu;

                iconBox = new PictureBox();
                iconBox.SizeMode = PictureBoxSizeMode.StretchImage;
                // icon is small sized
                iconBox.ClientSize = icon.Size;
                iconBox.Image = icon;
                iconBox.Location = new Point(15, 10);

                // isSpecial picks between a tall label (y 15, 60 high) and a short one (y 35, 20
                // high). With a 320-wide client area the widths are 250 and 230.
                messageBody = new Label();
                // 메시지가 한줄일때 TalkListForm, MeListForm
                if (isSpecial)
                {
                    messageBody.Location = new Point(70, 15);
                    messageBody.Size = new Size(this.ClientSize.Width - 70, 60);
                }
                // 메시지가 두줄일때 GrouplistForm
                else
                {
                    messageBody.Location = new Point(70, 35);
                    messageBody.Size = new Size(this.ClientSize.Width - 90, 20);
                }
                messageBody.Font = new Font("Tahoma", 9, FontStyle.Bold);
                // Line breaks are inserted to fit the label's final size and font, so size and
                // font must be set before this call.
                messageBody.Text = WordWrap.GetWrappedText(messageBody.Size, messageBodyText, messageBody.Font, g);

                // 항목선택 모드
                listView = new ListBoxEx();
                this.listView.ItemHeight = 23;
                listView.KeyDown += new KeyEventHandler(button_Click);
                // The list starts 5 pixels below whichever of the icon or label ends lower.
                // Example: isSpecial gives a label bottom of 75, so with an icon shorter than 65
                // pixels the list top is 80.
                listView.Location = new Point(0, iconBox.Bottom > messageBody.Bottom ? iconBox.Bottom + 5 : messageBody.Bottom + 5);

                // image없을 경우 이 메서드를 호출하지 않음
                if ((imageList != null) && (imageList.Count > 0))
                {
                    listView.ImageList = imageList;
                    listView.BackImageList = backImageList;
                }
                listView.Font = font;
                int i;
                for (i = 0; listViewItems != null && i < listViewItems.Length; i++)
                {
                    // Each item's image index equals its position, which matches the order of
                    // imageList and backImageList filled by the caller.
                    listViewItems[i].ImageIndex = i;
                    listView.Items.Add(listViewItems[i]);
                }
                // 선택된 항목의 index를 지정해줌
                listView.SelectedIndex = selectIndex;

                // layout 변경에 대한 처리
                listView.Height = iconBox.Bottom > messageBody.Bottom ? this.ClientSize.Height - iconBox.Bottom - 5 : this.ClientSize.Height - messageBody.Bottom - 5;
                // After this the height is the client height minus the lower bottom minus 5. For a
                // client height of 214 and a label bottom of 75, that is 134.
                listView.Width = this.Width;

                this.Controls.Add(iconBox);
                this.Controls.Add(messageBody);
                this.Controls.Add(listView);
            }
            // Runs after all three controls are added to the form.
            DoLayout();

            // Blocks until a command handler calls Close. The form is then disposed right away, so
            // the instance serves a single prompt.
            this.ShowDialog();
            base.Dispose();
        }

        /// <summary>
        /// Handles KeyDown on the list. Enter acts as the left command and Back acts as the right
        /// command; every other key is ignored.
        /// </summary>
        private void button_Click(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Enter:
                    this.lskItem_Click(sender, e);
                    break;
                case System.Windows.Forms.Keys.Back:
                    this.rskItem_Click(sender, e);
                    break;
                default:
                    break;
            }
        }

        private void lskItem_Click(object sender, EventArgs e)
        {
            // Takes the item at the list's current SelectedIndex, then records a left click and
            // closes, which ends ShowDialog in Query.
            SelectItem = this.listView.Items[listView.SelectedIndex];
            State = ClickStates.CLICK_LEFT;
            this.Close();
        }

        /// <summary>
        /// Records only the state and leaves SelectItem unchanged.
        /// </summary>
        private void rskItem_Click(object sender, EventArgs e)
        {
            State = ClickStates.CLICK_RIGHT;
            this.Close();
        }

        /// <summary>
        /// Copies the six arguments into a new struct without resolving any resource.
        /// </summary>
        public static ListQueryStruct GetListQueryStruct(string paramIconBoxKey, string paramMessageBodyKey, string paramLskItemKey, string paramRskItemKey, string[] paramListViewItemNames, string[] paramListViewItemImages)
        {
            ListQueryStruct listQueryStruct = new ListQueryStruct();
            listQueryStruct.IconBoxKey = paramIconBoxKey;
            listQueryStruct.MessageBody = paramMessageBodyKey;
            listQueryStruct.LskItemKey = paramLskItemKey;
            listQueryStruct.RskItemKey = paramRskItemKey;
            listQueryStruct.ListViewItemNames = paramListViewItemNames;
            listQueryStruct.ListViewItemImages = paramListViewItemImages;
            return listQueryStruct;
        }

        /// <summary>
        /// Builds one preset under the key "SM-2". It pairs four status option keys with four
        /// status image keys in matching order.
        /// </summary>
        private static Hashtable InitHashtable()
        {
            Hashtable innerHt = new Hashtable();
            string[] listViewItems = { "option_status_online", "option_status_away", "option_status_not_available", "option_status_invisible" };
            string[] listViewItemImages = { "img_status_online", "img_status_away", "img_status_not_available", "img_status_offline" };
            innerHt.Add("SM-2", GetListQueryStruct("img_note_question", "query_status_change", "cmd_select", "cmd_cancel", listViewItems, listViewItemImages));
            return innerHt;
        }

        /// <summary>
        /// Static table filled once, when the class is initialised.
        /// </summary>
        private static Hashtable ht = InitHashtable();

        /// <summary>
        /// Ignores panelHeight. It places a 20-high label at y 30, just right of the icon, whatever
        /// isSpecial chose before. The list's top is set to the icon's bottom with no 5-pixel gap,
        /// while its height still subtracts 5.
        /// </summary>
        protected override void SetUIforPortrait(int panelHeight)
        {
            messageBody.Bounds = new Rectangle(iconBox.Right + 6, 30, this.ClientSize.Width - 90, 20);
            listView.Bounds = new Rectangle(0, iconBox.Bottom, this.Width, iconBox.Bottom > messageBody.Bottom ? this.ClientSize.Height - iconBox.Bottom - 5 : this.ClientSize.Height - messageBody.Bottom - 5);
        }

        /// <summary>
        /// Uses the same bounds as the portrait layout.
        /// </summary>
        protected override void SetUIforLandscape(int panelHeight)
        {
            messageBody.Bounds = new Rectangle(iconBox.Right + 6, 30, this.ClientSize.Width - 90, 20);
            listView.Bounds = new Rectangle(0, iconBox.Bottom, this.Width, iconBox.Bottom > messageBody.Bottom ? this.ClientSize.Height - iconBox.Bottom - 5 : this.ClientSize.Height - messageBody.Bottom - 5);
        }

        /// <summary>
        /// Uses the same bounds as the portrait and landscape layouts.
        /// </summary>
        protected override void SetUIforTreo(int panelHeight)
        {
            messageBody.Bounds = new Rectangle(iconBox.Right + 6, 30, this.ClientSize.Width - 90, 20);
            listView.Bounds = new Rectangle(0, iconBox.Bottom, this.Width, iconBox.Bottom > messageBody.Bottom ? this.ClientSize.Height - iconBox.Bottom - 5 : this.ClientSize.Height - messageBody.Bottom - 5);
        }
    }
}
