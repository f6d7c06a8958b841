using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms core on a page over the platform stand-in: a check box bound two ways to a model, and the
    /// icon templates' icons laid out in a stack.
    /// </summary>
    public static class XamarinFormsCore
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var model = new Model();
            var box = new C1CheckBox { IsThreeState = true, BindingContext = model };
            box.SetBinding(C1CheckBox.IsCheckedProperty, nameof(Model.Value), BindingMode.TwoWay);
            box.Checked += (s, e) => Console.WriteLine($"Checked: IsChecked={box.IsChecked?.ToString() ?? "null"}, model={model.Value?.ToString() ?? "null"}");
            var icons = new[] { C1IconTemplate.Edit, C1IconTemplate.ChevronDown, C1IconTemplate.TriangleNorth, C1IconTemplate.Star5 };
            var stack = new StackLayout { Children = { box } };
            foreach (var t in icons)
            {
                var icon = t.CreateIcon();
                icon.HeightRequest = 24;
                stack.Children.Add(icon);
            }
            var page = new ContentPage { Content = stack };
            XamarinFormsPlatform.PlatformServices.Show(page);

            model.Value = true;
            box.IsChecked = null;
            box.IsChecked = false;

            page.Layout(new Rectangle(0, 0, 320, 480));
            foreach (var v in stack.Children)
                Console.WriteLine($"{v.GetType().Name}: {v.Bounds}" + (v is C1PathIcon p ? $" path {p.Data.Substring(0, Math.Min(20, p.Data.Length))}..." : v is C1PolygonIcon g ? $" {g.Points.Length} points" : ""));
        }

        class Model : BindableObject
        {
            bool? _value = false;
            public bool? Value { get => _value; set { _value = value; OnPropertyChanged(); } }
        }
    }
}
