/*
 * Builds the nav bar's designer smart-tag panel from two property entries, both forwarding to the
 * designer passed to the constructor. Choosing a button value hands it to the designer's
 * AddOutlookButton, and the toggle reads and writes the designer's _enableUI field.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1NavBarActionList : DesignerActionList
	{
		private C1NavBarDesigner _designer;
		private C1NavBarOutlookButton _lastAdded;

		internal C1NavBarActionList(C1NavBarDesigner parent)
			: base(parent.Component)
		{
			_designer = parent;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection collection = new DesignerActionItemCollection();
			// The first argument must match a public property name on this class, since the
			// designer-action service binds each item to it by name.
			collection.Add(new DesignerActionPropertyItem("OutlookButton", CommandStrings.Design.AddNavButtonActionText, "OutlookButtons"));
			collection.Add(new DesignerActionPropertyItem("EnableUI", CommandStrings.Design.EnableSmartDesigner, "Appearance", string.Empty));
			return collection;
		}

		[DefaultValue(C1NavBarOutlookButton.None)]
		public C1NavBarOutlookButton OutlookButton
		{
			get
			{
				// Reports only the last value chosen here, not any state read from the designer.
				return _lastAdded;
			}
			set 
			{ 
				// add the button.
				_designer.AddOutlookButton(value); 
				_lastAdded = value;
			}
		}

		public bool EnableUI
		{
			get
			{
				return _designer._enableUI;
			}
			set 
			{
				// Writes only when the value differs.
				if( value != EnableUI ) 
				{
					_designer._enableUI = value;
				}
			}
		}
	}
}
