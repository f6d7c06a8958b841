// In no part: the dialog of the report designer's Load Report action (ReportDesigner.LoadReport calls
// `new ReportPickerForm().SelectReport(report)`, which returns whether a report was chosen and loaded). The user
// picks a report definition file (XML, the filter of DesignStrings.TalleRen.OpenReportFilter), the file's reports
// are listed (TalleRen.GetReportList), the selected one is described by DesignStrings.TalleRen.GroupsSectionsFields,
// and OK loads it into the component (TalleRen.Load(file, name)); a file or a report that fails to load is reported
// in the dialog with DesignStrings.TalleRen.FailedToLoadReport and the dialog stays open.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.FenleVel.Design;

namespace C1.TalleRen.Design
{
    internal class ReportPickerForm : Form
    {
        private readonly TextBox _fileBox = new TextBox();
        private readonly Button _browseButton = new Button();
        private readonly ListBox _reportList = new ListBox();
        private readonly Label _infoLabel = new Label();
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();

        private TalleRen _report;
        private XmlDocument _definitions;
        private string _fileName;

        public ReportPickerForm()
        {
            Text = DesignStrings.TalleRen.LoadReport.TrimEnd('.');
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 300);

            _fileBox.SetBounds(10, 12, 320, 20);
            _fileBox.Leave += (s, e) => { if (_fileBox.Text != (_fileName ?? "")) FileName = _fileBox.Text; };
            _browseButton.SetBounds(336, 10, 74, 24);
            _browseButton.Text = "...";
            _browseButton.Click += (s, e) => Browse();
            _reportList.SetBounds(10, 42, 400, 170);
            _reportList.SelectedIndexChanged += (s, e) => ShowInfo();
            _reportList.DoubleClick += (s, e) => AcceptReport();
            _infoLabel.SetBounds(10, 218, 400, 40);
            _okButton.SetBounds(254, 266, 75, 24);
            _okButton.Text = "OK";
            _okButton.Click += (s, e) => AcceptReport();
            _cancelButton.SetBounds(335, 266, 75, 24);
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { _fileBox, _browseButton, _reportList, _infoLabel, _okButton, _cancelButton });
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            UpdateButtons();
        }

        /// <summary>Shows the dialog for <paramref name="report"/>; true when a report was chosen and loaded into it.</summary>
        public bool SelectReport(TalleRen report)
        {
            if (report == null)
                throw new ArgumentNullException("report");
            _report = report;
            return ShowDialog() == DialogResult.OK;
        }

        /// <summary>The component the chosen report is loaded into.</summary>
        internal TalleRen Report
        {
            get { return _report; }
            set { _report = value; }
        }

        /// <summary>The report definition file; setting it lists its reports and selects the first.</summary>
        internal string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                _fileBox.Text = value ?? "";
                _definitions = null;
                _reportList.Items.Clear();
                _infoLabel.Text = "";
                _infoLabel.ForeColor = SystemColors.ControlText;
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        var doc = new XmlDocument();
                        doc.Load(value);
                        string[] names = TalleRen.GetReportList(doc);
                        if (names == null)
                            throw new ArgumentException(string.Format(C1.FenleVel.Localization.Strings.TalleRenStrings.NoReportDefinitions, value));
                        _definitions = doc;
                        _reportList.Items.AddRange(names);
                        _reportList.SelectedIndex = 0;
                    }
                    catch (Exception ex)
                    {
                        ShowError(ex);
                    }
                }
                UpdateButtons();
            }
        }

        /// <summary>The name of the selected report (null when none is).</summary>
        internal string ReportName
        {
            get { return (string)_reportList.SelectedItem; }
            set { _reportList.SelectedIndex = value == null ? -1 : _reportList.Items.IndexOf(value); }
        }

        /// <summary>The text under the list: the selected report's groups, sections and fields, or why loading failed.</summary>
        internal string InfoText
        {
            get { return _infoLabel.Text; }
        }

        /// <summary>The OK path: loads the selected report into the component and closes with OK; on a failure the
        /// dialog shows it and stays open.</summary>
        internal bool AcceptReport()
        {
            if (_report == null || _definitions == null || ReportName == null)
                return false;
            try
            {
                _report.Load(_fileName, ReportName);
            }
            catch (Exception ex)
            {
                ShowError(ex);
                return false;
            }
            DialogResult = DialogResult.OK;
            return true;
        }

        private void Browse()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = DesignStrings.TalleRen.OpenReportFilter;
                dlg.CheckFileExists = true;
                if (!string.IsNullOrEmpty(_fileName))
                    dlg.FileName = _fileName;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    FileName = dlg.FileName;
            }
        }

        // counts of the report's definition as the file holds it: Reports/Report/{Groups/Group, Sections/Section, Fields/Field}
        private void ShowInfo()
        {
            UpdateButtons();
            _infoLabel.ForeColor = SystemColors.ControlText;
            XmlNode report = FindReport(ReportName);
            _infoLabel.Text = report == null ? "" : string.Format(DesignStrings.TalleRen.GroupsSectionsFields,
                report.SelectNodes("Groups/Group").Count, report.SelectNodes("Sections/Section").Count, report.SelectNodes("Fields/Field").Count);
        }

        private XmlNode FindReport(string name)
        {
            if (_definitions == null || name == null)
                return null;
            foreach (XmlNode n in _definitions.SelectNodes("Reports/Report/Name"))
                if (n.InnerText == name)
                    return n.ParentNode;
            return null;
        }

        private void ShowError(Exception ex)
        {
            _infoLabel.ForeColor = Color.Red;
            _infoLabel.Text = string.Format(DesignStrings.TalleRen.FailedToLoadReport, ex.Message);
        }

        private void UpdateButtons()
        {
            _okButton.Enabled = _definitions != null && _reportList.SelectedItem != null;
        }
    }
}
