/*
 * Adapts a shared Xamarin.Forms chart series to the native Android chart by forwarding the native
 * series' data and style calls to the wrapped shared series. Values, member paths and items-source
 * change notifications pass straight through. Data types and styles are converted between the
 * shared and native forms on each call: native to shared in SetStyle, shared to native in
 * GetStyle. The only state is the wrapped series, so each conversion builds a fresh style object.
 */
using C1.Xamarin.Forms.Core.Platform.Android;
using Color = Android.Graphics.Color;
using Font = C1.Android.Core.C1Font;
using XamarinForms = Xamarin.Forms;
using XamarinFormsFont = C1.Xamarin.Forms.Core.C1Font;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    internal class ChartSeriesRenderer : C1.Android.Chart.ChartSeries
    {
        /// <summary>
        /// Set once by the constructor and dereferenced by every override, so a null series fails
        /// on the first forwarded call.
        /// </summary>
        private ChartSeries ChartSeries;

        public ChartSeriesRenderer(ChartSeries chartSeries)
        {
            ChartSeries = chartSeries;
        }

        public override double[] GetValues(int dim)
        {
            return ChartSeries.GetValues(dim);
        }

        public override C1.Android.Chart.DataType GetDataType(int dim)
        {
            return ConvertToNativeDataType(ChartSeries.GetDataType(dim));
        }

        protected internal override string[] MemberPaths
        {
            get
            {
                return ChartSeries.MemberPaths;
            }
        }

        protected internal override void SetStyle(C1.Android.Chart._Style style, string name)
        {
            ChartSeries.SetStyle(ConvertToXStyle(style), name);
        }

        protected internal override void OnItemsSourceChanged()
        {
            ChartSeries.HandleItemsSourceChanged();
        }

        /// <summary>
        /// The name defaults to null and is passed through unchanged; the shared style returned is
        /// converted to a new native style.
        /// </summary>
        protected internal override C1.Android.Chart._Style GetStyle(string name = null)
        {
            return ConvertToNativeStyle(ChartSeries.GetStyle(name));
        }

        private C1.Android.Chart.DataType ConvertToNativeDataType(DataType dataType)
        {
            // Only DataType.Number maps across by name; every other shared data type, including any
            // added later, becomes the native Date type.
            if (dataType == DataType.Number)
                return C1.Android.Chart.DataType.Number;

            return C1.Android.Chart.DataType.Date;
        }

        /// <summary>
        /// Fill, Stroke and Font are converted only when they hold a native Color or C1Font. Any
        /// other value, including null (which fails the is test), is copied unchanged, as are the
        /// remaining plain properties.
        /// </summary>
        private _Style ConvertToXStyle(C1.Android.Chart._Style NStyle)
        {
            var XStyle = new _Style();

            if (NStyle.Fill is Color)
                XStyle.Fill = XColor.FromNative((Color)NStyle.Fill);
            else
                XStyle.Fill = NStyle.Fill;
            if (NStyle.Stroke is Color)
                XStyle.Stroke = XColor.FromNative((Color)NStyle.Stroke);
            else
                XStyle.Stroke = NStyle.Stroke;
            if (NStyle.Font is Font)
                XStyle.Font = XFont.FromNative((Font)NStyle.Font);
            else
                XStyle.Font = NStyle.Font;
            XStyle.StrokePattern = NStyle.StrokePattern;
            XStyle.StrokeThickness = NStyle.StrokeThickness;
            XStyle.HAlign = NStyle.HAlign;

            return XStyle;
        }

        /// <summary>
        /// Mirrors ConvertToXStyle: Xamarin.Forms colors and fonts become native values, passing
        /// null as the second argument of ToNative, and everything else is copied as-is.
        /// </summary>
        private C1.Android.Chart._Style ConvertToNativeStyle(_Style XStyle)
        {
            var NStyle = new C1.Android.Chart._Style();

            if (XStyle.Fill is XamarinForms.Color)
                NStyle.Fill = XColor.ToNative((XamarinForms.Color)(XStyle.Fill), null);
            else
                NStyle.Fill = XStyle.Fill;
            if (XStyle.Stroke is XamarinForms.Color)
                NStyle.Stroke = XColor.ToNative((XamarinForms.Color)(XStyle.Stroke), null);
            else
                NStyle.Stroke = XStyle.Stroke;
            if (XStyle.Font is XamarinFormsFont)
                NStyle.Font = XFont.ToNative((XamarinFormsFont)(XStyle.Font));
            else
                NStyle.Font = XStyle.Font;
            NStyle.StrokePattern = XStyle.StrokePattern;
            NStyle.StrokeThickness = XStyle.StrokeThickness;
            NStyle.HAlign = XStyle.HAlign;

            return NStyle;
        }
    }
}
