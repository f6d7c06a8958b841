using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util.DX;
using C1.Xaml.DxToolkit;
using Xunit;

// The UWP FlexViewer's element toolkit (422_C1Xaml, C1.Xaml.DxToolkit): the viewer lays its pages and tools out as a
// tree of elements under a provider's root, in pixels at the provider's zoom, and asks for a layout again when an
// element changes. Drawing the tree (Direct2D) needs Windows; the layout, hit testing and style notifications run here.
public class DxToolkitLayoutTests
{
    static DxElement Box(float w, float h) => new DxElement { TargetWidth = w, TargetHeight = h };

    // A provider with no device host: what the viewer's page set host makes, laid out as its render loop does.
    static DxProvider Lay(DxElement content, float width, float height, float zoom = 1f, bool spread = true)
    {
        var provider = new DxProvider(null, null) { ZoomFactor = zoom };
        var root = provider.RootElement;
        root.Content = content;
        if (spread)
        {
            root.HorizontalAlignment = DxAlignment.Spread;
            root.VerticalAlignment = DxAlignment.Spread;
        }
        if (width > 0) root.TargetWidth = width;
        if (height > 0) root.TargetHeight = height;
        Assert.True(provider.NeedLayout);
        provider.PerformLayout(true);
        Assert.False(provider.NeedLayout);
        return provider;
    }

    static (float, float, float, float) Ltrb(DxElement e) => (e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);

    [Fact]
    public void AStackSizesItselfToItsChildrenWithPaddingAndSpacing()
    {
        var stack = new DxStackPanel { Orientation = DxOrientation.Vertical, VerticalSpacing = 4 };
        stack.Padding.Update(2, 3);
        var a = Box(40, 10);
        var b = Box(30, 20);
        stack.Elements.Add(a);
        stack.Elements.Add(b);
        var provider = Lay(stack, 0, 0, spread: false);

        Assert.Equal((0f, 0f, 44f, 40f), Ltrb(provider.RootElement));      // 2+40+2 by 3+10+4+20+3
        Assert.Equal((2f, 3f, 42f, 13f), Ltrb(a));
        Assert.Equal((2f, 17f, 32f, 37f), Ltrb(b));
    }

    [Fact]
    public void ADockGivesTopItsHeightAndFillTheRestInPixelsAtTheZoom()
    {
        var dock = new DxDockPanel();
        var top = Box(20, 10);
        var fill = new DxElement();
        dock.AddElement(top, DxDockStyle.Top);
        dock.AddElement(fill, DxDockStyle.Fill);
        var provider = Lay(dock, 100, 50, zoom: 2f);

        Assert.Equal((0f, 0f, 200f, 100f), Ltrb(provider.RootElement));
        Assert.Equal((0f, 0f, 200f, 20f), Ltrb(top));
        Assert.Equal((0f, 20f, 200f, 100f), Ltrb(fill));
        Assert.Equal(10f, top.Height);                                       // pixels over the zoom
        Assert.Equal(DxDockStyle.Fill, dock.GetDock(fill));
    }

    [Fact]
    public void ADockSizedToItsChildrenAddsItsPadding()
    {
        var dock = new DxDockPanel();
        dock.Padding.Update(2);
        var top = Box(40, 10);
        var left = Box(20, 30);
        dock.AddElement(top, DxDockStyle.Top);
        dock.AddElement(left, DxDockStyle.Left);
        var provider = Lay(dock, 0, 0, spread: false);

        Assert.Equal((0f, 0f, 44f, 44f), Ltrb(provider.RootElement));      // 2+40+2 by 2+10+30+2
        Assert.Equal((2f, 2f, 42f, 12f), Ltrb(top));
        Assert.Equal((2f, 12f, 22f, 42f), Ltrb(left));
    }

    [Fact]
    public void AFlowWrapsItsItemsAtTheOfferedWidth()
    {
        var flow = new DxFlowPanel { HorizontalSpacing = 5, VerticalSpacing = 5 };
        for (int i = 0; i < 5; i++)
            flow.Elements.Add(Box(30, 10));
        Lay(flow, 100, 100);

        var lefts = new List<(float, float)>();
        foreach (var e in flow.Elements)
            lefts.Add((e.Bounds.Left, e.Bounds.Top));
        Assert.Equal(new[] { (0f, 0f), (35f, 0f), (70f, 0f), (0f, 15f), (35f, 15f) }, lefts);
    }

    // An element that takes the pointer, as the viewer's tools do.
    sealed class Button : DxElement
    {
        internal override bool HitTestable => true;
    }

