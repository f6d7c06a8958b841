using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 TabPanel extension 
    /// of the <see cref="IC1ControlFactory.TabPanel"/> method.
    /// </summary>
    public class TabPanel : Control, ISupportUpdater, IControlValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TabPanel"/> class.
        /// </summary>
        public TabPanel()
        {
            // SelectedIndex starts at -1, meaning no tab is selected. AutoSwitch and IsAnimated
            // start true, matching their attributes.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabPanel"/> class with the parsed settings.
        /// </summary>
        /// <param name="settings">The settings parsed from the source code.</param>
        public TabPanel(MVCControl settings)
        {
            // Initialize runs before ParsedSetting is assigned. A later ControlValue set therefore
            // sees the HTML-node case, whereas defaults set here never touch ControlValue.
            Initialize();
            ParsedSetting = settings;
        }

        private void Initialize()
        {
            AutoSwitch = true;
            IsAnimated = true;
            SelectedIndex = -1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether switch to tab by key.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the TabControl control expands and collapses nodes using animations.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets the selected tab index.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets the <see cref="Tab"/> collection.
        /// </summary>
        [C1Ignore]
        public IList<Tab> Tabs
        {
            get
            {
                return _GetTabs();
            }
        }

        /// <summary>
        /// Gets or sets the client side event handler that is called when the selected tab changed. 
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets the settings parsed from the source code.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        /// <summary>
        /// Gets or sets the value of the control as written in the source code.
        /// Outside HTML nodes, surrounding quotes are removed.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public string ControlValue
        {
            get
            {
                return _controlValue;
            }
            set
            {
                // For an HTML node the value is kept exactly as written. For code, one pair of
                // wrapping quotes is removed. For example, a value of "tabs" in quotes is stored
                // without them, while a lone quote character is stored as is because the length
                // check requires at least 2 characters.
                if (ParsedSetting != null && ParsedSetting.CodeType == BlockCodeType.HTMLNode)
                {
                    _controlValue = value;
                    return;
                }

                if (value != null && value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
                {
                    _controlValue = value.Substring(1, value.Length - 2);
                }
                else
                {
                    _controlValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the control.
        /// </summary>
        public override string Id
        {
            get
            {
                // In HTML node markup, the control value serves as the id.
                return ParsedSetting != null && ParsedSetting.CodeType == BlockCodeType.HTMLNode
                    ? ControlValue
                    : base.Id;
            }
            set
            {
                // Setting the id writes both the base id and ControlValue, so the two stay
                // aligned. A quoted id loses its quotes in ControlValue outside HTML nodes, but
                // base.Id keeps them.
                ControlValue = base.Id = value;
            }
        }

        /// <summary>
        /// Creates the client events supported by the control.
        /// </summary>
        protected override List<ClientEvent> CreateClientEvents()
        {
            // Only the selected-index event is listed, so it is the only client event this control
            // reports.
            return new[] { "OnClientSelectedIndexChanged" }
                .Select(eventName => new ClientEvent(eventName))
                .ToList();
        }

        /// <summary>
        /// Sets the id from the control value, as used by ASP.NET Core.
        /// </summary>
        public void CorrectIdForAspnetCore()
        {
            // A null ControlValue becomes an empty id rather than a null one.
            Id = ControlValue ?? string.Empty;
        }

        #region Ignored

        private IList<Tab> _tabs;
        private string _controlValue;

        private IList<Tab> _GetTabs()
        {
            // Created lazily, so Tabs is never null and always returns the same list instance.
            return _tabs ?? (_tabs = new List<Tab>());
        }
        #endregion
    }
}
