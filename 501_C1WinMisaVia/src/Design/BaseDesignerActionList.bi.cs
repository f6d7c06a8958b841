/*
 * Supplies the smart-tag items shared by every designer derived from BaseDesigner: an EnableUI
 * check box that writes through the designer's EnableUI, and an About entry that opens the about
 * box for the component.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Licensing;
using C1.Win.MisaVia.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// Designer action for base schedule designers.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class BaseDesignerActionList : DesignerActionList
    {
        /// <summary>
        /// Stays empty when the designer has no control, which leaves the About item with an empty
        /// caption.
        /// </summary>
        private string _aboutTitle = "";
        private string _componentFullName = "";
        protected BaseDesigner _bd;

        #region Constructor
        /// <summary>
        /// The list is bound to the designer's component, and _bd gives property items and derived
        /// lists access to the designer.
        /// </summary>
        internal BaseDesignerActionList(BaseDesigner bd)
			: base (bd.Component)
		{
            _bd = bd;
            if (_bd.Control != null)
            {
                _aboutTitle = string.Format(DesignStrings.About.AboutFmt, _bd.Control.GetType().Name);
                _componentFullName = _bd.Control.GetType().FullName;
            }
		}
        #endregion

        #region Actions

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // Item names must match public properties of this list, so "EnableUI" binds to the
            // EnableUI property below.
            items.Add(new DesignerActionPropertyItem("EnableUI", DesignStrings.DesignActions.EnableUI, "OtherCategory"));
            // The final true also offers the About action as a designer verb.
            items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", _aboutTitle, "About", true));

            return items;
        }

        public bool EnableUI
        {
            get { return _bd.EnableUI; }
            // Forwards to the designer, which reports the change through the component change
            // service.
            set { _bd.EnableUI = value; }
        }

        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(_bd.Component);
        }

        #endregion
    }
}
