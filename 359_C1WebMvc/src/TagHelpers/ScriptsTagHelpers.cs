// Written from their callers (the MultiRow, Olap and FlexSheet assemblies derive their c1-scripts tag from
// ScriptsTagHelper and their bundle tags from BundlesTagHelper, overriding Bundles, InitOwnerTypes and OwnerTypePrefix):
// the tag that writes the script reference of a page's controls (the Scripts component that Html.C1().Scripts()
// builds) and the base of the tags nested in it that add an assembly's bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Renders the script reference of the controls' resources.
    /// </summary>
    [HtmlTargetElement("c1-scripts")]
    public class ScriptsTagHelper : ComponentTagHelper<Component>
    {
        /// <summary>
        /// Gets or sets the culture whose scripts are added.
        /// </summary>
        public string Culture
        {
            get { return ((Scripts)TObject).Culture; }
            set { ((Scripts)TObject).Culture = value; }
        }

        /// <summary>
        /// Creates the Scripts component.
        /// </summary>
        protected override Component GetObjectInstance(object parent = null)
        {
            return new Scripts(HtmlHelper);
        }

        internal override void FillContent(TagHelperOutput output, string content)
        {
            // the tag itself is replaced by the script reference
            output.TagName = null;
            output.Content.SetHtmlContent(content);
        }
    }

    /// <summary>
    /// The base of the tags that add bundles of an assembly's scripts to the enclosing &lt;c1-scripts&gt;.
    /// </summary>
    public abstract class BundlesTagHelper : TagHelper
    {
        /// <summary>
        /// Gets or sets the names of the bundles to add, separated by commas; when empty all the assembly's are added.
        /// </summary>
        public virtual string Bundles { get; set; }

        /// <summary>
        /// Gets the bundles added when <see cref="Bundles"/> names none.
        /// </summary>
        protected abstract IEnumerable<Type> InitOwnerTypes { get; }

        /// <summary>
        /// Gets the full name of the type whose nested types are the bundles that <see cref="Bundles"/> names.
        /// </summary>
        protected abstract string OwnerTypePrefix { get; }

        /// <summary>
        /// Adds the bundles to the enclosing scripts and writes nothing itself.
        /// </summary>
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            object parent;
            context.Items.TryGetValue(BaseTagHelper<Component>.ParentKey, out parent);
            var scripts = parent as Scripts;
            if (scripts != null)
            {
                scripts.OwnerTypes.AddRange(GetOwnerTypes());
            }
            output.SuppressOutput();
        }

        private IEnumerable<Type> GetOwnerTypes()
        {
            if (string.IsNullOrWhiteSpace(Bundles))
            {
                return InitOwnerTypes;
            }
            var assembly = GetType().Assembly;
            return Bundles.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0)
                .Select(n => assembly.GetType(OwnerTypePrefix + "+" + n, false, true)
                    ?? WebResources.WebResourcesHelper.Assembly.GetType(OwnerTypePrefix + "+" + n, false, true))
                .Where(t => t != null).ToList();
        }
    }
}
