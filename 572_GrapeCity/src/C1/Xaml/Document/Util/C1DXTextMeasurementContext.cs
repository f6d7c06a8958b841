using System;
using System.ComponentModel;
using C1.Util.DX;
using DW = C1.Util.DX.DirectWrite;
#if UWP
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
#elif __ANDROID__
using Android.Graphics;
using Color = Android.Graphics.Color;
using PointF = Windows.Foundation.Point;
#elif WPF
using System.Windows;
using System.Windows.Media;
using SdFontStyle = System.Drawing.FontStyle;
#endif

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1DXTextMeasurementContext : IC1TextMeasurementContext, IC1DXTextLayoutOwner, IDisposable
    {
        public const string DefaultFont = "Arial";
        public static readonly string[] FallbackFonts = new[] { "MS UI Gothic", "MS Mincho", "Arial Unicode MS", "Batang", "Gulim", "Microsoft YaHei", "Microsoft JhengHei", "MingLiU", "SimHei", "SimSun", "Times New Roman", "Tahoma", "Verdana" };

        DW.Factory _dwFactory;
        C1DXTextLayout _textLayout;
        bool _ownFactory;

        public C1DXTextMeasurementContext()
        {
            _dwFactory = DW.Factory.Create(DW.FactoryType.Shared);
            _textLayout = new C1DXTextLayout(this);
            _ownFactory = true;
        }
        public C1DXTextMeasurementContext(DW.Factory dwFactory)
        {
            _dwFactory = dwFactory;
            _textLayout = new C1DXTextLayout(this);
        }

        ~C1DXTextMeasurementContext()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_textLayout != null)
                {
                    _textLayout.Dispose();
                    _textLayout = null;
                }
                if (_dwFactory != null)
                {
                    if (_ownFactory) _dwFactory.Dispose();
                    _dwFactory = null;
                }
            }
        }

        public DW.Factory DWFactory
        {
            get { return _dwFactory; }
        }

        public C1DXTextLayout TextLayout
        {
            get { return _textLayout; }
        }

        public double DpiX { get { return 96; } }
        public double DpiY { get { return 96; } }
        C1TextLayout IC1TextMeasurementContext.CreateTextLayout()
        {
            return new C1DXTextLayout(this);
        }
        C1TextLayout IC1TextMeasurementContext.TextLayout { get { return _textLayout; } }

        #region IC1DXTextLayoutOwner

        DW.Factory IC1DXTextLayoutOwner.Factory
        {
            get { return _dwFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            get { return DefaultFont; }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return FallbackFonts; }
        }

        #endregion
    }
}
