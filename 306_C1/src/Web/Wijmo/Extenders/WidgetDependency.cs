using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders
{
    /// <summary>
    /// Represent a conditional dependencies.
    /// </summary>
    abstract class ConditionalDependencyProxy : IWijmoWidgetDependenciesSupport
    {
        protected ConditionalDependencyProxy() { }
        /// <summary>
        /// Detemined the scripts for the instance.
        /// </summary>
        /// <param name="instance">The Wijmo widget.</param>
        /// <param name="dependency">The dependency name.</param>
        protected internal abstract bool Resolve(IWijmoWidgetSupport instance, object dependency);
    }

    /// <summary>
    /// Utility, bundle and base widget scripts shared by the widget dependency classes.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijutil.js",
        "jquery.wijmo-open.min.js",
        "wijmo.jquery.wijmo.wijtouchutil.js",
        "wijmo.jquery.wijmo.widget.js"
        )]
    class WijmoBase : IWijmoWidgetDependenciesSupport
    {
        public WijmoBase()
        {
        }
    }

    /// <summary>
    /// Represents wijappview widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-mobile.Extenders.css",
        "jquery.wijmo-pro.min.js"
        )]
    class WijAppView : WijmoBase
    {
        public WijAppView() { }
    }

    /// <summary>
    /// Represents wijaccordion widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",        
        "wijmo.jquery.wijmo.wijaccordion.js"
        )]
    class WijAccordion : WijmoBase
    {
        public WijAccordion() { }
    }
        
    /// <summary>
    /// Represents wijbarcode widget dependency.
    /// </summary>
    class WijBarCode : WijmoBase
    {
        public WijBarCode() { }
    }

    /// <summary>
    /// Represents wijcarousel widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijPager),
        typeof(WijSlider),
        "base.jquery.bgiframe.js",
        "wijmo.jquery.wijmo.wijcarousel.js"
        )]
    class WijCarousel : WijmoBase
    {
        public WijCarousel() { }
    }

    /// <summary>
    /// Represents wijchartcore widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-pro.min.js",
        typeof(WijToolTip),
        "base.globalize.min.js",
		"globalize.cultures.js",
        "base.raphael-min.js",
        "wijmo.jquery.wijmo.raphael.js",
		"wijmo.jquery.wijmo.wijchartcore.js",
        "wijmo.exportUtil.js",
        "wijmo.chartexport.js"
        )]
    class WijChartCore : WijmoBase
    {
        public WijChartCore() { }
    }

    /// <summary>
    /// Represents wijbarchart widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijbarchart.js"
        )]
    class WijBarChart : WijChartCore
    {
        public WijBarChart() { }
    }

    /// <summary>
    /// Represents wijbubblechart widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijbubblechart.js"
        )]
    class WijBubbleChart : WijChartCore
    {
        public WijBubbleChart() { }
    }

    /// <summary>
    /// Represents wijcandlestickchart widget dependencies.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijcandlestickchart.js"
        )]
    class WijCandlestickChart : WijChartCore
    {
        public WijCandlestickChart() { }
    }

    /// <summary>
    /// Represents wijlinechart widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijlinechart.js"
        )]
    class WijLineChart : WijChartCore
    {
        public WijLineChart() { }
    }

    /// <summary>
    /// Represents wijpiechart widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijpiechart.js"
        )]
    class WijPieChart : WijChartCore
    {
        public WijPieChart() { }
    }

    /// <summary>
    /// Represents wijscatterchart widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijscatterchart.js"
        )]
    class WijScatterChart : WijChartCore
    {
        public WijScatterChart() { }
    }

    /// <summary>
    /// Represents wijcompositechart widget dependency.
    /// </summary>
    [WidgetDependencies(
        typeof(WijBarChart),
        typeof(WijBubbleChart),
        typeof(WijCandlestickChart),
        typeof(WijLineChart),
        typeof(WijPieChart),
        typeof(WijScatterChart),
        "wijmo.jquery.wijmo.wijcompositechart.js"
        )]
    class WijCompositeChart : WijChartCore
    {
        public WijCompositeChart() { }
    }

    /// <summary>
    /// Represents wijchartnavigator widget dependency.
    /// </summary>
    [WidgetDependencies(
        typeof(WijSlider),
        typeof(WijLineChart),
        "jquery.wijmo-pro.Extenders.css",
        "wijmo.jquery.wijmo.wijchartnavigator.js"
        )]
    class WijChartNavigator : WijChartCore
    {
        public WijChartNavigator() { }
    }

    /// <summary>
    /// Represents wijcalendar widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        typeof(WijPopup),
        "base.globalize.min.js",
		"globalize.cultures.js",
        "wijmo.jquery.wijmo.wijcalendar.js"
        )]
    class WijCalendar : WijmoBase
    {
        public WijCalendar() { }
    }

    /// <summary>
    /// Represents wijcombobox widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijList),
        "wijmo.jquery.wijmo.wijcombobox.js"
        )]
    class WijCombobox : WijmoBase
    {
        public WijCombobox() { }
    }

    /// <summary>
    /// Represents wijdialog widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "base.jquery.bgiframe.js",
        "wijmo.jquery.wijmo.wijdialog.js"
        )]
    class WijDialog : WijmoBase
    {
        public WijDialog() { }
    }

    /// <summary>
    /// Represents wijeditor widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijSplitter),
        typeof(WijDialog),
        typeof(WijRibbon),
        "base.globalize.min.js",
		"globalize.cultures.js",
        "wijmo.jquery.wijmo.wijeditor.js"
        )]
    class WijEditor : WijmoBase
    {
        public WijEditor() { }
    }
    
    /// <summary>
    /// Represents wijevcal widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijCalendar),
        typeof(WijDialog),
        typeof(WijDatePager),
        typeof(WijSuperPanel),
        typeof(WijCheckBox),
        typeof(WijTextBox),
        typeof(WijDropDown),
        typeof(WijInputBase),
        "wijmo.jquery.wijmo.wijevcal.js",
        "wijmo.exportUtil.js",
        "wijmo.eventscalendarexport.js"
        )]
    class WijEvcal : WijmoBase
    {
        public WijEvcal() { }
    }
    
    /// <summary>
    /// Represents wijexpander widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijexpander.js"
        )]
    class WijExpander : WijmoBase
    {
        public WijExpander() { }
    }

    /// <summary>
    /// Represents wijgallery depedencies.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijSlider),
        typeof(WijPager),
        typeof(WijCarousel),
        "swfobject.js",
        "wijmo.jquery.wijmo.wijgallery.js"
        )]
    class WijGallery : WijmoBase
    {
        public WijGallery() { }
    }

    /// <summary>
    /// Represents wijgauge dependencies.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-pro.min.js",
        "base.globalize.min.js",
        "base.raphael-min.js",
        "wijmo.jquery.wijmo.raphael.js",
        "wijmo.jquery.wijmo.wijgauge.js"
        )]
    class WijGauge : WijmoBase
    {
        public WijGauge() { }
    }

    /// <summary>
    /// Represents wijgrid widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijGrid.WijPagerConditionalDependency),
        typeof(WijGrid.WijSuperPanelConditionalDependency),
        typeof(WijGrid.WijInputBaseConditionalDependency), 
        "base.globalize.min.js",
		"globalize.cultures.js",
        "wijmo.wijmo.data.js",
        "base.jquery.ui.position.js",
        "wijmo.jquery.wijmo.wijgrid.js",
        "wijmo.exportUtil.js",
		"wijmo.gridexport.js"
        )]
    class WijGrid : WijmoBase
    {
        public WijGrid() { }

        /// <summary>
        /// Adds WijPager only for a C1GridExtender instance, and only when paging is on.
        /// </summary>
        [WidgetConditionalDependency(typeof(WijPager), typeof(C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender))]
        internal sealed class WijPagerConditionalDependency : ConditionalDependencyProxy
        {
            protected internal override bool Resolve(IWijmoWidgetSupport instance, object dependency)
            {
                // The cast throws if the instance is not a C1GridExtender; the attribute above
                // ties this proxy to that type.
                var ext = (C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender)instance;
                return ext.AllowPaging;
            }
        }

        /// <summary>
        /// Adds WijSuperPanel only when the grid's scroll mode is something other than None.
        /// </summary>
        [WidgetConditionalDependency(typeof(WijSuperPanel), typeof(C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender))]
        internal sealed class WijSuperPanelConditionalDependency : ConditionalDependencyProxy
        {
            protected internal override bool Resolve(IWijmoWidgetSupport instance, object dependency)
            {
                var ext = (C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender)instance;
                return ext._InternalScrollMode() != C1.Web.Wijmo.Extenders.C1Grid.ScrollMode.None;
            }
        }

        /// <summary>
        /// Adds the input widgets only when the filter row is shown, since the filter editors use
        /// them.
        /// </summary>
        [WidgetConditionalDependency(typeof(WijInputBase), typeof(C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender))]
        internal sealed class WijInputBaseConditionalDependency : ConditionalDependencyProxy
        {
            protected internal override bool Resolve(IWijmoWidgetSupport instance, object dependency)
            {
                var ext = (C1.Web.Wijmo.Extenders.C1Grid.C1GridExtender)instance;
                return ext.ShowFilter;
            }
        }
    }

    /// <summary>
    /// Represents wijinputbase widget dependency.
    /// </summary>
    [WidgetDependencies(
        typeof(WijInputCore),
        typeof(WijInputDate),
        typeof(WijInputMask),
        typeof(WijInputNumber),
        typeof(WijInputText)
        )]
    class WijInputBase : WijmoBase
    {
        public WijInputBase() { }
    }

    /// <summary>
    /// Represents wijinputcore widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijPopup),
        typeof(WijList),
        typeof(WijSuperPanel),
        typeof(WijToolTip),
        "base.globalize.min.js",
		"globalize.cultures.js",
        "wijmo.jquery.wijmo.wijcharex.js",
        "wijmo.jquery.wijmo.wijinputcore.js",
        "wijmo.jquery.wijmo.wijinpututility.js",
        "wijmo.jquery.wijmo.wijstringinfo.js"
        ) ]
    class WijInputCore : WijmoBase
    {
        public WijInputCore() { }
    }

    /// <summary>
    /// Represents wijinputdate widget dependency.
    /// </summary>
    [WidgetDependencies(
        typeof(WijTabs),
		typeof(WijCalendar),
        "wijmo.jquery.wijmo.wijinputdateformat.js",
        "wijmo.jquery.wijmo.wijinputdateroller.js",
        "wijmo.jquery.wijmo.wijinputdate.js")]
    class WijInputDate : WijmoBase
    {
        public WijInputDate() { }
    }

    /// <summary>
    /// Represents wijinputmask widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijinputmaskcore.js",
        "wijmo.jquery.wijmo.wijinputmaskformat.js",
        "wijmo.jquery.wijmo.wijinputmask.js")]
    class WijInputMask : WijmoBase
    {
        public WijInputMask() { }
    }

    /// <summary>
    /// Represents wijinputnumber widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijinputnumberformat.js",
        "wijmo.jquery.wijmo.wijinputnumber.js")]
    class WijInputNumber : WijmoBase
    {
        public WijInputNumber() { }
    }

    /// <summary>
    /// Represents wijinputtext widget dependency.
    /// </summary>
    [WidgetDependencies(
        "wijmo.jquery.wijmo.wijinputtextformat.js",
        "wijmo.jquery.wijmo.wijinputtext.js")]
    class WijInputText : WijmoBase
    {
        public WijInputText() { }
    }

    /// <summary>
    /// Represents wijlightbox widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijVideo),
        "base.jquery.bgiframe.js",
        "swfobject.js",
        "wijmo.jquery.wijmo.wijlightbox.js"
        )]
    class WijLightBox : WijmoBase
    {
        public WijLightBox() { }
    }

    /// <summary>
    /// Represents wijlineargauge widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-pro.min.js",
        "wijmo.jquery.wijmo.wijlineargauge.js")]
    class WijLinearGauge : WijmoBase
    {
        public WijLinearGauge() { }
    }

    /// <summary>
    /// Represents wijlistview widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-mobile.Extenders.css",
        "wijmo.jquery.wijmo.wijlistview.js"
        )]
    class WijListView : WijmoBase
    {
        public WijListView() { }
    }

    /// <summary>
    /// Represents wijmenu widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        typeof(WijSuperPanel),
        "base.jquery.bgiframe.js",
        "wijmo.jquery.wijmo.wijmenu.js"
        )]
    class WijMenu : WijmoBase
    {
        public WijMenu() { }
    }

    /// <summary>
    /// Represents wijpager widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        "wijmo.jquery.wijmo.wijpager.js"
        )]
    class WijPager : WijmoBase
    {
        public WijPager() { }
    }

    /// <summary>
    /// Represents wijprogressbar widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijprogressbar.js"
        )]
    class WijProgressBar : WijmoBase
    {
        public WijProgressBar() { }
    }

    /// <summary>
    /// Represents wijradialgauge widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-pro.min.js",
        "wijmo.jquery.wijmo.wijradialgauge.js")]
    class WijRadialGauge : WijmoBase
    {
        public WijRadialGauge() { }
    }
    
    /// <summary>
    /// Represents wijrating widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        "wijmo.jquery.wijmo.wijrating.js"
        )]
    class WijRating : WijmoBase
    {
        public WijRating() { }
    }

    /// <summary>
    /// Represents wijslider widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijslider.js"
        )]
    class WijSlider : WijmoBase
    {
        public WijSlider() { }
    }

    /// <summary>
    /// Represents wijsplitter widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijsplitter.js"
        )]
    class WijSplitter : WijmoBase
    {
        public WijSplitter() { }
    }

    /// <summary>
    /// Represents wijsuperpanel widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "base.jquery.mousewheel.min.js",
        "base.jquery.ui.position.js",
        "wijmo.jquery.wijmo.wijsuperpanel.js"
        )]
    class WijSuperPanel : WijmoBase
    {
        public WijSuperPanel() { }
    }

    /// <summary>
    /// Represents wijtabs widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        typeof(WijSuperPanel),
        "wijmo.jquery.wijmo.wijtabs.js"
        )]
    class WijTabs : WijmoBase
    {
        public WijTabs() { }
    }

    /// <summary>
    /// Represents wijtooltip widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijtooltip.js"
        )]
    class WijToolTip : WijmoBase
    {
        public WijToolTip() { }
    }

    /// <summary>
    /// Represents wijtree widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijTextBox),
        "wijmo.jquery.wijmo.wijtree.js"
        )]
    class WijTree : WijmoBase
    {
        public WijTree() { }
    }

    /// <summary>
    /// Represents wijupload widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        "base.jquery.bgiframe.js",
        "swfupload.js",
        "wijmo.jquery.wijmo.wijupload.js"
        )]
    class WijUpload : WijmoBase
    {
        public WijUpload() { }
    }

    /// <summary>
    /// Represents wijwizard widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijSuperPanel),
        "wijmo.jquery.wijmo.wijwizard.js"
        )]
    class WijWizard : WijmoBase
    {
        public WijWizard() { }
    }
    
    /// <summary>
    /// Represents wijcheckbox widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijcheckbox.js"
        )]
    class WijCheckBox : WijmoBase
    {
        public WijCheckBox() { }
    }

    /// <summary>
    /// Represents wijdatepager widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.min.js",
        "wijmo.jquery.wijmo.wijdatepager.js"
        )]
    class WijDatePager : WijmoBase
    {
        public WijDatePager() { }
    }

    /// <summary>
    /// Represents wijdropdown widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "base.jquery.bgiframe.js",
        "wijmo.jquery.wijmo.wijdropdown.js"
        )]
    class WijDropDown : WijmoBase
    {
        public WijDropDown() { }
    }

    /// <summary>
    /// Represents wijvideo widget dependency.
    /// </summary>
    [WidgetDependencies(
        typeof(WijToolTip),
        "wijmo.jquery.wijmo.wijvideo.js"
        )]
    class WijVideo : WijmoBase
    {
        public WijVideo() { }
    }

    /// <summary>
    /// Represents wijlist widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        typeof(WijSuperPanel),
        "wijmo.jquery.wijmo.wijlist.js"
        )]
    class WijList : WijmoBase
    {
        public WijList() { }
    }

    /// <summary>
    /// Represents wijpopup widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijpopup.js"
        )]
    class WijPopup : WijmoBase
    {
        public WijPopup() { }
    }

    /// <summary>
    /// Represents wijradio widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijradio.js"
        )]
    class WijRadio : WijmoBase
    {
        public WijRadio() { }
    }

    /// <summary>
    /// Represents wijribbon widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijTabs),
        typeof(WijMenu),
        "wijmo.jquery.wijmo.wijribbon.js"
        )]
    class WijRibbon : WijmoBase
    {
        public WijRibbon() { }
    }

    /// <summary>
    /// Represents wijtextbox widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijtextbox.js"
        )]
    class WijTextBox : WijmoBase
    {
        public WijTextBox() { }
    }

    /// <summary>
    /// Represents wijflipcard widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "wijmo.jquery.wijmo.wijflipcard.js"
        )]
    class WijFlipCard : WijmoBase
    {
        public WijFlipCard() { }
    }

    /// <summary>
    /// Represents wijsparkline widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-pro.min.js",
        "base.raphael-min.js",
        "wijmo.jquery.wijmo.raphael.js",
        "wijmo.jquery.wijmo.wijsparkline.js"
        )]
    class WijSparkline : WijmoBase
    {
        public WijSparkline() { }
    }

    /// <summary>
    /// Represents wijfileexplorer widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijGrid),
        typeof(WijPager),
        typeof(WijDialog),
        typeof(WijTree),
        typeof(WijSplitter),
        typeof(WijMenu),
        "wijmo.jquery.wijmo.wijfileexplorer.js",
        "base.globalize.min.js",
		"globalize.cultures.js"
        )]
    class WijFileExplorer : WijmoBase
    {
        public WijFileExplorer() { }
    }

    /// <summary>
    /// Represents wijmaps widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "base.jquery.mousewheel.min.js",
        "base.raphael-min.js",
        "wijmo.jquery.wijmo.raphael.js",
        "jquery.wijmo-pro.min.js",
        typeof(WijSlider),
        "wijmo.jquery.wijmo.wijmaps.js"
        )]
    class WijMaps : WijmoBase
    {
        public WijMaps() { }
    }
    
    /// <summary>
    /// Represents wijtreemap widget dependency.
    /// </summary>
    [WidgetDependencies(
        "jquery.wijmo-open.Extenders.css",
        "jquery.wijmo-pro.Extenders.css",
        "jquery.wijmo-pro.min.js",
        typeof(WijToolTip),
        "wijmo.jquery.wijmo.wijtreemap.js"
        )]
    class WijTreeMap : WijmoBase
    {
        public WijTreeMap() { }
    }

    /// <summary>
    /// Represents jQuery ajax settings expand for Wijmo extenders.
    /// </summary>
    public class AjaxSettings : Settings
    {
        /// <summary>
        /// By default, all requests are sent asynchronously. If you need synchronous requests, set this option to false. Cross-domain requests and datatype: "jsonp" requests do not support synchronous operation. Note that synchronous requests may temporarily lock the browser, disabling any actions while the request is active.
        /// </summary>
        [C1Description("AjaxSettings.Async")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(true)]
        public bool Async
        {
            get
            {
                return this.GetPropertyValue("Async", true);
            }
            set
            {
                this.SetPropertyValue("Async", value);
            }
        }

        /// <summary>
        /// If set to false, it will force requested pages not to be cached by the browser. Note: Setting cache to false will only work correctly with HEAD and GET requests. It works by appending "_={timestamp}" to the GET parameters. The parameter is not needed for other types of requests, except in IE8 when a POST is made to a URL that has already been requested by a GET.
        /// </summary>
        [C1Description("AjaxSettings.Cache")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(false)]
        public bool Cache
        {
            get
            {
                return this.GetPropertyValue("Cache", false);
            }
            set
            {
                this.SetPropertyValue("Cache", value);
            }
        }
      
        /// <summary>
        /// Whether to trigger global Ajax event handlers for this request. The default is true. Set to false to prevent the global handlers like ajaxStart or ajaxStop from being triggered. This can be used to control various Ajax Events.
        /// </summary>
        [C1Description("AjaxSettings.Global")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(true)]
        public bool Global
        {
            get
            {
                return this.GetPropertyValue("Global", true);
            }
            set
            {
                this.SetPropertyValue("Global", value);
            }
        }
        
        /// <summary>
        /// A username to be used with XMLHttpRequest in response to an HTTP access authentication request.
        /// </summary>
        [C1Description("AjaxSettings.UserName")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue("")]
        public string UserName
        {
            get
            {
                return this.GetPropertyValue("UserName", "");
            }
            set
            {
                this.SetPropertyValue("UserName", value);
            }
        }

        /// <summary>
        /// A password to be used with XMLHttpRequest in response to an HTTP access authentication request.
        /// </summary>
        [C1Description("AjaxSettings.Password")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue("")]
        public string Password
        {
            get
            {
                return this.GetPropertyValue("Password", "");
            }
            set
            {
                this.SetPropertyValue("Password", value);
            }
        }

        /// <summary>
        /// Set a timeout (in milliseconds) for the request. This will override any global timeout set with $.ajaxSetup(). The timeout period starts at the point the $.ajax call is made; if several other requests in are progress and the browser has no connections available, it is possible for a request to time out before it can be sent. In jQuery 1.4.x and below, the XMLHttpRequest object will be in an invalid state if the request times out; accessing any object members may throw an exception. In Firefox 3.0+ only, script and JSONP requests cannot be cancelled by a timeout; the script will run even if it arrives after the timeout period.
        /// </summary>
        [C1Description("AjaxSettings.Timeout")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(0)]
        public int Timeout
        {
            get
            {
                return this.GetPropertyValue("Timeout", 0);
            }
            set
            {
                this.SetPropertyValue("Timeout", value);
            }
        }

        /// <summary>
        /// Set to true to use jQuery.param() jQuery’s traditional style of param serialization. Note that as of jQuery 1.4 the default is that objects and arrays are serialized according to the value of jQuery.ajaxSettings.traditional. The default is false.
        /// </summary>
        [C1Description("AjaxSettings.Traditional")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(false)]
        public bool Traditional
        {
            get
            {
                return this.GetPropertyValue("Traditional", false);
            }
            set
            {
                this.SetPropertyValue("Traditional", value);
            }
        }
    }

    /// <summary>
    /// Represents Animation Options for Wijmo Extenders.
    /// </summary>
    public class Animation : Settings
    {
        /// <summary>
        /// Create an instance of Animation class.
        /// </summary>
        public Animation()
        {
            this.Animated = new AnimatedOption();
            // Must stay equal to the DefaultValue(400) attribute and the getter fallback.
            this.Duration = 400;
            this.Easing = Easing.Swing;
            this.Option = new Dictionary<string, string>();
        }

        private Dictionary<string, string> _options;
        /// <summary>
        /// Additional options to be used by the animation.
        /// </summary>
        [C1Description("Animation.Option")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [WidgetOption]
        public Dictionary<string, string> Option
        {
            // Created on demand, so reads never return null, even after null is assigned.
            get
            {
                if (_options == null)
                {
                    _options = new Dictionary<string, string>();
                }
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOptions()
        {
            // True only when at least one extra option exists, so an empty dictionary is left out
            // of the markup.
            return this.Option.Count > 0;
        }

        private AnimatedOption _animated;
        /// <summary>
        /// If the client is unable to show the animation, you need to set animated to empty string. If the client does not support some animation effects, you need to set animated to the given animation effects.
        /// </summary>
        [C1Description("Animation.Animated")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public AnimatedOption Animated
        {
            get {
                // Created on demand, like Option, so reads never return null.
                if (_animated == null)
                {
                    _animated = new AnimatedOption();
                }
                return this._animated; 
            }
            set { this._animated = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAnimated()
        {
            // Persisted when animation is enabled, or when the effect is "slide", even if
            // animation is disabled.
            return !Animated.Disabled || Animated.Effect == "slide";
        }

        /// <summary>
        /// A value indicating the duration, in milliseconds, over which to animate the resizing of the element. Default value is 400ms.
        /// </summary>
        [C1Description("Animation.Duration")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(400)]
        public int Duration
        {
            get
            {
                return this.GetPropertyValue("Duration", 400);
            }
            set
            {
                this.SetPropertyValue("Duration", value);
            }
        }

        /// <summary>
        /// Indicates the style of animation. Default value is "swing"; "linear" is another value.
        /// </summary>
        [C1Description("Animation.Easing")]
        [NotifyParentProperty(true)]
        [WidgetOption]
        [DefaultValue(Easing.Swing)]
        public Easing Easing
        {
            get
            {
                // Falls back to Swing, matching the DefaultValue attribute; "linear" is the other
                // accepted value.
                return this.GetPropertyValue("Easing", Easing.Swing);
            }
            set
            {
                this.SetPropertyValue("Easing", value);
            }
        }
    }
}
