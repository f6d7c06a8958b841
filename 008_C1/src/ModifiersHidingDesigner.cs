/*
 * Adjusts the property list that the designer shows for its component. After the base filtering,
 * it adds one descriptor from DesignerPropertyProvider and replaces the Modifiers descriptor with
 * one built with BrowsableAttribute.No.
 */
using System.Windows.Forms;

using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;

using System.CodeDom;

using C1.C1DataExtender.SchemaExtender;


/// <summary>
/// Component designer which adds the extender property and hides the Modifiers property.
/// </summary>
internal class ModifiersHidingDesigner : ComponentDesigner {
	protected override void PostFilterProperties(IDictionary properties) {
		base.PostFilterProperties (properties);
		if (properties != null)
		{
			PropertyDescriptor desc;
			desc = DesignerPropertyProvider.CreateInstance(); 
			// Setting by name overwrites any descriptor already listed under that name, so no
			// duplicate entry is added.
			properties[desc.Name] = desc;
			PropertyDescriptor prop = properties["Modifiers"] as PropertyDescriptor;
			if (prop != null)
			{
				properties["Modifiers"] = BrowsableAttributeApplier.CreateProperty(prop, BrowsableAttribute.No);
			}
		}
	}
}
