/*
 * Supplies a drop-down property editor whose only customization tells the base editor to host a
 * C1PageSettingsEditorControl.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.BeldaTor.Design;

namespace C1.FenleVel.Design
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1PageSettingsEditor : DropDownEditorBase
	{
		protected override Type GetControlType()
		{
			return typeof(C1PageSettingsEditorControl);
		}
	}
}
