/*
 * Supplies ready-made, sealed DataTemplates whose visual tree is a single icon element, plus a way
 * to instantiate them. Each static property is built once, when the type is initialized, by
 * CreateSVGIconTemplate. That method points a C1SVGIcon at an SVG file packed in the Icons folder
 * of the C1.WPF.Core assembly. CreatePathIconTemplate builds the same kind of template around a
 * C1PathIcon from path data. Every template is sealed before it is returned, so the shared
 * instances cannot be altered.
 */
using System;
using System.Windows;
using static System.Net.Mime.MediaTypeNames;

namespace C1.WPF.Core
{
    public class C1IconTemplate : DataTemplate
    {
        /// <summary>
        /// Static initializers run in declaration order during type initialization, so every
        /// template below exists before any is read. Most setters are private, so these values
        /// cannot be replaced from outside the class.
        /// </summary>
        public static C1IconTemplate Star5 { get; private set; } = CreateSVGIconTemplate("star-5.svg");
        public static C1IconTemplate Close { get; private set; } = CreateSVGIconTemplate("close.svg");
        public static C1IconTemplate Edit { get; private set; } = CreateSVGIconTemplate("edit.svg");
        public static C1IconTemplate Asterisk { get; private set; } = CreateSVGIconTemplate("asterisk.svg");
        public static C1IconTemplate ArrowUp { get; private set; } = CreateSVGIconTemplate("arrow-up.svg");
        public static C1IconTemplate ArrowDown { get; private set; } = CreateSVGIconTemplate("arrow-down.svg");
        public static C1IconTemplate ChevronUp { get; private set; } = CreateSVGIconTemplate("chevron-up.svg");
        public static C1IconTemplate ChevronDown { get; private set; } = CreateSVGIconTemplate("chevron-down.svg");
        public static C1IconTemplate ChevronLeft { get; private set; } = CreateSVGIconTemplate("chevron-left.svg");
        public static C1IconTemplate UnorganizedList { get; private set; } = CreateSVGIconTemplate("unorganized-list.svg");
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
        /// Unlike the others, Funnel, Function and Gear have internal setters, so code in the same
        /// assembly can swap in a different template.
        /// </summary>
        public static C1IconTemplate Funnel { get; internal set; } = CreateSVGIconTemplate("funnel.svg");
        public static C1IconTemplate Function { get; internal set; } = CreateSVGIconTemplate("function.svg");
        public static C1IconTemplate Gear { get; internal set; } = CreateSVGIconTemplate("gear.svg"); 

        public static C1IconTemplate Copy { get; private set; } = CreateSVGIconTemplate("copy.svg");
        public static C1IconTemplate Cut { get; private set; } = CreateSVGIconTemplate("cut.svg");
        public static C1IconTemplate Paste { get; private set; } = CreateSVGIconTemplate("paste.svg");
        public static C1IconTemplate Delete { get; private set; } = CreateSVGIconTemplate("delete.svg");
        public static C1IconTemplate SelectAll { get; private set; } = CreateSVGIconTemplate("select-all.svg");
        public static C1IconTemplate Undo { get; private set; } = CreateSVGIconTemplate("undo.svg");

        public static C1IconTemplate AlertCircle { get; private set; } = CreateSVGIconTemplate("alert-circle.svg");

        /// <summary>
        /// Passes typeof(C1Icon) to the DataTemplate constructor as the template's DataType.
        /// </summary>
        public C1IconTemplate() : base(typeof(C1Icon))
        {

        }

        public C1Icon CreateIcon()
        {
            // Returns what DataTemplateEx.CreateContent produces from this template, typed as
            // C1Icon.
            return DataTemplateEx.CreateContent<C1Icon>(this);
        }

        internal static C1IconTemplate CreatePathIconTemplate(string data, Rect? viewBox = null, bool? rightToLeft = null)
        {
            C1IconTemplate template = new C1IconTemplate();

            // Path
            FrameworkElementFactory c1pathIconFEFactory = new FrameworkElementFactory(typeof(C1PathIcon));
            c1pathIconFEFactory.SetValue(C1PathIcon.DataProperty, data);

            // ViewBox is set on the factory only when one is given; otherwise the C1PathIcon keeps
            // its own value.
            if (viewBox != null)
            {
                c1pathIconFEFactory.SetValue(C1VectorIcon.ViewBoxProperty, viewBox.Value);
            }

            if (rightToLeft != null)
            {
                // A null value leaves FlowDirection unset so it is inherited. True forces
                // RightToLeft and false forces LeftToRight.
                c1pathIconFEFactory.SetValue(FrameworkElement.FlowDirectionProperty, rightToLeft.Value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
            }

            template.VisualTree = c1pathIconFEFactory;

            // Sealing locks the template and its factory so one instance can be shared by many
            // controls. Any later attempt to change VisualTree throws.
            template.Seal();

            return template;
        }

        internal static C1IconTemplate CreateSVGIconTemplate(string fileName)
        {
            C1IconTemplate template = new C1IconTemplate();

            FrameworkElementFactory svgIconFEFactory = new FrameworkElementFactory(typeof(C1SVGIcon));
            // Appends fileName to the pack URI of the Icons folder in the C1.WPF.Core assembly, so
            // "close.svg" resolves to Icons/close.svg among that assembly's resources. The file is
            // read only when the created C1SVGIcon handles its Source change.
            svgIconFEFactory.SetValue(C1SVGIcon.SourceProperty, new Uri("pack://application:,,,/C1.WPF.Core;component/Icons/" + fileName));

            template.VisualTree = svgIconFEFactory;

            template.Seal();

            return template;
        }
    }
}
