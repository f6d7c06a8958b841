using System.Collections.Generic;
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

        Assert.Null(SsrsNavigationTarget.DecodeFromString("Other;http://srv;;x;0;1;0;0;"));    // unknown kind
        Assert.Null(SsrsNavigationTarget.DecodeFromString("SSRSReportLocation;http://srv;;x"));  // too few fields
        Assert.Null(SsrsNavigationTarget.LoadFromPageState(new Dictionary<string, object> { ["ReportServer"] = "http://srv" }));  // no report
    }
}
