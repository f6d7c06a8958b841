/*
 * Public export options. SaveOptions is an abstract base whose CreateExporter lets each options
 * type build its own exporter, and ExcelSaveOptions carries the Excel settings and builds an
 * ExcelExporter from itself. By default it uses Xlsx and keeps column widths, saves images and
 * collapses groups below detail, while keeping row heights and collapsible groups are off and the
 * collapsed group level is 0.
 */
using C1.WPF.Excel;

namespace C1.WPF.DataGrid.Excel
{
    public abstract class SaveOptions
    {
        internal abstract ExporterBase CreateExporter(C1DataGrid dataGrid);
    }

    public class ExcelSaveOptions : SaveOptions
    {
        public ExcelFileFormat FileFormat
        {
            get { return _fileFormat; }
            set { _fileFormat = value; }
        }

        public bool KeepColumnWidths
        {
            get { return _keepColumnWidths; }
            set { _keepColumnWidths = value; }
        }

        public bool KeepRowHeights
        {
            get { return _keepRowHeights; }
            set { _keepRowHeights = value; }
        }

        public bool CollapsibleGroups
        {
            get { return _collapsibleGroups; }
            set { _collapsibleGroups = value; }
        }

        public int CollapsedGroupLevel
        {
            get { return _collapsedGroupLevel; }
            set { _collapsedGroupLevel = value; }
        }

        public bool CollapseGroupsBelowDetail
        {
            get { return _collapseGroupsBelowDetail; }
            set { _collapseGroupsBelowDetail = value; }
        }

        public bool SaveImages
        {
            get { return _saveImages; }
            set { _saveImages = value; }
        }

        internal C1.WPF.Excel.FileFormat NativeFileFormat
        {
            get
            {
                // Fully qualified because inside this class FileFormat names the property and in
                // this namespace it names the local enum; any value other than Xls maps to Xlsx.
                if (FileFormat == ExcelFileFormat.Xls)
                {
                    return C1.WPF.Excel.FileFormat.Xls;
                }
                else
                {
                    return C1.WPF.Excel.FileFormat.Xlsx;
                }
            }
        }

        internal override ExporterBase CreateExporter(C1DataGrid dataGrid)
        {
            return new ExcelExporter(dataGrid, this);
        }

        private ExcelFileFormat _fileFormat = ExcelFileFormat.Xlsx;
        private bool _keepColumnWidths = true;
        private bool _keepRowHeights;
        private bool _collapsibleGroups;
        private int _collapsedGroupLevel;
        private bool _collapseGroupsBelowDetail = true;
        private bool _saveImages = true;
    }

    public enum ExcelFileFormat
    {
        Xls, Xlsx
    }

    /// <summary>
    /// Members are ordered Xlsx then Xls, so their numeric values differ from those of
    /// ExcelFileFormat.
    /// </summary>
    public enum FileFormat
    {
        Xlsx, Xls
    }
}
