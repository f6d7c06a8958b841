using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// A read-only column that shows each cell's bound value as an Image. DataGridImageConverter
    /// turns a Uri or a path string into a bitmap.
    /// </summary>
    public class DataGridImageColumn : DataGridBoundColumn
    {
        public DataGridImageColumn()
        {
            Initialize();
        }

        public DataGridImageColumn(PropertyInfo property) : base(property)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Defaults to centered, aspect-preserving images. Both can be changed after
            // construction.
            HorizontalAlignment = HorizontalAlignment.Center;
            Stretch = Stretch.Uniform;
        }

        public override bool IsEditable
        {
            get
            {
                return false;
            }
        }

        ///<summary>
        /// Gets or sets how the image is to be stretched to fill the column content area.
        ///</summary>
        public Stretch Stretch { get; set; }

        public override IValueConverter DefaultConverter
        {
            get { return new DataGridImageConverter(); }
        }

        ///<summary>
        /// Gets or sets the ImageSource to use when no valid ImageSource can be found using converter.
        /// This source is being past to converter as "parameter" parameter.
        ///</summary>
        public virtual ImageSource ImageNotFoundSource { get; set; }
        
        ///<summary>
        /// Returns the key to use when recycling BindCellContent content.
        ///</summary>
        ///<returns>
        /// Meaningful recycling relies on the type of content being a key.
        ///</returns>
        ///<param name="row">The row for which to do key lookup.</param>
        public override object GetCellContentRecyclingKey(DataGridRow row)
        {
            // Every cell's content is an Image, so all cells share one recycling key and any Image
            // can be reused for any row.
            return typeof(Image);
        }

        ///<summary>
        /// Applies the style of a DataGridCell and prepares content.
        ///</summary>
        ///<returns>
        /// A new Image configured for cell content presentation.
        ///</returns>
        ///<param name="row">The row containing the cell.</param>
        public override FrameworkElement CreateCellContent(DataGridRow row)
        {
            return new Image();
        }

        ///<summary>
        /// Binds of the cell content for presentation.
        ///</summary>
        ///<param name="cellContent">The target element to type check.</param>
        ///<param name="row">The target row from which to obtain the content.</param>
        public override void BindCellContent(FrameworkElement cellContent, DataGridRow row)
        {
            Image imageElement = (Image) cellContent;

            if (Binding != null)
            {
                Binding bindingCopy = CopyBinding(Binding);
                // A converter parameter set on the binding is kept. Otherwise, ImageNotFoundSource
                // is passed in so the converter can return it for null values.
                if (bindingCopy.ConverterParameter == null)
                {
                    bindingCopy.ConverterParameter = ImageNotFoundSource;
                }
                // The binding targets the row's data item directly rather than relying on the
                // Image's DataContext.
                bindingCopy.Source = row.DataItem;
                imageElement.SetBinding(Image.SourceProperty, bindingCopy);
            }

            imageElement.Stretch = Stretch;
            imageElement.HorizontalAlignment = HorizontalAlignment;
            imageElement.VerticalAlignment = VerticalAlignment;
            // The margin and alignment are local values, so a CellContentStyle cannot change them.
            imageElement.Margin = new Thickness(1);

            if (CellContentStyle != null)
            {
                imageElement.Style = CellContentStyle;
            }
        }

        ///<summary>
        /// Provides a mechanism to get dynamically generated content for grouping rows on grouped columns.
        ///</summary>
        ///<returns>
        /// A Silverlight element. The Silverlight element should not have explicitly assigned rows
        /// and columns fields from Silverlight.Controls.Grid. Otherwise, that content will not 
        /// populate correctly. The content should not be bound directly to the row, and does not
        /// have have a default parent or default style.
        ///</returns>
        public override FrameworkElement CreateGroupContent()
        {
            Image image = new Image();
            image.VerticalAlignment = VerticalAlignment.Center;
            image.HorizontalAlignment = HorizontalAlignment.Left;
            image.SetBinding(Image.SourceProperty, new Binding { Converter = GroupContentConverter, ConverterParameter = GetActualFormat()});
            image.Margin = new Thickness(1);

            if (GroupContentStyle != null)
            {
                image.Style = GroupContentStyle;
            }
            else
            {
                // The margin is widened only when no GroupContentStyle is given. With a style, the
                // local margin of 1 stays, and style setters for Margin do not apply.
                image.Margin = new Thickness(4);
            }

            return image;
        }
    }
}
