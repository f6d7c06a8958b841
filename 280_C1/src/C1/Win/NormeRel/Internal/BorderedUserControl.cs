/*
 * A UserControl whose Border switch adds one pixel of bottom padding when on and none when off.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.NormeRel.Internal
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BorderedUserControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		public BorderedUserControl()
		{
			// _border starts false, so setting true here passes the change check in the setter and
			// applies the padding.
			this.Border = true;
			InitializeComponent();
		}

		bool _border;

		[DefaultValue(true)]
		public bool Border
		{
			get
			{
				return _border;
			}
			set
			{
				if (_border != value)
				{
					_border = value;
					this.Padding = _border ? new Padding(0, 0, 0, 1) : System.Windows.Forms.Padding.Empty;
					// Lays out the children again against the new padding right away.
					this.PerformLayout();
				}
			}
		}

		// hide this prop
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
	}
}
