using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Class for C1ContextMenu tag helper.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [LicenseProvider]
    public partial class Menu : MenuBase<object>
    {
        #region ** fields

        /// <summary>
        /// Internal list of items; it is not initialised here, so it stays null until assigned.
        /// </summary>
        internal List<MenuItem> MenuItems { get; set; }

        #endregion

        #region ** ctor

        /// <summary>
        /// Creates the instance of Menu class.
        /// </summary>
        public Menu(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // These defaults map each menu item's Header, Command and CommandParameter properties
            // by name.
            Command = new MenuCommand();
            DisplayMemberPath = "Header";
            CommandPath = "Command";
            CommandParameterPath = "CommandParameter";
            // Menu headers default to HTML, unlike the base column default of false; the
            // DefaultValue(true) below must stay in step.
            IsContentHtml = true;
            // Required marks have no meaning in a menu, so it is forced off.
            IsRequired = false;
        }

        #endregion

        #region ** object model
        /// <summary>
        /// Gets or sets a whether header is an HTML fragment. Defaults to true.
        /// </summary>
        /// <remarks>
        /// By default ContextMenu tag helper will generate the markup content as the HTML,
        /// if developers want to change the generated markup with the First tag "<". In this
        /// condition developers need to change the <see cref="Menu.IsContentHtml"/> to indicate
        /// the markup should be encoded or not.
        /// </remarks>
        [DefaultValue(true)]
        public override bool IsContentHtml
        {
            // The overrides only swap in the DefaultValue attributes for this type; get and set
            // pass straight through.
            get { return base.IsContentHtml; }
            set
            {
                base.IsContentHtml = value;
            }
        }

        /// <summary>
        /// Ignored in the menu.
        /// </summary>
        [DefaultValue(false)]
        public override bool IsRequired
        {
            get
            {
                return base.IsRequired;
            }
            set
            {
                base.IsRequired = value;
            }
        }
        #endregion ** object model
    }
}