    [Fact]
    public void HitTestingAndBoundsInTheRootFollowTheTree()
    {
        var stack = new DxStackPanel { Orientation = DxOrientation.Horizontal, HorizontalSpacing = 10 };
        var a = new Button { TargetWidth = 40, TargetHeight = 20 };
        var b = new Button { TargetWidth = 40, TargetHeight = 20 };
        stack.Elements.Add(a);
        stack.Elements.Add(b);
        var outer = new DxContentElement { Content = stack };
        outer.Padding.Update(5);
        var provider = Lay(outer, 0, 0, spread: false);

        Assert.True(provider.GetElementBounds(b, false, out RectF r));
        Assert.Equal((55f, 5f, 95f, 25f), (r.Left, r.Top, r.Right, r.Bottom));   // padding 5 + 40 + spacing 10
        var root = provider.RootElement;
        Assert.Same(b, root.HitTest(60, 10));
        Assert.Same(a, root.HitTest(5, 5));
        Assert.Null(root.HitTest(50, 10));                                   // the gap between them
        Assert.Null(root.HitTest(60, 2));                                    // the padding
        Assert.False(provider.GetElementBounds(new DxElement(), false, out _));   // not in this tree
    }

    [Fact]
    public void AChangedElementAsksForALayoutAndTheZoomMustBePositive()
    {
        var stack = new DxStackPanel { Orientation = DxOrientation.Vertical };
        var a = Box(40, 10);
        stack.Elements.Add(a);
        var provider = Lay(stack, 0, 0, spread: false);

        a.TargetHeight = 30;
        Assert.True(provider.NeedLayout);
        provider.PerformLayout(false);
        Assert.Equal(30f, provider.RootElement.Bounds.Height);

        provider.HandleStyleSetChanged(DxStyleChangeAction.SetDirty);
        Assert.True(provider.NeedLayout);
        Assert.Throws<ArgumentOutOfRangeException>(() => provider.ZoomFactor = 0);
    }
}

public class DxToolkitStyleTests
{
    // A style with two float slots: the first asks for a new layout when it changes, the second only for a redraw.
    sealed class Metrics : DxStyle
    {
        Floats _floats;
        protected override void Initialize()
        {
            _floats = new Floats(this, 2);
            _floats.SetChangeAction(1, DxStyleChangeAction.Invalidate);
        }
        internal override Floats GetFloats() => _floats;
    }

    [Fact]
    public void ChangesMadeInOneUpdateReachTheSetOnceWithTheStrongestAction()
    {
        var set = new DxStyleSet(null);
        var seen = new List<DxStyleChangeAction>();
        set.Changed += (s, e) => seen.Add(e.ChangeAction);
        var style = new Metrics();
        set.Add(style);

        style.GetFloats()[1] = 2f;                   // alone: a redraw
        style.BeginUpdate();
        style.GetFloats()[1] = 3f;
        style.GetFloats()[0] = 1f;                   // a layout outweighs a redraw
        style.EndUpdate();
        style.GetFloats()[0] = 1f;                   // unchanged: nothing
        Assert.Equal(new[] { DxStyleChangeAction.Invalidate, DxStyleChangeAction.SetDirty }, seen);

        set.Add(new Metrics());
        Assert.Same(set, style.StyleSet);
        style.StyleSet = new DxStyleSet(null);       // a style stays in its first set
        Assert.Same(set, style.StyleSet);
    }

    sealed class Counted : IDisposable
    {
        public int Disposed;
        public void Dispose() => Disposed++;
    }

    [Fact]
    public void ResourcesAreMadeOncePerSlotAndDisposedWhenDiscarded()
    {
        var resources = new DxResources(null);
        int slot = 0, made = 0;
        var first = (Counted)resources.Get(ref slot, h => { made++; return new Counted(); });
        var again = resources.Get(ref slot, h => { made++; return new Counted(); });
        Assert.Same(first, again);
        Assert.Equal(1, made);
        Assert.NotEqual(0, slot);
        Assert.NotEqual(slot, NativeResources.GetID());

        resources.DiscardAll();
        Assert.Equal(1, first.Disposed);
        Assert.Equal(0, resources.Count);
    }
}

