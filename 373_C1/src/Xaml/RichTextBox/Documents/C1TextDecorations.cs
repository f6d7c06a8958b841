/*
 * Supplies five preset decoration collections (baseline, overline, strikethrough, underline and a
 * red dotted error underline) through static getters. Every getter calls EnsureCreated first,
 * which builds all five at once the first time any of them is read on a thread and stores them in
 * thread-static fields. The internal All iterator reads the same getters, so enumerating it also
 * triggers creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// <para>
    ///  Describes a collection of <see cref="C1TextDecorationCollection"/> structures
    /// </para>
    /// <para>
    ///  Also defines some standard <see cref="C1TextDecorationCollection"/> values.
    /// </para>
    /// </summary>
    public static class C1TextDecorations
    {
        /// <summary>
        /// Thread-static fields start out null on every thread, and a field initializer would run
        /// only on the first thread, so the values are assigned lazily in EnsureCreated; each
        /// thread therefore gets its own distinct instances.
        /// </summary>
        [ThreadStatic]
        static private C1TextDecorationCollection _underline;
        [ThreadStatic]
        static private C1TextDecorationCollection _overLine;
        [ThreadStatic]
        static private C1TextDecorationCollection _strikethrough;
        [ThreadStatic]
        static private C1TextDecorationCollection _baseline;
        [ThreadStatic]
        static private C1TextDecorationCollection _errorUnderline;

        /// <summary>
        /// Builds one 1-pixel red dashed line placed offset pixels below the underline position;
        /// the dash array and dash offset go through a Style targeting Line, because the decoration
        /// itself carries only location, thickness and offset.
        /// </summary>
        private static C1TextDecoration ErrorDecoration(double offset, double dashOffset, DoubleCollection dashes)
        {
            C1TextDecoration d = new C1TextDecoration()
            {
                Location = C1TextDecorationLocation.Underline,
                Thickness = 1,
                ThicknessUnit = C1TextDecorationUnit.Pixel,
                LocationOffset = offset,
            };

            //this style will be applied to a <Line/> control for drawing this underline.
            Style s = new Style();
            s.TargetType = typeof(Line);
            s.Setters.Add(new Setter(Shape.StrokeProperty, new SolidColorBrush(Colors.Red)));
            s.Setters.Add(new Setter(Shape.StrokeDashArrayProperty, dashes));
            s.Setters.Add(new Setter(Shape.StrokeDashOffsetProperty, dashOffset));
            d.Style = s;

            return d;
        }

        /// <summary>
        /// C1TextDecorationCollection of Baseline.
        /// </summary>
        public static C1TextDecorationCollection Baseline
        {
            get { EnsureCreated(); return _baseline; }
        }

        /// <summary>
        /// C1TextDecorationCollection of OverLine.
        /// </summary>
        public static C1TextDecorationCollection OverLine
        {
            get { EnsureCreated(); return _overLine; }
        }

        /// <summary>
        /// C1TextDecorationCollection of Strikethrough.
        /// </summary>
        public static C1TextDecorationCollection Strikethrough
        {
            get { EnsureCreated(); return _strikethrough; }
        }

        /// <summary>
        /// C1TextDecorationCollection of Underline.
        /// </summary>
        public static C1TextDecorationCollection Underline
        {
            get { EnsureCreated(); return _underline; }
        }

        /// <summary>
        /// C1TextDecorationCollection of ErrorUnderline.
        /// </summary>
        public static C1TextDecorationCollection ErrorUnderline
        {
            get { EnsureCreated(); return _errorUnderline; }
        }

        /// <summary>
        /// Each preset is created once per thread here, and the property getters return that thread's stored instance.
        /// </summary>
        private static void EnsureCreated()
        {
            // _errorUnderline is assigned last, so a non-null value means all five fields on this
            // thread are already set; the other fields are never checked.
            if (_errorUnderline != null)
                return;
            _underline = new C1TextDecorationCollection("Underline")
            {
                new C1TextDecoration { Location = C1TextDecorationLocation.Underline }
            };

            _overLine = new C1TextDecorationCollection("OverLine")
            {
                new C1TextDecoration { Location = C1TextDecorationLocation.OverLine }
            };

            _strikethrough = new C1TextDecorationCollection("Strikethrough")
            {
                new C1TextDecoration { Location = C1TextDecorationLocation.Strikethrough }
            };

            _baseline = new C1TextDecorationCollection("Baseline")
            {
                new C1TextDecoration { Location = C1TextDecorationLocation.Baseline }
            };

            // The three stacked rows form a wave, with dash lengths counted in stroke thicknesses,
            // here 1 pixel. Row 0 (1 on, 3 off, offset 0) lights x = 0, 4, 8. Row 1 (1 on, 1 off,
            // offset 1) lights x = 1, 3, 5. Row 2 (1 on, 3 off, offset 2) lights x = 2, 6.
            // Together they give (0,0), (1,1), (2,2), (3,1), (4,0), repeating every 4 pixels.
            _errorUnderline = new C1TextDecorationCollection("ErrorUnderline")
            {
                ErrorDecoration(0, 0, new DoubleCollection() { 1, 3 }),
                ErrorDecoration(1, 1, new DoubleCollection() { 1 }),
                ErrorDecoration(2, 2, new DoubleCollection() { 1, 3 })
            };
        }

        /// <summary>
        /// Gets all registed <see cref="C1TextDecoration"/>.
        /// </summary>
        internal static IEnumerable<C1TextDecorationCollection> All
        {
            // An iterator body runs only as it is enumerated, so each getter call, and any
            // creation, happens on the enumerating thread and yields that thread's instances in
            // this fixed order.
            get
            {
                yield return Baseline;
                yield return OverLine;
                yield return Strikethrough;
                yield return Underline;
                yield return ErrorUnderline;
            }
        }
    }
}
