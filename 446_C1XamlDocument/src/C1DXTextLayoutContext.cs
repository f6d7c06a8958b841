/*
 * Wraps a shared DirectWrite factory as a text measurement context. The factory is created in the
 * constructor, exposed internally through Factory and to measurement code as the interface Handle,
 * and released by Dispose or the finalizer. Both pixel conversions call Unit.Convert with Dip as
 * source and target unit, so "pixels" here means device-independent units.
 */
using System;
using System.Text;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    public class C1DXTextLayoutContext : IDisposable, IC1TextMeasurementContext
    {
        private C1.Util.DX.DirectWrite.Factory _factory;

        public C1DXTextLayoutContext()
        {
            _factory = new C1.Util.DX.DirectWrite.Factory(C1.Util.DX.DirectWrite.FactoryType.Shared);
        }
        /// <summary>
        /// The finalizer reuses Dispose, which is written so that running it after an explicit
        /// Dispose does nothing more.
        /// </summary>
        ~C1DXTextLayoutContext()
        {
            Dispose();
        }

        internal C1.Util.DX.DirectWrite.Factory Factory
        {
            get { return _factory; }
        }

        public void Dispose()
        {
            // Clearing the field after release makes repeated calls no-ops. After disposal,
            // Factory and Handle return null.
            if (_factory != null)
            {
                _factory.Dispose();
                _factory = null;
            }
        }
        public double FromPixels(double value)
        {
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }
        public double ToPixels(double value)
        {
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }

        #region IC1TextMeasurementContext
        object IC1TextMeasurementContext.Handle
        {
            get { return _factory; }
        }
        double IC1TextMeasurementContext.ToPixels(double value)
        {
            return this.ToPixels(value);
        }
        double IC1TextMeasurementContext.FromPixels(double value)
        {
            return this.FromPixels(value);
        }
        #endregion
    }
}
