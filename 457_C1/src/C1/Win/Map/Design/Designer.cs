/*
 * Design-time support for the map control: it adds three designer verbs (reset style, load vectors
 * from a file, show the about box), resets a newly created map to its default style, and draws a
 * dashed outline around the control on the design surface. Loading a vector file picks the shape
 * or KML reader by file name and turns each geometry record into a placemark, polyline or polygon
 * item holding Base64 geometry. The items are collected into a new VectorLayer, which is added to
 * the map between component-change notifications so the designer records the change.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Drawing.Drawing2D;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Map.Localization;
using C1.Win;
using C1.FlexMap;
using WkbByteOrder = C1.FlexMap.WkCoder.WkbByteOrder;
using Globalization = System.Globalization;

namespace C1.Win.Map.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Designer : System.Windows.Forms.Design.ControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Verbs appear in the designer's context menu in the order they are added.
            Verbs.Add(new DesignerVerb(DesignStrings.ResetToDefaultStyle, ResetToDefaultStyle));
            Verbs.Add(new DesignerVerb(DesignStrings.LoadVectorFile, LoadVectorFile));
            Verbs.Add(new DesignerVerb(DesignStrings.AboutMap, ShowAboutBox));
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // Only a freshly created component reaches this method, so maps loaded from existing
            // designer code keep their saved style.
            var map = Component as C1Map;
            if (map != null)
            {
                map.ResetToDefaultStyle();
            }
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments(pe);
            DrawBorder(pe.Graphics);
        }

        private void DrawBorder(System.Drawing.Graphics graphics)
        {
            var color = Control.BackColor;
            // The dashed frame is lighter than a dark background and darker than a light one, so
            // it stays visible; GetBrightness ranges from 0 to 1.
            var borderColor = color.GetBrightness() < 0.5 ? 
                ControlPaint.Light(color) : ControlPaint.Dark(color);
            var rect = Control.ClientRectangle;
            // A pen rectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the
            // right and bottom edges inside the client area.
            rect.Width--; rect.Height--;
            using (var p = new System.Drawing.Pen(borderColor))
            {
                p.DashStyle = DashStyle.Dash; 
                graphics.DrawRectangle(p, rect);
            }
        }

        private void ShowAboutBox(object sender, EventArgs e)
        {
            var map = Component as C1Map;
            if (map != null)
            {
                map.ShowAboutBox();
            }
        }

        private void ResetToDefaultStyle(object sender, EventArgs e)
        {
            var map = Component as C1Map;
            if (map != null)
            {
                // The changing/changed pair tells the designer's change service the map was
                // modified, so the document is marked dirty and the new style values are
                // serialized.
                RaiseComponentChanging(null);
                map.ResetToDefaultStyle();
                RaiseComponentChanged(null, null, null);
            }
        }

        private void LoadVectorFile(object sender, EventArgs e)
        {
            var map = Component as C1Map;
            if (map == null)
                return;
            var dlg = new OpenFileDialog { Filter = DesignStrings.VectorFileFilter };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var path = dlg.FileName;
                IEnumerable<VectorItem> vectors;
                try
                {
                    // Only a name ending exactly in ".shp" (case-sensitive) goes to the shape
                    // reader; every other choice, including .kml and .kmz, is handed to the KML
                    // reader.
                    vectors = dlg.FileName.EndsWith(".shp")
                        ? LoadShpFile(path)
                        : LoadKmlFile(path);
                }
                catch (Exception ex)
                {
                    // A read failure shows the full exception text and adds no layer.
                    MessageBox.Show(ex.ToString(), DesignStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The layer takes the chosen file's name, for example "countries.shp".
                var layer = new VectorLayer
                {
                    Name = Path.GetFileName(path)
                };
                // Enumerating here runs the lazy readers after their file streams are disposed,
                // and null items from unsupported geometry are skipped.
                foreach (var vector in vectors)
                {
                    if (vector != null)
                        layer.Items.Add(vector);
                }

                RaiseComponentChanging(null);
                map.Layers.Add(layer);
                RaiseComponentChanged(null, null, null);
            }
        }

        private IEnumerable<VectorItem> LoadShpFile(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                // Attributes come from a .dbf file beside the .shp with the same base name; if it
                // cannot be opened for any reason, null is passed to ShapeReader.Read instead of
                // failing.
                var dbfFile = Path.ChangeExtension(filePath, ".dbf");
                Stream dbfStream;
                try
                {
                    dbfStream = File.OpenRead(dbfFile);
                }
                catch
                {
                    dbfStream = null;
                }
                try
                {
                    // Select is deferred, so CreateVector runs per record when the caller
                    // enumerates the result, not here.
                    return ShapeReader.Read(stream, dbfStream).Select(CreateVector);
                }
                finally
                {
                    if (dbfStream != null)
                        dbfStream.Dispose();
                }
            }
        }

        private IEnumerable<VectorItem> LoadKmlFile(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                // Each KML record gets its colors and name from its Data entries after
                // CreateVector; records CreateVector rejects stay null and are returned as null.
                return KmlReader.Read(stream).Select(record =>
                {
                    var vector = CreateVector(record);
                    if (vector != null)
                    {
                        var strokeColor = record.Data["style-strokecolor"] as string;
                        var backColor = record.Data["style-fillcolor"] as string;
                        // Missing or empty color strings leave the item's default style untouched.
                        if (!string.IsNullOrEmpty(strokeColor))
                            vector.Style.Stroke.Color = GetKmlStyleColor(strokeColor);
                        if (!string.IsNullOrEmpty(backColor))
                            vector.Style.BackColor = GetKmlStyleColor(backColor);
                        var name = record.Data["name"] as string;
                        vector.Tag = name;
                        // Every item keeps the KML name in Tag; placemarks also show it as their
                        // marker caption.
                        if (vector.Type == VectorType.Placemark)
                            ((VectorPlacemark)vector).Marker.Caption = name;
                    }
                    return vector;
                });
            }
        }

        private VectorItem CreateVector(GeoGeometryRecord record)
        {
            VectorItem vector;
            // Single and multi variants of a geometry map to the same item kind; any other
            // geometry type yields null, which the callers pass through or skip.
            switch (record.Geometry.Type)
            {
                case GeoGeometryType.Point:
                case GeoGeometryType.MultiPoint:
                    vector = new VectorPlacemark();
                    break;
                case GeoGeometryType.Polygon:
                case GeoGeometryType.MultiPolygon:
                    vector = new VectorPolygon();
                    break;
                case GeoGeometryType.LineString:
                case GeoGeometryType.MultiLineString:
                    vector = new VectorPolyline();
                    break;
                default:
                    return null;
            }
            // The geometry is stored as a Base64 string from WkCoder.ToBase64String with
            // little-endian byte order.
            vector.GeometryData = C1.FlexMap.WkCoder.ToBase64String(record.Geometry, WkbByteOrder.LittleEndian);
            return vector;
        }

        private Color GetKmlStyleColor(string s)
        {
            if (string.IsNullOrEmpty(s))
                return Color.Empty;
            // KML colors are hex in aabbggrr order: alpha first, then blue, green and red. Text
            // that doesn't parse as hex gives Color.Empty.
            if (!uint.TryParse(s, Globalization.NumberStyles.HexNumber, Globalization.CultureInfo.InvariantCulture, out var argb))
                return Color.Empty;
            // Example: "ff0000ff" parses to 0xFF0000FF, giving a=255, b=0, g=0, r=255, so
            // Color.FromArgb(255, 255, 0, 0) is opaque red.
            var a = (byte)((argb & 0xFF000000L) >> 24);
            var b = (byte)((argb & 0xFF0000) >> 16);
            var g = (byte)((argb & 0xFF00) >> 8);
            var r = (byte)(argb & 0xFF);
            return Color.FromArgb(a, r, g, b);
        }
    }
}
