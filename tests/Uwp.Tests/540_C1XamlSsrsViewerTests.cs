using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using C1.Xaml.Document;
using C1.Xaml.SsrsViewer;
using Xunit;

// The UWP SSRS viewer (540_C1XamlSsrsViewer): where the viewer stands in a report (location, session, page, zoom,
// offset, title) is kept as a string or in a page's state when the app suspends, and read back when it resumes.
public class SsrsNavigationTargetTests
{
    [Fact]
    public void TargetRoundTripsThroughItsStringAndThePageState()
    {
        var text = "SSRSReportLocation;http://srv/ReportServer;s42;/Sales/Q1;3;1.5;10.25;-4;" +
                   System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Ventes été"));
        var target = SsrsNavigationTarget.DecodeFromString(text);
        var location = Assert.IsType<SSRSReportLocation>(target.Location);
        Assert.Equal("/Sales/Q1", location.ReportPath);
        Assert.Equal("Ventes été", target.ReportTitle);
        Assert.Equal(text, target.EncodeAsString());

        var state = new Dictionary<string, object>();
        target.SaveToPageState(state, "v.");
        Assert.Equal("s42", state["v.SessionID"]);
        Assert.Equal(3, state["v.PageIndex"]);
        Assert.Equal(1.5f, state["v.Zoom"]);
        Assert.Equal(text, SsrsNavigationTarget.LoadFromPageState(state, "v.").EncodeAsString());
        SsrsNavigationTarget.DecodeFromString("SSRSReportLocation;http://srv/ReportServer;;/Sales/Q2;0;1;0;0;").SaveToPageState(state, "v.");
        Assert.Null(SsrsNavigationTarget.LoadFromPageState(state, "v.").ContextLocation);   // no stale session s42
    }

    [Fact]
    public void DrillThroughTargetsAndWhatIsRefused()
    {
        var target = SsrsNavigationTarget.DecodeFromString("SSRSDrillthroughReportLocation;http://srv;;exec1;d7;0;1;0;0;");
        var drill = Assert.IsType<SSRSDrillthroughReportLocation>(target.Location);
        Assert.Equal(("exec1", "d7"), (drill.ExecutionID, drill.DrillthroughID));
        Assert.Equal("", target.ReportTitle);
        var state = new Dictionary<string, object>();
        target.SaveToPageState(state);
        Assert.Equal(new[] { "DrillthroughID", "ExecutionID", "ReportServer" }, new SortedSet<string>(state.Keys));   // defaults not written
        // saved over a report path kept under the same prefix, the drill-through is what is read back
        var reused = new Dictionary<string, object>();
        SsrsNavigationTarget.DecodeFromString("SSRSReportLocation;http://srv;;/Sales/Q1;0;1;0;0;").SaveToPageState(reused);
        target.SaveToPageState(reused);
        Assert.IsType<SSRSDrillthroughReportLocation>(SsrsNavigationTarget.LoadFromPageState(reused).Location);

        Assert.Null(SsrsNavigationTarget.DecodeFromString("Other;http://srv;;x;0;1;0;0;"));    // unknown kind
        Assert.Null(SsrsNavigationTarget.DecodeFromString("SSRSReportLocation;http://srv;;x"));  // too few fields
        Assert.Null(SsrsNavigationTarget.LoadFromPageState(new Dictionary<string, object> { ["ReportServer"] = "http://srv" }));  // no report
    }
}

// The viewer control itself is a XAML control (its static constructor registers dependency properties, which needs the
// Windows runtime); what runs here is its model: the print page range the print UI's custom range is parsed into, the
// outline rows of the bookmarks list, and the parameter sections' number rules.
public class SsrsViewerModelTests
{
    [Fact]
    public void PrintRangeIsParsedIntoSortedPagesWithinTheReport()
    {
        var range = new C1SsrsViewer.CustomPageRange("3-1, 5, 7-", 8);
        Assert.True(range.IsValid);
        Assert.Equal(new uint[] { 1, 2, 3, 5, 7, 8 }, range.PageMapping);
        Assert.Equal(new uint[] { 1, 2, 3, 4, 6 }, new C1SsrsViewer.CustomPageRange("-4,12, 2", 6).PageMapping);  // open start, clamped

        Assert.False(new C1SsrsViewer.CustomPageRange("1, 2.5", 8).IsValid);    // no partial mapping
        Assert.False(new C1SsrsViewer.CustomPageRange("0", 8).IsValid);
        Assert.False(new C1SsrsViewer.CustomPageRange("", 8).IsValid);
    }

