/*
 * Defines a dialog form with a 320 by 200 client area and an empty main menu, and wires its Load
 * event to a handler whose body is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alteno.Form
{
	/// <summary>
	/// Summary description for AltenoNumberSelectionForm.
	/// </summary>
    public class AltenoNumberSelectionForm:System.Windows.Forms.Form
    {
        private MainMenu mainMenu1;

        public AltenoNumberSelectionForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            // 
            // AltenoNumberSelectionForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Menu = this.mainMenu1;
            this.Text = "AltenoNumberSelectionForm";
            this.Load += new System.EventHandler(this.AltenoNumberSelectionForm_Load);

        }
        #endregion

        /// <summary>
        /// Runs once when the form first loads; the empty body adds no behaviour of its own.
        /// </summary>
        private void AltenoNumberSelectionForm_Load(object sender, EventArgs e)
        {
        }
    }
}
