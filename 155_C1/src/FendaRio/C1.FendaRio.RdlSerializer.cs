/*
 * Picks and drives the RDL format when a report definition is read or written. A static registry
 * pairs each supported RDL version with its XML namespace and the report class to build. Before
 * deserializing, the root element of the stream is inspected to learn the namespace, and the
 * stream position is put back afterwards. That namespace either creates a new report through
 * reflection or is checked against an existing report before the base Serializer fills it in.
 * Colors and dates get RDL-specific text converters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Reflection;

using C1.FenleVel.Serialization;
using C1.FenleVel;

namespace C1.FendaRio
{
	internal class RdlSerializer : Serializer
	{
		#region RDL version related structures

		/// <summary>
		/// Holds one registry entry. Entries built by GetRdlFormatInfo for an unregistered
		/// namespace carry RdlFormatVersion.Unknown and a null ReportType.
		/// </summary>
		public class RdlFormatInfo
		{
			private RdlFormatVersion _rdlVersion;
			private string _rdlNamespace;
			private Type _reportType;

			public RdlFormatInfo(RdlFormatVersion rdlVersion, string rdlNamespace, Type reportType)
			{
				_rdlVersion = rdlVersion;
				_rdlNamespace = rdlNamespace;
				_reportType = reportType;
			}


			public RdlFormatVersion RdlVersion
			{
				get { return _rdlVersion; }
			}

			public string RdlNamespace
			{
				get { return _rdlNamespace; }
			}

			public Type ReportType
			{
				get { return _reportType; }
			}
		}

		public class RdlFormatInfoList : List<RdlFormatInfo>
		{
			/// <summary>
			/// Scans the list in order and returns the first entry whose namespace matches ignoring
			/// case, or null when none matches.
			/// </summary>
			public RdlFormatInfo FindByRdlNamespace(string rdlNamespace)
			{
				foreach (RdlFormatInfo info in this)
				{
					if (string.Compare(info.RdlNamespace, rdlNamespace, true) == 0)
					{
						return info;
					}
				}
				return null;
			}

			public RdlFormatInfo FindByRdlVersion(RdlFormatVersion rdlVersion)
			{
				foreach (RdlFormatInfo info in this)
				{
					if (info.RdlVersion == rdlVersion)
					{
						return info;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Both registered versions map to the same report class, so only the namespace tells them
		/// apart on load and save. The list exists here because static field initializers run
		/// before the static constructor body.
		/// </summary>
		static RdlSerializer()
		{
			s_RdlFormats.Add(new RdlFormatInfo(
				RdlFormatVersion.RDL2008,
				"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition",
				typeof(C1.FendaRio.Rdl2008.FendaRioReport)));
			s_RdlFormats.Add(new RdlFormatInfo(
				RdlFormatVersion.RDL2010,
				"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition",
				typeof(C1.FendaRio.Rdl2008.FendaRioReport)));
		}

		private static readonly RdlFormatInfoList s_RdlFormats = new RdlFormatInfoList();

		#endregion

		#region Types

		private class RdlColorTypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				System.Drawing.Color c;
				// An unparseable color string yields null rather than an exception.
				if (!GraphicsUtils.TryParseRdlColor(str, out c))
				{
					return null;
				}
				return c;
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return GraphicsUtils.ColorToRdlString((System.Drawing.Color)o);
			}
		}

		private class DateTimeTypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				DateTime result;
				if (DateTime.TryParse(str, out result))
				{
					return result;
				}
				return null;
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				if (o == null)
				{
					return string.Empty;
				}
				// The "o" round-trip format keeps full precision and the DateTimeKind offset, and
				// it is parsed back by DateTime.TryParse in ObjFromString.
				return ((DateTime)o).ToString("o");
			}
		}

		private static readonly RdlColorTypeConverter s_RdlColorTypeConverter = new RdlColorTypeConverter();
		private static readonly DateTimeTypeConverter s_DateTimeTypeConverter = new DateTimeTypeConverter();

		#endregion

		/// <summary>
		/// Output is indented by two characters. Elements and attributes the object model does not
		/// know are skipped rather than failing the load, and the root gets no ref attribute.
		/// </summary>
		public RdlSerializer()
		{
			this.Formatting = Formatting.Indented;
			this.Indentation = 2;
			this.SkipUknownAttributes = true;
			this.SkipUknownElements = true;
			SerializeRefAttrForRoot = false;
		}

		#region Override Serializer members

		/// <summary>
		/// We suppress serialization of the types of object in RDL format
		/// since the types are result value of currently loaded format which
		/// brings no information as both FendaRioReport class and element name in serialied
		/// form are fixed and never change.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="o"></param>
		/// <param name="typeSerialization"></param>
		protected override void SerializeTypeName(XmlTextWriter writer, object o, C1TypeSerializationEnum typeSerialization)
		{
		}

		/// <summary>
		/// Only an exact Color or DateTime type is swapped for the RDL converters. Every other type
		/// falls back to the base choice.
		/// </summary>
		protected override TypeConverter GetTypeConverter(Type type)
		{
			if (type == typeof(System.Drawing.Color))
			{
				return s_RdlColorTypeConverter;
			}

			if (type == typeof(DateTime))
			{
				return s_DateTimeTypeConverter;
			}

			return base.GetTypeConverter(type);
		}

		#endregion

		#region Report loading/saving

		private static readonly Type[] s_SubreportConstructorTypes1 = new Type[] { typeof(bool) };
		private static readonly Type[] s_SubreportConstructorTypes2 = new Type[] { typeof(string) };

		/// <summary>
		/// Detects the format, rejects streams with no format or an unregistered namespace, builds
		/// a report of the registered type and then deserializes into it from the restored stream
		/// position.
		/// </summary>
		internal static FendaRioReportBase LoadReport(Stream stream, bool asSubreport, string info)
		{
			RdlFormatInfo fi = GetRdlFormatInfo(stream);

			if (fi == null)
			{
				throw new Exception(C1.FenleVel.Localization.Strings.FendaRioReportStrings.Serializer.Errors.CannotDetermineRdlFormat);
			}

			if (fi.RdlVersion == RdlFormatVersion.Unknown)
			{
				throw new Exception(string.Format(C1.FenleVel.Localization.Strings.FendaRioReportStrings.Serializer.Errors.UnknownRdlFormat, fi.RdlNamespace));
			}

			FendaRioReportBase report;

			// A subreport is built with the single-bool constructor, passing true, so it gets no
			// document or warnings of its own. A top-level report is built with the single-string
			// constructor, which receives the creator info.
			if (asSubreport)
			{
				report = (FendaRioReportBase)fi.ReportType.GetConstructor(
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, s_SubreportConstructorTypes1, null).
					Invoke(new object[] { asSubreport });
			}
			else
			{
				report = (FendaRioReportBase)fi.ReportType.GetConstructor(
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, s_SubreportConstructorTypes2, null).
					Invoke(new object[] { info });
			}

			// The serializer comes from the report itself, so any types that its InitSerializer
			// override registers are known during deserialization.
			report.CreateSerializer().Deserialize(stream, report);

			return report;
		}

		internal static FendaRioReportBase LoadReport(string fileName, bool asSubreport, string info)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				return LoadReport(stream, asSubreport, info);
			}
		}

		public static RdlFormatInfo GetRdlFormatInfo(Stream stream)
		{
			// The position is restored in finally even when the root check returns early, so
			// callers can deserialize from the same start. The stream must therefore support
			// seeking.
			long pos = stream.Position;

			try
			{
				XmlTextReader reader = new XmlTextReader(stream);
				reader.WhitespaceHandling = WhitespaceHandling.Significant;
				reader.XmlResolver = null;

				reader.MoveToContent();
				// Name includes any prefix, so only an unprefixed root named Report is accepted.
				if (reader.Name != "Report")
				{
					return null;
				}

				string ns = null;
				while (reader.MoveToNextAttribute())
				{
					// Only the default namespace declaration has LocalName "xmlns"; a prefixed
					// declaration like xmlns:a has LocalName "a" and is ignored.
					if (reader.LocalName == "xmlns")
					{
						ns = reader.Value;
						break;
					}
				}

				if (ns == null)
				{
					return null;
				}

				RdlFormatInfo fi = s_RdlFormats.FindByRdlNamespace(ns);
				if (fi != null)
				{
					return fi;
				}

				return new RdlFormatInfo(RdlFormatVersion.Unknown, ns, null);
			}
			finally
			{
				stream.Position = pos;
			}
		}

		public static string GetRdlXmlNamespacce(RdlFormatVersion rdlVersion)
		{
			RdlFormatInfo fi = s_RdlFormats.FindByRdlVersion(rdlVersion);
			if (fi == null)
			{
				// Any version missing from the registry, Unknown included, throws here.
				throw new ArgumentException();
			}
			return fi.RdlNamespace;
		}

		public static FendaRioReportBase LoadReport(Stream stream)
		{
			return LoadReport(stream, false, null);
		}

		public static FendaRioReportBase LoadReport(string fileName)
		{
			return LoadReport(fileName, false, null);
		}

		public void LoadReport(Stream stream, FendaRioReportBase report)
		{
			RdlFormatInfo fi = GetRdlFormatInfo(stream);
			
			if (fi == null)
			{
				throw new Exception(C1.FenleVel.Localization.Strings.FendaRioReportStrings.Serializer.Errors.CannotDetermineRdlFormat);
			}

			if (fi.RdlVersion == RdlFormatVersion.Unknown)
			{
				throw new Exception(string.Format(C1.FenleVel.Localization.Strings.FendaRioReportStrings.Serializer.Errors.UnknownRdlFormat, fi.RdlNamespace));
			}

			// The report must accept the detected version before it is assigned. The RdlVersion
			// setter repeats the same check.
			if (!report.IsRdlVersionSupported(fi.RdlVersion))
			{
				throw new Exception(
					string.Format(C1.FenleVel.Localization.Strings.FendaRioReportStrings.Serializer.Errors.RdlVersionsDoNotMatch,
					report.GetType().Name, fi.RdlVersion));
			}

			report.RdlVersion = fi.RdlVersion;
			Deserialize(stream, report);
		}

		public void LoadReport(string fileName, FendaRioReportBase report)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadReport(stream, report);
			}
		}

		public void SaveReport(Stream stream, FendaRioReportBase report)
		{
			Serialize(stream, report);
		}

		public void SaveReport(string fileName, FendaRioReportBase report)
		{
			// FileMode.Create truncates an existing file before the report is written.
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				SaveReport(stream, report);
			}
		}
		
		#endregion
	}
}
