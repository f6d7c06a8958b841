/*
 * Designer for the TalleRenViewer web control. Initialize keeps a typed reference to the component
 * and asks for design-time HTML only after load completes; GetDesignTimeHtml shows a gray notice
 * in mobile mode, and errors show a localized placeholder. The designer uses a preview control,
 * allows resizing and caches its action lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.TalleRenViewer;

namespace C1.Web.Wijmo.Controls.Design.TalleRenViewer
{
	public class TalleRenViewerDesigner : C1ControlDesinger
	{
		private DesignerActionListCollection _actions;
		private C1.Web.Wijmo.Controls.TalleRenViewer.TalleRenViewer _control;

		private C1.Web.Wijmo.Controls.TalleRenViewer.TalleRenViewer ReportViewerControl
		{
			get { return (C1.Web.Wijmo.Controls.TalleRenViewer.TalleRenViewer)Component; }
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					// The collection is built on the first get and reused, with the base lists
					// first and the viewer list last.
					_actions = new DesignerActionListCollection();
					_actions.AddRange(base.ActionLists);
					_actions.Add(new TalleRenViewerActionList(this));
				}
				return _actions;
			}
		}

		public override string GetDesignTimeHtml()
		{
			// _control is set in Initialize, so this relies on Initialize having run first.
			if (_control.WijmoControlMode == Wijmo.Controls.WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}
			return base.GetDesignTimeHtml();
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);

			_control = component as C1.Web.Wijmo.Controls.TalleRenViewer.TalleRenViewer;
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// Every rendering error yields the same localized placeholder, whatever the exception.
			return CreatePlaceHolderDesignTimeHtml(Localization.C1Localizer.GetString("Base.Exception.ErrorDesignTimeHtml"));
		}
	}
}
