using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Drawing2D;
using C1.FenleVel;
using System.Resources;
using System.Drawing.Imaging;
using C1.Web.Wijmo.Controls.Design.Properties;
using System.Drawing.Design;
using C1.Web.Wijmo.Controls.Localization;
using C1.Web.Wijmo.Controls.Design.WijMobile;
using C1.Web.Wijmo.Controls.Design.Localization;

#if NETCORE3
using C1ControlEditorService = C1.Web.UI.Design.C1WebControlEditorService;
using C1ControlEditorServiceType = C1.Web.UI.Design.IC1WebControlEditorService;
#else
using C1.Web.Wijmo.Controls.Design.LocalizableConverters;
using C1ControlEditorService = C1.Web.Wijmo.Controls.Design.UITypeEditors.C1ControlEditorService;
using C1ControlEditorServiceType = C1.Web.Wijmo.Controls.Design.UITypeEditors.IC1ControlEditorService;
#endif

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	using C1.Web.Wijmo.Controls.Base;
	using C1.Web.Wijmo.Controls.DorviRo;
	using C1.Web.Wijmo.Controls.Design.ControlDesigner;

	internal class DorviRoCoreDesignerActionList : DesignerActionListBase
	{
		private DesignerActionItemCollection items;
		private DorviRoCoreDesigner _designer;

		public DorviRoCoreDesignerActionList(DorviRoCoreDesigner designer)
			: base(designer)
		{
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (items == null)
			{
				items = new DesignerActionItemCollection();
				items.Add(new DesignerActionMethodItem(this, "EditSeriesList", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesList"), "", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesListDesc")));
				if (SupportSeriesStyles)
				{
					items.Add(new DesignerActionMethodItem(this, "EditSeriesStyles", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesStyles"), "", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesStylesDesc")));
					items.Add(new DesignerActionMethodItem(this, "EditSeriesHoverStyles", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesHoverStyles"), "", C1Localizer.GetString("DorviRoCore.SmartTag.SeriesHoverStylesDesc")));
				}
				if (SupportAnnotations)
				{
					items.Add(new DesignerActionMethodItem(this, "BuildAnnotations", C1Localizer.GetString("DorviRoCore.SmartTag.Annotations"), "", C1Localizer.GetString("DorviRoCore.SmartTag.AnnotationsDesc")));
				}
				AddBaseSortedActionItems(items);
			}
			return items;
		}

		internal virtual bool SupportAnnotations
		{
			get
			{
				return true;
			}
		}

		internal virtual bool SupportSeriesStyles
		{
			get
			{
				return true;
			}
		}

		internal override bool DisplayThemeSupport()
		{
			return false;
		}

		protected internal override bool SupportBootstrap()
		{
			return false;
		}

		#region Action List methods
		internal void EditSeriesList()
		{
			_designer.BuildSeriesList();
		}

		internal void EditSeriesStyles()
		{
			_designer.BuildSeriesStyles();

		}
		internal void EditSeriesHoverStyles()
		{
			_designer.BuildSeriesHoverStyles();
		}

		internal void BuildAnnotations()
		{
			_designer.BuildAnnotations();
		}
		#endregion

	}
}
