/*
 * Supplies ready-made icon templates: a DataTemplate subclass aimed at C1Icon, whose CreateIcon
 * builds one icon from the template's visual tree, plus static templates created once when the
 * type is first used. Each static template is a sealed tree holding one C1SVGIcon whose Source
 * points at an SVG file among the assembly's resources. CreatePathIconTemplate builds the same
 * kind of tree around a C1PathIcon from path data instead. Because the templates are sealed and
 * static, one instance is shared by every control that uses it, and each use produces its own
 * icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    public class C1IconTemplate : DataTemplate
    {
        /// <summary>
        /// Passing typeof(C1Icon) to the DataTemplate constructor sets DataType to C1Icon.
        /// </summary>
        public C1IconTemplate() : base(typeof(C1Icon))
        {
        }

        public C1Icon CreateIcon()
        {
            // The result of CreateContent is cast with as, so a template whose root is not a
            // C1Icon gives null rather than an exception.
            return this.CreateContent() as C1Icon;
        }

        #region Static Instances
        private static C1IconTemplate CreatePathIconTemplate(string data, Rect? viewBox = null)
        {
            var iconTemplate = new C1IconTemplate();
            // The factory describes the icon rather than creating it; a new C1PathIcon with these
            // values is built each time the template is loaded.
            var iconFactory = new FrameworkElementFactory(typeof(C1PathIcon));
            iconFactory.SetValue(C1PathIcon.DataProperty, data);
            // Without a viewBox the ViewBox property is left unset on the factory, so the icon
            // keeps its own default.
            if (viewBox.HasValue) iconFactory.SetValue(C1VectorIcon.ViewBoxProperty, viewBox.Value);
            iconTemplate.VisualTree = iconFactory;
            // Sealing makes the template read-only, which lets one instance serve many elements;
            // changing it afterwards throws InvalidOperationException.
            iconTemplate.Seal();
            return iconTemplate;
        }

        private static C1IconTemplate CreateSVGIconTemplate(string fileName)
        {
            var iconTemplate = new C1IconTemplate();
            var iconFactory = new FrameworkElementFactory(typeof(C1SVGIcon));
            // The file name is appended to a pack URI for the Resources folder of the C1.WPF.Core
            // assembly, so it must match a resource path there exactly; a missing file only
            // surfaces when the icon loads its Source, where UpdateSVG catches the error and a new
            // icon shows no shapes.
            iconFactory.SetValue(C1SVGIcon.SourceProperty, new Uri("pack://application:,,,/C1.WPF.Core;component/Resources/" + fileName));
            iconTemplate.VisualTree = iconFactory;
            iconTemplate.Seal();
            return iconTemplate;
        }

        /// <summary>
        /// Static initializers run once, on first use of the type, so every caller of Star5 and the
        /// other properties receives the same sealed template.
        /// </summary>
        public static C1IconTemplate Star5 { get; private set; }= CreateSVGIconTemplate("star-5.svg");
        public static C1IconTemplate Close { get; private set; } = CreateSVGIconTemplate("close.svg");
        public static C1IconTemplate Edit { get; private set; } = CreateSVGIconTemplate("edit.svg");
        public static C1IconTemplate Asterisk { get; private set; } = CreateSVGIconTemplate("asterisk.svg");
        public static C1IconTemplate ArrowUp { get; private set; } = CreateSVGIconTemplate("arrow-up.svg");
        public static C1IconTemplate ArrowDown { get; private set; } = CreateSVGIconTemplate("arrow-down.svg");
        public static C1IconTemplate ChevronUp { get; private set; } = CreateSVGIconTemplate("chevron-up.svg");
        public static C1IconTemplate ChevronDown { get; private set; } = CreateSVGIconTemplate("chevron-down.svg");
        public static C1IconTemplate ChevronLeft { get; private set; } = CreateSVGIconTemplate("chevron-left.svg");
        public static C1IconTemplate ChevronRight { get; private set; } = CreateSVGIconTemplate("chevron-right.svg");
        public static C1IconTemplate TriangleNorth { get; private set; } = CreateSVGIconTemplate("triangle-north.svg");
        public static C1IconTemplate TriangleNorthEast { get; private set; } = CreateSVGIconTemplate("triangle-north-east.svg");
        public static C1IconTemplate TriangleEast { get; private set; } = CreateSVGIconTemplate("triangle-east.svg");
        public static C1IconTemplate TriangleSouthEast { get; private set; } = CreateSVGIconTemplate("triangle-south-east.svg");
        public static C1IconTemplate TriangleSouth { get; private set; } = CreateSVGIconTemplate("triangle-south.svg");
        public static C1IconTemplate TriangleSouthWest { get; private set; } = CreateSVGIconTemplate("triangle-south-west.svg");
        public static C1IconTemplate TriangleWest { get; private set; } = CreateSVGIconTemplate("triangle-west.svg");
        public static C1IconTemplate TriangleNorthWest { get; private set; } = CreateSVGIconTemplate("triangle-north-west.svg");
        public static C1IconTemplate TriangleUp { get; private set; } = CreateSVGIconTemplate("triangle-up.svg");
        public static C1IconTemplate TriangleRightUp { get; private set; } = CreateSVGIconTemplate("triangle-right-up.svg");
        public static C1IconTemplate TriangleRight { get; private set; } = CreateSVGIconTemplate("triangle-right.svg");
        public static C1IconTemplate TriangleRightDown { get; private set; } = CreateSVGIconTemplate("triangle-right-down.svg");
        public static C1IconTemplate TriangleDown { get; private set; } = CreateSVGIconTemplate("triangle-down.svg");
        public static C1IconTemplate TriangleLeftDown { get; private set; } = CreateSVGIconTemplate("triangle-left-down.svg");
        public static C1IconTemplate TriangleLeft { get; private set; } = CreateSVGIconTemplate("triangle-left.svg");
        public static C1IconTemplate TriangleLeftUp { get; private set; } = CreateSVGIconTemplate("triangle-left-up.svg");
        public static C1IconTemplate ThreeDotsHorizontal { get; private set; } = CreateSVGIconTemplate("three-dots-horizontal.svg");
        public static C1IconTemplate ThreeDotsVertical { get; private set; } = CreateSVGIconTemplate("three-dots-vertical.svg");
        /// <summary>
        /// Funnel and Gear have internal setters, so code in this assembly may replace them; every
        /// later read of the property then returns the replacement.
        /// </summary>
        public static C1IconTemplate Funnel { get; internal set; } = CreateSVGIconTemplate("funnel.svg");
        public static C1IconTemplate Gear { get; internal set; } = CreateSVGIconTemplate("gear.svg");

        public static C1IconTemplate Copy { get; private set; } = CreateSVGIconTemplate("copy.svg");
        public static C1IconTemplate Cut { get; private set; } = CreateSVGIconTemplate("cut.svg");
        public static C1IconTemplate Paste { get; private set; } = CreateSVGIconTemplate("paste.svg");
        public static C1IconTemplate Delete { get; private set; } = CreateSVGIconTemplate("delete.svg");
        public static C1IconTemplate SelectAll { get; private set; } = CreateSVGIconTemplate("select-all.svg");
        public static C1IconTemplate Undo { get; private set; } = CreateSVGIconTemplate("undo.svg");

        #endregion
    }
}
