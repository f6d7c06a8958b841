using C1.Win.Localization;
using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms.Design;

namespace C1.Win.Design
{
    /// <summary>
    /// Provides a list of design-time actions to the ShowAboutBox Action.
    /// </summary>
    public class ShowAboutBoxDesignerActionList : DesignerActionList
    {
        #region Fields

        private DesignerActionItemCollection _actionItems;
        private readonly ControlDesigner _designer;

        #endregion Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowAboutBoxDesignerActionList"/> class.
        /// </summary>
        /// <param name="designer">The designer whose about box is shown.</param>
        public ShowAboutBoxDesignerActionList(ControlDesigner designer)
            : base(designer.Control)
        {
            // The designer is kept so the action can forward to it; the list itself is tied to the
            // designer's Control.
            _designer = designer;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Returns the collection of DesignerActionItems in this list.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actionItems == null)
            {
                // The items are created once and reused on every later call.
                _actionItems = new DesignerActionItemCollection
                {
                    new DesignerActionMethodItem(this, "ShowAboutBox", GetDisplayName(_designer.Component.GetType().Name), "Information", true)
                };
            }
            return _actionItems;
        }

        private static string GetDisplayName(string val)
        {
            // This puts the component's short type name into the localized caption format.
            return string.Format(CultureInfo.CurrentCulture, DesignStrings.AboutVerbCaption, val);
        }

        #endregion Public Methods

        #region Methods Private

        private void ShowAboutBox()
        {
            // Designers that do not implement IAboutBoxProvider make the action do nothing.
            if (_designer is IAboutBoxProvider designer)
                designer.ShowAboutBox();
        }

        #endregion Methods Private
    }
}
