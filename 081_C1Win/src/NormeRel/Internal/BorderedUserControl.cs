using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Summary description for BorderedUserControl.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BorderedUserControl : System.Windows.Forms.UserControl
	{
		#region Fields
		
		private System.ComponentModel.IContainer components;

		private bool _border;

		#endregion

		#region Constructor

		/// <summary>
		/// Create a new instance of the <see cref="BorderedUserControl"/> class.
		/// </summary>
		public BorderedUserControl()
		{
			// Set before InitializeComponent so the one-pixel bottom padding exists from the
			// start; with the field false by default, this assignment is what applies it.
			this.Border = true;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Properties
		
		/// <summary>
		/// Gets or sets a value that indicates whether a border will 
		/// be draw or not.
		/// </summary>
		[DefaultValue(true)]
		public bool Border
		{
			get { return _border; }
			set 
			{
				if (_border != value)
				{
					_border = value;
					// The border is a one-pixel bottom Padding, which keeps docked children off
					// the last row so it can be drawn there.
					Padding = (_border) ? new System.Windows.Forms.Padding(0, 0, 0, 1) : System.Windows.Forms.Padding.Empty;
					// Layout & redraw
					this.PerformLayout();
				}
			}
		}

		/// <summary>
		/// Hidden and not serialized so Padding stays driven only by Border and designer code
		/// cannot overwrite it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#endregion

		#region Designer Support

		#region Methods

		/// <summary>
		/// Required method for Designer support.
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}

		#endregion

		#endregion
	}
}
