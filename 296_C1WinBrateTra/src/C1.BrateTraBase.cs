/*
 * Implements part of the grid control's public surface and how it reacts to changes in its model:
 * themed-header selection tests, text rendering and scroll options, row-detail and expression
 * settings, XML save and load, and the control overrides for painting, colors, fonts and
 * scrolling. Model notifications arrive in OnGridChanged. It turns each change kind into targeted
 * invalidation, regrouping or footer refresh, scroll-size updates and events, then re-raises
 * GridChanged. Many paths skip work while UpdateCount is positive, and structural refreshes also
 * need a created handle and a visible control, so OnVisibleChanged catches up on the scroll size
 * later. Colors and fonts are kept in step both ways between the control and the Normal style, and
 * equality checks stop the round trip. Every XML overload ends in a single serializer Save or Load
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Util.Localization;
using C1.Win.CoditionalFormatting;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.MultiRow;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Base class for the <see cref="BrateTra"/> component.
    /// </summary>
    public abstract partial class BrateTraBase : Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region ** object model

        #region ** overridables

        #region ** ShowThemedHeaders

        /// <summary>
        /// Indicates if the column header is selected and displayed using visual styles font color.
        /// </summary>
        /// <param name="row">Specifies the row to be examined.</param>
        /// <param name="col">Specifies the column to be examined.</param>
        /// <returns>True if the column header is selected, False otherwise.</returns>
        public virtual bool IsCellSelectedColumnHeader(int row, int col)
        {
            // Only cells in a fixed (header) row over a non-fixed column qualify, and only while
            // there is a current column. The row argument is used for nothing else below; the
            // answer depends on the column and the current Row.
            if (row >= Rows.Fixed || col < Cols.Fixed || Col < 0)
                return false;
            // Themed column headers are off when the mode is None, or when it themes only row
            // headers.
            if (ShowThemedHeaders == ShowThemedHeadersEnum.None ||
                ShowThemedHeaders == ShowThemedHeadersEnum.Rows)
                return false;
            // In SelectedOnly mode only the header above the cursor column lights up. The check is
            // against the cursor position on the current row, not the whole selection.
            if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                Point cur = SelHandler.GetCursor();
                return cur.X == col && cur.Y == Row;
            }
            // Otherwise the header is highlighted whenever the cell of the current row in that
            // column is part of the selection. For example, selecting columns 2..4 on the current
            // row highlights those three headers.
            return IsCellSelected(Row, col);
        }

        /// <summary>
        /// Indicates if the row header is selected and displayed using visual styles font color.
        /// </summary>
        /// <param name="row">Specifies the row to be examined.</param>
        /// <param name="col">Specifies the column to be examined.</param>
        /// <returns></returns>
        public virtual bool IsCellSelectedRowHeader(int row, int col)
        {
            // Mirror of the column-header test: the cell must be in a fixed column of a non-fixed
            // row, and a current row must exist.
            if (row < Rows.Fixed || col >= Cols.Fixed || Row < 0)
                return false;
            if (ShowThemedHeaders == ShowThemedHeadersEnum.None ||
                ShowThemedHeaders == ShowThemedHeadersEnum.Columns)
            {
                return false;
            }

            // SelectedOnly highlights only the header of the cursor row, matched against the
            // current column.
            if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                Point cur = SelHandler.GetCursor();
                return cur.X == Col && cur.Y == row;
            }
            // The row header follows the selection state of that row's cell in the current column.
            return IsCellSelected(row, Col);
        }

        /// <summary>
        /// Indicates if the cell is checkbox.
        /// </summary>
        /// <param name="row">Specifies the row to be examined.</param>
        /// <param name="col">Specifies the column to be examined.</param>
        /// <returns></returns>
        public virtual bool IsCellCheckBox(int row, int col)
        {
            // The decision is left to the grid model, so check-box display is governed there and
            // not by this control.
            return _gridModel.ShowValueAsCheck(row, col);
        }

        #endregion

        #region ** Font Scaling

        /// <summary>
        /// Stored inverted in the shared style context, which records whether TextRenderer is used.
        /// True here means TextRenderer is off for every style drawn through that context.
        /// </summary>
        [C1Description("UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
        [C1Category("Appearance")]
        public bool UseCompatibleTextRendering
        {
            get 
            {
                return !Styles._styleCtx.UseTextRenderer;
            }
            set 
            {
                Styles._styleCtx.UseTextRenderer = !value;
            }
        }

        /// <summary>
        /// Reads the non-public static UseCompatibleTextRenderingDefault member of Control through
        /// reflection. It tries a field first, then a property, and falls back to false when
        /// neither exists.
        /// </summary>
        private static bool UseCompatibleTextRenderingDefault
        {
            get
            {
                FieldInfo fi = typeof(Control).GetField(
                  "UseCompatibleTextRenderingDefault",
                  BindingFlags.NonPublic | BindingFlags.Static);
                if (fi != null)
                    return (bool)fi.GetValue(null);
                PropertyInfo pi = typeof(Control).GetProperty(
                  "UseCompatibleTextRenderingDefault",
                  BindingFlags.NonPublic | BindingFlags.Static);
                if (pi != null)
                    return (bool)pi.GetValue(null, null);
                return false;
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeUseCompatibleTextRendering()
        {
            // Designer convention: the property is written out only when it differs from the
            // framework's default, so forms that keep the default stay free of it.
            bool defaultValue = UseCompatibleTextRenderingDefault;
            bool currentValue = UseCompatibleTextRendering;
            return (defaultValue != currentValue);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetUseCompatibleTextRendering()
        {
            // Restores the framework default and not a fixed value, so the result depends on the
            // application's text-rendering setting.
            UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
        }
        #endregion

        #region ** ComboBoxEditor

        /// <summary>
        /// Provides access to a <see cref="ComboBoxEditor"/> object (an editor for embedded ComboBox control).
        /// </summary>
        [Browsable(false)]
        [C1Category("Behavior")]
        public ComboBoxEditor ComboBoxEditor { get { return new ComboBoxEditor(this); } }
        #endregion

        #region ** ScrollOptions

        /// <summary>
        /// Gets or sets flags that specify the grid's scrolling behavior.
        /// </summary>
        [C1Description("ScrollOptions", "Gets or sets flags that specify the grid's scrolling behavior.")]
        [C1Category("Behavior")]
        [DefaultValue(ScrollFlags.None)]
        [Editor(typeof(Design.FlagEditor), typeof(UITypeEditor))]
        public ScrollFlags ScrollOptions
        {
            // The raw flags are kept only to be returned and compared; the behavior is driven by
            // the three derived settings assigned in the setter.
            get { return _scrollOptions; }
            set
            {
                // Assigning the same flags again does nothing, so the derived scroll settings are
                // not re-applied.
                if (value != _scrollOptions)
                {
                    _scrollOptions = value;
                    // Each flag maps to one internal setting. For example,
                    // AlwaysVisible|DelayedScroll gives forced scroll bars, no live thumb tracking
                    // and no scroll tips. ScrollByRowColumn is not mapped here;
                    // OnChangeScrollBarPosition reads it directly.
                    ForceScrollBars = (value & ScrollFlags.AlwaysVisible) != 0;
                    ScrollTrackInternal = (value & ScrollFlags.DelayedScroll) == 0;
                    ScrollTipsInternal = (value & ScrollFlags.ShowScrollTips) != 0;
                }
            }
        }
        #endregion

        #region ** PreserveEditMode


        /// <summary>
        /// Gets or sets an <see cref="Boolean"/> value indicating whether an 
        /// entering in edit mode after existing from previous cell should be preserved.
        /// </summary>
        [C1Description("PreserveEditMode", "Gets or sets flag that specify entering edit mode of cell after exiting from previous cell with arrow keys or tab key.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool PreserveEditMode
        {
            // A plain flag with no side effect on assignment; it is read by the editing code when
            // the user moves between cells.
            get { return _preserveEditMode; }
            set { _preserveEditMode = value; }
        }
        #endregion

        #region ** C1SuperErrorProvider


        /// <summary>
        /// Gets or sets an <see cref="Component"/> value indicating C1SuperErrorProvider component. The C1SuperErrorProvider component is used to 
        /// indicate the error state of a cell.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
        [DefaultValue(null)]
        public Component C1SuperErrorProvider
        {
            // No backing field here: the provider lives on the mouse handler, which uses it for
            // the error state of cells. It is typed as Component, so any component can be
            // assigned.
            get { return _mouseHandler.C1SuperErrorProvider; }
            set { _mouseHandler.C1SuperErrorProvider = value; }
        }
        #endregion

        #region ** RowDetails

        /// <summary>
        /// Occurs for each data object in the BrateTra’s data source during of assigning the RowDetailProvider property.
        /// </summary>
        [C1Description("RowDetailsApplying", "Fires for each data object in the BrateTra’s data source during of assigning the RowDetailProvider property.")]
        public event EventHandler<RowDetailsApplyingEventArgs> RowDetailsApplying;

        /// <summary>
        /// Raises the <see cref="RowDetailsApplying"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowDetailsApplyingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowDetailsApplying(RowDetailsApplyingEventArgs e)
        {
            // Raised only when there are subscribers. The event args carry the per-row data
            // supplied by the caller of this method.
            if (RowDetailsApplying != null)
            {
                RowDetailsApplying(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="RowDetailProvider"/> object that provides access to row details.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowDetailProvider RowDetailProvider
        {
            get
            {
                return _rowDetailProvider;
            }

            set
            {
                // Row details are rebuilt only when a different provider instance is assigned.
                // Reassigning the same instance does not refresh them.
                if (_rowDetailProvider != value)
                {
                    _rowDetailProvider = value;
                    UpdateRowDetails();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies when the detail control is displayed.
        /// </summary>
        [DefaultValue(RowDetailsVisibilityMode.Collapsed)]
        [C1Category("Behavior")]
        [C1Description("RowDetailsVisibilityMode", "Specifies when the detail control is displayed.")]
        public RowDetailsVisibilityMode RowDetailsVisibilityMode
        {
            get
            {
                return _rowDetailsVisibilityMode;
            }

            set
            {
                // Changing the mode rebuilds the row details through the same UpdateRowDetails
                // path as changing the provider.
                if (_rowDetailsVisibilityMode != value)
                {
                    _rowDetailsVisibilityMode = value;
                    UpdateRowDetails();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether row details should be horizontally scrolled along with the BrateTra control content.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("AreRowDetailsFrozen", "Specifies whether row details should be horizontally scrolled along with the BrateTra control content.")]
        public bool AreRowDetailsFrozen
        {
            get
            {
                return _areRowDetailsFrozen;
            }

            set
            {
                // Only the detail controls in the current ViewRange are repositioned; rows outside
                // the view pick up the setting when they are next laid out.
                if (_areRowDetailsFrozen != value)
                {
                    _areRowDetailsFrozen = value;
                    UpdateDetailControlsInViewRange(ViewRange);
                }
            }
        }
        #endregion

        #region ** ColumnContextMenu

        /// <summary>
        /// Gets or sets whether column context menu should be opened when the user performs right mouse click on the column header.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("ColumnContextMenuEnabled", "Specifies whether column context menu should be opened when the user performs right mouse click on the column header.")]
        public bool ColumnContextMenuEnabled { get; set; }
        #endregion

        #region ** ColumnCaptionAsAlias

        /// <summary>
        /// Gets or sets a value indicating whether the column caption will be used as an alias in expressions. 
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("ColumnCaptionAsAlias", "Specifies whether the column caption will be used as an alias in expressions.")]
        public bool ColumnCaptionAsAlias
        {
            // The value lives on the model's expression helper, so it always reflects and changes
            // what expression evaluation uses. The control keeps no copy.
            get
            {
                return GridModel.ExpressionHelper.ColumnCaptionAsAlias;
            }
            set
            {
                GridModel.ExpressionHelper.ColumnCaptionAsAlias = value;
            }
        }
        #endregion
        #endregion

        #endregion

        #region ** methods

        #region ** XML

        /// <summary>
        /// Saves the XML representation of the <see cref="BrateTraBase"/> control to the 
        /// specified file.
        /// </summary>
        public void WriteXml(string fileName, XmlOptions options = XmlOptions.All)
        {
            // The file is written as UTF-8 without a byte order mark, with indentation, and
            // wrapped in an XML declaration. The writer is closed at the end, which releases the
            // file.
            XmlTextWriter tw = new XmlTextWriter(fileName, new UTF8Encoding(false));
            tw.Formatting = Formatting.Indented;
            tw.WriteStartDocument();
            WriteXml(tw, options);
            tw.WriteEndDocument();
            tw.Close();
        }

        /// <summary>
        /// Saves the XML representation of the <see cref="BrateTraBase"/> control to the 
        /// specified <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="tw">The <see cref="TextWriter"/> to write to.</param>
        /// <param name="options">A <see cref="XmlOptions"/> combination of bit flags that specify 
        /// items to load.</param>
        public void WriteXml(TextWriter tw, XmlOptions options = XmlOptions.All)
        {
            // This overload writes no XML declaration and only flushes, so the caller's TextWriter
            // stays open and owned by the caller.
            XmlTextWriter w = new XmlTextWriter(tw);
            w.Formatting = Formatting.Indented;
            WriteXml(w, options);
            w.Flush();
        }

        /// <summary>
        /// Saves the XML representation of the <see cref="BrateTraBase"/> control to the 
        /// specified stream.
        /// </summary>
        public void WriteXml(Stream stream, XmlOptions options = XmlOptions.All)
        {
            // Same encoding as the file overload (UTF-8, no byte order mark) but with no
            // declaration. Flushing rather than closing leaves the stream open for the caller.
            XmlTextWriter w = new XmlTextWriter(stream, new UTF8Encoding(false));
            w.Formatting = Formatting.Indented;
            WriteXml(w, options);
            w.Flush();
        }

        /// <summary>
        /// Saves the XML representation of the <see cref="BrateTraBase"/> control to the 
        /// specified <see cref="XmlTextWriter"/>.
        /// </summary>
        public virtual void WriteXml(XmlTextWriter w)
        {
            // Forwards to the virtual two-argument overload, which every other WriteXml overload
            // also calls. Overriding that one method changes all save paths.
            WriteXml(w, XmlOptions.All);
        }

        /// <summary>
        /// Saves the XML representation of the <see cref="BrateTraBase"/> control to the 
        /// specified <see cref="XmlTextWriter"/>.
        /// </summary>
        /// <param name="w">
        /// The <see cref="XmlTextWriter"/> to write to.
        /// </param>
        /// <param name="options">A <see cref="XmlOptions"/> combination of bit flags that specify 
        /// items to save.</param>
        public virtual void WriteXml(XmlTextWriter w, XmlOptions options)
        {
            // The grid content itself is produced by the serializer; the options flags select
            // which parts are written.
            _xmlSerializer.Save(w, options);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from an XML file.
        /// </summary>
        public void ReadXml(string fileName, XmlOptions options = XmlOptions.All)
        {
            // XmlResolver is set to null so external references such as DTDs are not fetched while
            // loading. Whitespace nodes are kept as found in the file.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            ReadXml(doc, options);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="TextReader"/>.
        /// </summary>
        public void ReadXml(TextReader tr, XmlOptions options = XmlOptions.All)
        {
            // Same loading setup as the file overload, reading from a caller-owned TextReader that
            // is not closed here.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(tr);
            ReadXml(doc, options);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified stream.
        /// </summary>
        public void ReadXml(Stream stream, XmlOptions options = XmlOptions.All)
        {
            // Same loading setup as the file overload; the stream is read but not closed.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            ReadXml(doc, options);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="XmlReader"/>.
        /// </summary>
        public void ReadXml(XmlReader xr, XmlOptions options = XmlOptions.All)
        {
            // No resolver is set here. The supplied XmlReader's own settings decide how the input
            // is parsed.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(xr);
            ReadXml(doc, options);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="XmlDocument"/>.
        /// </summary>
        public virtual void ReadXml(XmlDocument doc)
        {
            // Forwards to the overload taking options, which all document-based loads end in.
            ReadXml(doc, XmlOptions.All);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="XmlDocument"/>.
        /// </summary>
        public void ReadXml(XmlDocument doc, XmlOptions options)
        {
            // PreserveWhitespace is forced on only for the duration of the serializer's Load, and
            // the caller's value is put back afterwards.
            bool preserveWhitespace = doc.PreserveWhitespace;
            doc.PreserveWhitespace = true;
            _xmlSerializer.Load(doc, options);
            doc.PreserveWhitespace = preserveWhitespace;
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="XmlNode"/>.
        /// </summary>
        public virtual void ReadXml(XmlNode node)
        {
            ReadXml(node, XmlOptions.All);
        }

        /// <summary>
        /// Loads the <see cref="BrateTraBase"/> control contents from the specified 
        /// <see cref="XmlNode"/>.
        /// </summary>
        public void ReadXml(XmlNode node, XmlOptions options)
        {
            // Node-based loading goes straight to the serializer, leaving whitespace handling to
            // the owning document.
            _xmlSerializer.Load(node, options);
        }

        #endregion

        #region ** not public

        #region ** Grid events

        /// <summary>
        /// Called when grid chaned.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected internal virtual void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            // During ISupportInitialize batching every notification is dropped, including the
            // GridChanged event at the end, so nothing repaints or fires until initialization
            // ends.
            if (_initializing) return;

            // Each change kind selects its own refresh. Cases that touch only a cell range repaint
            // only that range, while structural changes also refresh groups, tree column, add-new
            // row and scroll size.
            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.RepaintGrid:
                case GridChangedTypeEnum.ExpressionChanged:
                    Invalidate();
                    break;
                case GridChangedTypeEnum.StyleChanged:
                    // Checks if the style changed is a Control's style or it modifies the Normal style
                    var currentColor = Styles.Normal.BackColor;
                    // Keeps the control's BackColor equal to the Normal style. The inequality test
                    // matters because OnBackColorChanged writes back into the Normal style, and an
                    // unconditional assignment would bounce between the two.
                    if (!this.BackColor.Equals(currentColor))
                    {
                        this.BackColor = currentColor;
                    }

                    // Same two-way synchronization as the back color, for ForeColor and
                    // OnForeColorChanged.
                    currentColor = Styles.Normal.ForeColor;
                    if (!this.ForeColor.Equals(currentColor))
                    {
                        this.ForeColor = currentColor;
                    }

                    // Records whether the selected-header styles define any element
                    // (DefinedElements non-zero). This decides whether header cells need
                    // repainting when the selection moves.
                    this._invColHeaders = (Styles.SelectedColumnHeader.DefinedElements != 0);
                    this._invRowHeaders = (Styles.SelectedRowHeader.DefinedElements != 0);

                    // Repaint is skipped while owner drawing is in progress or while updates are
                    // suspended.
                    if (!(_inOwnerDraw || UpdateCount > 0))
                        Invalidate();
                    break;
                case GridChangedTypeEnum.ColSelected:
                    // A column selection repaints the selected columns from the first non-fixed
                    // row down to BottomRow, not the whole control.
                    Invalidate(Rows.Fixed, e.c1, BottomRow, e.c2);
                    break;
                case GridChangedTypeEnum.RowSelected:
                    // A row selection repaints the selected rows across from the first non-fixed
                    // column to RightCol.
                    Invalidate(e.r1, Cols.Fixed, e.r2, RightCol);
                    break;
                case GridChangedTypeEnum.BeforeSelChange:
                    OnBeforeSelChange();
                    break;
                case GridChangedTypeEnum.AfterSelChange:
                    OnAfterSelChange();
                    break;
                case GridChangedTypeEnum.BeforeCollapse:
                    {
                        // The collapse is raised against the tree column. The handler's Cancel is
                        // copied back to the tree, so a handler can veto the collapse before it
                        // happens.
                        RowColEventArgs args = new RowColEventArgs(e.r1, _gridModel.Tree.Column);
                        OnBeforeCollapse(args);
                        _gridModel.Tree._cancel = args.Cancel;
                        break;
                    }
                case GridChangedTypeEnum.AfterCollapse:
                    // Collapsing changes the visible row count, so the scroll extent is
                    // recalculated before the repaint and the AfterCollapse event.
                    UpdateScrollSize();
                    Invalidate();
                    OnAfterCollapse(new RowColEventArgs(e.r1, _gridModel.Tree.Column));
                    break;
                case GridChangedTypeEnum.Update:
                    // A synchronous Update is forced only when no update batch is open.
                    if (UpdateCount <= 0)
                        Update();
                    break;
                case GridChangedTypeEnum.CellChanged:
                    OnCellChanged(new RowColEventArgs(e.r1, e.c1));
                    // With ShowErrors on and at least one fixed column, the cell at column 0 of
                    // the changed row is repainted as well, for error display in the row header.
                    if (ShowErrors && Visible && Cols.Fixed > 0)
                    {
                        Invalidate(e.r1, 0);
                    }
                    // Editing a grouped column forces regrouping; any other change only refreshes
                    // footer aggregates.
                    UpdateGroupsOnColumnRange(e.c1, e.c2);
                    if (Visible && UpdateCount <= 0)
                    {
                        Invalidate(e.r1, e.c1, e.r2, e.c2);
                        // When the cursor is shown in the first fixed column, column 0 of the
                        // affected rows is repainted too.
                        if (_showCursor && Cols.Fixed > 0)
                        {
                            Invalidate(e.r1, 0, e.r2, 0);
                        }
                    }
                    break;

                case GridChangedTypeEnum.StyleApplied:
                case GridChangedTypeEnum.RepaintRange:
                    if (Visible && UpdateCount <= 0)
                    {
                        Invalidate(e.r1, e.c1, e.r2, e.c2);
                        if (_showCursor && Cols.Fixed > 0)
                        {
                            Invalidate(e.r1, 0, e.r2, 0);
                        }
                    }
                    break;
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.RowAdded:
                case GridChangedTypeEnum.ColAdded:
                case GridChangedTypeEnum.ColRemoved:
                    // Only moves and additions of rows reset the sort indicator. A bound grid asks
                    // its data source to refresh the glyph, while an unbound grid clears it with
                    // ShowSortAt(SortFlags.None, -1).
                    if (e.GridChangedType == GridChangedTypeEnum.RowMoved || e.GridChangedType == GridChangedTypeEnum.RowAdded)
                    {
                        if (_gridModel.IsDataBound())
                        {
                            _gridModel.DataSource.UpdateSortGlyph();
                        }
                        else
                        {
                            ShowSortAt(SortFlags.None, -1);
                        }
                    }
                    // Regrouping runs for every structural change, even inside an update batch;
                    // the layout refresh below waits until the batch ends.
                    UpdateGroups();
                    // The layout refresh is skipped while footers are being rebuilt. Footer rows
                    // are grid rows, so rebuilding them raises these same notifications.
                    if (UpdateCount <= 0 && !_updatingFooters)
                    {
                        UpdateTreeColumn();
                        // Scroll size is updated only when a handle exists and the control is
                        // visible. OnVisibleChanged recomputes it when the control becomes
                        // visible.
                        if (IsHandleCreated && Visible)
                        {
                            AddNewHandler.UpdateAddRow();
                            UpdateScrollSize();
                            Invalidate();
                        }
                    }
                    break;
                case GridChangedTypeEnum.EnsureVisible:
                    ShowCell(e.r1, e.c1);
                    break;
                case GridChangedTypeEnum.Select:
                    Select(e.r1, e.c1);
                    break;
                // Produces no refresh, but like every other case it still reaches the GridChanged
                // event below.
                case GridChangedTypeEnum.ExpressionsAllowed:
                    break;
                default:
                    // Any change kind not listed gets the structural layout refresh without
                    // regrouping, under the same batch, footer and visibility conditions.
                    if (UpdateCount <= 0)
                    {
                        if (!_updatingFooters)
                        {
                            UpdateTreeColumn();
                            if (IsHandleCreated && Visible)
                            {
                                AddNewHandler.UpdateAddRow();
                                UpdateScrollSize();
                                Invalidate();
                            }
                        }
                    }
                    break;
            }

            // Every notification that gets past the initialization check is re-raised to external
            // subscribers after the internal handling.
            if (GridChanged != null)
                GridChanged(this, e);
        }

        /// <summary>
        /// On a data source notification only ItemChanged is checked selectively. It regroups only
        /// when the changed property is one being grouped on. Every other list change kind regroups
        /// unconditionally.
        /// </summary>
        private void UpdateGroupsOnDataRefresh(ListChangedEventArgs e)
        {
            bool needRegroup = false;
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                IList<GroupDescription> groups = GroupDescriptions;
                // A null PropertyDescriptor on ItemChanged means no specific property was named;
                // no regroup happens and only footers are refreshed.
                PropertyDescriptor changedProperty = e.PropertyDescriptor;
                if (groups != null && changedProperty != null)
                {
                    needRegroup = ContainsGroupWithName(groups, changedProperty.Name);
                }
            }
            else
            {
                needRegroup = true; // data source changed => needs regrouping
            }

            if (needRegroup)
            {
                UpdateGroups();
            }
            else if (!_updatingFooters)
            {
                // When groups stay valid, aggregates may still have changed, so footers are
                // refreshed unless a footer rebuild is already running.
                UpdateFooters();
            }
        }

        private void UpdateGroupsOnColumnRange(int startColumn, int endColumn)
        {
            bool needRegroup = false;
            IList<GroupDescription> groups = GroupDescriptions;
            if (groups != null)
            {
                // A negative end column means a single-column change. For example, start 3 and end
                // -1 checks only column 3. A negative start checks nothing and falls through to
                // the footer refresh.
                endColumn = endColumn >= 0 ? endColumn : startColumn;
                if (startColumn >= 0 && endColumn >= 0)
                {
                    // Stops at the first column that is grouped on. Column names are compared with
                    // group property names.
                    for (int colIndex = startColumn; colIndex <= endColumn && !needRegroup; colIndex++)
                    {
                        needRegroup = ContainsGroupWithName(groups, Cols[colIndex].Name);
                    }
                }
            }

            if (needRegroup)
            {
                UpdateGroups();
            }
            else if (!_updatingFooters)
            {
                UpdateFooters();
            }
        }

        private bool ContainsGroupWithName(
            IList<GroupDescription> groupDescriptions,
            string groupName)
        {
            // Only descriptions with Group set count, and names must match exactly, including
            // case.
            return groupDescriptions.Any(group =>
            {
                return group.Group && group.PropertyName == groupName;
            });
        }

        private void ColumnContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (ColumnContextMenuStrip != null)
            {
                // The handler unsubscribes itself, so it runs once per menu opening and never
                // piles up on repeated openings.
                ColumnContextMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(ColumnContextMenuStrip_Closed);
            }
            // The collected context-menu columns are kept only when an item was clicked, so the
            // clicked command can still read them. Any other close discards them.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                _contextMenuColumns.Clear();
            }
        }

        #endregion

        #region ** ScrollableControl overrides

        /// <summary>
        /// Returns outer bounds of the scrollable client area.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Rectangle ScrollableRectangle
        {
            get
            {
                // The public rectangle always excludes frozen rows and columns as well as fixed
                // ones.
                return GetScrollableRectangle(true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Rectangle GetScrollableRectangle(bool excludeFrozen)
        {
            // Starts from the full client area and cuts off the non-scrolling header and frozen
            // bands plus the footer strip.
            Rectangle result = ClientRectangle;

            Rectangle rangeRect = result;
            RowColCollection coll = Cols;
            int startValues = coll.Fixed;
            // Frozen cells are removed only on request. For example, Fixed 1 and Frozen 2 put the
            // boundary at the End of column 2; if that is 150, X becomes 150 and the width shrinks
            // by 150.
            if (excludeFrozen) startValues += coll.Frozen;
            if (startValues > 0)
            {
                rangeRect.X = coll[startValues - 1].End;
                rangeRect.Width -= rangeRect.X;
            }
            coll = Rows;
            startValues = coll.Fixed;
            if (excludeFrozen) startValues += coll.Frozen;
            if (startValues > 0)
            {
                rangeRect.Y = coll[startValues - 1].End;
                rangeRect.Height -= rangeRect.Y;
            }
            // Footers sit at the bottom of the client area, so their height comes off the
            // scrollable height.
            rangeRect.Height -= Footers.Height;
            // In right-to-left layout the width is still reduced, but the rectangle starts at the
            // client's left edge.
            if (Rtl)
                rangeRect.X = result.Left;
            return rangeRect;
        }


        /// <summary>
        /// Constructs the new rectangle that can be scrolled.
        /// </summary>
        /// <param name="dx">Minimal horizontal scroll amount in pixels.</param>
        /// <param name="dy">Minimal vertical scroll amount in pixels. </param>
        /// <returns></returns>
        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            // A combined horizontal and vertical scroll gets no scroll rectangle
            // (Rectangle.Empty).
            if (dx != 0 && dy != 0)
                return Rectangle.Empty;

            Rectangle rcScroll = ScrollableRectangle;
            if (dx != 0)
            {
                // A horizontal scroll spans the full client height, so fixed and frozen rows shift
                // sideways with the content.
                rcScroll.Y = 0;
                rcScroll.Height = ClientSize.Height;
            }
            if (dy != 0)
            {
                // A vertical scroll spans the full width, so fixed and frozen columns move up and
                // down with their rows.
                rcScroll.X = 0;
                rcScroll.Width = ClientSize.Width;
            }
            return rcScroll;
        }

        #region ** OnRightToLeftChanged, OnPaint, OnSizeChanged

        /// <summary>
        /// Called when Visible property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Catches up on scroll size skipped while hidden, since structural changes only update
            // it for a visible control.
            if (Visible) UpdateScrollSize();
            base.OnVisibleChanged(e);
        }
        
        /// <summary>
        /// Called when RightToLeft property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // The style context and column layout are switched to the new direction before the
            // base class raises RightToLeftChanged, so handlers see the updated layout.
            Styles._styleCtx.Rtl = this.Rtl;
            Cols.RightToLeft = this.RightToLeft;
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Called when Size property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // The visible row and column range is recomputed on resize unless updates are
            // suspended.
            if (UpdateCount <= 0)
                UpdateViewRange();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Called when the control need repaint.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting takes the same lock as any other code that locks _thisLock, so the grid is
            // never drawn while such code holds it.
            lock (_thisLock)
            {
                // While updates are suspended nothing is drawn and the Paint event is not raised.
                if (UpdateCount <= 0)
                {
                    DrawGrid(e, DrawColorMode.Color);
                    base.OnPaint(e);
                }
            }
        }

        /// <summary>
        /// Called when control back ground need to paint.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The background is erased only when drawing is suspended or the control is
            // double-buffered. Otherwise the erase step is skipped and OnPaint draws the whole
            // surface.
            if (UpdateCount > 0 || DoubleBuffer)
            {
                base.OnPaintBackground(e);
            }
        }
        #endregion

        #region >> OnThemeChanged
        protected override void OnThemeChanged()
        {
            // Glyph images are rebuilt for the new theme before the control repaints with them.
            Glyphs.UpdateGlyphs();
            Invalidate();
            base.OnThemeChanged();
        }
        #endregion

        #region ** BackColor, ForeColor
        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            // Overridden only to declare Window as the designer default, so that value is not
            // written to designer code.
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [DefaultValue(typeof(Color), "WindowText")]
        public override Color ForeColor
        {
            // Overridden only to declare WindowText as the designer default color.
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        #endregion

        #region ** OnBackColorChanged, OnForeColorChanged
        /// <summary>
        /// Called when BackColor property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // The model may not exist yet when the color first changes, so the style update is
            // skipped until it does.
            if (_gridModel != null)
            {
                // Changes the Normal style only if it doesn't correspond to the Control's style 
                var normalStyle = Styles.Normal;
                // Copies the new color into the Normal style only when it differs, which pairs
                // with the StyleChanged case in OnGridChanged to stop an endless exchange.
                if (normalStyle.BackColor != this.BackColor)
                {
                    normalStyle.BackColor = this.BackColor;
                }
            }
        }

        /// <summary>
        /// Called when ForeColor property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            if (_gridModel != null)
            {
                // Changes the Normal style only if it doesn't correspond to the Control's style 
                var normalStyle = Styles.Normal;
                // Same guarded copy as for the back color, for the foreground.
                if (normalStyle.ForeColor != this.ForeColor)
                {
                    normalStyle.ForeColor = this.ForeColor;
                }
            }
        }

        #endregion

        #region ** OnFontChanged
        /// <summary>
        /// Called when Font property changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // The old Normal font is captured before the base call and the style reset, because
            // both replace it.
            Font oldFont = Styles.Normal.Font;
            base.OnFontChanged(e);
            Styles.Normal.ResetFont();
            Styles.SetDefaultFont(Font);
            // Other styles are scaled only when the font really changed in a way FontEquals can
            // see and both fonts exist. A change to an equal font leaves styles and sizes alone.
            if (Style.FontEquals(oldFont, Font) == false && oldFont != null && Font != null)
            {
                ScaleStylesFontsUpdateDefaultSizes(oldFont.Size, Font.Size);
            }
        }

        internal void UpdateDefaultSizes()
        {
            if (Styles != null)
            {
                // Default sizes are derived from the Normal style's font and margins through the
                // same formulas used when scaling.
                int height = CalculateDefaultRowSize(Styles.Normal.Font, Styles.Normal.Margins);
                int width = CalculateDefaultColSize(Styles.Normal.Font, Styles.Normal.Margins);
                SetDefaultSizes(width, height);
            }
        }

        private void ScaleStylesFontsUpdateDefaultSizes(float oldSize, float newSize)
        {
            if (oldSize != newSize)
            {
                // Styles scale by the ratio of new to old size. For example, 8.25 to 16.5 gives 2,
                // so a style at 10 points becomes 20 points.
                var ratio = newSize / oldSize;
                int height = CalculateDefaultRowSize(Styles.Normal.Font, Styles.Normal.Margins);
                int width = CalculateDefaultColSize(Styles.Normal.Font, Styles.Normal.Margins);
                foreach (object o in Styles._styleCtx.GetStyles())
                {
                    Style sty = o as Style;
                    // Normal is skipped because its font was already reset from the control's
                    // font. Styles without their own Font keep inheriting and need no change.
                    if (sty != null && sty.GetName() != "Normal" && sty.HasAttribute("Font"))
                    {
                        Font font = sty.GetAttribute("Font") as Font;
                        if (font != null)
                        {
                            sty.SetAttribute("Font", ChangeFontSize(font, ratio), true);
                            font = sty.GetAttribute("Font") as Font;
                            Margins padding = sty.GetAttribute("Padding") as Margins;
                            if (font != null && padding != null)
                            {
                                // The default row height and column width grow to fit the largest
                                // scaled style that also defines Padding margins. They never
                                // shrink below the Normal-based values.
                                height = Math.Max(height, CalculateDefaultRowSize(font, padding));
                                width = Math.Max(width, CalculateDefaultColSize(font, padding));
                            }
                        }
                    }
                }
                SetDefaultSizes(width, height);
            }
        }

        private Font ChangeFontSize(Font font, float factor)
        {
            if (font == null)
                return font;

            float size = font.Size * factor;
            // The new size is rounded to three decimals. For example, 10 points scaled by 11/9
            // gives 12.222 points. Family, style, unit, character set and vertical flag are all
            // kept.
            size = (float)Math.Round(size, 3);
            return new Font(font.FontFamily, size, font.Style, font.Unit,
              font.GdiCharSet, font.GdiVerticalFont);
        }

        internal int CalculateDefaultRowSize(Font font, Margins margins)
        {
            // Without a font or margins the current display default row size is returned
            // unchanged.
            if (font == null || margins == null)
                return Rows.DefaultSizeDisplay;

            // Font height plus top and bottom margins plus 4 pixels. For example, height 13 with
            // margins 1 and 1 gives 19.
            return font.Height + margins.Top + margins.Bottom + 4;
        }

        internal int CalculateDefaultColSize(Font font, Margins margins)
        {
            if (font == null || margins == null)
                return 5 * Rows.DefaultSizeDisplay;

            int xpad = 8; // extra margins taken by row headers (5) and borders (2 + 1)
            // Room for about five character cells plus margins and the padding. For example,
            // height 13 with margins 1 and 1 gives 17*5 + 2 + 8 = 95.
            return (font.Height + 4) * 5 + margins.Left + margins.Right + xpad;
        }

        private void SetDefaultSizes(int width, int height)
        {
            bool rebuildSizeMetrix = false;
            // Only automatic sizes (DefaultSize of -1) follow the font. An explicitly set default
            // size is never overwritten.
            if (Cols.DefaultSize == -1 && Cols.DefaultSizeDisplay != width)
            {
                Cols.DefaultSizeDisplay = width;
                rebuildSizeMetrix = true;
            }
            if (Rows.DefaultSize == -1 && Rows.DefaultSizeDisplay != height)
            {
                Rows.DefaultSizeDisplay = height;
                rebuildSizeMetrix = true;
            }
            // The scroll extent is recalculated only when a display size actually changed.
            if (rebuildSizeMetrix)
                UpdateScrollSize();
        }
        #endregion

        #region ** protected helper

        private Image ScaleImage(Image img, Util.Styles.Style s)
        {
            if (s != null)
            {
                Font font = s.GetAttribute("Font") as Font;
                if (font != null)
                {
                    // The image is scaled by the ratio of the style's font to the system default
                    // font. For example, 12 points against 8.25 gives about 1.45, so a 16-pixel
                    // image becomes 23 pixels.
                    float factor = font.SizeInPoints / Control.DefaultFont.SizeInPoints;
                    return ChangeImageSize(img, factor);
                }
            }
            // Without a style or a Font attribute the original image is returned as is.
            return img;
        }

        private Image ChangeImageSize(Image img, float factor)
        {
            if (img != null)
            {
                // Convert.ToInt32 rounds the scaled width and height to the nearest integer rather
                // than truncating them.
                img = ResizeImage(img,
                    Convert.ToInt32(img.Width * factor),
                    Convert.ToInt32(img.Height * factor));
            }
            return img;
        }

        private Image ResizeImage(Image img, int width, int height)
        {
            // An image already at the target size is returned as the same instance. Otherwise a
            // new Bitmap is returned and the source image is left untouched.
            if (img.Width != width || img.Height != height)
            {
                Rectangle dst = new Rectangle(0, 0, width, height);
                Bitmap bmp = new Bitmap(width, height);
                // The source DPI is copied so the resized bitmap keeps the same resolution
                // metadata.
                bmp.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    // SourceCopy writes pixels straight in, alpha included, instead of blending
                    // them over the empty bitmap.
                    gfx.CompositingMode = CompositingMode.SourceCopy;
                    gfx.CompositingQuality = CompositingQuality.HighQuality;
                    gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gfx.SmoothingMode = SmoothingMode.HighQuality;
                    gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;

                    using (ImageAttributes wrapMode = new ImageAttributes())
                    {
                        // Mirrored tiling at the edges gives the bicubic filter real neighboring
                        // pixels to sample, so no blended fringe appears along the image border.
                        wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                        gfx.DrawImage(img, dst, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, wrapMode);
                    }
                }
                return bmp;
            }
            return img;
        }
        #endregion

        #region ** OnChangeScrollBarPosition

        /// <summary>
        /// Changes scrollbar state in response to Windows notification.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="verticalBar"></param>
        /// <param name="curPos"></param>
        /// <param name="trackPos"></param>
        /// <returns></returns>
        protected override int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
        {
            // Allow scrolling by rows and columns?
            if ((ScrollOptions & ScrollFlags.ScrollByRowColumn) == 0)
            {
                // Without ScrollByRowColumn scrolling is pixel-based and handled entirely by the
                // base class.
                return base.OnChangeScrollBarPosition(cmd, verticalBar, curPos, trackPos);
            }

            uint dir = (uint)cmd;

            switch (dir)
            {
                // Top jumps to position 0 and Bottom to Int32.MaxValue.
                case NativeMethods.SB_TOP:
                    return 0;

                case NativeMethods.SB_BOTTOM:
                    return Int32.MaxValue;

                case NativeMethods.SB_THUMBTRACK:
                    // With live tracking off, the thumb drag leaves the position where it is until
                    // the thumb is released.
                    if (!ScrollTrackInternal)
                        return curPos;
                    // The first track message of a drag only records its start, and unchanged
                    // positions are ignored.
                    if (_lastScrollTrackPos < 0)
                        _lastScrollTrackPos = trackPos;
                    if (trackPos == _lastScrollTrackPos)
                        return curPos;
                    // A drag is turned into a single line step in its direction, which then snaps
                    // to the next row or column edge. Horizontally the direction is flipped in
                    // right-to-left layout, since the bar runs the other way.
                    if (verticalBar)
                        dir = (uint)(trackPos > _lastScrollTrackPos ? NativeMethods.SB_LINEDOWN : NativeMethods.SB_LINEUP);
                    else
                        dir = (uint)((trackPos > _lastScrollTrackPos) ^ (RightToLeft == System.Windows.Forms.RightToLeft.Yes) ?
                              NativeMethods.SB_LINEDOWN : NativeMethods.SB_LINEUP);
                    _lastScrollTrackPos = trackPos;
                    curPos = trackPos;
                    break;

                case NativeMethods.SB_THUMBPOSITION:
                    // This acts only in delayed mode, where the release is compared with the
                    // current position and turned into a line step the same way as tracking.
                    if ((ScrollOptions & ScrollFlags.DelayedScroll) == 0)
                        return curPos;
                    if (trackPos == curPos)
                        return curPos;
                    if (verticalBar)
                        dir = (uint)(trackPos > curPos ? NativeMethods.SB_LINEDOWN : NativeMethods.SB_LINEUP);
                    else
                        dir = (uint)((trackPos > curPos) ^ (RightToLeft == System.Windows.Forms.RightToLeft.Yes) ?
                              NativeMethods.SB_LINEDOWN : NativeMethods.SB_LINEUP);
                    curPos = trackPos;
                    break;

                case NativeMethods.SB_ENDSCROLL:
                    // Resetting the last track position to -1 makes the next drag start fresh.
                    _lastScrollTrackPos = -1;
                    break;
            }

            // The rectangle is shifted by curPos into content coordinates so it can be compared
            // with row and column edges.
            Rectangle rc = ScrollableRectangle;
            if (verticalBar)
            {
                rc.Offset(0, curPos);
                switch (dir)
                {
                    case NativeMethods.SB_LINEDOWN:
                        {
                            // Line down finds the first row crossing the bottom edge and scrolls
                            // just enough to show it fully. For example, bottom edge 400 and row
                            // Bottom 415 returns curPos + 15. If no row crosses, the position
                            // stays.
                            for (int r = Rows.GetItemAt(rc.Bottom); r > -1 && r < Rows.Count; r++)
                            {
                                int bottom = Rows[r].Bottom;
                                if (bottom > rc.Bottom)
                                {
                                    return curPos + (bottom - rc.Bottom);
                                }
                            }
                            break;
                        }
                    case NativeMethods.SB_LINEUP:
                        // Line up walks upward from the top row and scrolls back by the amount the
                        // first row starting above the edge is hidden.
                        for (int r = Rows.GetItemAt(rc.Top); r >= 0; --r)
                        {
                            int top = Rows[r].Top;
                            if (top < rc.Top)
                                return curPos + (top - rc.Top);
                        }
                        break;

                    case NativeMethods.SB_PAGEDOWN:
                        {
                            // Page down starts two rows before the row one page below and scrolls
                            // to the first row crossing the bottom edge. If none is found,
                            // Int32.MaxValue is returned.
                            for (int r = Rows.GetItemAt(rc.Bottom + rc.Height) - 2; r > -1 && r < Rows.Count; r++)
                            {
                                int bottom = Rows[r].Bottom;
                                if (bottom > rc.Bottom)
                                {
                                    return curPos + (bottom - rc.Bottom);
                                }
                            }
                            return Int32.MaxValue;
                        }
                    case NativeMethods.SB_PAGEUP:
                        {
                            // Page up starts two rows after the row one page above, capped at the
                            // last row, and walks down to row 1. It returns 0 when no row lies
                            // above the edge.
                            for (int r = Math.Min(Rows.Count - 1, Rows.GetItemAt(rc.Top - rc.Height) + 2); r > 0; --r)
                            {
                                int top = Rows[r].Top;
                                if (top < rc.Top)
                                    return curPos + (top - rc.Top);
                            }
                            return 0;
                        }
                }
            }
            else
            {
                rc.Offset(curPos, 0);
                switch (dir)
                {
                    case NativeMethods.SB_LINEDOWN:
                        // In right-to-left layout horizontal line and page commands are swapped,
                        // and the rectangle is shifted by the first scrollable column's Left.
                        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        {
                            rc.Offset(GetFrozenScrollOffset(), 0);
                            return GetHorzSbLineUpValue(curPos, rc);
                        }
                        return GetHorzSbLineDownValue(curPos, rc);

                    case NativeMethods.SB_LINEUP:
                        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        {
                            rc.Offset(GetFrozenScrollOffset(), 0);
                            return GetHorzSbLineDownValue(curPos, rc);
                        }
                        return GetHorzSbLineUpValue(curPos, rc);

                    case NativeMethods.SB_PAGEDOWN:
                        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        {
                            rc.Offset(GetFrozenScrollOffset(), 0);
                            return GetHorzSbPageUpValue(curPos, rc);
                        }
                        return GetHorzSbPageDownValue(curPos, rc);

                    case NativeMethods.SB_PAGEUP:
                        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        {
                            rc.Offset(GetFrozenScrollOffset(), 0);
                            return GetHorzSbPageDownValue(curPos, rc);
                        }
                        return GetHorzSbPageUpValue(curPos, rc);
                }
            }
            return curPos;
        }

        private int GetFrozenScrollOffset()
        {
            // The offset applies only to right-to-left layout.
            if (RightToLeft != System.Windows.Forms.RightToLeft.Yes) return 0;

            // Index of the first column after the fixed and frozen ones. For example, Fixed 1 and
            // Frozen 1 use column 2. It is 0 when nothing is fixed or frozen, or when no
            // scrollable column exists.
            int i = Cols.Frozen + Cols.Fixed;
            if (i < 1 || i >= Cols.Count)
                return 0;

            return Cols[i].Left;
        }

        private int GetHorzSbLineDownValue(int curPos, Rectangle rc)
        {
            // Column version of line down: it scrolls right just enough to show the first column
            // crossing the right edge, and keeps the position when none does.
            for (int c = Cols.GetItemAt(rc.Right); c > -1 && c < Cols.Count; c++)
            {
                int right = Cols[c].Right;
                if (right > rc.Right)
                {
                    return curPos + (right - rc.Right);
                }
            }
            return curPos;
        }
        #endregion
        #endregion

        #endregion

        #endregion
    }
}
