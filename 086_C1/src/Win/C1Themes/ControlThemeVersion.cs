#region Using directives.

using System.Windows.Forms;
using SmartAssembly.Attributes;

#endregion

namespace C1.Win.C1Themes
{
    /// <summary>
    ///@L<' Summary.
	/// <summary>
	/// Internal class required by theme system.
	/// It contains identifiers that are used to check compatibility.
	/// </summary>
    ///</summary>
    [DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        /// <summary>
        ///@L<' Summary.
		/// <summary>
		/// Min compatible version.
		/// </summary>
        ///</summary>
        public static readonly string Min = "1.0 4.0.20133.12";
        /// <summary>
        ///@L<' Summary.
		/// <summary>
		/// Current version.
		/// </summary>
        ///</summary>
        public static readonly string Current = "1.1 4.0.20141.20";
    }
}
