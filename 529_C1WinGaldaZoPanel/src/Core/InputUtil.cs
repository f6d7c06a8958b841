using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Reads and writes the panel's XML layout (GaldaZoPanel.Save/Load and every component's Load/Save): one
    /// attribute a property, written only when it differs from its default, in the invariant culture.
    /// Written from its callers.
    /// </summary>
    internal static class XmlUtil
    {
        internal static T Read<T>(XmlNode node, string name, T defaultValue)
        {
            XmlAttribute a = node.Attributes != null ? node.Attributes[name] : null;
            if (a == null)
                return defaultValue;
            Type t = typeof(T);
            if (t == typeof(string))
                return (T)(object)a.Value;
            if (t.IsEnum)
                return (T)Enum.Parse(t, a.Value);
            return (T)TypeDescriptor.GetConverter(t).ConvertFromInvariantString(a.Value);
        }

        internal static void Write<T>(XmlWriter writer, string name, T value, T defaultValue)
        {
            if (!object.Equals(value, defaultValue))
                writer.WriteAttributeString(name, ToText(value));
        }

        /// <summary>Writes a value whose default is given as its text (a size as "-1, -1").</summary>
        internal static void Write(XmlWriter writer, string name, object value, string defaultText)
        {
            string text = ToText(value);
            if (text != defaultText)
                writer.WriteAttributeString(name, text);
        }

        private static string ToText(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is string)
                return (string)value;
            if (value is Enum)
                return value.ToString();
            return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
        }

        /// <summary>An image as a base64 PNG attribute; nothing for no image.</summary>
        internal static void WriteImage(XmlWriter writer, string name, Image image)
        {
            if (image == null)
                return;
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                writer.WriteAttributeString(name, Convert.ToBase64String(ms.ToArray()));
            }
        }

        internal static Image ReadImage(XmlNode node, string name)
        {
            string text = Read(node, name, string.Empty);
            if (text.Length == 0)
                return null;
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(text)));
        }
    }

    /// <summary>
    /// The panel's helpers (images, zoom, value checks, hit tests, XML), written from their callers; the ones the
    /// input editors hold in their InputUtil are handed on to it.
    /// </summary>
    internal static class InputUtil
    {
        internal static readonly Size NotSetSize = C1.Win.GaldaZo.InputUtil.NotSetSize;

        /// <summary>An element list with no elements, for panes that hold none.</summary>
        internal static readonly ElementList EmptyElementList = new ElementList(null);

        #region handed on to the editors' helpers

        internal static Image GetImageFromResource(string name)
        {
            return C1.Win.GaldaZo.InputUtil.GetImageFromResource(name);
        }

        /// <summary>An image from the manifest resources of <paramref name="assembly"/> whose name ends with
        /// <paramref name="name"/>; null when it has none.</summary>
        internal static Image GetImageFromResource(string name, System.Reflection.Assembly assembly)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                if (resource.EndsWith(name, StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream s = assembly.GetManifestResourceStream(resource))
                        return new Bitmap(s);
                }
            }
            return null;
        }

        internal static string StringToToolTip(string text)
        {
            return C1.Win.GaldaZo.InputUtil.StringToToolTip(text);
        }

        internal static bool IsElementHot(Element element)
        {
            return C1.Win.GaldaZo.InputUtil.IsElementHot(element);
        }

        internal static Image ExtractImageH(Image batchImage, int index, int count)
        {
            return C1.Win.GaldaZo.InputUtil.ExtractImageH(batchImage, index, count);
        }

        internal static Image ExtractImageV(Image batchImage, int index, int count)
        {
            return C1.Win.GaldaZo.InputUtil.ExtractImageV(batchImage, index, count);
        }

        internal static Region CreatePopupRegion(int width, int height)
        {
            return C1.Win.GaldaZo.InputUtil.CreatePopupRegion(width, height);
        }

        #endregion

        #region XML (the components' older names for XmlUtil)

        internal static T Read<T>(XmlNode node, string name, T defaultValue)
        {
            return XmlUtil.Read(node, name, defaultValue);
        }

        internal static void Write<T>(XmlWriter writer, string name, T value, T defaultValue)
        {
            XmlUtil.Write(writer, name, value, defaultValue);
        }

        internal static Image ReadImage(XmlNode node, string name)
        {
            return XmlUtil.ReadImage(node, name);
        }

        internal static void WriteImage(XmlWriter writer, string name, Image image)
        {
            XmlUtil.WriteImage(writer, name, image);
        }

        #endregion

        #region screen scale

        private static float _dpiK;

        /// <summary>The screen's DPI over 96 (1.5 at 144 DPI).</summary>
        internal static float DpiK
        {
            get
            {
                if (_dpiK == 0f)
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                        _dpiK = g.DpiX / 96f;
                }
                return _dpiK;
            }
        }

        /// <summary>A length in pixels at 96 DPI on this screen.</summary>
        internal static int Scale(int n)
        {
            return (int)Math.Round(n * DpiK);
        }

        internal static int Zoom(int n)
        {
            return Scale(n);
        }

        #endregion

        #region images

        /// <summary>Frame <paramref name="index"/> of a strip of square frames <paramref name="tileWidth"/> wide,
        /// at the screen's scale.</summary>
        internal static Image ExtractAndZoomImageH(Image batchImage, int index, int tileWidth)
        {
            if (batchImage == null || tileWidth <= 0)
                return null;
            Image frame = ExtractImageH(batchImage, index, batchImage.Width / tileWidth);
            if (frame == null || DpiK == 1f)
                return frame;
            return new Bitmap(frame, Scale(frame.Width), Scale(frame.Height));
        }

        /// <summary>An image no larger than 16 x 16 (menu items), scaled down keeping its proportions.</summary>
        internal static Image ScaleImageToSmall(Image image)
        {
            if (image == null || (image.Width <= 16 && image.Height <= 16))
                return image;
            return C1.Win.GaldaZo.InputUtil.ScaleImageTo16x16(image);
        }

        /// <summary>The image a new image item shows: blank art placeholder.</summary>
        internal static Image GetDefaultImage()
        {
            return new Bitmap(16, 16, PixelFormat.Format32bppArgb);
        }

        /// <summary>Draws an image stretched over a rectangle, keeping its 1-pixel border edges.</summary>
        internal static void TileStretchImage(Graphics g, Image image, int x, int y, int width, int height)
        {
            if (image == null)
                return;
            using (ImageAttributes ia = new ImageAttributes())
            {
                ia.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(image, new Rectangle(x, y, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
            }
        }

        #endregion

        #region accelerators (the designer's accelerator check)

        /// <summary>The accelerator characters in use and the component each belongs to.</summary>
        internal class AcceleratorTable : System.Collections.Generic.Dictionary<char, Component>
        {
        }

        /// <summary>The accelerator of a text: the upper-cased character after its single '&amp;', or 0.</summary>
        internal static char GetAccelerator(string text)
        {
            if (string.IsNullOrEmpty(text))
                return (char)0;
            for (int i = 0; i < text.Length - 1; i++)
            {
                if (text[i] == '&')
                {
                    if (text[i + 1] != '&')
                        return char.ToUpper(text[i + 1], CultureInfo.CurrentCulture);
                    i++;
                }
            }
            return (char)0;
        }

        /// <summary>The text without its accelerator mark ("&amp;&amp;" stays).</summary>
        internal static string RemoveAccelerator(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '&' && i + 1 < text.Length && text[i + 1] == '&')
                {
                    sb.Append("&&");
                    i++;
                }
                else if (text[i] != '&')
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Marks a free accelerator in the text: the first letter or digit not in <paramref name="used"/>, taken
        /// from the starts of words first when <paramref name="preferFirstWord"/> is set. The text is returned
        /// unchanged when every character is taken.
        /// </summary>
        internal static string AddAccelerator(string text, bool preferFirstWord, AcceleratorTable used)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            text = RemoveAccelerator(text);
            int pick = -1;
            if (preferFirstWord)
            {
                for (int i = 0; i < text.Length && pick < 0; i++)
                {
                    if ((i == 0 || char.IsWhiteSpace(text[i - 1])) && char.IsLetterOrDigit(text[i])
                        && !used.ContainsKey(char.ToUpper(text[i], CultureInfo.CurrentCulture)))
                        pick = i;
                }
            }
            for (int i = 0; i < text.Length && pick < 0; i++)
            {
                if (char.IsLetterOrDigit(text[i]) && !used.ContainsKey(char.ToUpper(text[i], CultureInfo.CurrentCulture)))
                    pick = i;
            }
            return pick < 0 ? text : text.Insert(pick, "&");
        }

        /// <summary>
        /// The accelerators the controls of the panel's form use, with the control each belongs to; the panel
        /// and the controls inside it are left out when <paramref name="skipPanel"/> is set.
        /// </summary>
        internal static AcceleratorTable GetFormAccelerators(Control panel, bool skipPanel)
        {
            AcceleratorTable table = new AcceleratorTable();
            Control root = panel.FindForm() ?? panel.TopLevelControl ?? panel;
            AddControlAccelerators(root, skipPanel ? panel : null, table);
            return table;
        }

        private static void AddControlAccelerators(Control control, Control skip, AcceleratorTable table)
        {
            foreach (Control c in control.Controls)
            {
                if (c == skip)
                    continue;
                char acc = GetAccelerator(c.Text);
                if (acc != (char)0 && !table.ContainsKey(acc))
                    table[acc] = c;
                AddControlAccelerators(c, skip, table);
            }
        }

        #endregion

        #region colours, checks, names

        /// <summary>The colour without transparency.</summary>
        internal static Color MakeOpaque(Color color)
        {
            return color.A == 255 ? color : Color.FromArgb(255, color);
        }

        /// <summary>A value below <paramref name="min"/> is refused with the property's name.</summary>
        internal static void ConstraintGE(int value, int min, string property)
        {
            if (value < min)
                throw new ArgumentOutOfRangeException(property, value,
                    string.Format(Localization.Strings.MustBeGreaterOrEqual, value, property, min));
        }

        /// <summary>A value above <paramref name="max"/> is refused with the property's name.</summary>
        internal static void ConstraintLE(int value, int max, string property)
        {
            if (value > max)
                throw new ArgumentOutOfRangeException(property, value,
                    string.Format(Localization.Strings.MustBeLessOrEqual, value, property, max));
        }

        /// <summary>The refusal of a value that must be positive.</summary>
        internal static void ConstraintPositive(string property)
        {
            throw new ArgumentOutOfRangeException(property, string.Format(Localization.Strings.MustBePositive, property));
        }

        /// <summary>True when a setting differs from a new one of its type (so the designer writes it).</summary>
        internal static bool ShouldSerializeObject(object value)
        {
            if (value == null)
                return false;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value))
            {
                if (pd.ShouldSerializeValue(value))
                    return true;
            }
            return false;
        }

        /// <summary>A component can be clicked when it is enabled and not on a design surface.</summary>
        internal static bool CanClick(InputComponent component)
        {
            if (component == null || !component.Enabled)
                return false;
            GaldaZoPanel panel = component.InputPanel;
            return panel == null || !panel.InDesignMode;
        }

        /// <summary>True when the left mouse button went down inside <paramref name="control"/>.</summary>
        internal static bool IsMouseDownInControl(Control control)
        {
            return control != null && (Control.MouseButtons & MouseButtons.Left) != 0
                && control.ClientRectangle.Contains(control.PointToClient(Control.MousePosition));
        }

        /// <summary>Windows XP or later (the popup's drop shadow needs it).</summary>
        internal static bool IsWinXPOrBetter
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1);
            }
        }

        /// <summary>Marks an element and its parents for a new layout.</summary>
        internal static void SetElementDirty(Element element)
        {
            if (element != null)
                element.SetDirty();
        }

        /// <summary>A name no component of the container has yet: the base name followed by the first free number.</summary>
        internal static string CreateUniqueName(IContainer container, string baseName)
        {
            for (int i = 1; ; i++)
            {
                string name = baseName + i.ToString(CultureInfo.InvariantCulture);
                if (container == null || container.Components[name] == null)
                    return name;
            }
        }

        #endregion
    }
}
