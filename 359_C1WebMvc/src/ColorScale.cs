using System;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Text.RegularExpressions;
using C1.JsonNet.Converters;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a JSON serializable class for color scale settings of the <see cref="MapLayerBase{T}"/>.
	/// </summary>
	public class ColorScale
	{
        #region ** fields
        IHtmlHelper _helper;
        string _binding;
        #endregion

        #region ** ctor
        /// <summary>
		/// Initializes a new instance of the <see cref="ColorScale"/> class.
		/// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> helper.</param>
        public ColorScale(IHtmlHelper helper)
		{
			Initialize();
            _helper = helper;
        }
		#endregion ** ctor

		#region ** object model
		string _GetBinding()
		{
			// Values that already start with a quote, or that contain "function(...)", pass
			// through unchanged. Anything else is wrapped in quotes, so "pop" becomes "\"pop\"". A
			// null value stays null.
			var regex = new Regex(@"function\(.*?\)");
			if (_binding != null && !_binding.StartsWith("\"") && !regex.IsMatch(_binding))
			{
				return "\"" + _binding + "\"";
			}
			return _binding;
		}

		void _SetBinding(string binding)
		{
			_binding = binding;
		}

		void Initialize()
		{
		}
		#endregion ** object model

		/// <summary>
		/// Used only inside the library. This constructor leaves the helper null.
		/// </summary>
		internal ColorScale() 
		{
			Initialize();
		}

        /// <summary>
        /// Gets or sets a function that takes a data item and returns the corresponding color value of that data item.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string Scale { get; set; }
        /// <summary>
		/// Gets or sets a function that takes a data item and returns the corresponding binding value of that data item.
		/// </summary>
		[JsonConverter(typeof(FunctionConverter))]
		public string Binding { get { return _GetBinding(); } set { _SetBinding(value); } }
		/// <summary>
		/// Gets or sets the color used for the shapes when the color scale function returns a null or empty color
		/// value.
		/// </summary>
		public string ColorUnknown { get; set; }
		/// <summary>
		/// Gets or sets an array of colors that are used by the color scale function to generate map colors.
		/// </summary>
		public string[] Colors { get; set; }
		/// <summary>
		/// Format place holder for the color bar.
		/// </summary>
		public string Format { get; set; }
	}
}
