using System;
using C1.Util.DX;
using C1.Xaml.DxToolkit;

namespace Examples
{
    /// <summary>
    /// The UWP FlexViewer's element toolkit (422_C1Xaml), the part of the viewer that runs here: a viewer-like tree (a
    /// tool strip of three buttons docked at the top, a page area filling the rest, a page centred in it) under a
    /// provider, laid out at zoom 1 and again at the zoom given as args[0] (default 1.5) as the viewer's render loop
    /// does, with each element's pixel bounds and what a point hits. Drawing (Direct2D) needs Windows.
    /// </summary>
    public static class FlexViewer
    {
        sealed class Tool : DxElement
        {
            internal override bool HitTestable => true;
        }

        public static void Run(string[] args)
        {
            float zoom = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 1.5f;

            var tools = new DxStackPanel { Orientation = DxOrientation.Horizontal, HorizontalSpacing = 4 };
            tools.Padding.Update(2);
            for (int i = 0; i < 3; i++)   // first, previous, next
                tools.Elements.Add(new Tool { TargetWidth = 24, TargetHeight = 24 });
            var page = new Tool { TargetWidth = 170, TargetHeight = 220 };
            var pageArea = new DxContentElement
            {
                Content = page,
                HorizontalAlignment = DxAlignment.Center,
                VerticalAlignment = DxAlignment.Center,
            };
            var dock = new DxDockPanel();
            dock.AddElement(tools, DxDockStyle.Top);
            dock.AddElement(pageArea, DxDockStyle.Fill);

            var provider = new DxProvider(null, null);
            var root = provider.RootElement;
            root.Content = dock;
            root.HorizontalAlignment = DxAlignment.Spread;
            root.VerticalAlignment = DxAlignment.Spread;
            root.TargetWidth = 400;
            root.TargetHeight = 300;

            foreach (var k in new[] { 1f, zoom })
            {
                provider.ZoomFactor = k;
                if (provider.NeedLayout)
                    provider.PerformLayout(true);
                Console.WriteLine("FlexViewer toolkit at zoom {0}: view {1}", k, Show(root.Bounds));
                for (int i = 0; i < tools.Elements.Count; i++)
                    Console.WriteLine("  tool {0}: {1}", i, Bounds(provider, tools.Elements[i]));
                Console.WriteLine("  page: {0}", Bounds(provider, page));
                var hit = root.HitTest(root.Bounds.Width / 2, root.Bounds.Height / 2);
                Console.WriteLine("  the view's centre hits {0}", hit == page ? "the page" : hit == null ? "nothing" : "a tool");
            }
        }

        static string Bounds(DxProvider provider, DxElement e)
            => provider.GetElementBounds(e, false, out RectF r) ? Show(r) : "(not laid out)";

        static string Show(RectF r) => $"({r.Left}, {r.Top}) to ({r.Right}, {r.Bottom})";
    }
}
