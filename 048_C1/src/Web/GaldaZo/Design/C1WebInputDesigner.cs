namespace C1.Web.GaldaZo.Design
{
	using System;
	using System.Web.UI;
	using System.Web.UI.Design;
	using C1.Web.GaldaZo;

	/// <summary>
	/// Provides a Designer object for the C1WebInput control.
	/// </summary>
	internal class C1WebInputDesigner : ControlDesigner
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1WebInputDesigner"/> class.
		/// </summary>
		internal C1WebInputDesigner() 
		{ 
		}

		/// <summary>
		/// Gets a collection of <see cref="DesignerActionList" /> objects used to support the smart tag user interface.
		/// Gets a collection of <see cref="DesignerActionList" /> objects used to support the smart tag user interface for the <see cref="C1WebInput" /> control.
		/// </summary>
		/// <returns>
		/// A collection of <see cref="DesignerActionList" /> objects.
		/// </returns>
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get 
			{
				// A new collection is built on every read, so smart tags from the base designer
				// are copied first and this control's list is appended after them.
				System.ComponentModel.Design.DesignerActionListCollection actionLists = new System.ComponentModel.Design.DesignerActionListCollection();
				DesignerSmartTags lStags = new DesignerSmartTags(this.Component, this);
				if (base.ActionLists != null)
				{
					actionLists.AddRange(base.ActionLists);
				}
				actionLists.Add(lStags);
				// AutoShow makes the smart tag panel open by itself when the control is dropped on
				// the page.
				lStags.AutoShow = true;

				return actionLists;
			} 
		}

		private DesignerAutoFormatCollection _autoFormats = null;
		/// <summary>
		/// Gets a collection of AutoFormat styles mapped to the System.Web.UI.Design.DesignerAutoFormat class.
		/// </summary>
		public override DesignerAutoFormatCollection AutoFormats
		{
			get 
			{
				// The schemes are built once per designer and reused on later reads; the order
				// added is the order shown in the AutoFormat dialog.
				if (this._autoFormats == null)
				{
					this._autoFormats = new DesignerAutoFormatCollection();

					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.Default());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.WindowsXPBlue());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.WindowsXPSilver());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.WindowsXPOlive());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.Office2003Blue());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.Office2003Silver());
					this._autoFormats.Add(C1WebInputDesignerAutoFormatSchemes.Office2003Olive());
				}

				return this._autoFormats;
			}
		}

		/// <summary>
		/// Returns the HTML markup that is sent to the Microsoft Visual Studio .NET design-time hosting window.
		/// Returns the HTML markup that is sent to the Microsoft Visual Studio .NET design-time hosting window to display the <see cref="C1WebInput" /> control on the designer surface.
		/// </summary>
		/// <returns>
		/// A string containing the HTML markup.
		/// </returns>
		public override string GetDesignTimeHtml()
		{
			return base.GetDesignTimeHtml();
		}

		internal static string ToHexColor(System.Drawing.Color c)
		{
			if (c != System.Drawing.Color.Empty)
			{
				// System colors are written as their current RGB in hex, for example "#D4D0C8",
				// because a system color name is not a valid HTML color.
				if (c.IsSystemColor)
				{
					return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
				}
				if (c.IsNamedColor)
				{
					return c.Name;
				}
				// ToArgb gives eight hex digits with alpha first; dropping two leaves RRGGBB, so
				// opaque red 0xFFFF0000 becomes "#ff0000".
				return ("#" + c.ToArgb().ToString("x").Substring(2));
			}
			// Color.Empty maps to an empty string so no color attribute is emitted.
			return "";
		}

		/// <summary>
		/// Return TRUE if supplied object contains empty-like value.
		/// </summary>
		/// <param name="aValue">Object to check.</param>
		/// <returns>TRUE if supplied object contains empty-like value.</returns>
		/// <exception cref="Exception">If types of aValue is not supported by this functions.</exception>
		internal static bool IsValueEmpty(object aValue)
		{
			// Null counts as empty; a value of any type not checked below throws instead of
			// returning false.
			if (aValue != null)
			{
				if (aValue is System.Drawing.Color)
				{
					return (System.Drawing.Color)aValue == System.Drawing.Color.Empty;
				}
				
				if (aValue is System.Web.UI.WebControls.Unit)
				{
					return (System.Web.UI.WebControls.Unit)aValue == System.Web.UI.WebControls.Unit.Empty;
				}
				
				if (aValue is string)
				{
					return (string)aValue == string.Empty;
				}
				
				if (aValue is System.Web.UI.WebControls.BorderStyle)
				{
					return (System.Web.UI.WebControls.BorderStyle)aValue == System.Web.UI.WebControls.BorderStyle.NotSet;
				}

				throw new Exception("IsValueEmpty. Type not found. Fatal error.");
			}
			return true;
		}
	}
}
