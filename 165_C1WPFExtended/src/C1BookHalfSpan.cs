using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace C1.WPF.Extended
{
	/// <summary>
    /// Represents a C1BookHalfSpan control used in asynchronous user interfaces to display data in half spans
	/// inside a C1Book.
	/// </summary>
	/// <remarks>
    /// The C1BookHalfSpan control displays a single chapter inside a defined space of a
    /// C1Book control. This is useful, for example, in case of different user controls placed inside
    /// a section. In this case you can use a C1BookHalfSpan for each form inside the section.
	/// </remarks>
    [LicenseProvider(typeof(ComponentLicenseProvider))]
    public class C1BookHalfSpan : ContentPresenter
    {
        /// <summary>
        /// Dock.Left is the enum's default value, so a new span aligns to the left until Dock is
        /// set.
        /// </summary>
        private Dock _dock;

        /// <summary>
        /// Gets or sets the side of the C1Book onn which the  chapter should be displayed.
        /// </summary>
        public Dock Dock
        {
            get
            {
                return _dock;
            }
            set
            {
                _dock = value;
                UpdateAlignment();
            }
        }

		/// <summary>
		/// Initializes a new instance of the C1BookHalfSpan class.
		/// </summary>
        public C1BookHalfSpan()
        {
            UpdateAlignment();
        }

        private void UpdateAlignment()
        {
            switch (Dock)
            {
                case Dock.Left:
                    HorizontalAlignment = HorizontalAlignment.Left;
                    VerticalAlignment = VerticalAlignment.Stretch;
                    break;
                case Dock.Top:
                    HorizontalAlignment = HorizontalAlignment.Stretch;
                    VerticalAlignment = VerticalAlignment.Top;
                    break;
                case Dock.Right:
                    HorizontalAlignment = HorizontalAlignment.Right;
                    VerticalAlignment = VerticalAlignment.Stretch;
                    break;
                case Dock.Bottom:
                    HorizontalAlignment = HorizontalAlignment.Stretch;
                    VerticalAlignment = VerticalAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Only a non-stretched dimension is doubled. For a Left-docked span, 300×400 becomes
        /// 600×400, so the content is laid out as if it covered both halves. Infinity stays
        /// infinite.
        /// </summary>
        private Size Double(Size s)
        {
            if (HorizontalAlignment != HorizontalAlignment.Stretch)
            {
                s.Width = s.Width + s.Width;
            }
            if (VerticalAlignment != VerticalAlignment.Stretch)
            {
                s.Height = s.Height + s.Height;
            }
            return s;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // UpdateAlignment reapplies the alignments from Dock, overriding any set directly,
            // because Double reads them.
            UpdateAlignment();
            Size s = base.MeasureOverride(Double(availableSize));

            Size ret = new Size();
            // The span fills each finite dimension it is offered. The content's desired size is
            // used only where the available size is infinite.
            ret.Width = double.IsPositiveInfinity(availableSize.Width) ? s.Width : availableSize.Width;
            ret.Height = double.IsPositiveInfinity(availableSize.Height) ? s.Height : availableSize.Height;

            return ret;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            UpdateAlignment();
            return base.ArrangeOverride(Double(finalSize));
        }
    }
}
