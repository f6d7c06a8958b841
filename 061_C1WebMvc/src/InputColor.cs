using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a color input element.
	/// </summary>
	public class InputColor : DropDown
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="InputColor"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		/// <param name="selector">The selector of the host element.</param>
		public InputColor(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
			// Runs after the DropDown constructor, so IsRequired = true here overrides any base
			// default.
			Initialize();
		}
		#endregion

		#region ** methods

		private void Initialize()
		{
			// Required and IsRequired share one value. Only IsRequired is serialized, because
			// Required carries [C1Ignore].
			IsRequired = true;
			ShowAlphaChannel = true;
		}
#endregion

#region ** property implementation

		/// <summary>
		/// Obsolete. Use <see cref="IsRequired"/> instead to avoid confusion with the HTML 'required' attribute.
		/// </summary>
		[Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Ignore]
		public bool Required
		{
			// Kept for older callers; it just forwards to IsRequired.
			get { return _GetRequired(); }
			set { _SetRequired(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a non-empty value can be removed from the input element.
		/// </summary>
		[DefaultValue(true)]
		public override bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the color picker shows an alpha channel editor.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowAlphaChannel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the text in element should be displayed as rgb/rgba string.
		/// </summary>
		public bool ShowColorString { get; set; }

		/// <summary>
		/// Gets or sets the name of the event handler to be called when the value property changes.
		/// </summary>
		[Json("valueChanged")]
		public string OnClientValueChanged { get; set; }

		/// <summary>
		/// Gets or sets the client-side function that is invoked when the user enters an invalid value.
		/// </summary>
		public string OnClientInvalidInput { get; set; }

		/// <summary>
		/// Gets or sets the current color.
		/// </summary>
		public Color? Value { get; set; }

		/// <summary>
		/// Gets or sets the colors shown in the palette.
		/// </summary>
		public List<Color> Palette { get; set; }

		private bool _GetRequired()
		{
			return IsRequired;
		}

		private void _SetRequired(bool value)
		{
			IsRequired = value;
		}
#endregion
    }
}
