// Stand-in for the chart's DirectX render engine (RenderMode.DirectX). The real engine, src/DxRenderEngine.cs, is
// left out of the build: its other half (the creation of the Direct2D device resources) and the suite's DirectX
// interop it draws through (C1.Util.DX: Direct2D, DirectWrite, DXGI) stand in no part, and no DirectX device exists
// where this runs. The chart creates the engine in its constructor as always; drawing in DirectX mode refuses.
using System;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart
{
    internal class DxRenderEngine : IRenderEngine, IDisposable
    {
        public DxRenderEngine(Control ctrl)
        {
        }

        private static Exception NotAvailable()
        {
            return new PlatformNotSupportedException("DirectX rendering is not available; use RenderMode.Default.");
        }

        public void BeginDraw(bool redrawAll, System.Drawing.Color color) { throw NotAvailable(); }
        public void EndDraw() { throw NotAvailable(); }
        public void Dispose() { }

        public void SetStroke(object brush) { throw NotAvailable(); }
        public void SetStrokeThickness(double thickness) { throw NotAvailable(); }
        public void SetStrokePattern(double[] pattern) { throw NotAvailable(); }
        public void SetFill(object brush) { throw NotAvailable(); }
        public object SetOpacity(object brush, double opacity) { throw NotAvailable(); }
        public void SetFont(object font) { throw NotAvailable(); }
        public void DrawLine(double x1, double y1, double x2, double y2) { throw NotAvailable(); }
        public void DrawLines(double[] xs, double[] ys) { throw NotAvailable(); }
        public void DrawRect(double x, double y, double w, double h) { throw NotAvailable(); }
        public void DrawPolygon(double[] xs, double[] ys) { throw NotAvailable(); }
        public void DrawEllipse(double cx, double cy, double rx, double ry) { throw NotAvailable(); }
        public void DrawImage(object source, double x, double y, double w, double h) { throw NotAvailable(); }
        public _Size MeasureString(string s) { throw NotAvailable(); }
        public _Size MeasureString(string s, _Size sz) { throw NotAvailable(); }
        public void DrawString(string s, _Point pos) { throw NotAvailable(); }
        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None) { throw NotAvailable(); }
        public void DrawStringRotated(string s, _Point pos, _Point center, double angle) { throw NotAvailable(); }
        public void SetClipRect(_Rect? rect) { throw NotAvailable(); }
    }
}
