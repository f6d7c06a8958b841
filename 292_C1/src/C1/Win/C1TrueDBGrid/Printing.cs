// The grid's printing classes that 131's PrintInfo calls and that stand in no part under the grid's namespace (the
// list's, 104, take the list): written from PrintInfo's calls, over the list's assembly where it holds the work once
// (its progress window, the probing of the preview and export assemblies, the print engine C1.FenleVelClient).
// - C1PrintProgress: the list's progress window, made with the grid's culture; CanCancel turns its Cancel on or off.
// - ReflectedPreview: the preview, print and export through the rendering assemblies found by the list's probe
//   (C1.TalleRen.4 / C1.Win.TalleRen.4, built by 155_C1 and 106_C1WinFenleVel, loaded by name): the preview shows the
//   engine's document in 106's C1PrintPreviewControl inside the grid's preview form, as the list's preview does.
// - C1PrintTrueDBGridNew: the grid's document: the page header and footer texts, the grid's caption, then a table of
//   each split's visible columns: the captions (when the grid shows column headers), a row a record with the cells'
//   display texts (value items, number formats), and the column footers (when shown).
// - PrintOptionsForm: the list's print options dialog (the same controls and choices; the grid's PrintInfo reads its
//   controls), taking and giving the grid's PrintInfo enums (of the same values), localized with the grid's strings.
// - C1TrueDBGridPrintOptionsFormDropDownEditor: the designer's drop-down of option forms deriving from PrintOptionsForm.
// - Frame.AddStyle: a style of the grid's style context (PrintInfo's page header and footer styles).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVelClient;

namespace C1.Win.C1TrueDBGrid
{
	internal class C1PrintProgress : C1.Win.C1List.C1PrintProgress
	{
		public C1PrintProgress(CultureInfo culture)
		{
			if (culture != null)
				RightToLeft = culture.TextInfo.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
		}

		/// <summary>Once the document is built, the Cancel button is turned off.</summary>
		public bool CanCancel
		{
			get { return CancelButton != null && ((Control)CancelButton).Enabled; }
			set
			{
				if (CancelButton != null)
					((Control)CancelButton).Enabled = value;
			}
		}
	}

	public class PrintOptionsForm : C1.Win.C1List.PrintOptionsForm
	{
		/// <summary>The dialog's texts in the grid's language.</summary>
		internal void Initilize(CultureInfo culture)
		{
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this, "PrintOptionsForm", culture);
			if (culture != null)
				RightToLeft = culture.TextInfo.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
		}

		/// <summary>Builds the document into the exporter (PrintInfo's SetExportDoc).</summary>
		internal new PrintInfo.SetExportDocument SetExportDocument
		{
			get { return base.SetExportDocument == null ? null : new PrintInfo.SetExportDocument(base.SetExportDocument); }
			set { base.SetExportDocument = value == null ? null : new C1.Win.C1List.PrintInfo.SetExportDocument(value); }
		}

