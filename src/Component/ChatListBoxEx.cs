/*
 * Extends ListBoxEx so that when the list has no items, the NoContentInfor text is drawn in Tahoma
 * 9, centred across the client width, before the usual Draw call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Alteno.Utils;
using Alteno.Model;

namespace Alteno.Component
{
	public class ChatListBoxEx : ListBoxEx
	{
	    #region Private attributes
	    private string noContentInfor;
	    #endregion

	    #region Public properties
	    public string NoContentInfor
	    {
	        get { return noContentInfor; }
            set { noContentInfor = value; }
	    }
	    #endregion

	    #region Constructor
		public ChatListBoxEx()
		{
			
		}
		#endregion
		
		#region Override methods
		protected override void OnPaint(PaintEventArgs e) 
		{ 
            base.OnPaint(e); 

            // While bStopDrawing is set, only the base paint runs, and Draw is skipped too.
            if (bStopDrawing)
                return;

            if (Items.Count <= 0)
            {
                string strInfor = NoContentInfor;
                int lPosition = 0;


        SizeF size = new SizeF();

        Font font;
       font = new Font("Tahoma", 9, FontStyle.Regular);

        size = gxOff.MeasureString(strInfor, font);


        // For a 200-pixel client width and a 120-pixel string, lPosition is (200 - 120) / 2 = 40,
        // and the rectangle below shifts it one pixel further right.
        lPosition = (int)((this.ClientSize.Width - size.Width) / 2);

        // With an item height of 40, the message box spans y 25 to 50.
        Rectangle rect = new Rectangle(lPosition+1, this.itemHeight-15, (int)size.Width, this.ItemHeight-15);
                gxOff.DrawString(strInfor, font,new SolidBrush(ForeColor), 
                    rect);
                
            }
            
            // Draw runs for both empty and non-empty lists, after any message has been drawn onto
            // gxOff.
            Draw(e);
        
		} 
		#endregion
    
    }
}
