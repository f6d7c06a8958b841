/*
 * Supplies the smart-tag panel for the dropdown at design time. The dropdown designer creates it
 * with the dropdown, and GetSortedActionItems lists four property items and an about-box command.
 * The panel binds each property item by name to a property of this class. Reads go straight to the
 * dropdown, while writes go through TypeDescriptor.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
    internal class C1TrueDBDropdownActionList : DesignerActionList
    {
        private C1TrueDBDropdown _drop;
        private ISelectionService _selectionService;

        private TDBDropDesigner _owner;

        public C1TrueDBDropdownActionList(TDBDropDesigner owner, C1TrueDBDropdown dropdown, ISelectionService selectionService)
            :base(dropdown)
        {
            _owner = owner;
            _drop = dropdown;
            _selectionService = selectionService;
            // AutoShow asks the designer to open this panel by itself when the panel is created.
            AutoShow = true;
        }

        [AttributeProvider(typeof(System.ComponentModel.IListSource))]
        public object DataSource
        {
			get
            {
                // The value is read through the Frame base type's DataSource property.
                return ((Frame)_drop).DataSource;
            }
			set
            { 
				// Setting through the property descriptor, not the property itself, raises
				// component-change notifications, so the designer serializes the new value and can
				// undo it; a direct assignment would skip them.
				TypeDescriptor.GetProperties(_drop)["DataSource"].SetValue(_drop, value); 
            }
        }

        /// <summary>
        /// DataMemberFieldEditor lets the user pick a field name from the bound data source instead
        /// of typing it.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string ValueMember
        {
            get
            {
                return _drop.ValueMember;
            }
            set
            {
                TypeDescriptor.GetProperties(_drop)["ValueMember"].SetValue(_drop, value);
            }
        }

        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DisplayMember
        {
            get
            {
                return _drop.DisplayMember;
            }
            set
            {
                TypeDescriptor.GetProperties(_drop)["DisplayMember"].SetValue(_drop, value);
            }
        }

        public DropdownWidthEnum DropdownWidth
        {
            get
            {
                return _drop.DropdownWidth;
            }
            set
            {
                TypeDescriptor.GetProperties(_drop)["DropdownWidth"].SetValue(_drop, value);
            }
        }
        #region Methods

        /// <summary>
        /// Displays the dropdown's about box at designtime.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude=true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(_drop);
        }

        #endregion

        /// <summary>
        /// Each property item's first string must equal a public property name of this class,
        /// because the panel looks it up by reflection; the last string is the category that groups
        /// items in the panel.
        /// </summary>
        public override System.ComponentModel.Design.DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
            items.Add(new DesignerActionPropertyItem("DisplayMember", C1Localizer.GetString("Display Member"), "Enable"));
            items.Add(new DesignerActionPropertyItem("ValueMember", C1Localizer.GetString("Value Member"), "Enable"));
            items.Add(new DesignerActionPropertyItem("DropdownWidth", C1Localizer.GetString("Width"), "Width"));

            // The method item finds ShowAboutBox by name, and the final true also lists it as a
            // designer verb.
            items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1Localizer.GetString("About C1TrueDBDropdown"), "About", true));
            return items;
        }
    }
}
