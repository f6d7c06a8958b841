/*
 * Base for dashboard layouts: Render writes the layout's HTML markup and then calls base.Render.
 * RenderMarkup buffers whatever WriteElements produces in a StringWriter and wraps it in one
 * container div. Subclasses override WriteElements to walk their tiles and call
 * CreateTileContentElement for each one. DashboardLayout calls RenderMarkup directly from its own
 * Render.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using System.Text.Encodings.Web;
using System.IO;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class for dashboard layout types.
    /// </summary>
    [Scripts(typeof(Nav))]
    public abstract class LayoutBase : Service
    {
        #region object model

        /// <summary>
        /// For internal use only.
        /// </summary>
        [Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string UniqueId
        {
            get
            {
                return base.UniqueId;
            }
        }

        /// <summary>
        /// Renders markup of the specified helper.
        /// </summary>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // Writing the markup first places the tile content before the output of base.Render.
            RenderMarkup(writer);
            base.Render(writer, encoder);
        }

        // Renders html markup of the layout.
        internal void RenderMarkup(TextWriter htw)
        {
            // Buffering lets the method check whether anything was written before it emits the
            // wrapper.
            using (var sw = new StringWriter())
            {
                WriteElements(sw);

                var content = sw.ToString();
                // If WriteElements wrote nothing, as with the empty base implementation or a
                // layout with no tiles, no wrapper div is written at all.
                if (content.Length > 0)
                {
                    htw.Write(string.Format("<div class=\"wj-dl-conts-container\">{0}</div>", content));
                }
            }
        }

        // Renders html markup of the layout.
        internal virtual void WriteElements(StringWriter sw)
        {
        }
        #endregion object model

        #region private
        internal virtual void CreateTileContentElement(TextWriter sw, Tile tile)
        {
            // Each tile is given the value of NewUniqueId, which is read once per tile.
            tile.CreateContentElement(sw, NewUniqueId);
        }
        #endregion private

        #region override
        internal override string ClientSubModule
        {
            get
            {
                // Uses the same "nav." prefix as Accordion and DashboardLayout.
                return "nav.";
            }
        }
        #endregion override

        private void Initialize()
        {
        }
        #region ctor
        protected LayoutBase(IHtmlHelper helper) : base(helper)
        {
            Initialize();
        }
        #endregion ctor
    }
}
