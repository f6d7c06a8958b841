using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using C1.Web.Mvc.Fluent;

#if !ECLIPSE
#if !MVCCORE
namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// This class exposes a fluent style API for creating <see cref="MVCControl"/>
	/// controls from a Razor view.
	/// </summary>
    public class ControlBuilderFactory : HideObjectMembers
    {
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal readonly HtmlHelper _helper;

        /// <summary>
        /// Creates a new ControlBuilderFactory.
        /// </summary>
        /// <param name="helper">The HtmlHelper.</param>
        public ControlBuilderFactory(HtmlHelper helper)
        {
            if (helper == null)
            {
				throw new ArgumentNullException("helper");
            }
            _helper = helper;
        }
        /// <summary>
        /// Create a builder for <see cref="Accordion"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Accordion"/> control.</returns>
        public AccordionBuilder Accordion(string selector = null)
        {
            return new AccordionBuilder(new Accordion(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="AutoComplete`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="AutoComplete`1"/> control.</returns>
        public AutoCompleteBuilder<T> AutoComplete<T>(string selector = null)
        {
            return new AutoCompleteBuilder<T>(new AutoComplete<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="AutoComplete`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="AutoComplete`1"/> control.</returns>
        public AutoCompleteBuilder<object> AutoComplete(string selector = null)
        {
            return new AutoCompleteBuilder<object>(new AutoComplete<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="BulletGraph"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="BulletGraph"/> control.</returns>
        public BulletGraphBuilder BulletGraph(string selector = null)
        {
            return new BulletGraphBuilder(new BulletGraph(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Calendar"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Calendar"/> control.</returns>
        public CalendarBuilder Calendar(string selector = null)
        {
            return new CalendarBuilder(new Calendar(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Codabar"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Codabar"/> control.</returns>
        public CodabarBuilder Codabar(string selector = null)
        {
            return new CodabarBuilder(new Codabar(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Brisaren28"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Brisaren28"/> control.</returns>
        public Brisaren28Builder Brisaren28(string selector = null)
        {
            return new Brisaren28Builder(new Brisaren28(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Code39"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Code39"/> control.</returns>
        public Code39Builder Code39(string selector = null)
        {
            return new Code39Builder(new Code39(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Code49"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Code49"/> control.</returns>
        public Code49Builder Code49(string selector = null)
        {
            return new Code49Builder(new Code49(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Code93"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Code93"/> control.</returns>
        public Code93Builder Code93(string selector = null)
        {
            return new Code93Builder(new Code93(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="CollectionViewNavigator"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="CollectionViewNavigator"/> control.</returns>
        public CollectionViewNavigatorBuilder CollectionViewNavigator(string selector = null)
        {
            return new CollectionViewNavigatorBuilder(new CollectionViewNavigator(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="ColorPicker"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="ColorPicker"/> control.</returns>
        public ColorPickerBuilder ColorPicker(string selector = null)
        {
            return new ColorPickerBuilder(new ColorPicker(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="ComboBox`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="ComboBox`1"/> control.</returns>
        public ComboBoxBuilder<T> ComboBox<T>(string selector = null)
        {
            return new ComboBoxBuilder<T>(new ComboBox<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="ComboBox`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="ComboBox`1"/> control.</returns>
        public ComboBoxBuilder<object> ComboBox(string selector = null)
        {
            return new ComboBoxBuilder<object>(new ComboBox<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="DashboardLayout"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="DashboardLayout"/> control.</returns>
        public DashboardLayoutBuilder DashboardLayout(string selector = null)
        {
            return new DashboardLayoutBuilder(new DashboardLayout(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="DataMatrixEcc000"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="DataMatrixEcc000"/> control.</returns>
        public DataMatrixEcc000Builder DataMatrixEcc000(string selector = null)
        {
            return new DataMatrixEcc000Builder(new DataMatrixEcc000(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="DataMatrixEcc200"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="DataMatrixEcc200"/> control.</returns>
        public DataMatrixEcc200Builder DataMatrixEcc200(string selector = null)
        {
            return new DataMatrixEcc200Builder(new DataMatrixEcc200(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Ean13"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Ean13"/> control.</returns>
        public Ean13Builder Ean13(string selector = null)
        {
            return new Ean13Builder(new Ean13(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Ean8"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Ean8"/> control.</returns>
        public Ean8Builder Ean8(string selector = null)
        {
            return new Ean8Builder(new Ean8(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FileManager"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FileManager"/> control.</returns>
        public FileManagerBuilder FileManager(string selector = null)
        {
            return new FileManagerBuilder(new FileManager(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FlexChart`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexChart`1"/> control.</returns>
        public FlexChartBuilder<T> FlexChart<T>(string selector = null)
        {
            return new FlexChartBuilder<T>(new FlexChart<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="FlexChart`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexChart`1"/> control.</returns>
        public FlexChartBuilder<object> FlexChart(string selector = null)
        {
            return new FlexChartBuilder<object>(new FlexChart<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FlexGrid`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexGrid`1"/> control.</returns>
        public FlexGridBuilder<T> FlexGrid<T>(string selector = null)
        {
            return new FlexGridBuilder<T>(new FlexGrid<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="FlexGrid`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexGrid`1"/> control.</returns>
        public FlexGridBuilder<object> FlexGrid(string selector = null)
        {
            return new FlexGridBuilder<object>(new FlexGrid<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FlexGridSearch"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexGridSearch"/> control.</returns>
        public FlexGridSearchBuilder FlexGridSearch(string selector = null)
        {
            return new FlexGridSearchBuilder(new FlexGridSearch(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FlexPie`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexPie`1"/> control.</returns>
        public FlexPieBuilder<T> FlexPie<T>(string selector = null)
        {
            return new FlexPieBuilder<T>(new FlexPie<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="FlexPie`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexPie`1"/> control.</returns>
        public FlexPieBuilder<object> FlexPie(string selector = null)
        {
            return new FlexPieBuilder<object>(new FlexPie<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="FlexRadar`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexRadar`1"/> control.</returns>
        public FlexRadarBuilder<T> FlexRadar<T>(string selector = null)
        {
            return new FlexRadarBuilder<T>(new FlexRadar<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="FlexRadar`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="FlexRadar`1"/> control.</returns>
        public FlexRadarBuilder<object> FlexRadar(string selector = null)
        {
            return new FlexRadarBuilder<object>(new FlexRadar<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1_128"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1_128"/> control.</returns>
        public Gs1_128Builder Gs1_128(string selector = null)
        {
            return new Gs1_128Builder(new Gs1_128(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarExpanded"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarExpanded"/> control.</returns>
        public Gs1DataBarExpandedBuilder Gs1DataBarExpanded(string selector = null)
        {
            return new Gs1DataBarExpandedBuilder(new Gs1DataBarExpanded(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarExpandedStacked"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarExpandedStacked"/> control.</returns>
        public Gs1DataBarExpandedStackedBuilder Gs1DataBarExpandedStacked(string selector = null)
        {
            return new Gs1DataBarExpandedStackedBuilder(new Gs1DataBarExpandedStacked(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarLimited"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarLimited"/> control.</returns>
        public Gs1DataBarLimitedBuilder Gs1DataBarLimited(string selector = null)
        {
            return new Gs1DataBarLimitedBuilder(new Gs1DataBarLimited(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarOmnidirectional"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarOmnidirectional"/> control.</returns>
        public Gs1DataBarOmnidirectionalBuilder Gs1DataBarOmnidirectional(string selector = null)
        {
            return new Gs1DataBarOmnidirectionalBuilder(new Gs1DataBarOmnidirectional(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarStacked"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarStacked"/> control.</returns>
        public Gs1DataBarStackedBuilder Gs1DataBarStacked(string selector = null)
        {
            return new Gs1DataBarStackedBuilder(new Gs1DataBarStacked(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarStackedOmnidirectional"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarStackedOmnidirectional"/> control.</returns>
        public Gs1DataBarStackedOmnidirectionalBuilder Gs1DataBarStackedOmnidirectional(string selector = null)
        {
            return new Gs1DataBarStackedOmnidirectionalBuilder(new Gs1DataBarStackedOmnidirectional(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Gs1DataBarTruncated"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Gs1DataBarTruncated"/> control.</returns>
        public Gs1DataBarTruncatedBuilder Gs1DataBarTruncated(string selector = null)
        {
            return new Gs1DataBarTruncatedBuilder(new Gs1DataBarTruncated(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputColor"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputColor"/> control.</returns>
        public InputColorBuilder InputColor(string selector = null)
        {
            return new InputColorBuilder(new InputColor(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputDate"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputDate"/> control.</returns>
        public InputDateBuilder InputDate(string selector = null)
        {
            return new InputDateBuilder(new InputDate(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputDateTime"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputDateTime"/> control.</returns>
        public InputDateTimeBuilder InputDateTime(string selector = null)
        {
            return new InputDateTimeBuilder(new InputDateTime(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputMask"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputMask"/> control.</returns>
        public InputMaskBuilder InputMask(string selector = null)
        {
            return new InputMaskBuilder(new InputMask(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputNumber"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputNumber"/> control.</returns>
        public InputNumberBuilder InputNumber(string selector = null)
        {
            return new InputNumberBuilder(new InputNumber(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="InputTime`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputTime`1"/> control.</returns>
        public InputTimeBuilder<T> InputTime<T>(string selector = null)
        {
            return new InputTimeBuilder<T>(new InputTime<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="InputTime`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="InputTime`1"/> control.</returns>
        public InputTimeBuilder<object> InputTime(string selector = null)
        {
            return new InputTimeBuilder<object>(new InputTime<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Interleaved2of5"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Interleaved2of5"/> control.</returns>
        public Interleaved2of5Builder Interleaved2of5(string selector = null)
        {
            return new Interleaved2of5Builder(new Interleaved2of5(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Itf14"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Itf14"/> control.</returns>
        public Itf14Builder Itf14(string selector = null)
        {
            return new Itf14Builder(new Itf14(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="JapanesePostal"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="JapanesePostal"/> control.</returns>
        public JapanesePostalBuilder JapanesePostal(string selector = null)
        {
            return new JapanesePostalBuilder(new JapanesePostal(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="LinearGauge"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="LinearGauge"/> control.</returns>
        public LinearGaugeBuilder LinearGauge(string selector = null)
        {
            return new LinearGaugeBuilder(new LinearGauge(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="ListBox`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="ListBox`1"/> control.</returns>
        public ListBoxBuilder<T> ListBox<T>(string selector = null)
        {
            return new ListBoxBuilder<T>(new ListBox<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="ListBox`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="ListBox`1"/> control.</returns>
        public ListBoxBuilder<object> ListBox(string selector = null)
        {
            return new ListBoxBuilder<object>(new ListBox<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="MicroPdf417"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MicroPdf417"/> control.</returns>
        public MicroPdf417Builder MicroPdf417(string selector = null)
        {
            return new MicroPdf417Builder(new MicroPdf417(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="MultiAutoComplete`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiAutoComplete`1"/> control.</returns>
        public MultiAutoCompleteBuilder<T> MultiAutoComplete<T>(string selector = null)
        {
            return new MultiAutoCompleteBuilder<T>(new MultiAutoComplete<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="MultiAutoComplete`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiAutoComplete`1"/> control.</returns>
        public MultiAutoCompleteBuilder<object> MultiAutoComplete(string selector = null)
        {
            return new MultiAutoCompleteBuilder<object>(new MultiAutoComplete<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="MultiSelect`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiSelect`1"/> control.</returns>
        public MultiSelectBuilder<T> MultiSelect<T>(string selector = null)
        {
            return new MultiSelectBuilder<T>(new MultiSelect<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="MultiSelect`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiSelect`1"/> control.</returns>
        public MultiSelectBuilder<object> MultiSelect(string selector = null)
        {
            return new MultiSelectBuilder<object>(new MultiSelect<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="MultiSelectListBox`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiSelectListBox`1"/> control.</returns>
        public MultiSelectListBoxBuilder<T> MultiSelectListBox<T>(string selector = null)
        {
            return new MultiSelectListBoxBuilder<T>(new MultiSelectListBox<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="MultiSelectListBox`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="MultiSelectListBox`1"/> control.</returns>
        public MultiSelectListBoxBuilder<object> MultiSelectListBox(string selector = null)
        {
            return new MultiSelectListBoxBuilder<object>(new MultiSelectListBox<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Pager"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Pager"/> control.</returns>
        public PagerBuilder Pager(string selector = null)
        {
            return new PagerBuilder(new Pager(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Pdf417"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Pdf417"/> control.</returns>
        public Pdf417Builder Pdf417(string selector = null)
        {
            return new Pdf417Builder(new Pdf417(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Popup"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Popup"/> control.</returns>
        public PopupBuilder Popup(string selector = null)
        {
            return new PopupBuilder(new Popup(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="QrCode"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="QrCode"/> control.</returns>
        public QrCodeBuilder QrCode(string selector = null)
        {
            return new QrCodeBuilder(new QrCode(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="RadialGauge"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="RadialGauge"/> control.</returns>
        public RadialGaugeBuilder RadialGauge(string selector = null)
        {
            return new RadialGaugeBuilder(new RadialGauge(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="Sunburst`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Sunburst`1"/> control.</returns>
        public SunburstBuilder<T> Sunburst<T>(string selector = null)
        {
            return new SunburstBuilder<T>(new Sunburst<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="Sunburst`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Sunburst`1"/> control.</returns>
        public SunburstBuilder<object> Sunburst(string selector = null)
        {
            return new SunburstBuilder<object>(new Sunburst<object>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="TabPanel"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="TabPanel"/> control.</returns>
        public TabPanelBuilder TabPanel(string selector = null)
        {
            return new TabPanelBuilder(new TabPanel(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="TreeMap`1"/> control.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="TreeMap`1"/> control.</returns>
        public TreeMapBuilder<T> TreeMap<T>(string selector = null)
        {
            return new TreeMapBuilder<T>(new TreeMap<T>(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="TreeMap`1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="TreeMap`1"/> control.</returns>
        public TreeMapBuilder<object> TreeMap(string selector = null)
        {
            return new TreeMapBuilder<object>(new TreeMap<object>(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="TreeView"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="TreeView"/> control.</returns>
        public TreeViewBuilder TreeView(string selector = null)
        {
            return new TreeViewBuilder(new TreeView(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="UpcA"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="UpcA"/> control.</returns>
        public UpcABuilder UpcA(string selector = null)
        {
            return new UpcABuilder(new UpcA(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="UpcE0"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="UpcE0"/> control.</returns>
        public UpcE0Builder UpcE0(string selector = null)
        {
            return new UpcE0Builder(new UpcE0(_helper, selector));
        }
        /// <summary>
        /// Create a builder for <see cref="UpcE1"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="UpcE1"/> control.</returns>
        public UpcE1Builder UpcE1(string selector = null)
        {
            return new UpcE1Builder(new UpcE1(_helper, selector));
        }


        /// <summary>
        /// Resolves the resources CSS and JavaScript files for the specified <see cref="MVCControl"/> types.
        /// </summary>
        /// <param name="controlTypes">A <see cref="MVCControl"/> type collection.</param>
        /// <returns>An <see cref="IHtmlString"/> HTML string contains the necessary referenced files by the specified control types.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use Scripts method instead.")]
        public IHtmlString Resources(params Type[] controlTypes)
        {
            var mgr = new WebResourcesManager(_helper);
            foreach (var t in controlTypes)
            {
                mgr.ControlTypes.Add(t);
            }
            return mgr;
        }

        /// <summary>
        /// Resolves the resources CSS and JavaScript files for the specified <see cref="MVCControl"/> types.
        /// </summary>
        /// <param name="theme">The theme of resources.</param>
        /// <param name="controlTypes">A <see cref="MVCControl"/> type collection.</param>
        /// <returns>An <see cref="IHtmlString"/> HTML string contains the necessary referenced files by the specified control types.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use Scripts method instead.")]
        public IHtmlString Resources(string theme, params Type[] controlTypes)
        {
            var res = (WebResourcesManager)Resources(controlTypes);
            res.Theme = theme;
            return res;
        }

        /// <summary>
        /// Returns an <see cref="IHtmlString"/> which contains deferred script blocks that are included in the web page.
        /// </summary>
        /// <returns>An <see cref="IHtmlString"/> HTML string contains the deferred script blocks.</returns>
        public IHtmlString DeferredScripts()
        {
            return new DeferredScripts(_helper);
        }

        /// <summary>
        /// Create a builder for <see cref="Scripts"/> component.
        /// </summary>
        /// <returns>The builder for <see cref="Scripts"/> component.</returns>
        public ScriptsBuilder Scripts()
        {
            return new ScriptsBuilder(new Scripts(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="Styles"/> component.
        /// </summary>
        /// <returns>The builder for <see cref="Styles"/> component.</returns>
        public StylesBuilder Styles()
        {
            return new StylesBuilder(new Styles(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="Menu"/> control.
        /// </summary>
        /// <param name="selector">A <see cref="String"/> that contains a selector string.</param>
        /// <returns>The builder for <see cref="Menu"/> control.</returns>
        public MenuBuilder Menu(string selector = null)
        {
            return new MenuBuilder(new Menu(_helper, selector));
        }

        /// <summary>
        /// Create a builder for <see cref="CollectionViewService`1"/> component.
        /// </summary>
        /// <typeparam name="T">The Type of data.</typeparam>
        /// <param name="sourceCollection">The source collection.</param>
        /// <returns>The builder for <see cref="CollectionViewService`1"/> component.</returns>
        public CollectionViewServiceBuilder<T> CollectionViewService<T>(IEnumerable<T> sourceCollection = null)
        {
            return new CollectionViewServiceBuilder<T>(new CollectionViewService<T>(_helper, sourceCollection));
        }

        /// <summary>
        /// Create a builder for <see cref="CollectionViewService`1"/> component.
        /// </summary>
        /// <param name="sourceCollection">The source collection.</param>
        /// <returns>The builder for <see cref="CollectionViewService`1"/> component.</returns>
        public CollectionViewServiceBuilder<object> CollectionViewService(IEnumerable<object> sourceCollection = null)
        {
            return new CollectionViewServiceBuilder<object>(new CollectionViewService<object>(_helper, sourceCollection));
        }

        /// <summary>
        /// Create a builder for <see cref="ODataCollectionViewService`1"/> component.
        /// </summary>
        /// <returns>The builder for <see cref="ODataCollectionViewService`1"/> component.</returns>
        public ODataCollectionViewServiceBuilder<object> ODataCollectionViewService()
        {
            return new ODataCollectionViewServiceBuilder<object>(new ODataCollectionViewService<object>(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="ODataVirtualCollectionViewService`1"/> component.
        /// </summary>
        /// <returns>The builder for <see cref="ODataVirtualCollectionViewService`1"/> component.</returns>
        public ODataVirtualCollectionViewServiceBuilder<object> ODataVirtualCollectionViewService()
        {
            return new ODataVirtualCollectionViewServiceBuilder<object>(new ODataVirtualCollectionViewService<object>(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="SplitLayout"/> object.
        /// </summary>
        /// <returns>The builder for <see cref="SplitLayout"/> object.</returns>
        public SplitLayoutBuilder SplitLayout()
        {
            return new SplitLayoutBuilder(new SplitLayout(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="FlowLayout"/> object.
        /// </summary>
        /// <returns>The builder for <see cref="FlowLayout"/> object.</returns>
        public FlowLayoutBuilder FlowLayout()
        {
            return new FlowLayoutBuilder(new FlowLayout(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="ManualGridLayout"/> object.
        /// </summary>
        /// <returns>The builder for <see cref="ManualGridLayout"/> object.</returns>
        public ManualGridLayoutBuilder ManualGridLayout()
        {
            return new ManualGridLayoutBuilder(new ManualGridLayout(_helper));
        }

        /// <summary>
        /// Create a builder for <see cref="AutoGridLayout"/> object.
        /// </summary>
        /// <returns>The builder for <see cref="AutoGridLayout"/> object.</returns>
        public AutoGridLayoutBuilder AutoGridLayout()
        {
            return new AutoGridLayoutBuilder(new AutoGridLayout(_helper));
        }
    }
}
#endif
#endif
