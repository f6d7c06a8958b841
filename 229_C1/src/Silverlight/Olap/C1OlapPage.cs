using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml;
using System.IO;
using System.Windows.Printing;
using C1.Olap;
using C1.Silverlight.Chart;
using C1.Silverlight.FlexGrid;
using C1.Silverlight.Olap.Resources;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Represents a user interface component used to present 
    /// and interact with OLAP data.
    /// </summary>
    [TemplatePart(Name = MenuSaveElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuGroupAnnoElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = OlapPanelElementName, Type = typeof(C1OlapPanel))]
    [TemplatePart(Name = OlapGridElementName, Type = typeof(C1OlapGrid))]
    [TemplatePart(Name = OlapChartElementName, Type = typeof(C1OlapChart))]
    [TemplatePart(Name = RawDataGridElementName, Type = typeof(BrateTra))]
    [TemplatePart(Name = MainMenuElementName, Type = typeof(C1Menu))]
    [TemplatePart(Name = MenuPaletteElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuChartTypeElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuOpenElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuUndoElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuRedoElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuPrintElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuPrintOptionsElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTRGrandElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTRSubElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTRNoneElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTCGrandElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTCSubElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTCNoneElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuZerosElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTitleElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuGridlinesElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuStackedElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MenuTotalsOnlyElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = TabElementName, Type = typeof(TabControl))]
    [TemplatePart(Name = TabGridElementName, Type = typeof(TabItem))]
    [TemplatePart(Name = TabChartElementName, Type = typeof(TabItem))]
    [TemplatePart(Name = TabRawDataElementName, Type = typeof(TabItem))]
    [TemplatePart(Name = MenuExportElementName, Type = typeof(C1MenuItem))]

    public class C1OlapPage : Control
    {
        #region Ctor and Initialization
        // The default caps for chart series and points, used for the MaxSeries and MaxPoints
        // defaults and their designer attributes.
        const int MAX_SERIES = 100;
        const int MAX_POINTS = 100;

        internal const string RootElementName = "Root";
        internal const string OlapPanelElementName = "OlapPanel";
        internal const string OlapGridElementName = "OlapGrid";
        internal const string OlapChartElementName = "OlapChart";
        internal const string RawDataGridElementName = "RawDataGrid";
        internal const string MainMenuElementName = "MainMenu";
        internal const string MenuPaletteElementName = "MenuPalette";
        internal const string MenuChartTypeElementName = "MenuChartType";
        internal const string MenuOpenElementName = "MenuOpen";
        internal const string MenuSaveElementName = "MenuSave";
        internal const string MenuUndoElementName = "MenuUndo";
        internal const string MenuRedoElementName = "MenuRedo";
        internal const string MenuPrintElementName = "MenuPrint";
        internal const string MenuPrintOptionsElementName = "MenuPrintOptions";
        internal const string MenuTRGrandElementName = "MenuTRGrand";
        internal const string MenuTRSubElementName = "MenuTRSub";
        internal const string MenuTRNoneElementName = "MenuTRNone";
        internal const string MenuTCGrandElementName = "MenuTCGrand";
        internal const string MenuTCSubElementName = "MenuTCSub";
        internal const string MenuTCNoneElementName = "MenuTCNone";
        internal const string MenuZerosElementName = "MenuZeros";
        internal const string MenuTitleElementName = "MenuTitle";
        internal const string MenuGridlinesElementName = "MenuGridlines";
        internal const string MenuStackedElementName = "MenuStacked";
        internal const string MenuTotalsOnlyElementName = "MenuTotalsOnly";
        internal const string TabElementName = "Tab";
        internal const string TabGridElementName = "TabGrid";
        internal const string TabChartElementName = "TabChart";
        internal const string TabRawDataElementName = "TabRawData";
        internal const string MenuExportElementName = "MenuExport";
        internal const string MenuGroupAnnoElementName = "MenuGroupAnno";

        ReportOptions _reportOptions;
        bool _isLoaded;

        internal Grid _elementRoot;
        internal C1OlapPanel _elementOlapPanel;
        internal C1OlapGrid _elementOlapGrid;
        internal C1OlapChart _elementOlapChart;
        internal BrateTra _elementRawDataGrid;
        internal C1Menu _elementMainMenu;
        internal C1MenuItem _elementMenuPalette;
        internal C1MenuItem _elementMenuChartType;
        internal C1MenuItem _elementMenuOpen;
        internal C1MenuItem _elementMenuSave;
        internal C1MenuItem _elementMenuUndo;
        internal C1MenuItem _elementMenuRedo;
        internal C1MenuItem _elementMenuPrint;
        internal C1MenuItem _elementMenuPrintOptions;
        internal C1MenuItem _elementMenuTRGrand;
        internal C1MenuItem _elementMenuTRSub;
        internal C1MenuItem _elementMenuTRNone;
        internal C1MenuItem _elementMenuTCGrand;
        internal C1MenuItem _elementMenuTCSub;
        internal C1MenuItem _elementMenuTCNone;
        internal C1MenuItem _elementMenuZeros;
        internal C1MenuItem _elementMenuTitle;
        internal C1MenuItem _elementMenuGridlines;
        internal C1MenuItem _elementMenuStacked;
        internal C1MenuItem _elementMenuTotalsOnly;
        internal TabControl _elementTab;
        internal TabItem _elementTabGrid;
        internal TabItem _elementTabChart;
        internal TabItem _elementTabRawData;
        internal C1MenuItem _elementMenuExport;
        internal C1MenuItem _elementMenuGroupAnno;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapPage"/> control.
        /// </summary>
        public C1OlapPage()
        {
            // Without this style key, the default template for C1OlapPage is not looked up, no
            // parts are found, and OnAfterApplyTemplate never runs.
            DefaultStyleKey = typeof(C1OlapPage);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Gets the template parts and connects them once the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Collects the messages for all template parts before deciding anything. One exception
            // can then list every missing part, not just the first one found.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementOlapPanel = GetTemplateChild<C1OlapPanel>(OlapPanelElementName, true, ref errors);
            _elementOlapGrid = GetTemplateChild<C1OlapGrid>(OlapGridElementName, true, ref errors);
            _elementOlapChart = GetTemplateChild<C1OlapChart>(OlapChartElementName, true, ref errors);
            _elementRawDataGrid = GetTemplateChild<BrateTra>(RawDataGridElementName, true, ref errors);
            _elementMainMenu = GetTemplateChild<C1Menu>(MainMenuElementName, true, ref errors);
            _elementMenuPalette = GetTemplateChild<C1MenuItem>(MenuPaletteElementName, true, ref errors);
            _elementMenuChartType = GetTemplateChild<C1MenuItem>(MenuChartTypeElementName, true, ref errors);
            _elementMenuOpen = GetTemplateChild<C1MenuItem>(MenuOpenElementName, true, ref errors);
            _elementMenuSave = GetTemplateChild<C1MenuItem>(MenuSaveElementName, true, ref errors);
            _elementMenuUndo = GetTemplateChild<C1MenuItem>(MenuUndoElementName, true, ref errors);
            _elementMenuRedo = GetTemplateChild<C1MenuItem>(MenuRedoElementName, true, ref errors);
            _elementMenuPrint = GetTemplateChild<C1MenuItem>(MenuPrintElementName, true, ref errors);
            _elementMenuPrintOptions = GetTemplateChild<C1MenuItem>(MenuPrintOptionsElementName, true, ref errors);
            // The totals, zeros, title, gridlines, stacked, totals-only and group-annotation items
            // are optional and may be null. CheckMenuItem ignores null, so the menu sync still
            // works without them.
            _elementMenuTRGrand = GetTemplateChild<C1MenuItem>(MenuTRGrandElementName, false, ref errors);
            _elementMenuTRSub = GetTemplateChild<C1MenuItem>(MenuTRSubElementName, false, ref errors);
            _elementMenuTRNone = GetTemplateChild<C1MenuItem>(MenuTRNoneElementName, false, ref errors);
            _elementMenuTCGrand = GetTemplateChild<C1MenuItem>(MenuTCGrandElementName, false, ref errors);
            _elementMenuTCSub = GetTemplateChild<C1MenuItem>(MenuTCSubElementName, false, ref errors);
            _elementMenuTCNone = GetTemplateChild<C1MenuItem>(MenuTCNoneElementName, false, ref errors);
            _elementMenuZeros = GetTemplateChild<C1MenuItem>(MenuZerosElementName, false, ref errors);
            _elementMenuTitle = GetTemplateChild<C1MenuItem>(MenuTitleElementName, false, ref errors);
            _elementMenuGridlines = GetTemplateChild<C1MenuItem>(MenuGridlinesElementName, false, ref errors);
            _elementMenuStacked = GetTemplateChild<C1MenuItem>(MenuStackedElementName, false, ref errors);
            _elementMenuTotalsOnly = GetTemplateChild<C1MenuItem>(MenuTotalsOnlyElementName, false, ref errors);
            _elementTab = GetTemplateChild<TabControl>(TabElementName, true, ref errors);
            _elementTabGrid = GetTemplateChild<TabItem>(TabGridElementName, false, ref errors);
            _elementTabChart = GetTemplateChild<TabItem>(TabChartElementName, false, ref errors);
            _elementTabRawData = GetTemplateChild<TabItem>(TabRawDataElementName, true, ref errors);
            _elementMenuExport = GetTemplateChild<C1MenuItem>(MenuExportElementName, true, ref errors);
            _elementMenuGroupAnno = GetTemplateChild<C1MenuItem>(MenuGroupAnnoElementName, false, ref errors);

            // If any part is reported, OnAfterApplyTemplate is skipped, so _isLoaded stays false.
            // While it is false, SynchronizeMenu and OnShowRawDataChanged do nothing, and no
            // engine or menu events are connected.
            if (!string.IsNullOrEmpty(errors))
            {
                // report missing template parts (but not at design time)
                if (Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    // Thrown only when a template is set and the control is not in design mode. In
                    // a designer the control stays unconnected instead of failing.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1OlapPage.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }
        // Looks up a template part and records a message in errors when VerifyTemplateChild
        // reports a problem with it. The "as" cast returns null both when the part is missing and
        // when it has another type, so callers only get a part of the expected type or null.
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        void SetCustomDefaultValues()
        {
            C1OlapPage me = this;
            me._reportOptions = new ReportOptions()
            {
                IncludeGrid = true,
                IncludeChart = true,
                IncludeRawData = false,
                Margin = new Thickness(0),
                ChartScale = ScaleMode.SinglePage,
                GridScale = ScaleMode.PageWidth,
                RawDataScale = ScaleMode.PageWidth,
                ShowFooterSeparator = true,
                ShowHeaderSeparator = true,
                HeaderCenter = "&[ViewTitle]",
                HeaderRight = "&[Date]",
                FooterRight = "Page &[Page] of &[PageCount]"
            };

            // we can only apply the template after the object has been initialized,
            // that is, after the constructor has run and all child objects are available.
            base.Loaded += new RoutedEventHandler((s, e) =>
            {
                // ApplyTemplate runs on Loaded, so OnApplyTemplate and the wiring in
                // OnAfterApplyTemplate happen only once the control is in the visual tree.
                base.ApplyTemplate();
            });
        }

        // Runs once all required parts are present. It connects the events, fills the chart type
        // and palette menus, binds the children to this page's properties, and then applies the
        // current menu and raw-data state.
        void OnAfterApplyTemplate()
        {
            // initialization is complete
            _isLoaded = true;

            // connect click event between main menu items and the "C1Menu_ItemClick" method.
            this._elementMainMenu.ItemClick += new EventHandler<SourcedEventArgs>(C1Menu_ItemClick);

            // create the undo stack.
            new OlapPageUndoStack(this, _elementMenuUndo, _elementMenuRedo);

            // connect to OlapEngine events
            C1OlapEngine engine = this._elementOlapPanel.OlapEngine;
            engine.Updating += _olap_Updating;
            engine.Updated += _olap_Updated;
            engine.LoadedFields += _olap_LoadedFields;

            // also listen to OlapPanel events
            _elementOlapPanel.DataSourceChanged += _olapPanel_DataSourceChanged;
            _elementOlapPanel.ViewDefinitionChanged += _olapPanel_ViewDefinitionChanged;
            _elementOlapGrid.SortedColumn += _olapGrid_SortedColumn;
            _elementOlapGrid.ResizedColumn += _olapGrid_ResizedColumn;

            // initialize chart menu
            string[] types = C1.Silverlight.Olap.Resources.Resources.ChartTypes.Split('|');
            int i = 0;
            foreach (ChartType ct in Util.GetEnumValues(typeof(ChartType)))
            {
                C1MenuItem ctItem = new C1MenuItem();
                ctItem.Header = types[i++];
                ctItem.Tag = ct;
                ctItem.IsCheckable = true;
                // The initial check mark reflects the chart's current type. SynchronizeMenu below
                // then re-checks against the page's ChartType after the bindings are set.
                ctItem.IsChecked = ct == OlapChart.ChartType;
                _elementMenuChartType.Items.Add(ctItem);
            }

            // initialize palette menu
            foreach (C1.Silverlight.Chart.Palette pal in Util.GetEnumValues(typeof(C1.Silverlight.Chart.Palette)))
            {
                C1MenuItem palItem = new C1MenuItem();
                // Palette captions are the enum names themselves, so renaming a Palette value
                // changes the visible menu text.
                palItem.Header = pal.ToString();
                palItem.Tag = pal;
                palItem.IsCheckable = true;
                palItem.IsChecked = pal == OlapChart.Palette;
                _elementMenuPalette.Items.Add(palItem);
            }

            // connect olapEngine to the controls
            _elementOlapGrid.DataSource = _elementOlapPanel;
            _elementOlapChart.DataSource = _elementOlapPanel;
            BindChildElements();

            // synchronize check marks
            SynchronizeMenu();

            // toggle on/off the raw data grid
            OnShowRawDataChanged(false);
        }
        // Silverlight bindings cannot use FindAncestor, so every child property is bound to this
        // page by setting Source in code.
        void BindChildElements()
        {
			// bind the child elements to this C1OlapPage properties
			// (unlike WPF, Silverlight doesn't support FindAncestor in bindings.
			// => must set the Source in code.)
			_elementRawDataGrid.SetBinding(BrateTra.ItemsSourceProperty, CreateBinding("DataSource"));
			_elementOlapPanel.SetBinding(C1OlapPanel.DataSourceProperty, CreateBinding("DataSource"));
			_elementOlapChart.SetBinding(C1OlapChart.ChartTypeProperty, CreateBinding("ChartType"));
			_elementOlapChart.SetBinding(C1OlapChart.StackedProperty, CreateBinding("Stacked"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowLegendProperty, CreateBinding("ShowLegend"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowTitleProperty, CreateBinding("ShowTitle"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowGridLinesProperty, CreateBinding("ShowGridLines"));
			_elementOlapChart.SetBinding(C1OlapChart.PaletteProperty, CreateBinding("Palette"));
			_elementOlapChart.SetBinding(C1OlapChart.MaxSeriesProperty, CreateBinding("MaxSeries"));
			_elementOlapChart.SetBinding(C1OlapChart.MaxPointsProperty, CreateBinding("MaxPoints"));
			_elementOlapChart.SetBinding(C1OlapChart.ChartTotalsProperty, CreateBinding("ChartTotals"));
			_elementOlapChart.SetBinding(C1OlapChart.GroupAnnotationsProperty, CreateBinding("GroupAnnotations"));
			_elementOlapChart.SetBinding(C1OlapChart.ScrollPointsProperty, CreateBinding("ScrollPoints"));
			_elementOlapGrid.SetBinding(C1OlapGrid.ShowDetailOnRightClickProperty, CreateBinding("ShowDetailOnRightClick"));
			_elementOlapGrid.SetBinding(C1OlapGrid.SubtotalBackgroundProperty, CreateBinding("SubtotalBackground"));
			_elementOlapGrid.SetBinding(C1OlapGrid.CollapsibleSubtotalsProperty, CreateBinding("CollapsibleSubtotals"));
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowTotalsColumnsProperty, CreateBinding("ShowTotalsColumns"));
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowTotalsRowsProperty, CreateBinding("ShowTotalsRows"));
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowZerosProperty, CreateBinding("ShowZeros"));
			// Undo and redo visibility are one-way bindings through a converter that turns
			// ShowUndoRedo into Visibility. Unlike CreateBinding, these do not write back.
			_elementMenuUndo.SetBinding(C1MenuItem.VisibilityProperty, new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });
			_elementMenuRedo.SetBinding(C1MenuItem.VisibilityProperty, new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });
		}
        // TwoWay means a value changed on the child control flows back into the matching page
        // property. That in turn fires the page's changed callback and resynchronizes the menu.
        private Binding CreateBinding(string path)
        {
            Binding b = new Binding(path);
            // Source = this takes the place of RelativeSource Self, which would refer to the child
            // control, not to the page.
            b.Source = this; // instead of RelativeSource = Self
            b.Mode = BindingMode.TwoWay;
            return b;
        }
        #endregion

        #region Public interface
        /// <summary>
        /// Gets a reference to the <see cref="C1OlapPanel"/> control 
        /// contained in this page.
        /// </summary>
        public C1OlapPanel OlapPanel
        {
            get { return _elementOlapPanel; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="C1OlapGrid"/> control 
        /// contained in this page.
        /// </summary>
        public C1OlapGrid OlapGrid
        {
            get { return _elementOlapGrid; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="BrateTra"/> control 
        /// used to display the raw data in this page.
        /// </summary>
        public BrateTra RawDataGrid
        {
            get { return _elementRawDataGrid; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="C1OlapChart"/> control 
        /// contained in this page.
        /// </summary>
        public C1OlapChart OlapChart
        {
            get { return _elementOlapChart; }
        }

        /// <summary>
        /// Gets a reference to the underlying <see cref="C1OlapEngine"/>.
        /// </summary>
        public C1OlapEngine OlapEngine
        {
            get { return this.OlapPanel.OlapEngine; }
        }

        /// <summary>
        /// Gets a reference to the main <see cref="C1Menu"/>.
        /// </summary>
        public C1Menu MainMenu
        {
            get { return _elementMainMenu; }
        }

        /// <summary>
        /// Gets or sets the view definition.
        /// The view definition describes the fields on the OLAP view and their properties.
        /// </summary>
        public string ViewDefinition
        {
            // The getter serializes the whole page (engine, report options and chart) into one XML
            // string on every call. Callers that compare definitions pay this cost each time.
            get
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter xw = XmlWriter.Create(sb, C1OlapEngine.GetXmlWriterSettings() ))
                {
                    WriteXml(xw);
                }
                return sb.ToString();
            }
            set
            {
                // A null value gives a null StringReader argument, which throws
                // ArgumentNullException. An empty or malformed string fails in the XML reader.
                StringReader sr = new StringReader(value as string);
                XmlReader xr = XmlReader.Create(sr);
                ReadXml(xr);
                // Raised through the change check, so loading a definition identical to the last
                // reported one does not raise ViewDefinitionChanged.
                OnViewDefinitionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes the <see cref="C1OlapPage"/> out as an XML document.
        /// </summary>
        /// <param name="path">Path of the document to create.</param>
        public void WriteXml(string path)
        {
            // FileMode.Create overwrites an existing file at path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                using (XmlWriter xw = XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings() ))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Writes the <see cref="C1OlapPage"/> out as an XML nested within the current element.
        /// </summary>
        /// <param name="xw"><see cref="XmlWriter"/> that will receive the XML.</param>
        public void WriteXml(XmlWriter xw)
        {
            // The child element order is engine, report options, chart. ReadXml matches elements
            // by name, so it accepts them in any order.
            xw.WriteStartElement("C1OlapPage");

            // save OlapEngine settings
            this.OlapEngine.WriteXml(xw);

            // save report options
            _reportOptions.WriteXml(xw);

            // save chart settings
            this.OlapChart.WriteXml(xw);

            xw.WriteEndElement();
        }

        /// <summary>
        /// Reads the <see cref="C1OlapPage"/> information from a specified XML document.
        /// </summary>
        /// <param name="path">Path of the XML document to read.</param>
        public void ReadXml(string path)
        {
            // The reader is not disposed here; only the file stream is closed when the using block
            // ends.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        /// <summary>
        /// Reads the <see cref="C1OlapPage"/> information from a specified reader. 
        /// </summary>
        /// <param name="xr">XmlReader that will provide the XML.</param>
        public void ReadXml(XmlReader xr)
        {
            // Walks the nodes and hands each known element to its owner as a subtree. Unknown
            // elements are skipped, and missing sections leave the current settings unchanged.
            while (!xr.EOF)
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "C1OlapEngine":
                            OlapEngine.ReadXml(xr.ReadSubtree());
                            break;

                        // Report options are stored under the element name C1OlapPrintDocument,
                        // not under a name matching ReportOptions. Renaming it breaks files that
                        // were saved earlier.
                        case "C1OlapPrintDocument":
                            _reportOptions.ReadXml(xr.ReadSubtree());
                            break;

                        case "C1OlapChart":
                            OlapChart.ReadXml(xr.ReadSubtree());
                            break;
                    }
                }
                // Stops at the closing C1OlapPage tag, so a page nested inside a larger document
                // leaves the outer reader positioned on its end element.
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPage")
                {
                    break;
                }
                xr.Read();
            }
        }

        /// <summary>
        /// Raised before the view is updated.
        /// </summary>
        public event EventHandler Updating;

        /// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdating(EventArgs e)
        {
            if (Updating != null)
            {
                Updating(this, e);
            }
        }

        /// <summary>
        /// Raised after the view has been updated.
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
            if (Updated != null)
            {
                Updated(this, e);
            }
			// ItemsSource is reset after the Updated handlers run, so the raw data grid shows the
			// engine's current data source even if it was replaced.
			if (_elementRawDataGrid != null)
            {
                _elementRawDataGrid.ItemsSource = this.OlapPanel.OlapEngine.DataSource;
            }
        }

        /// <summary>
        /// Raised after the OLAP engine has loaded its field collection.
        /// </summary>
        public event EventHandler LoadedFields;

        /// <summary>
        /// Raises the <see cref="LoadedFields"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null)
            {
                LoadedFields(this, e);
            }
        }

        /// <summary>
        /// Raised after the view definition changes due to user interaction.
        /// </summary>
        public event EventHandler ViewDefinitionChanged;

        // Holds the last definition that was reported. It starts as null, so the first call always
        // raises the event, because the getter never returns null.
        string _lastViewDefinition;
        /// <summary>
        /// Raises the <see cref="ViewDefinitionChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnViewDefinitionChanged(EventArgs e)
        {
            // The full serialized definition is compared, so column width changes, chart settings
            // and report options count as changes too, not just the field layout.
            string def = ViewDefinition;
            if (def != _lastViewDefinition)
            {
                _lastViewDefinition = def;
                if (ViewDefinitionChanged != null)
                {
                    ViewDefinitionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Raised after the data source changes.
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Raises the <see cref="DataSourceChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, e);
            }
        }

        /// <summary>
        /// Displays report options.
        /// </summary>
        public void ShowReportOptions()
        {
            // show options dialog
            C1OlapReportOptions opt = new C1OlapReportOptions(_reportOptions);

            // The dialog edits _reportOptions in place through C1OlapReportOptions. The next print
            // or save uses whatever the dialog left there.
            C1Window dlg = new C1Window();
            dlg.Header = C1.Silverlight.Olap.Resources.Resources.DocumentOptions;
            dlg.FontFamily = this.FontFamily;
            dlg.FontSize = this.FontSize;
            dlg.Content = opt;
            dlg.Width = 600;
            dlg.Height = 350;
            dlg.CenterOnScreen();
            dlg.ModalBackground = Util.ModalBackground;
            dlg.ShowModal();
        }
        #endregion

        #region Event Handlers
        // Sorting the grid changes the row order the chart draws from, so the chart is redrawn
        // explicitly.
        void _olapGrid_SortedColumn(object sender, CellRangeEventArgs e)
        {
            // make sure the chart is up to date
            _elementOlapChart.UpdateChart();
        }
        // Column widths are part of the saved definition, so a resize is reported as a definition
        // change. It is raised only if the serialized text really differs.
        void _olapGrid_ResizedColumn(object sender, CellRangeEventArgs e)
        {
            OnViewDefinitionChanged(e);
        }
        void _olapPanel_ViewDefinitionChanged(object sender, EventArgs e)
        {
            OnViewDefinitionChanged(e);
        }
        void _olapPanel_DataSourceChanged(object sender, EventArgs e)
        {
            OnDataSourceChanged(e);
        }
        void C1Menu_ItemClick(object sender, SourcedEventArgs e)
        {
            // Only C1MenuItem sources are expected. Any other source type gives null here and
            // fails on ParentItem.
            C1MenuItem sourceMenuItem = e.Source as C1MenuItem;

            // handle setting chart type
            if (sourceMenuItem.ParentItem == _elementMenuChartType)
            {
                // Chart type and palette items act as radio groups: the clicked item is checked
                // and all of its siblings are unchecked.
                this.ChartType = (ChartType)sourceMenuItem.Tag;
                foreach (C1MenuItem ctItem in sourceMenuItem.ParentItem.Items)
                {
                    ctItem.IsChecked = (ctItem == sourceMenuItem);
                }
            }
            // handle setting palette
            else if (sourceMenuItem.ParentItem == _elementMenuPalette)
            {
                this.Palette = (Palette)sourceMenuItem.Tag;
                foreach (C1MenuItem palItem in sourceMenuItem.ParentItem.Items)
                {
                    palItem.IsChecked = (palItem == sourceMenuItem);
                }
            }
            else
            {
                string fileFilter = C1.Silverlight.Olap.Resources.Resources.FileDialogFilter;
                if (sourceMenuItem == _elementMenuOpen)
                {
                    // show open file dialog
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = fileFilter;
                    // ShowDialog returns a nullable bool, and .Value treats a cancelled dialog as
                    // false.
                    if (dlg.ShowDialog().Value)
                    {
                        // The whole file is read as text and passed to ViewDefinition. A read or
                        // parse error propagates out of the click handler.
                        string def = dlg.File.OpenText().ReadToEnd();
                        this.ViewDefinition = def;
                    }
                }
                else if (sourceMenuItem == _elementMenuSave)
                {
                    // show save file dialog
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = fileFilter;
                    dlg.DefaultExt = C1.Silverlight.Olap.Resources.Resources.DefaultExtension;
                    if (dlg.ShowDialog().Value)
                    {
                        // Disposing the writer also closes the stream returned by OpenFile.
                        using (StreamWriter sw = new StreamWriter(dlg.OpenFile()))
                        {
                            sw.Write(this.ViewDefinition);
                        }
                    }
                }
                else if (sourceMenuItem == _elementMenuExport)
                {
                    // show save file dialog
                    try
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.Filter = C1.Silverlight.Olap.Resources.Resources.ExportDialogFilter;
                        dlg.DefaultExt = C1.Silverlight.Olap.Resources.Resources.ExportDialogDefaultExt;
                        if (dlg.ShowDialog().Value)
                        {
                            using (Stream stream = dlg.OpenFile())
                            {
                                // The format is chosen from the lower-cased extension. Any
                                // extension other than .txt, .html or .csv is saved as plain text.
                                string ext = System.IO.Path.GetExtension(dlg.SafeFileName).ToLower();
                                switch (ext)
                                {
                                    case ".txt":
                                        this.OlapGrid.Save(stream, FileFormat.Text);
                                        break;
                                    case ".html":
                                        this.OlapGrid.Save(stream, FileFormat.Html);
                                        break;
                                    case ".csv":
                                        this.OlapGrid.Save(stream, FileFormat.Csv);
                                        break;
                                    default:
                                        this.OlapGrid.Save(stream, FileFormat.Text);
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Export failures are shown to the user instead of propagating. Open and
                        // save have no such handler.
                        MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK);
                    }
                }
                else if (sourceMenuItem == _elementMenuPrint)
                {
                    // print the page
                    PrintManager pmgr = new PrintManager();
                    // Prints using the current _reportOptions, including any changes made in the
                    // options dialog.
                    pmgr.Print(this, _reportOptions);
                }
                else if (sourceMenuItem == _elementMenuPrintOptions)
                {
                    // show options dialog
                    this.ShowReportOptions();
                }
                else if (sourceMenuItem.IsCheckable)
                {
                    // toggle value and check/uncheck menu item
                    bool v = sourceMenuItem.IsChecked;
                    switch (sourceMenuItem.Name)
                    {
                        // The totals items are radio choices: the clicked one is forced to
                        // checked, so clicking the current choice again does not leave it
                        // unchecked. The change callback then unchecks the other items through
                        // SynchronizeMenu.
                        case MenuTRGrandElementName:
                            this.ShowTotalsRows = ShowTotals.GrandTotals;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuTRSubElementName:
                            this.ShowTotalsRows = ShowTotals.Subtotals;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuTRNoneElementName:
                            this.ShowTotalsRows = ShowTotals.None;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuTCGrandElementName:
                            this.ShowTotalsColumns = ShowTotals.GrandTotals;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuTCSubElementName:
                            this.ShowTotalsColumns = ShowTotals.Subtotals;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuTCNoneElementName:
                            this.ShowTotalsColumns = ShowTotals.None;
                            sourceMenuItem.IsChecked = true;
                            break;
                        case MenuZerosElementName:
                            this.ShowZeros = v;
                            break;
                        case MenuTitleElementName:
                            this.ShowTitle = v;
                            break;
                        case MenuGridlinesElementName:
                            this.ShowGridLines = v;
                            break;
                        case MenuStackedElementName:
                            this.Stacked = v;
                            break;
                        case MenuTotalsOnlyElementName:
                            // Showing only totals needs column totals. If they are off, this
                            // switches the engine to grand totals, and the page then picks that
                            // value up on the next Updated.
                            this.ChartTotals = v;
                            C1OlapEngine engine = this.OlapPanel.OlapEngine as C1OlapEngine;
                            if (v && engine.ShowTotalsColumns == ShowTotals.None)
                            {
                                engine.ShowTotalsColumns = ShowTotals.GrandTotals;
                            }
                            break;
                        case MenuGroupAnnoElementName:
                            this.GroupAnnotations = v;
                            break;
                    }
                }
            }
        }
        void _olap_Updating(object sender, EventArgs e)
        {
            OnUpdating(e);
        }
        // Copies the engine values back only while the panel's binding from BindChildElements is
        // still in place. That way a change made through the panel UI also updates the page
        // property and the menu check marks.
        void _olap_Updated(object sender, EventArgs e)
        {
            // synchronize ShowZeros/ShowTotalsRows/ShowTotalsColumns 
            // in case user changed them via UI
            if (_elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowZerosProperty) != null)
            {
                this.ShowZeros = this.OlapEngine.ShowZeros;
            }
            if (_elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowTotalsRowsProperty) != null)
            {
                this.ShowTotalsRows = this.OlapEngine.ShowTotalsRows;
            }
            if (_elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowTotalsColumnsProperty) != null)
            {
                this.ShowTotalsColumns = this.OlapEngine.ShowTotalsColumns;
            }

            // update raw data column headers
			if (_elementRawDataGrid != null)
            {
                // Raw data headers are replaced with the field captions from the engine. They are
                // reapplied on every update because the grid may regenerate its columns.
                foreach (Column col in _elementRawDataGrid.Columns)
                {
                    // Columns with no matching field, or with no bound property, throw during the
                    // lookup. Such columns are skipped and keep their current header.
                    try
                    {
                        string bp = col.BoundPropertyName;
                        string cap = _elementOlapPanel.OlapEngine.Fields[bp].Caption;
                        col.Header = cap;
                    }
                    catch
                    {
                    }
                }
            }

            // raised updated event
            OnUpdated(e);
        }
        void _olap_LoadedFields(object sender, EventArgs e)
        {
            OnLoadedFields(e);
        }
        #endregion

        #region Implementation
        /// <summary>
        /// This is the handler for the <see cref="ShowRawDataProperty"/>'s PropertyChanged event.
        /// </summary>
        /// <param name="oldValue">Old value. (not used)</param>
        void OnShowRawDataChanged(bool oldValue)
        {
            // Adds or removes the raw data tab rather than hiding it. The Contains checks make
            // repeated calls with the same value do nothing.
            if (_isLoaded)
            {
                if (this.ShowRawData)
                {
                    if (!_elementTab.Items.Contains(_elementTabRawData))
                    {
                        _elementTab.Items.Add(_elementTabRawData);
                    }
                }
                else
                {
                    if (_elementTab.Items.Contains(_elementTabRawData))
                    {
                        _elementTab.Items.Remove(_elementTabRawData);
                    }
                }
            }
        }
        /// <summary>
        /// Synchronizes the items between menu and page.
        /// </summary>
        void SynchronizeMenu()
        {
            // check menu items
            if (_isLoaded)
            {
                foreach (FrameworkElement item in _elementMenuChartType.Items)
                {
                    // Assumes every item under the chart type and palette menus carries an enum
                    // Tag of the matching type, as OnAfterApplyTemplate adds them. Adding any
                    // other item breaks the cast.
                    CheckMenuItem(item, (ChartType)item.Tag == ChartType);
                }
                foreach (FrameworkElement item in _elementMenuPalette.Items)
                {
                    CheckMenuItem(item, (Palette)item.Tag == Palette);
                }
                CheckMenuItem(_elementMenuTitle, ShowTitle);
                CheckMenuItem(_elementMenuGridlines, ShowGridLines);
                CheckMenuItem(_elementMenuStacked, Stacked);
                CheckMenuItem(_elementMenuTotalsOnly, ChartTotals);
                CheckMenuItem(_elementMenuGroupAnno, GroupAnnotations);
                CheckMenuItem(_elementMenuTRGrand, ShowTotalsRows == ShowTotals.GrandTotals);
                CheckMenuItem(_elementMenuTRSub, ShowTotalsRows == ShowTotals.Subtotals);
                CheckMenuItem(_elementMenuTRNone, ShowTotalsRows == ShowTotals.None);
                CheckMenuItem(_elementMenuTCGrand, ShowTotalsColumns == ShowTotals.GrandTotals);
                CheckMenuItem(_elementMenuTCSub, ShowTotalsColumns == ShowTotals.Subtotals);
                CheckMenuItem(_elementMenuTCNone, ShowTotalsColumns == ShowTotals.None);
                CheckMenuItem(_elementMenuZeros, ShowZeros);
            }
        }
        // Skips null items (optional template parts) and items that are not checkable, so
        // templates may leave them out or make them plain items.
        void CheckMenuItem(object item, bool value)
        {
            C1MenuItem menuItem = item as C1MenuItem;
            if (menuItem != null && menuItem.IsCheckable)
            {
                menuItem.IsChecked = value;
            }
        }
        void OnChartTotalsChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnChartTypeChanged(ChartType oldValue)
        {
            SynchronizeMenu();
        }
        void OnPaletteChanged(Palette oldValue)
        {
            SynchronizeMenu();
        }
        void OnShowGridLinesChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnShowTitleChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnShowTotalsColumnsChanged(ShowTotals oldValue)
        {
            SynchronizeMenu();
        }
        void OnShowTotalsRowsChanged(ShowTotals oldValue)
        {
            SynchronizeMenu();
        }
        // ShowUndoRedo itself has no check mark. Visibility is handled by the bindings, and this
        // resync only refreshes the other items.
        void OnShowUndoRedoChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnShowZerosChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnStackedChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        void OnGroupAnnotationsChanged(bool oldValue)
        {
            SynchronizeMenu();
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(
                "DataSource",
                typeof(object),
                typeof(C1OlapPage),
                null);
        /// <summary>
        /// Gets or sets a generic data source.
        /// </summary>
        public object DataSource
        {
            get { return (object)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowRawData"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Whether the page should include a tab showing the raw data.")]
        public static readonly DependencyProperty ShowRawDataProperty =
            DependencyProperty.Register(
                "ShowRawData",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShowRawDataPropertyChanged)));
        /// <summary>
        /// Gets or sets whether the page should include a tab showing the raw data.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Whether the page should include a tab showing the raw data.")]
        public bool ShowRawData
        {
            get { return (bool)GetValue(ShowRawDataProperty); }
            set { SetValue(ShowRawDataProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowRawDataProperty"/> dependency property's PropertyChanged callback. 
        /// </summary>
        static void OnShowRawDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback only fires for C1OlapPage, so the cast does not fail. Before loading,
            // the instance method ignores the change and OnAfterApplyTemplate applies it later.
            C1OlapPage page = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            page.OnShowRawDataChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShortcutsEnabled"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Description("Whether the page should handle shortcut keys (open/save/undo/redo).")]
        public static readonly DependencyProperty ShortcutsEnabledProperty =
            DependencyProperty.Register(
                "ShortcutsEnabled",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true));
        /// <summary>
        /// Gets or sets whether the page should handle shortcut keys (open/save/undo/redo).
        /// </summary>
        [DefaultValue(true)]
        [Description("Whether the page should handle shortcut keys (open/save/undo/redo).")]
        public bool ShortcutsEnabled
        {
            get { return (bool)GetValue(ShortcutsEnabledProperty); }
            set { SetValue(ShortcutsEnabledProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowUndoRedo"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Description("Whether the toolbar should include undo/redo buttons.")]
        public static readonly DependencyProperty ShowUndoRedoProperty =
            DependencyProperty.Register(
                "ShowUndoRedo",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShowUndoRedoPropertyChanged)));
        /// <summary>
        /// Gets or sets whether the toolbar should include undo/redo buttons
        /// </summary>
        [DefaultValue(true)]
        [Description("Whether the toolbar should include undo/redo buttons.")]
        public bool ShowUndoRedo
        {
            get { return (bool)GetValue(ShowUndoRedoProperty); }
            set { SetValue(ShowUndoRedoProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowUndoRedoProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnShowUndoRedoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            page.OnShowUndoRedoChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        [DefaultValue(ChartType.Bar)]
        [Category("Chart")]
        [Description("Determines the type of chart to create.")]
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register(
                "ChartType",
                typeof(ChartType),
                typeof(C1OlapPage),
                new PropertyMetadata(ChartType.Bar, new PropertyChangedCallback(OnChartTypePropertyChanged)));
        /// <summary>
        /// Gets or sets the type of chart to create.
        /// </summary>
        [DefaultValue(ChartType.Bar)]
        [Category("Chart")]
        [Description("Determines the type of chart to create.")]
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ChartTypeProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnChartTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage olapPage = d as C1OlapPage;
            ChartType oldValue = (ChartType)e.OldValue;
            olapPage.OnChartTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Stacked"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether series should be stacked or placed side-by-side.")]
        public static readonly DependencyProperty StackedProperty =
            DependencyProperty.Register(
                "Stacked",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnStackedPropertyChanged)));
        /// <summary>
        /// Gets or sets whether series should be stacked or placed side-by-side.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether series should be stacked or placed side-by-side.")]
        public bool Stacked
        {
            get { return (bool)GetValue(StackedProperty); }
            set { SetValue(StackedProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="StackedProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnStackedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage olapPage = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            olapPage.OnStackedChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowLegend"/> dependency property.
        /// </summary>
        [DefaultValue(ShowLegend.Automatic)]
        [Category("Chart")]
        [Description("Whether the chart should include a legend.")]
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register(
                "ShowLegend",
                typeof(ShowLegend),
                typeof(C1OlapPage),
                new PropertyMetadata(ShowLegend.Automatic));
        /// <summary>
        /// Gets or sets whether the chart should include a legend.
        /// </summary>
        [DefaultValue(ShowLegend.Automatic)]
        [Category("Chart")]
        [Description("Whether the chart should include a legend.")]
        public ShowLegend ShowLegend
        {
            get { return (ShowLegend)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowTitle"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether the chart should include a title.")]
        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register(
                "ShowTitle",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShowTitlePropertyChanged)));
        /// <summary>
        /// Gets or sets whether the chart should include a title.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether the chart should include a title.")]
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowTitleProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnShowTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage olapPage = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            olapPage.OnShowTitleChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowGridLines"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether the chart should include gridlines along the X axis.")]
        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyProperty.Register(
                "ShowGridLines",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShowGridLinesPropertyChanged)));
        /// <summary>
        /// Gets or sets whether the chart should include gridlines along the X axis.
        /// </summary>
        [DefaultValue(true)]
        [Category("Chart")]
        [Description("Whether the chart should include gridlines along the X axis.")]
        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowGridLinesProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnShowGridLinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage olapPage = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            olapPage.OnShowGridLinesChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        [DefaultValue(Silverlight.Chart.Palette.Standard)]
        [Category("Chart")]
        [Description("Determines the color scheme for the chart.")]
        public static readonly DependencyProperty PaletteProperty =
            DependencyProperty.Register(
                "Palette",
                typeof(Palette),
                typeof(C1OlapPage),
                new PropertyMetadata(Silverlight.Chart.Palette.Standard, new PropertyChangedCallback(OnPalettePropertyChanged)));
        /// <summary>
        /// Gets or sets the color scheme for the chart.
        /// </summary>
        [DefaultValue(Silverlight.Chart.Palette.Standard)]
        [Category("Chart")]
        [Description("Determines the color scheme for the chart.")]
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="PaletteProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage olapPage = d as C1OlapPage;
            Palette oldValue = (Palette)e.OldValue;
            olapPage.OnPaletteChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="MaxSeries"/> dependency property.
        /// </summary>
        [DefaultValue(MAX_SERIES)]
        public static readonly DependencyProperty MaxSeriesProperty =
            DependencyProperty.Register(
                "MaxSeries",
                typeof(int),
                typeof(C1OlapPage),
                new PropertyMetadata(MAX_SERIES));
        /// <summary>
        /// Gets or sets the maximum number of series that can appear on the chart.
        /// </summary>
        [DefaultValue(MAX_SERIES)]
        public int MaxSeries
        {
            get { return (int)GetValue(MaxSeriesProperty); }
            set { SetValue(MaxSeriesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxPoints"/> dependency property.
        /// </summary>
        [DefaultValue(MAX_POINTS)]
        public static readonly DependencyProperty MaxPointsProperty =
            DependencyProperty.Register(
                "MaxPoints",
                typeof(int),
                typeof(C1OlapPage),
                new PropertyMetadata(MAX_POINTS));
        /// <summary>
        /// Gets or sets the maximum number of data points that can appear on the chart.
        /// </summary>
        [DefaultValue(MAX_POINTS)]
        public int MaxPoints
        {
            get { return (int)GetValue(MaxPointsProperty); }
            set { SetValue(MaxPointsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ChartTotals"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets or sets whether the chart should include only totals.")]
        public static readonly DependencyProperty ChartTotalsProperty =
            DependencyProperty.Register(
                "ChartTotals",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(new PropertyChangedCallback(OnChartTotalsPropertyChanged)));
        /// <summary>
        /// Gets or sets whether the chart should include only totals.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets or sets whether the chart should include only totals.")]
        public bool ChartTotals
        {
            get { return (bool)GetValue(ChartTotalsProperty); }
            set { SetValue(ChartTotalsProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ChartTotalsProperty"/> dependency property's PropertyChanged callback. 
        /// </summary>
        static void OnChartTotalsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            page.OnChartTotalsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowDetailOnRightClick"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        [Category("Grid")]
        [Description("Whether to show the detail records when the user right-clicks a cell.")]
        public static readonly DependencyProperty ShowDetailOnRightClickProperty =
            DependencyProperty.Register(
                "ShowDetailOnRightClick",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true));
        /// <summary>
        /// Gets or sets whether to show the detail records when the user right-clicks a cell.
        /// </summary>
        [DefaultValue(true)]
        [Category("Grid")]
        [Description("Whether to show the detail records when the user right-clicks a cell.")]
        public bool ShowDetailOnRightClick
        {
            get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
            set { SetValue(ShowDetailOnRightClickProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SubtotalBackground"/> dependency property.
        /// </summary>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public static readonly DependencyProperty SubtotalBackgroundProperty =
            DependencyProperty.Register(
                "SubtotalBackground",
                typeof(Brush),
                typeof(C1OlapPage),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 220, 230, 250)))); // cellSubtotalColor = "#ffdce6fa";
        /// <summary>
        /// Gets or sets the background brush used to fill grid cells used to display subtotals.
        /// </summary>
        /// <remarks>
        /// If the value of this property is null, the grid uses the <see cref="BrateTra.CellBackground"/> property
        /// to style all cells including the cells that display subtotals.
        /// </remarks>
        [DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
        public Brush SubtotalBackground
        {
            get { return (Brush)GetValue(SubtotalBackgroundProperty); }
            set { SetValue(SubtotalBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CollapsibleSubtotals"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty CollapsibleSubtotalsProperty =
            DependencyProperty.Register(
                "CollapsibleSubtotals",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true));
        /// <summary>
        /// Gets or sets whether subtotal cells should display a toggle button that can be used to collapse or expand the group.
        /// </summary>
        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
            set { SetValue(CollapsibleSubtotalsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowTotalsRows"/> dependency property.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public static readonly DependencyProperty ShowTotalsRowsProperty =
            DependencyProperty.Register(
                "ShowTotalsRows",
                typeof(ShowTotals),
                typeof(C1OlapPage),
                new PropertyMetadata(ShowTotals.GrandTotals, new PropertyChangedCallback(OnShowTotalsRowsPropertyChanged)));
        /// <summary>
        /// Determines whether the view should include subtotals and grand totals for each row
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsRows
        {
            get { return (ShowTotals)GetValue(ShowTotalsRowsProperty); }
            set { SetValue(ShowTotalsRowsProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowTotalsRowsProperty"/> dependency property's PropertyChanged callback. 
        /// </summary>
        static void OnShowTotalsRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            ShowTotals oldValue = (ShowTotals)e.OldValue;
            page.OnShowTotalsRowsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowTotalsColumns"/> dependency property.
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public static readonly DependencyProperty ShowTotalsColumnsProperty =
            DependencyProperty.Register(
                "ShowTotalsColumns",
                typeof(ShowTotals),
                typeof(C1OlapPage),
                new PropertyMetadata(ShowTotals.GrandTotals, new PropertyChangedCallback(OnShowTotalsColumnsPropertyChanged)));
        /// <summary>
        /// Determines whether the view should include subtotals and grand totals for each column
        /// </summary>
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsColumns
        {
            get { return (ShowTotals)GetValue(ShowTotalsColumnsProperty); }
            set { SetValue(ShowTotalsColumnsProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowTotalsColumnsProperty"/> dependency property's PropertyChanged callback. 
        /// </summary>
        static void OnShowTotalsColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            ShowTotals oldValue = (ShowTotals)e.OldValue;
            page.OnShowTotalsColumnsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowZeros"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty ShowZerosProperty =
            DependencyProperty.Register(
                "ShowZeros",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShowZerosPropertyChanged)));
        /// <summary>
        /// Determines whether the view should show rows and columns with zero values.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowZeros
        {
            get { return (bool)GetValue(ShowZerosProperty); }
            set { SetValue(ShowZerosProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="ShowZerosProperty"/> dependency property's PropertyChanged callback. 
        /// </summary>
        static void OnShowZerosPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            page.OnShowZerosChanged(oldValue);
        }


        /// <summary>
        /// Identifies the <see cref="GroupAnnotations"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        [Category("Chart")]
        [Description("Whether the chart should group axes annotations for grouped data.")]
        public static readonly DependencyProperty GroupAnnotationsProperty =
            DependencyProperty.Register(
                "GroupAnnotations",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(false, new PropertyChangedCallback(OnGroupAnnotationsPropertyChanged)));
        /// <summary>
        /// Gets or sets whether the chart should group axes annotations for grouped data.
        /// </summary>
        [DefaultValue(false)]
        [Category("Chart")]
        [Description("Whether the chart should group axes annotations for grouped data.")]
        public bool GroupAnnotations
        {
            get { return (bool)GetValue(GroupAnnotationsProperty); }
            set { SetValue(GroupAnnotationsProperty, value); }
        }
        /// <summary>
        /// This is the handler for the <see cref="GroupAnnotationsProperty"/> dependentcy property's PropertyChanged callback. 
        /// </summary>
        static void OnGroupAnnotationsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OlapPage page = d as C1OlapPage;
            bool oldValue = (bool)e.OldValue;
            page.OnGroupAnnotationsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ScrollPoints"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        [Category("Chart")]
        [Description("Whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.")]
        public static readonly DependencyProperty ScrollPointsProperty =
            DependencyProperty.Register(
                "ScrollPoints",
                typeof(bool),
                typeof(C1OlapPage),
                new PropertyMetadata(false));
        /// <summary>
        /// Gets or sets whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.
        /// </summary>
        [DefaultValue(false)]
        [Category("Chart")]
        [Description("Whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.")]
        public bool ScrollPoints
        {
            get { return (bool)GetValue(ScrollPointsProperty); }
            set { SetValue(ScrollPointsProperty, value); }
        }
        #endregion
    }
}
