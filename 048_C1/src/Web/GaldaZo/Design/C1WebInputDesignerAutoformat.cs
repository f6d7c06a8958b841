using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using Microsoft.Win32;
using C1.Web.GaldaZo.Common;
using System.Windows.Forms;

namespace C1.Web.GaldaZo.Design
{
	/// <summary>
	/// Defines a designer autoformat.
	/// </summary>
	internal class C1WebInputDesignerAutoFormat : DesignerAutoFormat
	{	

		private C1SpinButtonsStyle _SpinButtonsStyle = null;
		private C1CustomButtonStyle _CutomButtonStyle = null;

		/// <summary>
		/// Create a new instance of the C1WebInputDesignerAutoFormat class, using the specified name for the autoformat.
		/// </summary>
		/// <param name="name"></param>
		internal C1WebInputDesignerAutoFormat(string name) : base(name)
		{
		}

		/// <summary>
		/// Applies the formatting to a specified/selected control.
		/// </summary>
		/// <param name="control"></param>
		public override void Apply(System.Web.UI.Control control)
		{
			// The cast yields null for controls that are not C1WebInputBase, and the first
			// assignment then throws.
			C1WebInputBase c1wi = control as C1WebInputBase;

			// clear style
			c1wi.BackColor = System.Drawing.Color.Empty;
			c1wi.BorderColor = System.Drawing.Color.Empty;
			c1wi.BorderStyle = System.Web.UI.WebControls.BorderStyle.NotSet;
			c1wi.BorderWidth = System.Web.UI.WebControls.Unit.Empty;

			// set style
			c1wi.BackColor = this.Style.BackColor;
			c1wi.BorderColor = this.Style.BorderColor;
			c1wi.BorderStyle = this.Style.BorderStyle;
			c1wi.BorderWidth = this.Style.BorderWidth;
			
			// Font
			c1wi.Font.ClearDefaults();
			// copy													 
			c1wi.Font.CopyFrom(this.Style.Font);
			// set additional properties
			c1wi.Font.Bold = this.Style.Font.Bold;
			c1wi.Font.Italic = this.Style.Font.Italic;
			c1wi.Font.Name = this.Style.Font.Name;
			c1wi.Font.Names = this.Style.Font.Names;
			c1wi.Font.Overline = this.Style.Font.Overline;
			c1wi.Font.Size = this.Style.Font.Size;
			c1wi.Font.Strikeout = this.Style.Font.Strikeout;
			c1wi.Font.Underline = this.Style.Font.Underline;
			// ClearDefaults is called again to remove the empty values that the explicit
			// assignments stored.
			c1wi.Font.ClearDefaults();
			// Color
			c1wi.ForeColor = this.Style.ForeColor;

			// Apply buttons style

			// to C1SpinButtonsStyle
			// apply style
			c1wi.UpDownStyle.ApplyStyle(this.UpDownStyle);
												  
			// to CustomButtonStyle

			// apply style
			c1wi.CustomButtonStyle.ApplyStyle(this.CustomButtonStyle);
		}

		/// <summary>
		/// Creates a run-time control to represent the autoformat in the design-time environment.
		/// </summary>
		/// <param name="runtimeControl"></param>
		public override System.Web.UI.Control GetPreviewControl(System.Web.UI.Control runtimeControl)
		{

			WebControl webControl = (WebControl)base.GetPreviewControl(runtimeControl);

			return webControl;
			
		}



		/// <summary>
		/// return UpDownStyle
		/// </summary>
		internal C1SpinButtonsStyle UpDownStyle
		{
			get
			{
				// The style is created on first use with this autoformat as its owner.
				if (this._SpinButtonsStyle == null)
					this._SpinButtonsStyle = new C1SpinButtonsStyle(this);
				return this._SpinButtonsStyle;
			}
		}

		/// <summary>
		/// return CustomButtonStyle
		/// </summary>
		internal C1CustomButtonStyle CustomButtonStyle
		{
			get
			{
				if (this._CutomButtonStyle == null)
					this._CutomButtonStyle = new C1CustomButtonStyle(this);
				return this._CutomButtonStyle;
			}
		}

	}
}
