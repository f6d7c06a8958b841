// Written from their callers (106's src/Design: C1PrintPreviewControlDesigner, FormatTabPreviewAndPlayForm,
// PreviewPaneExportForm; 418's FenleVelPartDesignerBase, FenleVelPaneDesigner, PartDesigners, PreviewPaneBehaviorForm):
// the members of the preview's designer base (PaneDesign.cs) that its subclasses and forms use and no part holds:
// whether the designed control stands in a C1PrintPreviewDialog being designed (there the dialog's designer nests the
// preview control and the parts show no glyphs), the end of a subclass's Initialize (the glyphs it added are placed),
// and the designer as the service provider a property editor's context asks (067's TypeDescriptorContextImpl).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal abstract partial class FenleVelDesignerBase : IServiceProvider
	{
		/// <summary>
		/// True when the designed control is part of a C1PrintPreviewDialog: one of its parents is the dialog, or the
		/// control is sited in the nested container of the dialog's designer.
		/// </summary>
		internal bool IsInsidePrintPreviewDialog
		{
			get
			{
				for (Control c = Control; c != null; c = c.Parent)
					if (c is C1PrintPreviewDialog)
						return true;
				for (IComponent comp = Component; comp != null; )
				{
					INestedContainer nc = comp.Site == null ? null : comp.Site.Container as INestedContainer;
					if (nc == null)
						return false;
					if (nc.Owner is C1PrintPreviewDialog)
						return true;
					comp = nc.Owner;
				}
				return false;
			}
		}

		/// <summary>Called by a subclass at the end of its Initialize: places the glyphs it has added.</summary>
		protected void InitializeComplete()
		{
			if (_manager != null)
				_manager.UpdateGlyphsPositions();
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}
	}
}
