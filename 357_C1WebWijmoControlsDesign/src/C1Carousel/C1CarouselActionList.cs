/*
 * Defines the carousel's smart-tag panel: three editable properties (Orientation, Width, Height)
 * and an action that opens the item builder. The item collection is built on the first call to
 * GetSortedActionItems and cached, so later calls return the same collection. Property reads come
 * straight from the carousel, while writes go through the base class's SetProperty.
 */
using System.ComponentModel.Design;
using System.Text;
using System.Web.UI.WebControls;
using C1.Web.Wijmo.Controls.C1Carousel;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1Carousel
{
    #region C1CarouselActionList
    class C1CarouselActionList : DesignerActionListBase
    {
        #region Fields
        private DesignerActionItemCollection _items;
        private C1.Web.Wijmo.Controls.C1Carousel.C1Carousel _carousel; 
        #endregion

        #region Constructors
        public C1CarouselActionList(C1CarouselDesigner parent)
            : base(parent)
        {
            // Component comes from the base class, which base(parent) has already set up. The 'as'
            // cast leaves the field null if the component is not a carousel.
            _carousel = this.Component as C1.Web.Wijmo.Controls.C1Carousel.C1Carousel;
        } 
        #endregion

        #region Properties

        public Orientation Orientation
        {
            get { return _carousel.Orientation; }
            set { SetProperty("Orientation", value); }
        }

        public Unit Width
        {
            get { return _carousel.Width; }
            set { SetProperty("Width", value); }
        }

        public Unit Height
        {
            get { return _carousel.Height; }
            set { SetProperty("Height", value); }
        } 
        #endregion

        #region Method
        /// <summary>
        /// Hands off to the designer, which keeps a backup of the items and restores it if the
        /// builder dialog is cancelled.
        /// </summary>
        public void OpenBuilder()
        {
            (this.Designer as C1CarouselDesigner).OpenBuilder();
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The collection is filled only once, so any later change to the items requires
            // changing this lazy setup.
            if (_items == null)
            {
                _items = new DesignerActionItemCollection();

                _items.Add(new DesignerActionPropertyItem("Orientation", C1Localizer.GetString("C1Carousel.SmartTag.Orientation"), "Behavior", 
                    C1Localizer.GetString("C1Carousel.SmartTag.OrientationDescription")));

                _items.Add(new DesignerActionPropertyItem("Width", C1Localizer.GetString("C1Carousel.SmartTag.Width"), "Behavior", 
                    C1Localizer.GetString("C1Carousel.SmartTag.WidthDescription")));

                _items.Add(new DesignerActionPropertyItem("Height", C1Localizer.GetString("C1Carousel.SmartTag.Height"), "Behavior", 
                    C1Localizer.GetString("C1Carousel.SmartTag.HeightDescription")));

                // The last argument makes the builder action show up as a designer verb as well as
                // a smart-tag link. The category is empty.
                _items.Add(new DesignerActionMethodItem(this, "OpenBuilder", C1Localizer.GetString("C1Carousel.SmartTag.OpenBuilder"), "",
                    C1Localizer.GetString("C1Carousel.SmartTag.OpenBuilderDescription"), true));

                AddBaseSortedActionItems(_items);
            }
            return _items;
        } 
        #endregion
    } 
    #endregion
}
