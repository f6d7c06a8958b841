using System;
using System.ComponentModel;
using C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Util
{
	/// <summary>
	/// Text measurement context for DirectWrite mode.
	/// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
        public class C1DXTextMeasurementContext : IC1TextMeasurementContext, IDisposable
        {

        private Factory _dwFactory;

		/// <summary>Initializes a new instance of the C1DXTextMeasurementContext class.</summary>
		public C1DXTextMeasurementContext()
		{
			_dwFactory = Factory.Create(FactoryType.Shared);
        }
        /// <summary>
        /// The finalizer calls the public Dispose, so it also runs after an explicit Dispose; the
        /// null check makes that second call do nothing.
        /// </summary>
        ~C1DXTextMeasurementContext() { Dispose(); }

		#region implementation IC1TextMeasurementContext

		/// <summary>DirectWrite factory.</summary>
		public Factory DWFactory { get { return _dwFactory; } }
		/// <summary>Horizontal dpi. (value is 96)</summary>
		public double DpiX { get { return 96; } }
		/// <summary>
		/// Vertical dpi. (value is 96)
		/// </summary>
		public double DpiY { get { return 96; } }

        public C1TextLayout CreateTextLayout(string text, IC1TextFormat textFormat, double maxWidth, double maxHeight, bool gdiCompatible)
        {
            // Every layout uses the factory created in the constructor.
            return new C1DXMeasurementTextLayout(_dwFactory,text,textFormat, maxWidth, maxHeight, gdiCompatible);
        }

        public void Dispose()
        {
            if (_dwFactory != null)
            {
                _dwFactory.Dispose();
                // Clearing the field keeps the factory from being disposed twice; afterwards
                // DWFactory returns null and CreateTextLayout receives a null factory.
                _dwFactory = null;
            }
        }
        #endregion
    }
}
