// Written from their callers (plan106.md P5, package dforms-a): 106's C1PrintPreviewControlDesigner and 418's
// FenleVelPartDesignerBase, FenleVelPaneDesigner and PartDesigners call InitializeComplete at the end of Initialize,
// ask IsInsidePrintPreviewDialog (a preview control designed inside a C1PrintPreviewDialog gets no glyphs, a limited
// property list and no smart tag), and add a UiActionList to the smart tag (its "Enable Smart Designer" switch, the
// designer's EnableUI, as the other C1 designers offer). None of them stands in a part.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal abstract partial class FenleVelDesignerBase
	{
		private bool _initializeComplete;

		/// <summary>
		/// True when the designed control stands in a print preview dialog: among its parents, or nested in the dialog's
		/// designer (the dialog's designer adds its preview control to its nested container).
		/// </summary>
		internal bool IsInsidePrintPreviewDialog
		{
			get
			{
				if (Control != null && Util.GetParentPreviewDialog(Control) != null)
					return true;
				INestedSite site = Component != null ? Component.Site as INestedSite : null;
				INestedContainer nested = site != null ? site.Container as INestedContainer : null;
				return nested != null && nested.Owner is C1PrintPreviewDialog;
			}
		}

		/// <summary>True once the designer's Initialize has added its glyphs and action lists.</summary>
		internal bool IsInitializeComplete
		{
			get { return _initializeComplete; }
		}

		/// <summary>
		/// Ends a designer's Initialize: its glyphs, added by then, are placed over the control's current layout.
		/// </summary>
		protected void InitializeComplete()
		{
			_initializeComplete = true;
			if (Manager != null)
				Manager.UpdateGlyphsPositions();
		}
	}

	/// <summary>
	/// The smart tag's switch of the designer's glyphs and floaties ("Enable Smart Designer"), one undoable change.
	/// </summary>
	internal class UiActionList : DesignerActionList
	{
		private readonly FenleVelDesignerBase _designer;

		public UiActionList(FenleVelDesignerBase designer)
			: base(designer.Component)
		{
			_designer = designer;
		}

		public bool EnableUI
		{
			get { return _designer.EnableUI; }
			set
			{
				if (_designer.EnableUI == value)
					return;
				using (_designer.CreateChangeComponentSection(_designer.Component, "EnableUI"))
					_designer.EnableUI = value;
				DesignerActionUIService ui = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
				if (ui != null)
					ui.Refresh(Component);
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("EnableUI", "Enable Smart Designer", "Designer"));
			return items;
		}
	}
}
