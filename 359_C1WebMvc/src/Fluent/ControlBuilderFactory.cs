/*
 * Turns an MVC HTML helper into fluent builders for client-side controls, data services, layouts
 * and script or style blocks. The constructor captures the helper once. Each factory method then
 * constructs a new component around that same helper, forwarding any selector or source collection
 * it received, and wraps the component in its matching builder. Calls therefore share nothing
 * except the helper. Callers chain settings on the returned builder, while the two Resources
 * overloads and DeferredScripts skip the builder step and return HTML content directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Creates the builders for the controls.
  /// </summary>
  public class ControlBuilderFactory : HideObjectMembers
  {
    /// <summary>
    /// Assigned only in the constructor, where null is rejected, so it is never null afterwards.
    /// Every component created below receives this same instance, which ties all output from one
    /// factory to the view that supplied the helper.
    /// </summary>
    internal readonly IHtmlHelper _helper;

    /// <summary>
    /// Creates an instance of <see cref="ControlBuilderFactory"/>.
    /// </summary>
    /// <param name="helper">The html helper.</param>
    public ControlBuilderFactory(IHtmlHelper helper)
    {
      // Rejecting null here lets every factory method pass the helper on without checking it
      // again. Without this check, the failure would surface later, inside whichever component
      // first used the helper.
      if (helper == null)
      {
        throw new ArgumentNullException("helper");
      }
      _helper = helper;
    }

    /// <summary>
    /// Renders the resources of the specified control types.
    /// </summary>
    /// <param name="controlTypes">The control types.</param>
    /// <returns>The html content.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts method instead.")]
    public IHtmlContent Resources(params Type[] controlTypes)
    {
      // A new manager is made on each call, so types added here never carry over into another
      // Resources call.
      var manager = new WebResourcesManager(_helper);
      // When called with no arguments, the params array is empty and the loop does nothing. The
      // manager is then returned with no control types added.
      foreach (var controlType in controlTypes)
      {
        manager.ControlTypes.Add(controlType);
      }
      // The declared return type is IHtmlContent, but the object is still a WebResourcesManager,
      // and the theme overload below depends on that.
      return manager;
    }

    /// <summary>
    /// Renders the resources of the specified control types with the theme.
    /// </summary>
    /// <param name="theme">The theme.</param>
    /// <param name="controlTypes">The control types.</param>
    /// <returns>The html content.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts method instead.")]
    public IHtmlContent Resources(string theme, params Type[] controlTypes)
    {
      // Reuses the first overload to create and fill the manager, then casts the IHtmlContent
      // back. The cast succeeds because that overload returns the WebResourcesManager it created.
      // Example: Resources("t", typeof(Calendar)) adds the one type first and sets the theme to
      // "t" second.
      var manager = (WebResourcesManager)Resources(controlTypes);
      // The theme is stored exactly as passed; null or empty values are not checked here.
      manager.Theme = theme;
      return manager;
    }

    /// <summary>
    /// Renders the deferred scripts.
    /// </summary>
    /// <returns>The html content.</returns>
    public IHtmlContent DeferredScripts()
    {
      // Unlike Scripts and Styles, no builder wraps this object, so there is nothing to configure
      // before it is returned as HTML content.
      return new DeferredScripts(_helper);
    }

    /// <summary>
    /// Creates a builder for the scripts.
    /// </summary>
    public ScriptsBuilder Scripts()
    {
      // The Scripts component is created first and then handed to its builder, which is what
      // callers configure. Styles below uses the same two-step construction.
      return new ScriptsBuilder(new Scripts(_helper));
    }

    /// <summary>
    /// Creates a builder for the styles.
    /// </summary>
    public StylesBuilder Styles()
    {
      return new StylesBuilder(new Styles(_helper));
    }

    /// <summary>
    /// Creates a builder for the <see cref="Menu"/>.
    /// </summary>
    public MenuBuilder Menu(string selector = null)
    {
      // The selector defaults to null and is forwarded unchanged, so any handling of a null or
      // empty selector is left to the Menu class. Every selector-taking factory below forwards its
      // selector in the same way.
      return new MenuBuilder(new Menu(_helper, selector));
    }

    /// <summary>
    /// Creates a builder for a typed collection view service.
    /// </summary>
    public CollectionViewServiceBuilder<T> CollectionViewService<T>(IEnumerable<T> sourceCollection = null)
    {
      // The source collection may be null, in which case null reaches the service's constructor.
      // Nothing is enumerated at this point.
      return new CollectionViewServiceBuilder<T>(new CollectionViewService<T>(_helper, sourceCollection));
    }

    /// <summary>
    /// Creates a builder for a collection view service.
    /// </summary>
    public CollectionViewServiceBuilder<object> CollectionViewService(IEnumerable<object> sourceCollection = null)
    {
      // Behaves like the generic method with T fixed to object, so items are typed only as object.
      // Calling CollectionViewService<Product>(list) instead yields a
      // CollectionViewServiceBuilder<Product>.
      return new CollectionViewServiceBuilder<object>(new CollectionViewService<object>(_helper, sourceCollection));
    }

    /// <summary>
    /// Creates a builder for an OData collection view service.
    /// </summary>
    public ODataCollectionViewServiceBuilder<object> ODataCollectionViewService()
    {
      // Takes only the helper, with no selector or collection, and is typed to object. There is no
      // generic overload for either OData service.
      return new ODataCollectionViewServiceBuilder<object>(new ODataCollectionViewService<object>(_helper));
    }

    /// <summary>
    /// Creates a builder for an OData virtual collection view service.
    /// </summary>
    public ODataVirtualCollectionViewServiceBuilder<object> ODataVirtualCollectionViewService()
    {
      // Also exists only in the object-typed form. Each call makes an independent service
      // instance.
      return new ODataVirtualCollectionViewServiceBuilder<object>(new ODataVirtualCollectionViewService<object>(_helper));
    }

    /// <summary>
    /// Creates a builder for a split layout.
    /// </summary>
    public SplitLayoutBuilder SplitLayout()
    {
      // The four layout factories take neither a selector nor a type parameter; they differ only
      // in which layout class they construct and which builder wraps it.
      return new SplitLayoutBuilder(new SplitLayout(_helper));
    }

    /// <summary>
    /// Creates a builder for a flow layout.
    /// </summary>
    public FlowLayoutBuilder FlowLayout()
    {
      return new FlowLayoutBuilder(new FlowLayout(_helper));
    }

    /// <summary>
    /// Creates a builder for a manual grid layout.
    /// </summary>
    public ManualGridLayoutBuilder ManualGridLayout()
    {
      return new ManualGridLayoutBuilder(new ManualGridLayout(_helper));
    }

    /// <summary>
    /// Creates a builder for an auto grid layout.
    /// </summary>
    public AutoGridLayoutBuilder AutoGridLayout()
    {
      return new AutoGridLayoutBuilder(new AutoGridLayout(_helper));
    }

    /// <summary>
    /// From here on, each factory constructs its control from the helper and the optional selector,
    /// then returns the builder that matches that control.
    /// </summary>
    public AccordionBuilder Accordion(string selector = null)
    {
      return new AccordionBuilder(new Accordion(_helper, selector));
    }

    /// <summary>
    /// The type parameter flows into both the control and the builder. For example,
    /// AutoComplete&lt;City&gt;() gives an AutoComplete&lt;City&gt; wrapped in
    /// AutoCompleteBuilder&lt;City&gt;, so the builder's settings and the control agree on City as
    /// the item type.
    /// </summary>
    public AutoCompleteBuilder<T> AutoComplete<T>(string selector = null)
    {
      return new AutoCompleteBuilder<T>(new AutoComplete<T>(_helper, selector));
    }

    /// <summary>
    /// Equivalent to calling AutoComplete&lt;object&gt;(selector), which suits items that have no
    /// fixed type.
    /// </summary>
    public AutoCompleteBuilder<object> AutoComplete(string selector = null)
    {
      return new AutoCompleteBuilder<object>(new AutoComplete<object>(_helper, selector));
    }

    public BulletGraphBuilder BulletGraph(string selector = null)
    {
      return new BulletGraphBuilder(new BulletGraph(_helper, selector));
    }

    public CalendarBuilder Calendar(string selector = null)
    {
      return new CalendarBuilder(new Calendar(_helper, selector));
    }

    public CodabarBuilder Codabar(string selector = null)
    {
      return new CodabarBuilder(new Codabar(_helper, selector));
    }

    /// <summary>
    /// Built the same way as the other selector-based factories, from the helper and the forwarded
    /// selector.
    /// </summary>
    public Brisaren28Builder Brisaren28(string selector = null)
    {
      return new Brisaren28Builder(new Brisaren28(_helper, selector));
    }

    public Code39Builder Code39(string selector = null)
    {
      return new Code39Builder(new Code39(_helper, selector));
    }

    public Code49Builder Code49(string selector = null)
    {
      return new Code49Builder(new Code49(_helper, selector));
    }

    public Code93Builder Code93(string selector = null)
    {
      return new Code93Builder(new Code93(_helper, selector));
    }

    public CollectionViewNavigatorBuilder CollectionViewNavigator(string selector = null)
    {
      return new CollectionViewNavigatorBuilder(new CollectionViewNavigator(_helper, selector));
    }

    public ColorPickerBuilder ColorPicker(string selector = null)
    {
      return new ColorPickerBuilder(new ColorPicker(_helper, selector));
    }

    /// <summary>
    /// Another generic and object pair. FlexChart, FlexGrid, FlexMap, FlexPie, FlexRadar,
    /// InputTime, ListBox, MultiAutoComplete, MultiSelect, MultiSelectListBox, Sunburst and TreeMap
    /// below follow the same shape, with the second method fixing T to object.
    /// </summary>
    public ComboBoxBuilder<T> ComboBox<T>(string selector = null)
    {
      return new ComboBoxBuilder<T>(new ComboBox<T>(_helper, selector));
    }

    public ComboBoxBuilder<object> ComboBox(string selector = null)
    {
      return new ComboBoxBuilder<object>(new ComboBox<object>(_helper, selector));
    }

    /// <summary>
    /// Takes a selector, unlike the four parameterless layout factories above.
    /// </summary>
    public DashboardLayoutBuilder DashboardLayout(string selector = null)
    {
      return new DashboardLayoutBuilder(new DashboardLayout(_helper, selector));
    }

    /// <summary>
    /// DataMatrixEcc000 and DataMatrixEcc200 construct separate classes, each with its own builder
    /// type.
    /// </summary>
    public DataMatrixEcc000Builder DataMatrixEcc000(string selector = null)
    {
      return new DataMatrixEcc000Builder(new DataMatrixEcc000(_helper, selector));
    }

    public DataMatrixEcc200Builder DataMatrixEcc200(string selector = null)
    {
      return new DataMatrixEcc200Builder(new DataMatrixEcc200(_helper, selector));
    }

    public Ean13Builder Ean13(string selector = null)
    {
      return new Ean13Builder(new Ean13(_helper, selector));
    }

    public Ean8Builder Ean8(string selector = null)
    {
      return new Ean8Builder(new Ean8(_helper, selector));
    }

    public FileManagerBuilder FileManager(string selector = null)
    {
      return new FileManagerBuilder(new FileManager(_helper, selector));
    }

    /// <summary>
    /// Example: FlexChart&lt;Sale&gt;("c") builds a FlexChart&lt;Sale&gt; from the helper and "c",
    /// then wraps it in FlexChartBuilder&lt;Sale&gt;. Calling it twice gives two separate charts.
    /// </summary>
    public FlexChartBuilder<T> FlexChart<T>(string selector = null)
    {
      return new FlexChartBuilder<T>(new FlexChart<T>(_helper, selector));
    }

    public FlexChartBuilder<object> FlexChart(string selector = null)
    {
      return new FlexChartBuilder<object>(new FlexChart<object>(_helper, selector));
    }

    public FlexGridBuilder<T> FlexGrid<T>(string selector = null)
    {
      return new FlexGridBuilder<T>(new FlexGrid<T>(_helper, selector));
    }

    public FlexGridBuilder<object> FlexGrid(string selector = null)
    {
      return new FlexGridBuilder<object>(new FlexGrid<object>(_helper, selector));
    }

    /// <summary>
    /// Has a single non-generic form, even though FlexGrid above comes as a generic pair.
    /// </summary>
    public FlexGridSearchBuilder FlexGridSearch(string selector = null)
    {
      return new FlexGridSearchBuilder(new FlexGridSearch(_helper, selector));
    }

    public FlexMapBuilder<T> FlexMap<T>(string selector = null)
    {
      return new FlexMapBuilder<T>(new FlexMap<T>(_helper, selector));
    }

    public FlexMapBuilder<object> FlexMap(string selector = null)
    {
      return new FlexMapBuilder<object>(new FlexMap<object>(_helper, selector));
    }

    public FlexPieBuilder<T> FlexPie<T>(string selector = null)
    {
      return new FlexPieBuilder<T>(new FlexPie<T>(_helper, selector));
    }

    public FlexPieBuilder<object> FlexPie(string selector = null)
    {
      return new FlexPieBuilder<object>(new FlexPie<object>(_helper, selector));
    }

    public FlexRadarBuilder<T> FlexRadar<T>(string selector = null)
    {
      return new FlexRadarBuilder<T>(new FlexRadar<T>(_helper, selector));
    }

    public FlexRadarBuilder<object> FlexRadar(string selector = null)
    {
      return new FlexRadarBuilder<object>(new FlexRadar<object>(_helper, selector));
    }

    /// <summary>
    /// Each of the Gs1 factories from here down constructs its own component class. None of them
    /// shares an instance with another.
    /// </summary>
    public Gs1_128Builder Gs1_128(string selector = null)
    {
      return new Gs1_128Builder(new Gs1_128(_helper, selector));
    }

    public Gs1DataBarExpandedBuilder Gs1DataBarExpanded(string selector = null)
    {
      return new Gs1DataBarExpandedBuilder(new Gs1DataBarExpanded(_helper, selector));
    }

    public Gs1DataBarExpandedStackedBuilder Gs1DataBarExpandedStacked(string selector = null)
    {
      return new Gs1DataBarExpandedStackedBuilder(new Gs1DataBarExpandedStacked(_helper, selector));
    }

    public Gs1DataBarLimitedBuilder Gs1DataBarLimited(string selector = null)
    {
      return new Gs1DataBarLimitedBuilder(new Gs1DataBarLimited(_helper, selector));
    }

    public Gs1DataBarOmnidirectionalBuilder Gs1DataBarOmnidirectional(string selector = null)
    {
      return new Gs1DataBarOmnidirectionalBuilder(new Gs1DataBarOmnidirectional(_helper, selector));
    }

    public Gs1DataBarStackedBuilder Gs1DataBarStacked(string selector = null)
    {
      return new Gs1DataBarStackedBuilder(new Gs1DataBarStacked(_helper, selector));
    }

    public Gs1DataBarStackedOmnidirectionalBuilder Gs1DataBarStackedOmnidirectional(string selector = null)
    {
      return new Gs1DataBarStackedOmnidirectionalBuilder(new Gs1DataBarStackedOmnidirectional(_helper, selector));
    }

    public Gs1DataBarTruncatedBuilder Gs1DataBarTruncated(string selector = null)
    {
      return new Gs1DataBarTruncatedBuilder(new Gs1DataBarTruncated(_helper, selector));
    }

    /// <summary>
    /// InputColor, InputDate, InputDateRange, InputDateTime, InputMask and InputNumber each have
    /// only one form. InputTime further down is the only Input factory that takes a type parameter.
    /// </summary>
    public InputColorBuilder InputColor(string selector = null)
    {
      return new InputColorBuilder(new InputColor(_helper, selector));
    }

    public InputDateBuilder InputDate(string selector = null)
    {
      return new InputDateBuilder(new InputDate(_helper, selector));
    }

    public InputDateRangeBuilder InputDateRange(string selector = null)
    {
      return new InputDateRangeBuilder(new InputDateRange(_helper, selector));
    }

    public InputDateTimeBuilder InputDateTime(string selector = null)
    {
      return new InputDateTimeBuilder(new InputDateTime(_helper, selector));
    }

    public InputMaskBuilder InputMask(string selector = null)
    {
      return new InputMaskBuilder(new InputMask(_helper, selector));
    }

    public InputNumberBuilder InputNumber(string selector = null)
    {
      return new InputNumberBuilder(new InputNumber(_helper, selector));
    }

    /// <summary>
    /// The generic form carries T into both InputTime and its builder, exactly as the other generic
    /// pairs do.
    /// </summary>
    public InputTimeBuilder<T> InputTime<T>(string selector = null)
    {
      return new InputTimeBuilder<T>(new InputTime<T>(_helper, selector));
    }

    public InputTimeBuilder<object> InputTime(string selector = null)
    {
      return new InputTimeBuilder<object>(new InputTime<object>(_helper, selector));
    }

    public Interleaved2of5Builder Interleaved2of5(string selector = null)
    {
      return new Interleaved2of5Builder(new Interleaved2of5(_helper, selector));
    }

    public Itf14Builder Itf14(string selector = null)
    {
      return new Itf14Builder(new Itf14(_helper, selector));
    }

    public JapanesePostalBuilder JapanesePostal(string selector = null)
    {
      return new JapanesePostalBuilder(new JapanesePostal(_helper, selector));
    }

    public LinearGaugeBuilder LinearGauge(string selector = null)
    {
      return new LinearGaugeBuilder(new LinearGauge(_helper, selector));
    }

    /// <summary>
    /// ListBox, MultiSelectListBox and MultiSelect each come as a generic pair, so a typed item
    /// list can be kept through the builder chain.
    /// </summary>
    public ListBoxBuilder<T> ListBox<T>(string selector = null)
    {
      return new ListBoxBuilder<T>(new ListBox<T>(_helper, selector));
    }

    public ListBoxBuilder<object> ListBox(string selector = null)
    {
      return new ListBoxBuilder<object>(new ListBox<object>(_helper, selector));
    }

    public MicroPdf417Builder MicroPdf417(string selector = null)
    {
      return new MicroPdf417Builder(new MicroPdf417(_helper, selector));
    }

    public MultiAutoCompleteBuilder<T> MultiAutoComplete<T>(string selector = null)
    {
      return new MultiAutoCompleteBuilder<T>(new MultiAutoComplete<T>(_helper, selector));
    }

    public MultiAutoCompleteBuilder<object> MultiAutoComplete(string selector = null)
    {
      return new MultiAutoCompleteBuilder<object>(new MultiAutoComplete<object>(_helper, selector));
    }

    public MultiSelectBuilder<T> MultiSelect<T>(string selector = null)
    {
      return new MultiSelectBuilder<T>(new MultiSelect<T>(_helper, selector));
    }

    public MultiSelectBuilder<object> MultiSelect(string selector = null)
    {
      return new MultiSelectBuilder<object>(new MultiSelect<object>(_helper, selector));
    }

    public MultiSelectListBoxBuilder<T> MultiSelectListBox<T>(string selector = null)
    {
      return new MultiSelectListBoxBuilder<T>(new MultiSelectListBox<T>(_helper, selector));
    }

    public MultiSelectListBoxBuilder<object> MultiSelectListBox(string selector = null)
    {
      return new MultiSelectListBoxBuilder<object>(new MultiSelectListBox<object>(_helper, selector));
    }

    /// <summary>
    /// Pager, Popup and TabPanel each take only the optional selector and have no generic form.
    /// </summary>
    public PagerBuilder Pager(string selector = null)
    {
      return new PagerBuilder(new Pager(_helper, selector));
    }

    public Pdf417Builder Pdf417(string selector = null)
    {
      return new Pdf417Builder(new Pdf417(_helper, selector));
    }

    public PopupBuilder Popup(string selector = null)
    {
      return new PopupBuilder(new Popup(_helper, selector));
    }

    public QrCodeBuilder QrCode(string selector = null)
    {
      return new QrCodeBuilder(new QrCode(_helper, selector));
    }

    public RadialGaugeBuilder RadialGauge(string selector = null)
    {
      return new RadialGaugeBuilder(new RadialGauge(_helper, selector));
    }

    /// <summary>
    /// The generic form keeps T through to SunburstBuilder&lt;T&gt;. The object form below is
    /// equivalent to calling Sunburst&lt;object&gt;(selector).
    /// </summary>
    public SunburstBuilder<T> Sunburst<T>(string selector = null)
    {
      return new SunburstBuilder<T>(new Sunburst<T>(_helper, selector));
    }

    public SunburstBuilder<object> Sunburst(string selector = null)
    {
      return new SunburstBuilder<object>(new Sunburst<object>(_helper, selector));
    }

    public TabPanelBuilder TabPanel(string selector = null)
    {
      return new TabPanelBuilder(new TabPanel(_helper, selector));
    }

    public TreeMapBuilder<T> TreeMap<T>(string selector = null)
    {
      return new TreeMapBuilder<T>(new TreeMap<T>(_helper, selector));
    }

    public TreeMapBuilder<object> TreeMap(string selector = null)
    {
      return new TreeMapBuilder<object>(new TreeMap<object>(_helper, selector));
    }

    /// <summary>
    /// Not generic, unlike TreeMap just above it, so no item type is carried into TreeViewBuilder.
    /// </summary>
    public TreeViewBuilder TreeView(string selector = null)
    {
      return new TreeViewBuilder(new TreeView(_helper, selector));
    }

    public UpcABuilder UpcA(string selector = null)
    {
      return new UpcABuilder(new UpcA(_helper, selector));
    }

    public UpcE0Builder UpcE0(string selector = null)
    {
      return new UpcE0Builder(new UpcE0(_helper, selector));
    }

    /// <summary>
    /// Like UpcA and UpcE0 above, this creates a fresh component on every call, so repeated calls
    /// return independent builders that share only the helper.
    /// </summary>
    public UpcE1Builder UpcE1(string selector = null)
    {
      return new UpcE1Builder(new UpcE1(_helper, selector));
    }
  }
}
