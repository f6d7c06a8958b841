/*
 * Supplies the design-time property editors and converters for a report. There are modal editors
 * that hand statement, data-source and expression editing to members of the report, a page-setup
 * editor that copies margins, orientation and paper size into the report's layout, and a converter
 * that turns unit-suffixed text into numbers. There is also a drop-down field picker, a
 * subreport-name converter, and an enum converter that sorts None first. The editors that call
 * into the report set its EditContext only for the length of that call and clear it in a finally
 * block. Property changes are bracketed with OnComponentChanging and OnComponentChanged calls.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.TalleRen;
using C1.FenleVel;

namespace C1.TalleRen.Design
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class StatementEditor : System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			if (ctx == null || ctx.Instance == null || ctx.PropertyDescriptor == null)
				return base.GetEditStyle(ctx);
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			var report = Util.GetReport(ctx) as TalleRen;
			if (report == null) 
				return value;

			try
			{
				// The context is stored on the report only while EditStatement runs, and the
				// finally block clears it even if that call throws.
				report.EditContext = ctx;
				return report.EditStatement(report, value as string);
			}
			finally
			{
				report.EditContext = null;
			}
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DataSourceEditor : System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			var report = (ctx == null ? null : ctx.Instance as C1.TalleRen.TalleRen);
			// The modal button is offered only when the report has an EditDataSource handler.
			// Otherwise the base style is used and EditValue returns the value unchanged.
			if (report != null && report.EditDataSource != null)
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(ctx);
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			var report = (ctx == null ? null : ctx.Instance as C1.TalleRen.TalleRen);
			if (report == null || report.EditDataSource == null)
				return value;

			// Bracket the EditDataSource call with OnComponentChanging/OnComponentChanged calls
			ctx.OnComponentChanging();
			try
			{
				report.EditContext = ctx;
				report.EditDataSource(report);
			}
			finally
			{
				report.EditContext = null;
			}
			ctx.OnComponentChanged();
			// Returns the report's current DataSource rather than the incoming value, so whatever
			// EditDataSource assigned becomes the property value.
			return report.DataSource;
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class LayoutEditor : System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			if (ctx == null || ctx.Instance == null || ctx.PropertyDescriptor == null)
				return base.GetEditStyle(ctx);
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null) 
				return value;
			var report = ctx.Instance as TalleRen;
			if (report == null) 
				return value;

			var cs = ctx.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
			ctx.OnComponentChanging();
			using (var dlg = new PageSetupDialog())
			{
				// Bracket changes to the Layout object with paired OnComponentChanging/OnComponentChanged calls
				bool bChanged = (cs == null);

				// bChanged starts true when there is no change service. In that case SetValue sets
				// nothing and returns false, so this start value keeps the result counted as
				// changed.
				dlg.PageSettings = report.Document.DefaultPageSettings;

				var printDoc = report._printDoc;
				var layout = report._layout;
				// A copy of the margins is kept so that Cancel can restore them after the metric
				// scaling below has changed the dialog's own margins object in place.
				System.Drawing.Printing.Margins marginsBefore = (System.Drawing.Printing.Margins)dlg.PageSettings.Margins.Clone();

				// In metric regions each margin is multiplied by 2.54 before the dialog opens, so
				// 100 becomes 254. The int cast truncates, so 33 becomes 83.
				if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
				{
					System.Drawing.Printing.Margins m = dlg.PageSettings.Margins;
					m.Left = (int)(m.Left * 2.54);
					m.Top = (int)(m.Top * 2.54);
					m.Right = (int)(m.Right * 2.54);
					m.Bottom = (int)(m.Bottom * 2.54);
				}

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					System.Drawing.Printing.Margins m = printDoc.DefaultPageSettings.Margins;

					// Margins in hundredths of an inch are scaled by 14.4 to 1440 units per inch,
					// so 100 becomes 1440. The non-short-circuit | makes every SetValue run even
					// after an earlier one has reported a change.
					bChanged = SetValue(cs, layout, "MarginLeft", m.Left * 14.4) | bChanged;
					bChanged = SetValue(cs, layout, "MarginRight", m.Right * 14.4) | bChanged;
					bChanged = SetValue(cs, layout, "MarginTop", m.Top * 14.4) | bChanged;
					bChanged = SetValue(cs, layout, "MarginBottom", m.Bottom * 14.4) | bChanged;
					bChanged = SetValue(cs, layout, "Orientation",
						dlg.PageSettings.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait) | bChanged;

					if (printDoc.PrinterSettings.PaperSizes.Count > 0)
					{
						System.Drawing.Printing.PaperKind kindAfter = printDoc.DefaultPageSettings.PaperSize.Kind;
						System.Drawing.Printing.PaperKind kindBefore = printDoc.PrinterSettings.DefaultPageSettings.PaperSize.Kind;
						// PaperSize is skipped only when the layout is Custom with both custom
						// dimensions zero and the chosen kind equals the printer's default kind.
						// Any other combination writes it.
						if ((layout.PaperSize != System.Drawing.Printing.PaperKind.Custom || layout.CustomHeight != 0 || 
							layout.CustomWidth != 0) || (kindAfter != kindBefore))
						{
							bChanged = SetValue(cs, layout, "PaperSize", kindAfter) | bChanged;
						}
					}
					
					// Ensure that Layout object is up to date.
					layout.UpdateFromPrintDoc();

					// Finish bracketing changes to the Layout object
					ctx.OnComponentChanged();

					// When anything changed, a clone of the layout is returned, so the property
					// receives a different object than the one passed in. Otherwise the original
					// value is returned.
					if (bChanged)
					{
					    return report.Layout.Clone();
					}
				}
				else
				{
					// Cancel undoes the in-place metric scaling by restoring the saved margins.
					dlg.PageSettings.Margins = marginsBefore;
				}
			}
			return value;
		}
		/// <summary>
		/// Sets one property through its descriptor and returns true only when the new value
		/// differs from the old one. Equal values, including both null, return false without
		/// calling OnComponentChanged. With a null component or no change service nothing is set,
		/// and an exception from the descriptor is swallowed and yields false.
		/// </summary>
		private bool SetValue(System.ComponentModel.Design.IComponentChangeService changeService, 
			object component, string propertyName, object value)
		{
			bool bResult = false;
			if (component != null && changeService != null)
			{
				try
				{
					changeService.OnComponentChanging(component, null);
					System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(component)[propertyName];
					if (property != null)
					{
						object objBefore = property.GetValue(component);
						if ((objBefore == null && value == null) ||
							(objBefore != null && objBefore.Equals(value)))
						{
							return false;
						}
						property.SetValue(component, value);
						changeService.OnComponentChanged(component, property, objBefore, value);
						bResult = true;
					}
				}
				catch
				{ //do nothing
				}
			}
			return bResult;
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PageUnitConverter : System.ComponentModel.DoubleConverter
	{
		/// <summary>
		/// Parses a unit-suffixed string into a rounded count of 1440 units per inch. The input is
		/// lower-cased and trimmed first, and units are tried in the order of _units.
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object value)
		{
			string s;
			object rt;

			// convert from string to float
			if (value is string)
			{
				s = ((string)value).ToLower().Trim();
				foreach (var u in _units)
				{
					// parse unit, create result
					int i = s.IndexOf(u);
					if (i > -1)
					{
						try
						{
							// The text before the first match of the unit is parsed by the base
							// converter. For example, "2.5cm" gives 2.5, then 2.5 * 1440 / 2.54 =
							// 1417.3, which rounds to 1417.
							s = s.Substring(0, i);
							var n = (double)base.ConvertFrom(ctx, ci, s);
							switch (u)
							{
								case "in": // inches
								case "\"":
									n = System.Math.Round((double)(n * (1440)));
									break;
								case "pt": // points (= 1/72 inch)
									// For example, 12pt gives 12 * 1440 / 72 = 240.
									n = System.Math.Round((double)(n * (1440) / 72));
									break;
								case "cm":
									n = System.Math.Round((double)(n * 1440 / 2.54));
									break;
								case "mm":
									n = System.Math.Round((double)(n * 1440 / 25.4));
									break;
								case "pix":
									// Pixels are taken at 300 per inch, so 300pix gives 1440.
									n = System.Math.Round((double)(n * 1440 / 300));
									break;
							}
							rt = n;
						}
						catch
						{
							// If the number part does not parse, the next unit is tried. When no
							// unit succeeds, the whole original string goes to the base converter
							// below.
							continue;
						}
						return rt;
					}
				}
			}

			// use parent class
			return base.ConvertFrom(ctx, ci, value);
		}
		private static string[] _units = { "in", "\"", "pt", "pix", "cm", "mm" };
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class TextFieldEditor : System.Drawing.Design.UITypeEditor
	{
		private static IWindowsFormsEditorService _edSvc;
		private static ListBox _listBox;

		/// <summary>
		/// The list box and editor service are static, so the list is built once and its handlers
		/// are wired a single time. The list's first entry opens the expression editor.
		/// </summary>
		public TextFieldEditor()
		{
			if (_listBox == null)
			{
				_listBox = new ListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.Click += new EventHandler(_listBox_Click);
				_listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			}
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			C1.TalleRen.TalleRen rpt = Util.GetReport(ctx);
			if (rpt == null)
				return System.Drawing.Design.UITypeEditorEditStyle.None;
			// Passing true to GetDBFieldList supplies the field names listed after the script
			// editor entry. With no fields, the modal expression editor is used directly.
			var fields = rpt._dataSource.GetDBFieldList(true);

			_listBox.Items.Clear();
			_listBox.Items.Add("(Script Editor...)");
			if (fields != null && fields.Length > 0)
			{
				foreach (var item in fields)
					_listBox.Items.Add(item);
			}

			if (fields == null || fields.Length == 0)
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (provider == null)
				return value;

			C1.TalleRen.TalleRen report = Util.GetReport(ctx);
			if (report == null) 
				return value;

			try
			{
				report.EditContext = ctx;

				// Calling GetEditStyle here refills the list from the current fields before it is
				// shown.
				switch (GetEditStyle(ctx))
				{
					case System.Drawing.Design.UITypeEditorEditStyle.Modal:
						return report.EditExpression(report, value as string);

					case System.Drawing.Design.UITypeEditorEditStyle.DropDown:
						_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
						if (_edSvc != null)
						{
							// pop down list and store selection into value (keep 
							// the index updated, since we need it in the handler)
							_edSvc.DropDownControl(_listBox);
							// The service is cleared once the drop-down closes, so later clicks or
							// key presses on the list have no effect.
							_edSvc = null;

							// return selection, or open dialog
							if (_listBox.SelectedIndex == 0)
							{
								return report.EditExpression(report, value as string);
							}
							else if (_listBox.SelectedIndex > 0)
							{
								// A chosen field name replaces value. Index -1, left by Escape,
								// keeps value as it was.
								value = _listBox.Text;
							}
						}
						break;
				}
				return value;
			}
			finally
			{
				// EditContext is cleared on every exit path, including the early returns inside
				// the switch.
				report.EditContext = null;
			}
		}
		private void _listBox_Click(object sender, EventArgs e)
		{
			// pop down list when clicked
			if (_edSvc != null)
				_edSvc.CloseDropDown();
		}
		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)13: // pop down list when enter is pressed
					if (_edSvc != null)
						_edSvc.CloseDropDown();
					break;

				case (char)27: // cancel selection when escape is pressed
					_listBox.SelectedIndex = -1;
					if (_edSvc != null)
						_edSvc.CloseDropDown();
					break;
			}
		}
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SubreportFieldConverter : System.ComponentModel.StringConverter
	{
		/// <summary>
		/// The None string maps to null in ConvertFrom, and null maps back to it in ConvertTo.
		/// </summary>
		private static string _strNull = C1.FenleVel.TalleRenStrings.None;

		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext ctx, Type type)
		{
			return (type == typeof(string) || base.CanConvertFrom(ctx, type));
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object value)
		{
			string nm = value as string;
			if (nm == null)
				return base.ConvertFrom(ctx, ci, value);
			if (nm == _strNull)
				return null;

			TalleRen report = Util.GetReport(ctx);
			if (report == null)
				return base.ConvertFrom(ctx, ci, value);

			// Names are matched case-insensitively in the current culture and the first match
			// wins. An unmatched name is passed to the base converter.
			foreach (TalleRen r in report.ReportList)
			{
				if (String.Compare(r.ReportName, nm, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					return r;
			}
			return base.ConvertFrom(ctx, ci, value);
		}
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext ctx, Type type)
		{
			return (type == typeof(string) || base.CanConvertTo(ctx, type));
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object value, Type type)
		{
			if (type == typeof(string))
			{
				if (value == null)
					return _strNull;
				if (value is TalleRen)
					return ((TalleRen)value).ReportName;
			}
			return base.ConvertTo(ctx, ci, value, type);
		}
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			return true;
		}
		/// <summary>
		/// The list starts with the None entry, followed by every report in ReportList except this
		/// one and any with an empty name. Because the values are exclusive, the grid offers only
		/// these choices.
		/// </summary>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			TalleRen report = Util.GetReport(ctx);
			if (report == null)
				return base.GetStandardValues(ctx);
			var list = new System.Collections.ArrayList();
			list.Add(_strNull);
			if (report.ReportList != null)
			{
				foreach (TalleRen r in report.ReportList)
				{
					if (!r.Equals(report))
					{
						string s = r.ReportName;
						if (s != null && s.Length > 0)
							list.Add(s);
					}
				}
			}

			return new System.ComponentModel.TypeConverter.StandardValuesCollection((string[])list.ToArray(typeof(string)));
		}
	}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class SortedEnumConverter : System.ComponentModel.EnumConverter
    {
        public SortedEnumConverter(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// A new comparer is built on each access, bound to this converter's enum type.
        /// </summary>
        protected override System.Collections.IComparer Comparer
        {
            get
            {
                return new EnumSortComparer(this);
            }
        }

        private class EnumSortComparer : System.Collections.IComparer
        {
            private const string c_None = "None";

            private SortedEnumConverter _converter;

            internal EnumSortComparer(SortedEnumConverter converter)
            {
                this._converter = converter;
            }

            /// <summary>
            /// A value not of the enum type compares by an empty name. A value named None sorts
            /// before everything else, and the rest are ordered by string.CompareTo on their names.
            /// For example, Right, None and Left sort as None, Left, Right.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (x == y)
                {
                    return 0;
                }
                string leftSide = string.Empty;
                string rightSide = string.Empty;
                if (x.GetType() == this._converter.EnumType)
                {
                    leftSide = Enum.GetName(this._converter.EnumType, x);
                }
                if (y.GetType() == this._converter.EnumType)
                {
                    rightSide = Enum.GetName(this._converter.EnumType, y);
                }
                if (string.Equals(leftSide, c_None))
                {
                    return -1;
                }
                if (string.Equals(rightSide, c_None))
                {
                    return 1;
                }

                return leftSide.CompareTo(rightSide);
            }
        }
    }
}
