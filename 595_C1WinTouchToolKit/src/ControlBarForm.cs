using System;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Borderless form hosting the content of a control bar.
	/// </summary>
	internal class ControlBarForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set by ControlBar while a finger drags the bar, and read by the command providers to
        /// ignore that click.
        /// </summary>
        private bool moveFlag = false;
        private System.ComponentModel.IContainer components = null;

        public bool MoveFlag
        {
            get { return moveFlag; }
            set { moveFlag = value; }
        }

		public ControlBarForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Answering mouse activation with no-activate keeps the owner form active and focused
        /// while the bar is touched.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            //WM_MOUSEACTIVATE
            if (m.Msg == 0x21)
            {
                m.Result = (IntPtr)0x03; //MA_NOACTIVATE
                return;
            }

            base.WndProc(ref m);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControlBarForm";
            this.ShowInTaskbar = false;
            this.Text = "ControlBarForm";
            this.ResumeLayout(false);

		}
		#endregion

	}
}
