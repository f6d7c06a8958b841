using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

using C1.Web.UI.Collections;

namespace C1.Web.UI.Interfaces
{
    /// <summary>
    /// Provides theme support functionality.
    /// </summary>
    public interface IC1ThemeSupport
    {
        /// <summary>
        /// An array containing predefined resource names for CSS files.
        /// </summary>
        string[] EmbeddedVisualStyles { get; }
        /// <summary>
		/// Specifies whether embedded visual style should be used.
        /// </summary>
        bool UseEmbeddedVisualStyles { get; set; }
        /// <summary>
        /// Gets or sets visual style name. For valid names, check <see cref="IC1ThemeSupport.EmbeddedVisualStyles"/> array.
        /// </summary>
        string VisualStyle { get; set; }
        /// <summary>
        /// Gets or sets file name and location of the CSS file used by the control running at design/build time.
        /// </summary>
        string VisualStylePath { get; set; }
        /// <summary>
        /// A file name of the CSS file.
        /// </summary>
        string StyleSheetFileName { get; }
        /// <summary>
        /// Gets name of the control.
        /// </summary>
        string ControlName { get; }

        /// <summary>
        /// A format string used to build resource names for the embedded style sheets.
        /// </summary>
        string ResourceNameFormatInternal
        {
            get;
        }

        /// <summary>
        /// Regsitrates the run-time stylesheets.
        /// </summary>
        /// <param name="beforeVisualStyle">A value indicating whether stylesheet should
        /// be registered before or after the visual style CSS file.</param>
        /// <remarks>
        /// Your control should call the method twice -- in its <i>PreRender</i> event handler
        /// with the parameter set to <b>true</b> and once again with the parameter set to <b>false</b> (in the <i>Render</i>
        /// event handler)
        /// </remarks>
        void RegisterRunTimeStyleSheets(bool beforeVisualStyle);
        /// <summary>
        /// Includes design-time stylesheets in the markup.
        /// </summary>
        /// <param name="writer">Output writer.</param>
        /// <param name="beforeVisualStyle">A value indicating whether stylesheet should
        /// be registered before or after the visual style CSS file.</param>
        /// <remarks>If this method is called, <see cref="IC1ThemeSupport.RegisterRunTimeStyleSheets"/> method
        /// should not be called since the stylesheets will be registered in the markup.</remarks>
        void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle);

        /// <summary>
        /// This method is called by the control if the visual style is changed during the runtime.
        /// </summary>
        void OnVisualStyleChanged();
    }

    /// <summary>
    /// A helper interface allowing controls consuming objects with a DataField property
    /// to get the client ID of the 'owner' (easier to use then searching the whole page).
    /// </summary>
    public interface IJsonSerializable
    {
        /// <summary>
        /// The client ID of the owner control, used by consumers of objects that have a DataField
        /// property so they do not have to search the whole page.
        /// </summary>
        string DataFieldClientId
        {
            get;
        }

        /// <summary>
        /// Writes this object's data field as JSON to the given writer.
        /// </summary>
        void RenderJsonDataField(HtmlTextWriter writer);
    }

    /// <summary>
    /// Interface declaring resolving the urls (<see cref="IC1ThemeSupport"/> used this interface
    /// for resolving stylesheet urls)
    /// </summary>
    public interface IC1UrlResolutionService
    {
        /// <summary>
        /// Resolves the url.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <returns></returns>
        string ResolveClientUrlOrResource(string relativeUrl);
    }

    /// <summary>
    /// Provides means for determining whether the object should be written into JSON output.
    /// </summary>
    public interface IJsonEmptiable
    {
        /// <summary>
        /// When true, the object will not be written into JSON output.
        /// </summary>
        bool IsEmpty { get; }
    }
}
