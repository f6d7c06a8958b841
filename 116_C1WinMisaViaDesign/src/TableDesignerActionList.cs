/*
 * Main smart-tag list for table-style views. Schedule and VisualStyle always appear, while column
 * dragging and filtering appear only when the control leaves those properties browsable. Each
 * property here forwards its get and set by name to the same property on the control through the
 * base helpers.
 */
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.BrateTra;
using VisualStyle = C1.Win.BrateTra.VisualStyle;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class TableDesignerActionList : TableDesignerActionListBase
    {
        private readonly Control _control;
        internal TableDesignerActionList(Control control)
            : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection dvi = new DesignerActionItemCollection();
            dvi.Add(new DesignerActionPropertyItem("Schedule", "Schedule", "Behavior"));
            dvi.Add(new DesignerActionPropertyItem("VisualStyle", "VisualStyle", "Appearance"));

            // The two optional items are added only when IsPropertyBrowsable finds no
            // BrowsableAttribute on that property of the control's runtime type; their captions
            // come from localized strings instead of the property names.
            if (IsPropertyBrowsable("AllowDragging"))
            {
                dvi.Add(new DesignerActionPropertyItem("AllowDragging", C1.Win.MisaVia.Localization.Strings.DesignStrings.EnableColumnReordering, "Behavior"));
            }

            if (IsPropertyBrowsable("AllowFiltering"))
            {
                dvi.Add(new DesignerActionPropertyItem("AllowFiltering", C1.Win.MisaVia.Localization.Strings.DesignStrings.EnableColumnFiltering, "Behavior"));
            }
            return dvi;
        }

        public MisaVia Schedule
        {
            // The value is read from the control and cast; a value of any other type would fail
            // the cast.
            get { return (MisaVia)GetPropertyValue("Schedule"); }
            set { SetProperty("Schedule", value); }
        }
        public C1.Win.BrateTra.VisualStyle VisualStyle
        {
            get { return (C1.Win.BrateTra.VisualStyle)GetPropertyValue("VisualStyle"); }
            set { SetProperty("VisualStyle", value); }
        }
        public AllowDraggingEnum AllowDragging
        {
            get { return (AllowDraggingEnum)GetPropertyValue("AllowDragging"); }
            set { SetProperty("AllowDragging", value); }
        }

        public bool AllowFiltering
        {
            get { return (bool)GetPropertyValue("AllowFiltering"); }
            set { SetProperty("AllowFiltering", value); }
        }



    }

}
