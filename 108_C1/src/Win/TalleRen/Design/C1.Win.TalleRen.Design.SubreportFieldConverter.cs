/*
 * Lets a property grid pick another report by name, offering a drop-down of report names plus a
 * localized empty entry. ConvertTo turns a TalleRen into its ReportName and null into the empty
 * entry. ConvertFrom maps text back by searching the owning report's ReportList. Both the search
 * and the list rely on ReportLocator to find that owning report from the descriptor context. When
 * no report is found, the base string conversion is used.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.TalleRen.Design
{
	#region SubreportFieldConverter

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class SubreportFieldConverter : StringConverter
	{

		/// <summary>
		/// This text stands for no selection and converts to and from null.
		/// </summary>
		static string _none = Metafile.Util.Localization.C1Localizer.GetString("(none)");

		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			return (type == typeof(string)) || base.CanConvertFrom(ctx, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object value)
		{
			string s = value as string;
			if (s == null) return base.ConvertFrom(ctx, ci, value);
			// Ordinal equality, so only the exact localized text clears the value.
			if (s == _none) return null;
			TalleRen report = ReportLocator.ResolveReport(ctx);
			if (report == null) return base.ConvertFrom(ctx, ci, value);
            foreach (TalleRen rpt in report.ReportList)
			{
				// Case-insensitive under the current culture, and the first match in list order
				// wins: "sales" selects a report named "Sales".
				if (string.Compare(rpt.ReportName, s, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					return rpt;
			}
			return base.ConvertFrom (ctx, ci, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
		{
			return (type == typeof(string)) || base.CanConvertTo(ctx, type);
		}

		public override object ConvertTo(ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object value, Type type)
		{
			if (type == typeof (string))
			{
				if (value == null)
					return _none;
				else if (value is TalleRen)
					return ((TalleRen)value).ReportName;
			}
			return base.ConvertTo (ctx, ci, value, type);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			// Exclusive values limit the grid to the listed entries instead of free text.
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			TalleRen report = ReportLocator.ResolveReport(ctx);
			if (report == null)
				return base.GetStandardValues (ctx);

			ArrayList l = new ArrayList();
			// The empty entry always comes first.
			l.Add(_none);
			if (report.ReportList != null)
                foreach (TalleRen rpt in report.ReportList)
					if (!rpt.Equals(report))
					{
						string n = rpt.ReportName;
						if (n != null && n.Length > 0)
							l.Add (n);
					}
			string[] vs = (string[]) (l.ToArray(typeof(string)));
			return new TypeConverter.StandardValuesCollection(vs);
		}
	}

	#endregion

	#region ReportLocator

	internal class ReportLocator
	{
		static internal TalleRen ResolveReport (ITypeDescriptorContext ctx)
		{
			if (ctx == null)
				return null;
			object value = ctx.Instance;
			// Wrapped instances are replaced by their real property owner before the type checks.
			if (value is ICustomTypeDescriptor)
				value = ((ICustomTypeDescriptor)value).GetPropertyOwner (ctx.PropertyDescriptor);

			TalleRen report = value as TalleRen;

			// If the value matches more than one type, the last matching check sets the report.
			if (value is Field)
				report = ((Field)value).ParentReport;
			if (value is Section)
				report = ((Section)value).ParentReport;
			if (value is Group)
				report = ((Group)value).ParentReport;
			if (value is DataSource)
				report = ((DataSource)value).ParentReport;
			if (value is Layout)
				report = ((Layout)value).ParentReport;

			// Other types are handled if they expose a public ParentReport property. If it is
			// missing or does not hold a TalleRen, the result is null.
			if (report == null && value != null)
			{
				PropertyInfo pi = value.GetType().GetProperty("ParentReport");
				if (pi != null)
					report = pi.GetValue(value, null) as TalleRen;
			}

			return report;
		}
	}
	#endregion

}