    [Fact]
    public void OutlineRowsIndentAndEmphasizeByLevel()
    {
        var node = new OutlineNode("Sales") { LinkTarget = new C1LinkTarget(null, "b1") };
        var top = new BookmarkModel(null, node, 0);
        var second = new BookmarkModel(null, new OutlineNode("North"), 1);
        var third = new BookmarkModel(null, new OutlineNode("Store 7"), 2);

        Assert.Equal(("Sales", 0.0, 0.0, 18.0, "Bold"), (top.Caption, top.BorderMargin.Left, top.BorderThickness.Left, top.FontSize, top.FontWeight));
        Assert.Equal((20.0, 1.0, 16.0, "Bold"), (second.BorderMargin.Left, second.BorderThickness.Left, second.FontSize, second.FontWeight));
        Assert.Equal((40.0, "Normal"), (third.BorderMargin.Left, third.FontWeight));
        Assert.Equal("b1", ((C1LinkTarget)top.LinkTarget).Bookmark);
        Assert.True(top.NavigateToCommand.CanExecute(null));
        Assert.Same(top.NavigateToCommand, top.NavigateToCommand);
    }

    [Fact]
    public void NumbersParseInTheReportLanguageThenInvariantly()
    {
        var ui = CultureInfo.CurrentUICulture;
        try
        {
            // With no viewer the sections read numbers in the UI language (a viewer's: its report's language).
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            var section = new FloatParamSection();
            Assert.True(section.TryStringToDouble("1,5", out double d) && d == 1.5);
            Assert.True(section.TryStringToDouble("1.5", out d) && d == 1.5);     // read invariantly, not as 15
            Assert.True(section.TryStringToDouble("1.234,5", out d) && d == 1234.5);
            Assert.False(section.TryStringToDouble("1,5x", out d));
        }
        finally
        {
            CultureInfo.CurrentUICulture = ui;
        }
    }
}

// What the viewer loads at run time from the files the build ships (read here as the app's package would hold them,
// copied with the project): the two XAML files its generated halves load, and the storyboards OnApplyTemplate takes
// from its template parts' resources (ToolTipRoot's fades; ParamCanvas's slides, whose To ShowParams and HideParams set
// on the animations of the canvas's width and the parameters panel's Canvas.Left inside it).
public class SsrsViewerShippedXamlTests
{
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

    [Fact]
    public void TheViewerFindsItsXamlFilesAndStoryboards()
    {
        var dir = Path.Combine(System.AppContext.BaseDirectory, "C1.Xaml.SsrsViewer");
        Assert.Equal(typeof(ReportParametersControl).FullName,   // ms-appx:///C1.Xaml.SsrsViewer/<name>.xaml
            (string)XDocument.Load(Path.Combine(dir, "ReportParametersControl.xaml")).Root.Attribute(X + "Class"));
        Assert.Equal(typeof(PageSettingsFlyout).FullName,
            (string)XDocument.Load(Path.Combine(dir, "PageSettingsFlyout.xaml")).Root.Attribute(X + "Class"));

        var template = XDocument.Load(Path.Combine(dir, "Themes", "Generic.xaml")).Root.Elements()
            .Single(e => (string)e.Attribute("TargetType") == "local:C1SsrsViewer").Descendants()
            .Single(e => e.Name.LocalName == "ControlTemplate");
        XElement Part(string name) => template.Descendants().Single(e => (string)e.Attribute(X + "Name") == name);
        XElement[] Animations(string part, string key) => Part(part).Elements().Single(e => e.Name.LocalName.EndsWith(".Resources"))
            .Elements().Single(e => e.Name.LocalName == "Storyboard" && (string)e.Attribute(X + "Key") == key).Elements().ToArray();
        string Target(XElement a) => a.Attribute("Storyboard.TargetName").Value + "." + a.Attribute("Storyboard.TargetProperty").Value;

        Assert.Contains("ToolTipPopup.IsOpen", Animations("ToolTipRoot", "FadeInStoryboard").Select(Target));   // Begin alone shows it
        Assert.Contains("ToolTipRoot.Opacity", Animations("ToolTipRoot", "FadeInStoryboard").Select(Target));
        Assert.Equal("ToolTipRoot.Opacity", Target(Animations("ToolTipRoot", "FadeOutStoryboard").Single()));
        Assert.Same(Part("ParamCanvas"), Part("ParametersControl").Parent);
        foreach (var key in new[] { "ShowParamsStoryboard", "HideParamsStoryboard" })
            Assert.Equal(new[] { "ParamCanvas.Width", "ParametersControl.(Canvas.Left)" },
                Animations("ParamCanvas", key).Where(a => a.Name.LocalName == "DoubleAnimation").Select(Target));
    }
}
