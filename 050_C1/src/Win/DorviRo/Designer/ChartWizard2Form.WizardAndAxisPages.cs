/*
 * Drives a chart editor form that works either as a step-by-step wizard or as a property dialog
 * with an Apply button. Paired Update methods take a fromChart flag: true copies values from the
 * chart model (m_chart, m_axis, m_style, the current group) into controls, and false writes
 * control values back, usually followed by a preview redraw through UpdateImage. The updatingAxis,
 * updatingGridLines and updatingStyle flags stop these methods from re-entering while the control
 * changes they make raise CheckedChanged handlers. Typing into an axis bound box unticks its
 * paired Auto checkbox, and a "textchanging" tag on that checkbox makes the shared handler skip
 * applying half-typed text. The data page rebuilds the series list and icons from the current
 * chart group and passes the selected series to the designer.
 */
namespace C1.Win.DorviRo.Designer
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Util.Localization;
    using System.Drawing.Design;
    using System.Text.RegularExpressions;
	using System.Security.AccessControl;

    internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
        #region Form Events
        private void pbPreview_Resize(object sender, System.EventArgs e)
        {
            UpdateImage();
        }
        /// <summary>
        /// Only does anything when cbGrayscale is checked. In that case the gray image is drawn
        /// over the whole client rectangle, covering what the picture box has already painted from
        /// its Image; when unchecked, the picture box's normal rendering is left as is.
        /// </summary>
        private void pbPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (cbGrayscale.Checked)
            {
                // The ImageAttributes object is built on the first grayscale paint and cached in
                // _ia_preview_grayscale, so later paints reuse it.
                if (_ia_preview_grayscale == null )
                {
                    _ia_preview_grayscale = new System.Drawing.Imaging.ImageAttributes();
                    // Each of the first three rows weights one input channel and applies that
                    // weight equally to the red, green and blue outputs, so all three outputs get
                    // the same weighted sum and the pixel turns gray. For example, a pure red
                    // pixel (255,0,0) becomes 0.3*255 = 76.5 in every channel. The 1 on the alpha
                    // diagonal keeps transparency unchanged.
                    System.Drawing.Imaging.ColorMatrix ColormatrixObject = new System.Drawing.Imaging.ColorMatrix(new float[][]
                        {
                            new float[]{0.3f, 0.3f, 0.3f, 0, 0},
                            new float[]{0.59f, 0.59f, 0.59f, 0, 0},
                            new float[]{0.11f, 0.11f, 0.11f, 0, 0},
                            new float[]{0, 0, 0, 1, 0, 0},
                            new float[]{0, 0, 0, 0, 1, 0},
                            new float[]{0, 0, 0, 0, 0, 1}
                        });
                    _ia_preview_grayscale.SetColorMatrix(ColormatrixObject);
                }
                System.Windows.Forms.PictureBox pb = sender as System.Windows.Forms.PictureBox;
                if (pb != null)
                {
                    // Stretches the whole source image, from (0,0) to its pixel width and height,
                    // into ClientRectangle with the grayscale attributes. This assumes pb.Image is
                    // set.
                    e.Graphics.DrawImage(pb.Image, pb.ClientRectangle, 0, 0, pb.Image.Width, pb.Image.Height, GraphicsUnit.Pixel, _ia_preview_grayscale);
                }
            }
        }
        private void tabPage_Paint(object sender, PaintEventArgs e)
        {
            TabPage tabNP = sender as TabPage;
            if (tabNP != null)
            {
                // Paints a one-pixel ControlDark line across the page at y = 1, which acts as a
                // separator along the top edge.
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 1, tabNP.Width, 1);
            }
        }
        #endregion
        #region Wizard Functions
        private void UpdateWizardTree()
        {
            // A leaf node (a step's caption child) is never kept as the selection. It is replaced
            // by its parent, and the method returns without recoloring.
            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count == 0)
            {
                treeView1.SelectedNode = treeView1.SelectedNode.Parent;
                return;
            }
            // The selected top-level step and its children get ControlText, and every other step
            // and its children get ControlDark, so only the current step looks active.
            // BeginUpdate/EndUpdate batch the repaint across all node color changes.
            treeView1.BeginUpdate();
            foreach (TreeNode tn in treeView1.Nodes)
            {
                Color clr = tn.IsSelected ? SystemColors.ControlText : SystemColors.ControlDark;
                foreach (TreeNode tn2 in tn.Nodes)
                {
                    tn2.ForeColor = clr;
                }
                tn.ForeColor = clr;
            }
            treeView1.EndUpdate();
        }

        /// <summary>
        /// Builds three top-level step nodes, each holding one caption child. The tree is disabled
        /// at the end, so the user cannot click between steps; navigation goes only through btnNext
        /// and btnBack.
        /// </summary>
        private void InitWizardTree()
        {
            treeView1.Size = new Size(treeView1.Size.Width, 176);
            treeView1.BorderStyle = BorderStyle.Fixed3D;
            treeView1.BackColor = this.BackColor;
            treeView1.ForeColor = SystemColors.ControlDark;
            treeView1.ShowLines = false;
            treeView1.HideSelection = true;
            treeView1.Scrollable = false;
            // Step headers become bold at 1.2 times the current size. fontd is created after this
            // assignment, so it reads the enlarged size. For example, an 8pt tree font gives 9.6pt
            // bold headers and 9.6pt regular captions.
            treeView1.Font = new Font(treeView1.Font.FontFamily, 1.2f * treeView1.Font.Size, FontStyle.Bold, treeView1.Font.Unit);
            Font fontd = new Font(treeView1.Font.FontFamily, treeView1.Font.Size, FontStyle.Regular, treeView1.Font.Unit);
            treeView1.Nodes.Clear();
            // With no ImageList, the nodes draw without icons.
            treeView1.ImageList = null;

            TreeNode tn1 = new TreeNode(C1Localizer.GetString("Step 1"));
            TreeNode tn11 = new TreeNode(C1Localizer.GetString("Choose chart type"));
            tn11.NodeFont = fontd;
            tn1.Nodes.Add(tn11);
            treeView1.Nodes.Add(tn1);


            TreeNode tn2 = new TreeNode(C1Localizer.GetString("Step 2"));
            TreeNode tn21 = new TreeNode(C1Localizer.GetString("Setup chart"));
            tn21.NodeFont = fontd;
            tn2.Nodes.Add(tn21);
            treeView1.Nodes.Add(tn2);

            TreeNode tn3 = new TreeNode(C1Localizer.GetString("Step 3"));
            TreeNode tn31 = new TreeNode(C1Localizer.GetString("Edit chart data"));
            tn31.NodeFont = fontd;
            tn3.Nodes.Add(tn31);
            treeView1.Nodes.Add(tn3);
            treeView1.Enabled = false;
        }

        /// <summary>
        /// Lays out the dialog (non-wizard) buttons. btnOK moves left by its width plus 24 px, then
        /// Cancel and Next follow it 12 px apart. For example, OK at x=400 with width 75 moves to
        /// 301, and Cancel goes to 301+75+12 = 388. btnNext becomes a disabled Apply button.
        /// </summary>
        private void InitProperties()
        {
            int vsp = 12;
            btnOK.Location = new Point(btnOK.Location.X - btnOK.Size.Width - 2 * vsp,btnOK.Location.Y);            
            btnCancel.Location = new Point(btnOK.Right + vsp, btnCancel.Location.Y);            
            btnNext.Location = new Point(btnCancel.Right + vsp, btnNext.Location.Y);            
            btnNext.Visible = true;
            btnNext.Text = C1Localizer.GetString("Apply");
            btnNext.Enabled = false;
            // Subscribing here means later chart edits can re-enable Apply through
            // m_chart_ChartChanged.
            m_chart.ChartChanged += new EventHandler(m_chart_ChartChanged);
        }

        private void m_chart_ChartChanged(object sender, EventArgs e)
        {
            // Apply is enabled only in dialog mode while fireChanged is set. In wizard mode,
            // btnNext stays a navigation button and is not touched here.
            if (fireChanged && !m_isWizard)
            {
                btnNext.Enabled = true;
            }
        }

        private void InitWizard()
        {
            // Setting _initDB lets the first UpdateWizardStep2(true) seed cbWizDB from the chart
            // exactly once.
            _initDB = true;
            InitWizardTree();
            btnBack.Visible = true;
            btnBack.Enabled = false;
            btnNext.Visible = true;
            tabControl1.Appearance = TabAppearance.Normal;
            tabControl1.HotTrack = false;
            this.Text = C1Localizer.GetString("Chart Wizard");
            btnOK.Text = C1Localizer.GetString("Finish");
            pbSmallPreview.Visible = true;
        }

        private void UpdateWizardStep2(bool fromChart)
        {
            if (fromChart) // setup wizard step 2
            {
                // The pie check reads only the first chart group. For a pie chart, all four axis
                // title controls are hidden but are still loaded and written back below.
                bool bShowAxes = m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Pie;
                tbWizAxisX.Visible = bShowAxes;
                cbWizAxisX.Visible = bShowAxes;
                tbWizAxisY.Visible = bShowAxes;
                cbWizAxisY.Visible = bShowAxes;
 
                tbWizAxisX.Text = m_chart.ChartArea.AxisX.Text;
                cbWizAxisX.Checked = m_chart.ChartArea.AxisX.Visible;
                tbWizAxisY.Text = m_chart.ChartArea.AxisY.Text;
                cbWizAxisY.Checked = m_chart.ChartArea.AxisY.Visible;
                tbWizHeader.Text = m_chart.Header.Text;
                // The header checkbox shows checked only when the header is visible and has text.
                // When it is unchecked and the text is empty, a placeholder fills the box; on the
                // write-back path that placeholder becomes the header text but stays hidden unless
                // the box is checked.
                cbWizHeader.Checked = m_chart.Header.Visible && m_chart.Header.Text.Length > 0;
                if (!cbWizHeader.Checked && m_chart.Header.Text.Length == 0)
                {
                    tbWizHeader.Text = "Header text";
                }
                tbWizFooter.Text = m_chart.Footer.Text;
                cbWizFooter.Checked = m_chart.Footer.Visible && m_chart.Footer.Text.Length > 0;
                if (!cbWizFooter.Checked && m_chart.Footer.Text.Length == 0)
                {
                    tbWizFooter.Text = "Footer text";
                }
                tbWizLegend.Text = m_chart.Legend.Text;
                cbWizLegend.Checked = m_chart.Legend.Visible;
                // Runs only on the first load after InitWizard. Later loads keep whatever the user
                // chose in cbWizDB.
                if (_initDB)
                {
                    _initDB = false;
                    // A null DataSource or an empty string counts as unbound. Any other object,
                    // including a non-string one, counts as bound.
                    cbWizDB.Checked = m_chart.DataSource != null && (m_chart.DataSource as string) != string.Empty;
                }
            }
            else
            {
                m_chart.ChartArea.AxisX.Text = tbWizAxisX.Text;
                m_chart.ChartArea.AxisX.Visible = cbWizAxisX.Checked;
                m_chart.ChartArea.AxisY.Text = tbWizAxisY.Text;
                m_chart.ChartArea.AxisY.Visible = cbWizAxisY.Checked;
                m_chart.Header.Text = tbWizHeader.Text;
                // Visibility needs both the checkbox and non-empty text, so clearing the text
                // hides the header even while it is checked. The footer follows the same rule.
                m_chart.Header.Visible = cbWizHeader.Checked && tbWizHeader.Text.Length > 0;
                m_chart.Footer.Text = tbWizFooter.Text;
                m_chart.Footer.Visible = cbWizFooter.Checked && tbWizFooter.Text.Length > 0;
                m_chart.Legend.Text = tbWizLegend.Text;
                m_chart.Legend.Visible = cbWizLegend.Checked;
                // Checking the box restores the data source taken from m_originalChart, and
                // unchecking clears it. No other source is offered here.
                if (cbWizDB.Checked)
                {
                    m_chart.DataSource = m_originalChart.DataSource;
                }
                else
                {
                    m_chart.DataSource = null;
                }
                UpdateImage();
            }
        }
        #endregion

        #region Form Functions
        private void btnNext_Click(object sender, EventArgs e)
        {
            // In wizard mode, moves to the next top-level step. Next becomes disabled on the last
            // step and Back becomes enabled. In dialog mode the button is Apply: it applies the
            // changes and stays disabled until the next ChartChanged.
            if (m_isWizard)
            {
                if (treeView1.SelectedNode.NextNode != null)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.NextNode;
                    btnNext.Enabled = treeView1.SelectedNode.NextNode != null;
                    btnBack.Enabled = true;
                }
            }
            else
            {
                ApplyChanges();
                btnNext.Enabled = false;
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Mirrors Next. Back becomes disabled once the first step is reached, and Next is
            // re-enabled because a later step always exists after moving back.
            if (treeView1.SelectedNode.PrevNode != null)
            {
                treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
                btnBack.Enabled = treeView1.SelectedNode.PrevNode != null;
                btnNext.Enabled = true;
            }
        }
        #endregion

        #region Axis Page

        /// <summary>
        ///Updates the axes UI.
        /// </summary>
        /// <param name="fromChart"><c>true</c> = load from chart; <c>false</c> = apply to chart.</param>
        private void UpdateAxis(bool fromChart)
        {
            // Setting checkboxes below raises CheckedChanged handlers that call UpdateAxis(false).
            // The flag makes those nested calls return at once, so a load is not turned into a
            // partial apply. A null m_axis means no axis is selected.
            if (updatingAxis || m_axis == null)
            {
                return;
            }
            updatingAxis = true;

            // add enumerations to comb.boxs
            if (cboxAxFmt.Items.Count == 0)
            {
                cboxAxFmt.Items.AddRange(Enum.GetNames(typeof(FormatEnum)));
            }
            if (cboxAxMethod.Items.Count == 0)
            {
                cboxAxMethod.Items.AddRange(Enum.GetNames(typeof(AnnotationMethodEnum)));
            }

            if (fromChart)
            {
                tbAxMax.Text = m_axis.Max.ToString();
                cbAxMaxAuto.Checked = m_axis.AutoMax;

                tbAxMin.Text = m_axis.Min.ToString();
                cbAxMinAuto.Checked = m_axis.AutoMin;

                tbAxMajor.Text = m_axis.UnitMajor.ToString();
                cbAxMajorAuto.Checked = m_axis.AutoMajor;

                tbAxMinor.Text = m_axis.UnitMinor.ToString();
                cbAxMinorAuto.Checked = m_axis.AutoMinor;

                tbAxOrigin.Text = m_axis.Origin.ToString();
                cbAxOriginAuto.Checked = m_axis.AutoOrigin;

                cbAxVisible.Checked = m_axis.Visible;
                cbAxLog.Checked = m_axis.IsLogarithmic;
                cbAxReversed.Checked = m_axis.Reversed;
                cbAxOnTop.Checked = m_axis.OnTop;
                btnAxCompass.Compass = m_axis.Compass;
                btnAxColor.Color = m_axis.ForeColor;
                tbAxTitle.Text = m_axis.Text;
                btnAxFont.Value = m_axis.Font;
                cboxAxFmt.SelectedItem = m_axis.AnnoFormat.ToString();
                cboxAxMethod.SelectedItem = m_axis.AnnoMethod.ToString();
                tbAxFMT.Text = m_axis.AnnoFormatString;
                udAxAnnoRot.Value = m_axis.AnnotationRotation;
            }
            else
            {
                // Auto flags and boolean options are written, and the preview is redrawn, before
                // the numeric fields are handled. In each Auto case the text box is refreshed from
                // the axis value instead of being parsed.
                m_axis.Compass = btnAxCompass.Compass;
                m_axis.AutoMax = cbAxMaxAuto.Checked;
                m_axis.AutoMin = cbAxMinAuto.Checked;
                m_axis.AutoMajor = cbAxMajorAuto.Checked;
                m_axis.AutoMinor = cbAxMinorAuto.Checked;
                m_axis.AutoOrigin = cbAxOriginAuto.Checked;
                m_axis.Visible = cbAxVisible.Checked;
                m_axis.IsLogarithmic = cbAxLog.Checked;
				m_axis.Reversed = cbAxReversed.Checked;
                m_axis.OnTop = cbAxOnTop.Checked;
                UpdateImage();
                // For each bound: with Auto on, the text box shows the axis value; with Auto off,
                // the text is parsed with double.Parse in the current culture, and non-numeric
                // text throws FormatException. tbAxMin_Validating re-checks Auto on bad text
                // before tbAxMin_Validated calls this method.
                if (m_axis.AutoMax)
                {
                    tbAxMax.Text = m_axis.Max.ToString();
                }
                else
                {
                    m_axis.Max = double.Parse(tbAxMax.Text);
                }
                if (m_axis.AutoMin)
                {
                    tbAxMin.Text = m_axis.Min.ToString();
                }
                else
                {
                    m_axis.Min = double.Parse(tbAxMin.Text);
                }
                if (m_axis.AutoMajor)
                {
                    tbAxMajor.Text = m_axis.UnitMajor.ToString();
                }
                else
                {
                    m_axis.UnitMajor = double.Parse(tbAxMajor.Text);
                }
                if (m_axis.AutoMinor)
                {
                    tbAxMinor.Text = m_axis.UnitMinor.ToString();
                }
                else
                {
                    m_axis.UnitMinor = double.Parse(tbAxMinor.Text);
                }
                if (m_axis.AutoOrigin)
                {
                    tbAxOrigin.Text = m_axis.Origin.ToString();
                }
                else
                {
                    m_axis.Origin = double.Parse(tbAxOrigin.Text);
                }

                m_axis.ForeColor = btnAxColor.Color;
                m_axis.Text = tbAxTitle.Text;
                // Enum.Parse converts the name chosen in each combo box back to its enum value.
                // This relies on the items having been filled from Enum.GetNames above.
                m_axis.AnnoFormat = (FormatEnum)System.Enum.Parse(typeof(FormatEnum), (cboxAxFmt.SelectedItem as string));
                m_axis.AnnoMethod = (AnnotationMethodEnum)System.Enum.Parse(typeof(AnnotationMethodEnum), (cboxAxMethod.SelectedItem as string));
                m_axis.AnnoFormatString = tbAxFMT.Text;
                m_axis.AnnotationRotation = (int)udAxAnnoRot.Value;
                m_axis.Font = btnAxFont.Value;
            }
            updatingAxis = false;
        }

        /// <summary>
        /// Updates the gridlines UI.
        /// </summary>
        /// <param name="fromChart"><c>true</c> = load from chart; <c>false</c> = apply to chart.</param>
        private void UpdateGridline(bool fromChart, ChartGridStyle st, CheckBox cbVis, CheckBox cbAuto, TextBox tbSpacing, double defSpace, LineEditButton btnLine)
        {
            if (fromChart)
            {
                if (st.AutoSpace)
                {
                    tbSpacing.Text = defSpace.ToString();
                }
                else
                {
                    tbSpacing.Text = st.Spacing.ToString();
                }
                cbVis.Checked = st.Visible;
                cbAuto.Checked = st.AutoSpace;
                btnLine.LineColor = st.Color;
                btnLine.LineWidth = st.Thickness;
                btnLine.LinePattern = st.Pattern;
            }
            else
            {
                st.Visible = cbVis.Checked;
                st.AutoSpace = cbAuto.Checked;
                if (st.AutoSpace)
                {
                    tbSpacing.Text = defSpace.ToString();
                }
                else
                {
                    st.Spacing = double.Parse(tbSpacing.Text);
                }
                st.Color = btnLine.LineColor;
                st.Thickness = btnLine.LineWidth;
                st.Pattern = btnLine.LinePattern;
            }
        }

        /// <summary>
        ///Updates the gridlines UI.
        /// </summary>
        /// <param name="fromChart"><c>true</c> = load from chart; <c>false</c> = apply to chart.</param>
        private void UpdateGridlines(bool fromChart)
        {
            // Uses the same re-entry guard pattern as UpdateAxis. Despite the X in the control
            // names, it edits whichever axis the Axis property currently holds.
            if (updatingGridLines || Axis == null)
            {
                return;
            }
            updatingGridLines = true;

            // The major grid's automatic spacing shows Axis.UnitMajor, and the minor grid's shows
            // Axis.UnitMinor.
            UpdateGridline(fromChart, Axis.GridMajor, cbAxXMajorGridVisible, cbAxXMajorGridSpacingAuto,
                tbAxXMajorGridSpacing, Axis.UnitMajor, btnAxXMajorLine);
            UpdateGridline(fromChart, Axis.GridMinor, cbAxXMinorGridVisible, cbAxXMinorGridSpacingAuto,
                tbAxXMinorGridSpacing, Axis.UnitMinor, btnAxXMinorLine);
            updatingGridLines = false;
        }


        /// <summary>
        /// The setter reloads the axis page even when the same axis is assigned again, so assigning
        /// Axis also refreshes the controls. Gridline controls are not reloaded by it.
        /// </summary>
        private Axis Axis
        {
            get
            {
                return m_axis;
            }
            set
            {
                if (m_axis != value)
                {
                    m_axis = value;
                }
                UpdateAxis(true);
            }
        }

        /// <summary>
        /// Maps each numeric text box to its Auto checkbox. It returns null for any other box or
        /// for null input, and callers then skip all checkbox work.
        /// </summary>
        private CheckBox checkBoxFromTextBox(TextBox tb)
        {
            CheckBox cb = null;
            if (tb != null)
            {
                if (tb == tbAxMin)
                {
                    cb = cbAxMinAuto;
                }
                else if (tb == tbAxMax)
                {
                    cb = cbAxMaxAuto;
                }
                else if (tb == tbAxMajor)
                {
                    cb = cbAxMajorAuto;
                }
                else if (tb == tbAxMinor)
                {
                    cb = cbAxMinorAuto;
                }
                else if (tb == tbAxOrigin)
                {
                    cb = cbAxOriginAuto;
                }
                else if (tb == tbAxXMajorGridSpacing)
                {
                    cb = cbAxXMajorGridSpacingAuto;
                }
                else if (tb == tbAxXMinorGridSpacing)
                {
                    cb = cbAxXMinorGridSpacingAuto;
                }
            }
            return cb;
        }

        /// <summary>
        /// TextChanged is wired only while the box has focus. This way, only edits made in the
        /// focused box clear its Auto checkbox, and text assigned while the box is unfocused does
        /// not.
        /// </summary>
        private void tbAxMin_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).TextChanged += new EventHandler(tbAxMin_TextChanged);
        }
        /// <summary>
        /// Removing a newly created delegate still works, because delegates with the same target
        /// and method compare equal.
        /// </summary>
        private void tbAxMin_Leave(object sender, EventArgs e)
        {
            (sender as TextBox).TextChanged -= new EventHandler(tbAxMin_TextChanged);
        }
        /// <summary>
        /// Typing into a box whose Auto is checked unticks Auto. Tag is set to "textchanging" for
        /// the duration, so a CheckedChanged handler that checks the tag, such as
        /// cbAxLog_CheckedChanged, returns without applying half-typed text. The previous Tag is
        /// restored afterwards.
        /// </summary>
        private void tbAxMin_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            CheckBox cb = checkBoxFromTextBox(tb);
            if (cb != null && cb.Checked)
            {
                object oldTag = cb.Tag;
                cb.Tag = "textchanging";
                cb.Checked = false;
                cb.Tag = oldTag;
            }
        }
        /// <summary>
        /// Shared by the axis option checkboxes. It applies the whole axis page unless the change
        /// was raised by tbAxMin_TextChanged.
        /// </summary>
        private void cbAxLog_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox _cb = sender as CheckBox;
            if (_cb != null && _cb.Tag is string && (string)_cb.Tag == "textchanging")
            {
                return; // ignore when text changed or checked.
            }
            UpdateAxis(false);
        }

        /// <summary>
        /// The text must parse as a double. Min must be below the current Max, Max above the
        /// current Min, and Origin within [Min, Max]. For example, with Max 100, a Min of "100"
        /// fails, and with Min 0, an Origin of "-5" fails. Any failure re-checks Auto and
        /// re-applies, so the text is replaced by the axis value. e.Cancel is never set, so focus
        /// can still leave.
        /// </summary>
        private void tbAxMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                CheckBox cb = checkBoxFromTextBox(tb);
                try
                {
                    double x = Double.Parse(tb.Text); // throws exception
                    if ((tb == tbAxMin && x >= Axis.Max) // error
                        || (tb == tbAxMax && x <= Axis.Min) // error
                        || (tb == tbAxOrigin && x < Axis.Min) // error
                        || (tb == tbAxOrigin && x > Axis.Max)) // error
                    {
                        // The empty exception only routes range failures into the same catch as
                        // parse failures.
                        throw new Exception();
                    }
                }
                catch
                {
                    if (cb != null)
                    {
                        cb.Checked = true; // error, back to auto.
                        UpdateAxis(false);
                    }
                    return;
                }
                // Modified is set by user edits. A valid edited value turns Auto off, so the
                // following Validated call parses and keeps that value.
                if (tb.Modified && cb != null)
                {
                    cb.Checked = false; // uncheck the auto box
                }
            }
        }

        private void tbAxMin_Validated(object sender, System.EventArgs e)
        {
            // Runs after Validating has either accepted the value or restored Auto, then writes
            // the whole axis page to the chart.
            UpdateAxis(false);
        }

        private void tbAxXMajorGridSpacing_Validated(object sender, System.EventArgs e)
        {
            // do nothing if recieve text validated from auto checkbox
            CheckBox _cb = sender as CheckBox;
            if (_cb != null && _cb.Tag is string && (string)_cb.Tag == "textchanging")
            {
                return; 
            }
            UpdateGridlines(false);
            UpdateImage();
        }

        private void btnAxFont_Click(object sender, System.EventArgs e)
        {
            // Writes the chosen font straight to m_axis and labels the button with the font name,
            // without going through UpdateAxis.
            if (m_axis != null)
            {
                FontDialog dlg = new FontDialog();
                dlg.Font = m_axis.Font;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_axis.Font = dlg.Font;
                    btnAxFont.Text = m_axis.Font.Name;
                }
            }
        }

        private void cboxAxMethod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only the Values annotation method uses the number format combo and the format
            // string. Every other method shows the labels button instead. The choice is applied
            // and redrawn at once.
            if (cboxAxMethod.SelectedItem.ToString() == AnnotationMethodEnum.Values.ToString())
            {
                btnAxLabels.Visible = false;
                cboxAxFmt.Visible = true;
                tbAxFMT.Visible = true;
                lblAxFmt.Visible = true;
                lblAxFmtStr.Visible = true;
            }
            else
            {
                btnAxLabels.Visible = true;
                cboxAxFmt.Visible = false;
                tbAxFMT.Visible = false;
                lblAxFmt.Visible = false;
                lblAxFmtStr.Visible = false;
            }
            UpdateAxis(false);
            UpdateImage();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            if (this.Axis != null)
            {
               
                // Looks up the UITypeEditor registered for the ValueLabels collection and runs it
                // with this form as the service provider. The returned value is not assigned back,
                // so the edit relies on changes made to the collection passed in. The preview is
                // redrawn afterwards.
                UITypeEditor e1 = (UITypeEditor) TypeDescriptor.GetEditor(this.Axis.ValueLabels, typeof(UITypeEditor));
                FormServiceProvider serv = new FormServiceProvider(this);
                e1.EditValue(serv, serv, this.Axis.ValueLabels);
                UpdateImage();
            }
        }

        private void cbAxVisible_CheckedChanged(object sender, EventArgs e)
        {
            // UpdateAxis(false) already redraws on a full run. If this event fires while a load is
            // in progress, UpdateAxis returns immediately and updatingAxis is still true, so the
            // redraw is skipped as well.
            UpdateAxis(false);
            if (!updatingAxis)
            {
                UpdateImage();
            }
        }

        private void cbAxXMajorGridVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern for gridlines. Because UpdateGridlines does not redraw by itself, the
            // UpdateImage call here is the only redraw.
            UpdateGridlines(false);
            if (!updatingGridLines)
            {
                UpdateImage();
            }
        }
        #endregion

        #region Legend/TextBox Chart Style Page

        /// <summary>
        /// The setter always reloads the style page, even for the same style object.
        /// </summary>
        private Style Style
        {
            get
            {
                return m_style;
            }
            set
            {
                m_style = value;
                UpdateStyle(true);
            }
        }

        /// <summary>
        ///Updates the style UI.
        /// </summary>
        /// <param name="fromChart"><c>true</c> = load from chart; <c>false</c> = apply to chart.</param>
        private void UpdateStyle(bool fromChart)
        {
            // Uses a re-entry guard like UpdateAxis. The owner of the style is found by reference
            // comparison against the chart, legend, plot area, header and footer styles.
            if (m_style == null || updatingStyle)
            {
                return;
            }
            updatingStyle = true;

            Title title = null;
            Legend legend = null;

            bool isChartStyle = Style == m_chart.Style;
            bool isLegendStyle = Style == m_chart.Legend.Style;
            bool isPlotAreaStyle = Style == m_chart.ChartArea.Style;

            // cbAA serves two purposes. It toggles antialiasing for the chart style and toggles
            // Inverted for the plot area style, and it is hidden for every other style.
            cbAA.Visible = isChartStyle || isPlotAreaStyle;
            lblStyleOrientation.Visible = isLegendStyle;
            cboxStyleOrientation.Visible = isLegendStyle;

            // Header and Footer are tested before the legend. A style that matches none of the
            // five owners leaves title and legend null, so the text, visibility and compass
            // controls hide, and only color, fill, border and font are edited.
            if (Style == m_chart.Header.Style)
            {
                title = m_chart.Header;
            }
            else if (Style == m_chart.Footer.Style)
            {
                title = m_chart.Footer;
            }
            else if (isLegendStyle)
            {
                legend = m_chart.Legend;
                if (cboxStyleOrientation.Items.Count == 0)
                {
                    cboxStyleOrientation.Items.AddRange(Enum.GetNames(typeof(LegendOrientationEnum)));
                }
            }
            else if (isChartStyle)
            {
                // Shows checked if either text or graphics antialiasing is on. cbAA_CheckedChanged
                // then sets both flags to the same value. These cbAA assignments run on both the
                // load and apply paths.
                cbAA.Checked = m_chart.UseAntiAliasedText || m_chart.UseAntiAliasedGraphics;
                cbAA.Text = C1Localizer.GetString("Antialiasing");
            }
            else if (isPlotAreaStyle)
            {
                cbAA.Text = C1Localizer.GetString("Inverted");
                cbAA.Checked = m_chart.ChartArea.Inverted;
            }

            bool isTitle = title != null || legend != null;
            cbStyleVisible.Visible = isTitle;
            tbStyleText.Visible = isTitle;
            btnStyleCompass.Visible = isTitle;
            lblStyleText.Visible = isTitle;

            if (fromChart)
            {
                btnStyleFC.Color = m_style.ForeColor;
                btnStyleFill.Style = m_style;
                btnStyleBorder.Style = m_style;
                btnStyleFont.Value = m_style.Font;
                if (title != null)
                {
                    cbStyleVisible.Checked = title.Visible;
                    tbStyleText.Text = title.Text;
                    btnStyleCompass.Compass = title.Compass;
                }
                else if (legend != null)
                {
                    cbStyleVisible.Checked = legend.Visible;
                    tbStyleText.Text = legend.Text;
                    btnStyleCompass.Compass = legend.Compass;
                    cboxStyleOrientation.SelectedItem = legend.Orientation.ToString();
                }
            }
            else
            {
                // ForeColor and Font are assigned only when they differ from the control values.
                // Fill and border are written by their buttons' own UpdateStyle calls.
                if (m_style.ForeColor != btnStyleFC.Color)
                {
                    m_style.ForeColor = btnStyleFC.Color;
                }
                btnStyleFill.UpdateStyle(m_style);
                btnStyleBorder.UpdateStyle(m_style);
                if (m_style.Font != btnStyleFont.Value)
                {
                    m_style.Font = btnStyleFont.Value;
                }
                if (title != null)
                {
                    title.Visible = cbStyleVisible.Checked;
                    title.Text = tbStyleText.Text;
                    title.Compass = btnStyleCompass.Compass;
                }
                else if (legend != null)
                {
                    legend.Visible = cbStyleVisible.Checked;
                    legend.Text = tbStyleText.Text;
                    legend.Compass = btnStyleCompass.Compass;
                    // Orientation is left unchanged when nothing is selected, which avoids calling
                    // Enum.Parse on null.
                    if (cboxStyleOrientation.SelectedItem != null)
                    {
                        legend.Orientation = (LegendOrientationEnum)Enum.Parse(typeof(LegendOrientationEnum), cboxStyleOrientation.SelectedItem as string);
                    }
                }
            }
            updatingStyle = false;
        }

        private void btnStyleFill_Click(object sender, System.EventArgs e)
        {
            // Redraws only when the apply actually ran, and not when it was blocked by a load in
            // progress.
            UpdateStyle(false);
            if (!updatingStyle)
            {
                UpdateImage();
            }
        }

        private void cbAA_CheckedChanged(object sender, EventArgs e)
        {
            // Writes to the chart directly, without UpdateStyle. Only the Inverted branch redraws
            // the preview.
            if (Style == m_chart.Style)
            {
                m_chart.UseAntiAliasedText = cbAA.Checked;
                m_chart.UseAntiAliasedGraphics = cbAA.Checked;
            }
            else if (Style == m_chart.ChartArea.Style)
            {
                m_chart.ChartArea.Inverted = cbAA.Checked;
                UpdateImage();
            }
        }
        #endregion

        #region Data Page
        private void cbWizHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            // The step-2 controls are written back to the chart only while tpWiz2 is the selected
            // tab. On any other tab, their changes are ignored.
            if (tabControl1.SelectedTab == tpWiz2)
            {
                UpdateWizardStep2(false);
            }
        }
        private ChartGroup Group
        {
            // With no group chosen, the getter falls back to the first chart group. The setter
            // hands bindingEditor1 the stored value itself, so a null assignment reaches it as
            // null.
            get
            {
                if (m_group == null)
                {
                    return m_chart.ChartGroups[0];
                }
                return m_group;
            }
            set
            {
                m_group = value;
                bindingEditor1.Group = m_group;
            }
        }        

        private bool IsGroup1Visible
        {
            get
            {
                // The group-1 data node counts as visible only while it sits among the top-level
                // tree nodes.
                return treeView1.Nodes.Contains(m_dataGroup1Node);
            }
            set
            {
                if (value)
                {
                    // The inner check means the Y2 axis node is inserted only in the same call
                    // that inserts the group-1 node. Both are added at fixed top-level indexes (2
                    // and 5), and only when HasNode allows them.
                    if (!IsGroup1Visible)
                    {
                        if (HasNode(PropertyPageFlags.Group1Data) && !treeView1.Nodes.Contains(m_dataGroup1Node))
                        {
                            treeView1.Nodes.Insert(2, m_dataGroup1Node);
                            m_dataGroup1Node.Expand();
                        }
                        if (HasNode(PropertyPageFlags.AxisY2) && !treeView1.Nodes.Contains(m_axisY2Node))
                        {
                            treeView1.Nodes.Insert(5, m_axisY2Node);
                            m_axisY2Node.Expand();
                        }
                    }
                    // The Group0 suffix distinguishes the first group's data node only while a
                    // second data node is shown.
                    m_dataGroup0Node.Text = C1Localizer.GetString("Data") + " [Group0]";
                }
                else
                {
                    if (treeView1.Nodes.Contains(m_dataGroup1Node))
                    {
                        treeView1.Nodes.Remove(m_dataGroup1Node);
                    }
                    if (treeView1.Nodes.Contains(m_axisY2Node))
                    {
                        treeView1.Nodes.Remove(m_axisY2Node);
                    }
                    m_dataGroup0Node.Text = C1Localizer.GetString("Data");
                }
                EnsureSelectedNodeVisible();
            }
        }
        
        /// <summary>
        /// _refreshingSeries stops UpdateDesignerUI from reacting to the selection churn during the
        /// rebuild. It is then called once at the end.
        /// </summary>
        private void RefreshSeries()
        {
            _refreshingSeries = true;

            // The binding editor is shown only for a non-empty data source, using the same null or
            // empty-string test as the wizard's data checkbox.
            bindingEditor1.Visible = m_chart.DataSource != null && (m_chart.DataSource as string) != string.Empty;
            if (bindingEditor1.Chart == null)
            {
                bindingEditor1.Chart = m_chart;
            }
            bindingEditor1.Group = Group;
            btnColorGen.ColorGeneration = m_chart.ColorGeneration;
            cbStacked.Checked = Group.Stacked;
            
            int i = lbDataSeries.SelectedIndex;
            lbDataSeries.BeginUpdate();
            // The images and list items are rebuilt together in the same loop, so series k in the
            // list uses icon k in ilSeries.
            ilSeries.Images.Clear();
            lbDataSeries.Items.Clear();
            for (int k = 0; k < Group.ChartData.SeriesList.Count; k++)
            {
                ChartDataSeries cds = Group.ChartData[k];
                lbDataSeries.Items.Add(cds);
                Bitmap bmp = Utils.GetSeriesIcon(ilSeries.ImageSize, cds, Group, m_chart.ChartArea.PlotArea.ForeColor, m_chart.ChartArea.PlotArea.BackColor);
                ilSeries.Images.Add(bmp);
            }
            // The previous selection is clamped to the new list. For example, index 2 of three
            // series becomes 1 after one is removed. With an empty list, -1 becomes 0 and no
            // selection is made, while a positive index becomes -1, which clears the selection.
            if (i < 0)
            {
                i = 0;
            }
            else if (i >= lbDataSeries.Items.Count)
            {
                i = lbDataSeries.Items.Count - 1;
            }
            if (Group.ChartData.SeriesList.Count > 0)
            {
                // Area-style groups hide the symbol and smoothing controls. HiLo, Candle and
                // HiLoOpenClose keep the line button; other area types show the fill-color button
                // moved into the line button's place.
                if (Utils.IsAreaChart(Group))
                {
                    btnSymbol.Visible = false;
                    cbLineSmoothed.Visible = false;
                    if (Group.ChartType == Chart2DTypeEnum.HiLo ||
                        Group.ChartType == Chart2DTypeEnum.Candle ||
                        Group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
                    {
                        btnLine.Visible = true;
                        btnSerColor.Visible = false;
                    }
                    else
                    {
                        btnLine.Visible = false;
                        btnSerColor.Visible = true;
                        btnSerColor.Location = btnLine.Location;
                    }
                }
                else
                {
                    btnSymbol.Visible = true;
                    cbLineSmoothed.Visible = true;
                    btnLine.Visible = true;
                    btnSerColor.Visible = false;
                }
                tbSerLabel.Visible = true;
                lblSerText.Visible = true;
                btnRemoveSeries.Enabled = true;    
            }
            else
            {
                btnSymbol.Visible = false;
                cbLineSmoothed.Visible = false;
                btnLine.Visible = false;
                btnSerColor.Visible = false;
                tbSerLabel.Visible = false;
                lblSerText.Visible = false;
                btnRemoveSeries.Enabled = false;
                // With no series, if this is the second chart group, the group-1 tree nodes follow
                // the group's Visible flag.
                if (Group.Equals(m_chart.ChartGroups[1]))
                {
                    IsGroup1Visible = Group.Visible;
                }
            }

            lbDataSeries.EndUpdate();
            if (i < lbDataSeries.Items.Count)
            {
                lbDataSeries.SelectedIndex = i;
            }
            UpdateImage();
            _refreshingSeries = false;
            UpdateDesignerUI();
        }

        private void UpdateDesignerUI()
        {
            // Sends the group drawing order and selected series index to the designer only when a
            // series is selected, no rebuild is running and a designer UI object exists.
            if (lbDataSeries.SelectedIndex >= 0 && !_refreshingSeries
                && _designer != null && _designer.DesignerUIObject != null)
            {
                _designer.UpdateDesignerUI(Group.DrawingOrder, lbDataSeries.SelectedIndex);
            }
        }

        private void lvSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Loads the selected series' line, fill, symbol, label and smoothing settings into the
            // controls, and hands the series to the binding editor.
            if (lbDataSeries.SelectedIndex >= 0)
            {
                btnRemoveSeries.Enabled = true;
                ChartDataSeries cds = Group.ChartData[lbDataSeries.SelectedIndex];
                btnLine.LineColor = cds.LineStyle.Color;
                btnSerColor.FillStyle = cds.FillStyle;
                btnSerColor.Color1 = cds.FillStyle.Color1;
                btnSerColor.Color2 = cds.FillStyle.Color2;
                // A gradient fill copies its gradient style. A hatch fill clears the gradient and
                // copies the hatch. Any other fill clears both, so no leftover pattern is shown.
                switch (cds.FillStyle.FillType)
                {
                    case FillTypeEnum.Gradient:
                        btnSerColor.GradientStyle = cds.FillStyle.GradientStyle;
                        break;
                    case FillTypeEnum.Hatch:
                        btnSerColor.GradientStyle = GradientStyleEnum.None;
                        btnSerColor.HatchStyle = cds.FillStyle.HatchStyle;
                        break;
                    default:
                        btnSerColor.GradientStyle = GradientStyleEnum.None;
                        btnSerColor.HatchStyle = HatchStyleEnum.None;
                        break;
                }
                btnSerColor.Invalidate();

                btnLine.LinePattern = cds.LineStyle.Pattern;
                btnLine.LineWidth = cds.LineStyle.Thickness;
                btnSymbol.Color = cds.SymbolStyle.Color;
                btnSymbol.SymbolSize = cds.SymbolStyle.Size;
                btnSymbol.Shape = cds.SymbolStyle.Shape;
                btnSymbol.OutlineColor = cds.SymbolStyle.OutlineColor;
                btnSymbol.OutlineWidth = cds.SymbolStyle.OutlineWidth;
                tbSerLabel.Text = cds.Label;
                // The smoothed box reflects only a Spline fit; every other fit type shows as
                // unchecked.
                cbLineSmoothed.Checked = cds.FitType == FitTypeEnum.Spline;
                // The hint flag is true exactly when the series has no data points.
                SetHint(lblSerText, cds.PointData.Length == 0);
                bindingEditor1.DataSeries = cds;
            }
            // Runs whether or not a series is selected, because UpdateDesignerUI checks the
            // selection itself.
            UpdateDesignerUI();
        }

        private void lblTypeInfo_Click(object sender, System.EventArgs e)
        {
            // Sample data is regenerated only when the type info label shows some text.
            if (lblTypeInfo.Text.Length > 0)
            {
                UpdateSampleData();
            }
        }



        #endregion
	}
}