// The viewer's tool menu items (C1.Xaml.FlexViewer.ToolMenuItem): the viewer binds each menu container's Visibility
// and IsEnabled to its item one way and enables an item when the document supports its tool, so an item tells of a
// change, and only of a real one.
public class FlexViewerToolMenuItemTests
{
    [Fact]
    public void AnItemTellsOfARealChangeOfItsStateOnly()
    {
        var item = new C1.Xaml.FlexViewer.ToolMenuItem("\uE7C3", C1.Xaml.FlexViewer.FlexViewerTool.Thumbnails, "Thumbnails");
        var changed = new List<string>();
        item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

        item.IsEnabled = true;                                   // already enabled
        item.Visibility = Windows.UI.Xaml.Visibility.Visible;    // already shown
        Assert.Empty(changed);

        item.IsEnabled = false;
        item.IsEnabled = false;
        item.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        Assert.Equal(new[] { "IsEnabled", "Visibility" }, changed);
        Assert.Equal(C1.Xaml.FlexViewer.FlexViewerTool.Thumbnails, item.Tool);
    }
}

// The viewer's number parameter section reads a number in the UI language (its Locale), then invariantly.
public class FlexViewerParamSectionTests
{
    [Fact]
    public void NumbersParseInTheUiLanguageThenInvariantly()
    {
        var ui = System.Globalization.CultureInfo.CurrentUICulture;
        try
        {
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
            var section = new C1.Xaml.FlexViewer.FloatParamSection();
            Assert.True(section.TryStringToDouble("1,5", out double d) && d == 1.5);
            Assert.True(section.TryStringToDouble("1.5", out d) && d == 1.5);     // read invariantly, not as 15
            Assert.True(section.TryStringToDouble("1.234,5", out d) && d == 1234.5);
            Assert.False(section.TryStringToDouble("1,5x", out d));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentUICulture = ui;
        }
    }
}

// The FlexViewer pane's zoom fitting and page set arithmetic (C1.Xaml.FlexViewer.PaneZoomMath), which the pane's
// ApplySpecialZoom, GetPageSetIndex and GuessPageIndex run on; the pane itself is a XAML control (not made here).
public class FlexViewerPaneMathTests
{
    [Fact]
    public void ZoomModesFitContentToTheView()
    {
        // a 600 x 800 page (with padding) in a 900 x 600 view
        Assert.Equal(1f, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.ActualSize, 600, 800, 900, 600, 0.3f));
        Assert.Equal(1.5f, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.PageWidth, 600, 800, 900, 600, 1f));
        Assert.Equal(0.75f, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.WholePage, 600, 800, 900, 600, 1f));
        // Custom keeps the zoom; an empty view keeps it too; a tiny view is held at the smallest zoom
        Assert.Equal(0.3f, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.Custom, 600, 800, 900, 600, 0.3f));
        Assert.Equal(2f, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.PageWidth, 600, 800, 0, 0, 2f));
        Assert.Equal(C1.Xaml.FlexViewer.PaneZoomMath.MinZoom, C1.Xaml.FlexViewer.PaneZoomMath.FitZoom(C1.Xaml.FlexViewer.FlexViewerZoomMode.WholePage, 600, 800, 3, 3, 1f));
    }

    [Fact]
    public void PagesMapToTheirPageSetsAndTheViewToItsPage()
    {
        // two columns, one row: pages 0-1 in set 0, 2-3 in set 1
        Assert.Equal(1, C1.Xaml.FlexViewer.PaneZoomMath.PageSetIndexOf(3, true, false, false, 1, 2));
        // facing pages: page 0 alone in set 0, then 1-2, 3-4 (as the pane's SetPageSetIndex starts them)
        Assert.Equal(new[] { 0, 1, 1, 2, 2 }, new[] { 0, 1, 2, 3, 4 }.Select(i => C1.Xaml.FlexViewer.PaneZoomMath.PageSetIndexOf(i, true, false, true, 1, 1)).ToArray());
        // continuous: one set; not paginated: a set a page
        Assert.Equal(0, C1.Xaml.FlexViewer.PaneZoomMath.PageSetIndexOf(7, true, true, false, 1, 1));
        Assert.Equal(7, C1.Xaml.FlexViewer.PaneZoomMath.PageSetIndexOf(7, false, true, false, 1, 1));
        // pages 0-100, 110-210, 220-320: a view from 150, 90 high, shows page 1 at its top third; past the end, the last
        var tops = new[] { 0f, 110f, 220f };
        var bottoms = new[] { 100f, 210f, 320f };
        Assert.Equal(1, C1.Xaml.FlexViewer.PaneZoomMath.PageAtOffset(tops, bottoms, 150f, 90f));
        Assert.Equal(0, C1.Xaml.FlexViewer.PaneZoomMath.PageAtOffset(tops, bottoms, 0f, 90f));
        Assert.Equal(2, C1.Xaml.FlexViewer.PaneZoomMath.PageAtOffset(tops, bottoms, 400f, 90f));
        Assert.Equal(-1, C1.Xaml.FlexViewer.PaneZoomMath.PageAtOffset(new float[0], new float[0], 0f, 90f));
    }
}

