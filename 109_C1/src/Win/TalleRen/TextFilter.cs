using System;
using C1.Util.Localization;
using System.Text;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.TalleRen
{
    /// <summary>
    /// Renders a report as a text file (supports only text, not formatting).
    /// </summary>
    /// <remarks>
    /// This filter uses positions of fields on the page to arrange characters in the export
    /// file the same way they would appear in the printed page, assuming all fonts were
    /// the same (i.e. Courier New, 10pt). This works for tables or form-like reports, but
    /// doesn't work for free-form reports that have overlapping fields, where only one
    /// of the overlapping fields would appear in the final report.
    /// </remarks>
    public class TextFilter : ExportFilter
    {
        private TalleRen _report;
        /// <summary>
        /// Output target; its StreamWriter is only obtained once StartReport runs.
        /// </summary>
        private RtfWriter _output;
        private StreamWriter _writer;
        private string _pending;
        private int _pageNumber;
        private GroupHandler _grouper;
        private bool _paged = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFilter"/> class, 
        /// specifying file where to save the report.
        /// </summary>
        /// <param name="fileName">Name of the file in which to save the report.</param>
        public TextFilter(string fileName)
        {
            _output = new RtfWriter(fileName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFilter"/> class, 
        /// specifying file where to save the report.
        /// </summary>
        /// <param name="stream">Stream to write report.</param>
        public TextFilter(Stream stream) 
        {
            _output = new RtfWriter(stream);
        }

        /// <summary>
        /// Gets or sets whether the exported file should retain the page structure
        /// of the original report (see the <see cref="ExportFilter.OpenFile"/> description
        /// for more details).
        /// </summary>
        [C1Description("TextFilter.Paged")]
        public bool Paged
        {
            get { return _paged; }
            set
            {
                // base.a is set in StartReport, so Paged can no longer change once output has
                // begun.
                if (!base._started)
                    _paged = value;
            }
        }

        /// <summary>
        /// Called when output should begin. Implementers should save
        /// the report for subsequent <see cref="ExportFilter.RenderField"/> calls,
        /// but postpone actual output until <see cref="ExportFilter.EndReport"/>
        /// method is called.
        /// </summary>
        /// <param name="report">The report to save.</param>
        override public void StartReport(TalleRen report) 
        {
            // Marks the filter as started; Paged ignores changes from here on.
            base._started = true;
            _report = report;
            StartTextOutput();
        }

        /// <summary>
        /// Indicates whether the filter requires a paged report.
        /// </summary>
        override public bool IsPaged()
        {
            return _paged;
        }

        /// <summary>
        /// Indicates whether the export filter works with images (GDI+ rendering).
        /// </summary>
        override public bool UsesImages()
        {
            return false;
        }

        /// <summary>
        /// Renders a field or a picture.
        /// </summary>
        /// <param name="field">Field to render.</param>
        /// <param name="rc">Rectangle for field position on the page.</param>
        /// <param name="text">Text of the field (if any).</param>
        /// <param name="img">Picture to render in the field (if any).</param>
        override public void RenderField(Field field, Rectangle rc, string text, Image img)
        {
            if (_writer == null) return;
            // Null or empty text and pictures add nothing; this filter emits text only.
            if (text == null || text.Length == 0) return;

            // text only, no pictures
            if (field.RTF) text = RtfUtil.RtfToPlainText(text);
            if (field.CheckBox != CheckBoxEnum.NoCheckBox)
            {
                // Boolean check boxes export as the value's ToString ("True"/"False") instead of
                // the field text.
                if (field.Value is bool) text = field.Value.ToString();
            }

            // output
            _grouper.AddText(field, rc.X, rc.Y, text);
        }

        /// <summary>
        /// Called when a new page is started.
        /// </summary>
        override public void NewPage()
        {
            _grouper.Flush();
            // Pending lines are flushed before the form feed so they stay on the page they belong
            // to.
            _writer.WriteLine("\f");
            _pageNumber++;
        }

        /// <summary>
        /// Called when the report has finished and overlays are about to begin.
        /// </summary>
        override public void StartOverlays()
        {
            // Overlays are not exported; the text is finalized as soon as they start.
            EndReport();
        }

        /// <summary>
        /// Called when report generation ends.
        /// </summary>
        override public void EndReport()
        {
            // A null writer means EndReport already ran; Dispose and StartOverlays call it again,
            // so this guard prevents a second flush.
            if (_writer == null) return;
            _grouper.Flush();
            _writer.Flush();
            // Overlay replacements from the layout are passed to the output after all text is
            // flushed.
            Layout l = _report.Layout;
            _output.PerformRTFStringReplacements(l.m_overlayReplacements);
            _writer = null;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="TextFilter"/>.
        /// </summary>
        override public void Dispose()
        {
            EndReport();
        }

        /// <summary>
        /// Initializes output.
        /// </summary>
        private void StartTextOutput()
        {
            _writer = _output.BeginRead(Encoding.UTF8);
            // _pending and _pageNumber restart for each report, and a fresh grouper drops lines
            // from an earlier run.
            _pending = string.Empty;
            _pageNumber = 1;
            _grouper = new GroupHandler(this);
        }

        /// <summary>
        /// Collects text fragments into horizontal lines by y position, then writes them sorted
        /// from top to bottom.
        /// </summary>
        private class GroupHandler
        {
            private TextFilter _parent;
            private ArrayList _lines;
            private Field _field;
            private static LineComparer _comparer = new LineComparer();

            /// <summary>
            /// Initializes a new instance of the <see cref="GroupHandler"/> class.
            /// </summary>
            internal GroupHandler(TextFilter parent)
            {
                _parent = parent;
                _lines = new ArrayList();
            }

            /// <summary>
            /// Each paragraph is advanced by the height AddLine returns, which counts wrapped lines
            /// too.
            /// </summary>
            internal void AddText(Field field, double x, double y, string text)
            {
                _field = field;
                string[] paras = text.Split('\n');
                foreach (string para in paras)
                    y += AddLine(field, x, y, para);
            }

            /// <summary>
            /// Returns the twips used: one line height for each output line, so a text wrapped once
            /// returns 2*lineHgt.
            /// </summary>
            internal int AddLine(Field field, double x, double y, string text)
            {
                // get line height
                int lineHgt = (int)(field.Font.Size * 20);

                // does it fit into current line?
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // get width of page-space taken by field
                    int dx = (int)(field.Width / 1440d * g.DpiX) + 2;

                    // if text is shorter than dx, just add it
                    if (g.MeasureString(text, field.Font.Font).Width <= dx)
                    {
                        // Width fits within the field, allowing 2 pixels of slack, so no wrapping
                        // is needed.
                        AddString(field, x, y, text);
                        return lineHgt;
                    }

                    // otherwise do word-wrapping
                    int brk = -1;

                    // pluck char one-by-one
                    string wordSeps = " ,.:;()\t";
                    for (int i = 0; i < text.Length; i++)
                    {
                        // break on separator chars
                        if (wordSeps.IndexOf(text[i]) >= 0)
                        {
                            // test substring
                            if (g.MeasureString(text.Substring(0, i), field.Font.Font).Width <= dx)
                            {
                                // Remembers the last separator whose prefix still fits, then keeps
                                // looking for a longer one.
                                brk = i;
                                continue;
                            }

                            // didn't fit, use previous word break
                            if (brk < 0) brk = i;
                            AddString(field, x, y, text.Substring(0, brk));
                            // The separator at brk is dropped, and the rest wraps recursively one
                            // line lower.
                            return lineHgt + AddLine(field, x, y + lineHgt, text.Substring(brk + 1));
                        }
                    }

                    // trailing word overflows, break at the last separator that fits
                    if (brk >= 0 && brk + 1 < text.Length)
                    {
                        AddString(field, x, y, text.Substring(0, brk));
                        return lineHgt + AddLine(field, x, y + lineHgt, text.Substring(brk + 1));
                    }

                    // nothing found, just output whole thing
                    AddString(field, x, y, text);
                    // Text with no separator is never split, even if wider than the field.
                    return lineHgt;
                }
            }

            internal void AddString(Field field, double x, double y, string text)
            {
                int lineHgt = (int)(field.Font.Size * 20);
                // Fragments whose vertical centres lie within half a line height share one text
                // line.
                _line line = FindLine(y, lineHgt);
                line.Insert(field, x, y, text);
            }

            private _line FindLine(double y, double lineHeight)
            {
                // find existing line suitable for inserting given text
                //  could also do a vector search for closest rectangle
                _line line = null;
                // Compares centres, not tops: a line from y=100 with height 200 has centre 200.
                int dy = (int)(y + lineHeight / 2);
                int min = 0;
                foreach (_line l in _lines)
                {
                    int dif = Math.Abs(l.Top + l.Height / 2 - dy);
                    if (dif < lineHeight / 2)
                    {
                        if (line == null || dif < min)
                        {
                            line = l;
                            min = dif;
                        }
                    }
                }

                // not found?
                if (line == null)
                {
                    // No line is near enough, so a new one starts at this y.
                    line = new _line(_parent, (int)y, (int)lineHeight);
                    _lines.Add(line);
                }

                // done
                return line;
            }

            internal void Flush()
            {
                // nothing rendered yet
                if (_field == null) return;

                // sort lines by y
                _lines.Sort(_comparer);

                // Gap spacing uses the font of the last field added, not each line's own font.
                double lineHgt = (double)((float)_field.Font.Size * 20);

                // output lines
                double lastY = 0;
                foreach (_line line in _lines)
                {
                    // add an extra empty line if we skipped too far
                    if (line.Top > lastY + 40 && line.Top > lastY + lineHgt * 3)
                    {
                        // Large vertical gaps become blank lines, one per two line heights; small
                        // gaps add none.
                        for (int j = (int)((line.Top - lastY) / (lineHgt * 2)); j >= 1; --j)
                            _parent._writer.WriteLine(string.Empty);
                    }

                    // output line and update last position
                    _parent._writer.WriteLine(line.Text);
                    // Gaps are measured from the previous line's top, which is why the test allows
                    // three line heights.
                    lastY = line.Top;
                }

                // done with these lines
                _lines.Clear();
            }
        }

        /// <summary>
        /// One output line of monospaced text; Insert places each fragment at a character column
        /// taken from its x.
        /// </summary>
        private class _line
        {
            private TextFilter _parent;
            internal string Text;
            internal int Top;
            internal int Height;

            internal _line(TextFilter parent, int y, int hgt)
            {
                _parent = parent;
                Text = string.Empty;
                Top = y;
                Height = hgt;
            }

            internal void Insert(Field field, double x, double y, string text)
            {
                // get text width
                double wid = field.Font.Size * 20; // use log units (1440 dpi)
                // A character is half the font size: 10pt is 200 twips, so each column is 100
                // twips.
                double charWid = wid / 2; // assume Courier New 10pt (2 chars per 10 columns)

                // remove margins
                x -= (int)_parent._report.Layout.MarginLeft;

                // get x position in chars
                int xp = (int)((double)x / charWid + 0.5);

                // handle existing string
                if (xp + text.Length < Text.Length)
                {
                    // Overwrites only if the target columns are blank, so overlapping text is not
                    // clobbered.
                    string sub = Text.Substring(xp, text.Length);
                    if (sub.Trim().Length == 0)
                    {
                        string sub1 = Text.Substring(0, xp);
                        string sub2 = Text.Substring(text.Length + xp, Text.Length - text.Length - xp);
                        Text = sub1 + text + sub2;
                        return;
                    }
                }
                else
                {
                    // append text (allow for padding)
                    if (Text.Length < xp) Text += new string(' ', xp - Text.Length);
                    // Keeps at least one space between fragments so adjacent fields do not run
                    // together.
                    if (xp > 0 && !Text.EndsWith(" ")) Text += " ";
                    Text += text;
                }
            }
        }
        private class LineComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                // Subtraction is safe for ordering because tops are twip positions far below int
                // range.
                return ((_line)x).Top - ((_line)y).Top;
            }
            public LineComparer()
            {
            }
        }
    }
}
