/*
 * Extends VScrollBar to scroll a bound Panel. SetScrollState places the bar along its parent's
 * right edge and takes its range from the panel height, and each value change sets the panel's Top
 * to the negative value. The binding takes effect only when the panel is taller than the bar;
 * otherwise the bar hides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace vScrollBarEx
{
	public class VScrollBarEx : System.Windows.Forms.VScrollBar
	{
		private System.Windows.Forms.Panel Panel_Sc;
		private bool PanelBindingsOk = false;

		public VScrollBarEx()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			
		}

		public void Page_Up()
		{
			// Steps up by SmallChange and stops at 0.
			if (this.Value!=0)
			{if (this.Value-this.SmallChange>0) this.Value -= this.SmallChange; else Value=0;}
		}

		public void Page_Down()
		{
			// Steps by SmallChange and clamps at the largest reachable value (Maximum - LargeChange + 1).
			int maxValue = this.Maximum - this.LargeChange + 1;
			if (this.Value < maxValue)
				if (this.Value+this.SmallChange<maxValue)
					this.Value+=this.SmallChange; else this.Value = maxValue;
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			if (PanelBindingsOk) Panel_Sc.Top = -this.Value;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			SetScrollState();
		}

		public Panel PanelBindings
		{
			set { Panel_Sc = value;}
			get { return Panel_Sc;}
		}

		public void SetScrollState()
		{
			// Reset first so that OnValueChanged ignores value changes made while the range is
			// being set.
			PanelBindingsOk = false;

			if (Panel_Sc != null)
			{
				this.Top = 0;		// Here, if needed, recalculate any settings to do with this Top parameter.
				if (this.Parent != null) this.Left = this.Parent.Width-this.Width;
				if (this.Parent != null) this.Height = this.Parent.Height;
				if (Panel_Sc.Size.Height > this.Height)
				{	
					this.SmallChange = 10;
					this.LargeChange = this.Height;
					this.Maximum = Panel_Sc.Height;
					
					// Keeps a panel that is already scrolled in place: a Top of -30 gives a Value
					// of 30.
					if (Panel_Sc.Top < 0) this.Value = -Panel_Sc.Top;
					PanelBindingsOk = true;
				}
				else this.Hide();
			}
			
		}
	}
}