// What the viewer loads at run time by address or key, as the build ships it: its tool panels'
// views at ms-appx:///C1.UWP.FlexViewer/FlexViewer/Views/ (copied here with the project), the styles the parameter
// sections and page settings read from their view's Resources, and the storyboards the pane reads from its template's
// tool tip root (Themes/Generic.xaml). Loading them needs the Windows runtime; the files are read as XML.
public class FlexViewerShippedXamlTests
{
    static readonly System.Xml.Linq.XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
    static readonly System.Reflection.Assembly Asm = typeof(C1.Xaml.FlexViewer.C1FlexViewerPane).Assembly;
    const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;

    // The file an ms-appx address names, in the test's output (the app package's root).
    static string Shipped(string uri) => System.IO.Path.Combine(AppContext.BaseDirectory, new Uri(uri).AbsolutePath.TrimStart('/'));

    static System.Xml.Linq.XElement View(string view)
    {
        var baseUri = (string)typeof(C1.Xaml.FlexViewer.Views.ViewLoader).GetField("BaseUri", Private).GetRawConstantValue();
        var file = Shipped(baseUri + view + ".xaml");
        Assert.True(System.IO.File.Exists(file), file);
        return System.Xml.Linq.XDocument.Load(file).Root;
    }

    // Each view is shipped where InitializeComponent loads it, for its own class, and names types the assembly has.
    [Theory]
    [InlineData("OutlineView"), InlineData("ThumbnailView"), InlineData("ParametersView"), InlineData("PageSettingView"), InlineData("ExportView")]
    public void AToolPanelsViewIsShippedWhereItIsLoaded(string view)
    {
        var root = View(view);
        Assert.Equal("C1.Xaml.FlexViewer.Views." + view, (string)root.Attribute(X + "Class"));
        foreach (var e in root.DescendantsAndSelf().Where(e => e.Name.NamespaceName.StartsWith("using:")))
            Assert.True(Asm.GetType(e.Name.NamespaceName.Substring(6) + "." + e.Name.LocalName) != null, view + ": " + e.Name);
    }

    // BaseParamSection and its kinds read these from the parameters view's Resources, PageSettings' BaseSetting from
    // the page setting view's.
    [Theory]
    [InlineData("ParametersView", "rpContainer rpPromptText rpErrText rpTextCombo rpNullablePromptText rpBoolSwitch")]
    [InlineData("PageSettingView", "rpContainer rpPromptText rpErrText rpTextCombo")]
    public void AViewHoldsTheStylesItsSectionsRead(string view, string keys)
    {
        var resources = View(view).Elements().Where(e => e.Name.LocalName == "Page.Resources").SelectMany(e => e.Elements());
        var styles = resources.Where(e => e.Name.LocalName == "Style").Select(e => (string)e.Attribute(X + "Key")).ToList();
        foreach (var key in keys.Split(' '))
            Assert.Contains(key, styles);
    }

    // OnApplyTemplate reads both storyboards from the tool tip root's Resources (a missing key throws there); each
    // animates an element of the template.
    [Fact]
    public void ThePanesToolTipRootHoldsItsStoryboards()
    {
        var file = Shipped("ms-appx:///C1.UWP.FlexViewer/Themes/Generic.xaml");
        var style = System.Xml.Linq.XDocument.Load(file).Root.Elements()
            .Single(e => (string)e.Attribute("TargetType") == "local:C1FlexViewerPane");
        var names = style.Descendants().Select(e => (string)e.Attribute(X + "Name")).Where(n => n != null).ToHashSet();
        var rootName = (string)typeof(C1.Xaml.FlexViewer.C1FlexViewerPane).GetField("ToolTipRootElementName", Private).GetRawConstantValue();
        var root = style.Descendants().Single(e => (string)e.Attribute(X + "Name") == rootName);
        var resources = root.Elements().Where(e => e.Name.LocalName.EndsWith(".Resources")).SelectMany(e => e.Elements()).ToList();
        foreach (var key in new[] { "showToolTipStoryboard", "hideToolTipStoryboard" })
        {
            var storyboard = resources.SingleOrDefault(e => (string)e.Attribute(X + "Key") == key);
            Assert.True(storyboard != null && storyboard.Name.LocalName == "Storyboard", key);
            Assert.NotEmpty(storyboard.Elements());
            Assert.All(storyboard.Elements(), a => Assert.Contains((string)a.Attribute("Storyboard.TargetName"), names));
        }
    }
}
