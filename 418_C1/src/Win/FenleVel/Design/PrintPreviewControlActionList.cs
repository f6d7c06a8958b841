/*
 * Provides the smart-tag panel for the print preview control, with three boolean toggles.
 * GetSortedActionItems lists the toggles by property name, and the panel then reads and writes the
 * matching public properties of this class. Getters read the control directly. Setters go through
 * _setValue, which assigns the value through the control's property descriptor rather than by
 * direct assignment.
 */
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Reflection;
    using SmartAssembly.Attributes;

    /// <summary>
    /// Smart tag list for PrintPreviewControl.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
    internal class PrintPreviewControlActionList : DesignerActionList
    {
        C1PrintPreviewControlDesigner _designer;

        public PrintPreviewControlActionList(C1PrintPreviewControlDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
        }

		/// <summary>
		/// Does nothing when there is no designer or control, or when the property is not found,
		/// and writes only when the new value differs from the current one.
		/// </summary>
		private void _setValue(string propName, object value)
		{
			if (_designer == null)
				return;
			C1PrintPreviewControl ctrl = _designer.Control;
			if (ctrl == null)
				return;

			PropertyDescriptor prop = TypeDescriptor.GetProperties(ctrl)[propName];
			if (prop != null && !prop.GetValue(ctrl).Equals(value))
				prop.SetValue(ctrl, value);
		}

        public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_designer == null)
				return null;

			DesignerActionItemCollection collection = new DesignerActionItemCollection();
			// Each item's name has to match a public property of this class, because items are
			// bound to properties by name.
			collection.Add(new DesignerActionPropertyItem("ToolBarsVisible", DesignStrings.PrintPreviewControl.Design.ToolBarsVisible));
			collection.Add(new DesignerActionPropertyItem("NavigationPanelVisible", DesignStrings.PrintPreviewControl.Design.NavigationPanelVisible));
			collection.Add(new DesignerActionPropertyItem("StatusBarVisible", DesignStrings.PrintPreviewControl.Design.StatusBarVisible));
			return collection;
        }

        public bool StatusBarVisible
        {
            get
            {
                return _designer.Control.StatusBarVisible;
            }
            set
            {
				_setValue("StatusBarVisible", value);
            }
        }

        public bool NavigationPanelVisible
        {
            get
            {
                return _designer.Control.NavigationPanelVisible;
            }
            set
            {
				_setValue("NavigationPanelVisible", value);
            }
        }

        public bool ToolBarsVisible
        {
            get
            {
                // Derived value: true when any preview action flag is set. Setting true replaces
                // any custom set of flags with AllReal, and setting false clears all flags.
                return _designer.Control.AvailablePreviewActions != FenleVelActionFlags.None;
            }
            set
            {
                if (value)
                    _setValue("AvailablePreviewActions", FenleVelActionFlags.AllReal);
                else
                    _setValue("AvailablePreviewActions", FenleVelActionFlags.None);
            }
        }
    }
}
