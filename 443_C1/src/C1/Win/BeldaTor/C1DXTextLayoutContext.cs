/*
 * Holds one shared DirectWrite factory for text measurement, hands it out as the context handle,
 * and releases it on Dispose or finalization.
 */
using System;
using System.Text;
using C1.Util.DX.DirectWrite;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    public class C1DXTextLayoutContext : IDisposable, IC1TextMeasurementContext
    {
        private Factory _factory;

        public C1DXTextLayoutContext()
        {
            _factory = Factory.Create(Util.DX.DirectWrite.FactoryType.Shared);
        }

        ~C1DXTextLayoutContext()
        {
            Dispose();
        }

        internal Factory Factory { get { return _factory; } }

        /// <summary>
        /// Nulling the field makes repeat calls do nothing, including the finalizer's call after an
        /// explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            if (_factory != null)
            {
                _factory.Dispose();
                _factory = null;
            }
        }

        public double FromPixels(double value)
        {
            // Source and target units are both Dip, so pixel values here are taken as
            // device-independent pixels.
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }

        public double ToPixels(double value)
        {
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }

        #region IC1TextMeasurementContext members

        /// <summary>
        /// Returns null once the context has been disposed.
        /// </summary>
        object IC1TextMeasurementContext.Handle { get { return _factory; } }

        double IC1TextMeasurementContext.ToPixels(double value)
        {
            return ToPixels(value);
        }

        double IC1TextMeasurementContext.FromPixels(double value)
        {
            return FromPixels(value);
        }

        #endregion
    }
}