		public new PrintInfo.ActionFlags Action { get { return (PrintInfo.ActionFlags)base.Action; } set { base.Action = (C1.Win.C1List.PrintInfo.ActionFlags)value; } }
		public new PrintInfo.ActionFlags ActionMask { get { return (PrintInfo.ActionFlags)base.ActionMask; } set { base.ActionMask = (C1.Win.C1List.PrintInfo.ActionFlags)value; } }
		public new PrintInfo.RowHeightEnum RowHeight { get { return (PrintInfo.RowHeightEnum)base.RowHeight; } set { base.RowHeight = (C1.Win.C1List.PrintInfo.RowHeightEnum)value; } }
		public new PrintInfo.PageBreaksEnum PageBreaks { get { return (PrintInfo.PageBreaksEnum)base.PageBreaks; } set { base.PageBreaks = (C1.Win.C1List.PrintInfo.PageBreaksEnum)value; } }
		public new PrintInfo.FillEmptyEnum FillEmpty { get { return (PrintInfo.FillEmptyEnum)base.FillEmpty; } set { base.FillEmpty = (C1.Win.C1List.PrintInfo.FillEmptyEnum)value; } }
		public new PrintInfo.WrapTextEnum WrapText { get { return (PrintInfo.WrapTextEnum)base.WrapText; } set { base.WrapText = (C1.Win.C1List.PrintInfo.WrapTextEnum)value; } }
	}

	public class C1TrueDBGridPrintOptionsFormDropDownEditor : C1.Win.CalviNix.DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get { return typeof(PrintOptionsForm).FullName; }
		}
	}

	internal class ReflectedPreview
	{
		private readonly PrintInfo _info;

		public ReflectedPreview(PrintInfo info)
		{
			_info = info;
		}

		// the probing and the provider lists are the list's (one copy)
		public static bool Loaded { get { return C1.Win.C1List.ReflectedPreview.Loaded; } }
		public static bool Load() { return C1.Win.C1List.ReflectedPreview.Load(); }
		public static string ExportFilter(List<object> availableProviders) { return C1.Win.C1List.ReflectedPreview.ExportFilter(availableProviders); }
		public static List<object> GetExportProviders() { return C1.Win.C1List.ReflectedPreview.GetExportProviders(); }
		public static List<object> GetExportProviders(string formatExt) { return C1.Win.C1List.ReflectedPreview.GetExportProviders(formatExt); }

		/// <summary>A type of the loaded rendering or preview assembly.</summary>
		private static Type Rendering(string fullName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string name = a.GetName().Name;
				if (name.StartsWith("C1.TalleRen", StringComparison.Ordinal) || name.StartsWith("C1.FenleVel", StringComparison.Ordinal)
					|| name.StartsWith("C1.Win.TalleRen", StringComparison.Ordinal) || name.StartsWith("C1.Win.FenleVel", StringComparison.Ordinal))
				{
					Type t = a.GetType(fullName);
					if (t != null)
						return t;
				}
			}
			return null;
		}

		/// <summary>The engine's document handed to the rendering assembly: saved, loaded there and generated.</summary>
		private object Render(C1PrintDocument doc)
		{
			Type docType = Rendering("C1.FenleVel.C1PrintDocument");
			if (!Loaded || docType == null)
				return null;
			MemoryStream data = new MemoryStream();
			_info.SetProgressText(Localization.Strings.C1PrintProgress.Item("PreparingDocument", CultureInfo.CurrentUICulture));
			doc.Save(data);
			data.Position = 0;
			object rendered = Activator.CreateInstance(docType);
			docType.GetMethod("Load", new Type[] { typeof(Stream) }).Invoke(rendered, new object[] { data });
			docType.GetMethod("Generate", Type.EmptyTypes).Invoke(rendered, null);
			return rendered;
		}

		public void Preview(C1PrintDocument doc)
		{
			Type previewType = Rendering("C1.Win.FenleVel.C1PrintPreviewControl");
			object rendered = Render(doc);
			if (rendered == null || previewType == null)
				return;
			Show(rendered, (Control)Activator.CreateInstance(previewType));
		}

		/// <summary>The engine's generated document in the preview control, docked in the grid's preview form, at
		/// PreviewInfo's zoom (a percent) and with the tool bars hidden when PreviewInfo.ToolBars is off.</summary>
		private void Show(object rendered, Control preview)
		{
			Type previewType = preview.GetType();
			using (PrintForm form = PrintForm.CreateInstanceOfPreviewForm(_info.PreviewFormClassName, _info._grid))
			{
				preview.Dock = DockStyle.Fill;
				preview.Parent = form;
				previewType.GetProperty("Document").SetValue(preview, rendered, null);
				object pane = previewType.GetProperty("PreviewPane").GetValue(preview, null);
				pane.GetType().GetProperty("ZoomFactor").SetValue(pane, _info._grid.PreviewInfo.ZoomFactor / 100, null);
				if (!_info._grid.PreviewInfo.ToolBars)
				{
					object bars = previewType.GetProperty("ToolBars").GetValue(preview, null);
					foreach (string name in new string[] { "File", "Navigation", "Page", "Text", "Zoom" })
					{
						object bar = bars.GetType().GetProperty(name).GetValue(bars, null);
						bar.GetType().GetProperty("Visible").SetValue(bar, false, null);
					}
				}
				_info.SetProgressText("");
				form.ShowDialog();
			}
		}

		public void Print(C1PrintDocument doc, System.Drawing.Printing.PrinterSettings printerSettings)
		{
			Type managerType = Rendering("C1.FenleVel.C1PrintManager");
			object rendered = Render(doc);
			if (rendered != null && managerType != null)
			{
				object manager = Activator.CreateInstance(managerType);
				managerType.GetProperty("Document").SetValue(manager, rendered, null);
				managerType.GetMethod("Print", new Type[] { typeof(System.Drawing.Printing.PrinterSettings) }).Invoke(manager, new object[] { printerSettings });
			}
			_info.SetProgressText("");
		}

		internal void SetExporterDocFromClient(object exporter, C1PrintDocument doc)
		{
			exporter.GetType().GetProperty("Document").SetValue(exporter, doc == null ? null : Render(doc), null);
			_info.SetProgressText("");
		}

		public void Export(object exporter, string filename)
		{
			Type t = exporter.GetType();
			if (t.GetProperty("Document").GetValue(exporter, null) != null)
			{
				t.GetProperty("ShowOptions").SetValue(exporter, false, null);
				t.GetMethod("Export", new Type[] { typeof(string) }).Invoke(exporter, new object[] { filename });
			}
			_info.SetProgressText("");
		}
	}

	internal class C1PrintTrueDBGridNew : IDisposable
	{
		private readonly C1TrueDBGrid _grid;
		private readonly PrintInfo _printInfo;
		/// <summary>The splits printed and their visible columns (Initialize).</summary>
		private readonly List<KeyValuePair<Split, List<C1DisplayColumn>>> _splits = new List<KeyValuePair<Split, List<C1DisplayColumn>>>();

		public C1PrintTrueDBGridNew(C1TrueDBGrid grid)
		{
			_grid = grid;
			_printInfo = grid.PrintInfo;
		}

		/// <summary>Images become their text (an Excel export asks for it): the grid's cells are written as text.</summary>
		internal bool IsBuildImageToText { get; set; }

		/// <summary>Takes the splits to print (the first, or all with PrintHorizontalSplits) and their visible columns.</summary>
		public void Initialize()
		{
			_splits.Clear();
			foreach (Split split in _grid.Splits)
			{
				List<C1DisplayColumn> cols = new List<C1DisplayColumn>();
				foreach (C1DisplayColumn dc in split.DisplayColumns)
					if (dc.Visible)
						cols.Add(dc);
				if (cols.Count > 0)
					_splits.Add(new KeyValuePair<Split, List<C1DisplayColumn>>(split, cols));
				if (!_printInfo.PrintHorizontalSplits && _splits.Count > 0)
					break;
			}
		}

		public C1PrintDocument PrintTreeBuild(C1PrintProgress progress, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
		{
			C1PrintDocument doc = new C1PrintDocument();
			doc.TagOpenParen = "@@@[";
			doc.TagCloseParen = "]@@@";
			if (!string.IsNullOrEmpty(_printInfo.PageHeader))
				doc.PageLayout.PageHeader = Text(doc, _printInfo.PageHeader);
			if (!string.IsNullOrEmpty(_printInfo.PageFooter))
				doc.PageLayout.PageFooter = Text(doc, _printInfo.PageFooter);
			if (!string.IsNullOrEmpty(_grid.Caption))
				doc.Body.Children.Add(Text(doc, _grid.Caption));

			int rows = Math.Min(_grid.getMaxRows(), maxRows);
			foreach (KeyValuePair<Split, List<C1DisplayColumn>> split in _splits)
			{
				List<C1DisplayColumn> cols = split.Value.Count > maxCols ? split.Value.GetRange(0, maxCols) : split.Value;
				RenderTable table = new RenderTable(doc);
				int r = 0;
				if (split.Key.ColumnHeaders)
				{
					for (int c = 0; c < cols.Count; c++)
						table.Cells[r, c].Text = cols[c].DataColumn.Caption;
					r++;
				}
				for (int row = 0; row < rows; row++, r++)
				{
					if (progress != null && row % 50 == 0)
						_printInfo.SetProgressText(string.Format(CultureInfo.CurrentCulture, "{0} / {1}", row + 1, rows));
					for (int c = 0; c < cols.Count; c++)
						table.Cells[r, c].Text = cols[c].DataColumn.CellText(row);
				}
				if (split.Key.m_colFooters)
					for (int c = 0; c < cols.Count; c++)
						table.Cells[r, c].Text = cols[c].DataColumn.FooterText;
				doc.Body.Children.Add(table);
			}
			return doc;
		}

		private static RenderText Text(C1PrintDocument doc, string text)
		{
			RenderText rt = new RenderText(doc);
			rt.Text = text;
			return rt;
		}

		public void Dispose()
		{
			_splits.Clear();
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>A style of the grid's style context (a generated name when null), under no parent.</summary>
		internal C1.Win.C1TrueDBGrid.Styles.BaseStyle AddStyle(string name)
		{
			return m_styles.AddStyle(name);
		}
	}
}
