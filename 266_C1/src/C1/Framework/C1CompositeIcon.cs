/*
 * Defines an icon built from an ordered collection of child icons. Children may be any C1Icon,
 * including nested composites. ReadXml rebuilds the collection from the children of an "icons"
 * element, creating each child's type from its element name and letting the child read itself.
 * WriteXml writes its own attributes followed by each child's WriteXml output. Clone copies each
 * child through that child's own Clone, and Equals compares the children position by position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using System.ComponentModel;

namespace C1.Framework
{
	public class C1CompositeIcon : C1Icon
    {
        /// <summary>
        /// Content serialization makes the designer save the children themselves, because the
        /// collection has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Framework.Design.C1IconCollectionEditor, " + Licensing.ASSEMBLY_FW_DESIGN, typeof(System.Drawing.Design.UITypeEditor))]
        public ObservableCollection<C1Icon> Icons { get; } = new ObservableCollection<C1Icon>();

        public C1CompositeIcon() : base() { }

        public C1CompositeIcon(string key)
            : base(key)
        {
        }

        public override void ReadXml(XmlNode node)
        {
            string val;
            val = XmlUtil.Read(node, "key", string.Empty);
            if (val.Length > 0)
            {
                Key = val;
            }

            val = XmlUtil.Read(node, "color0x", string.Empty);
            if (val.Length > 0)
            {
                Color = Color.FromArgb(Int32.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            val = XmlUtil.Read(node, "backColor0x", string.Empty);
            if (val.Length > 0)
            {
                BackColor = Color.FromArgb(Int32.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            Size = XmlUtil.Read(node, "size", Size.Empty);
            Padding = XmlUtil.Read(node, "padding", Framework.Thickness.Empty);

            // The old children are removed first, so reading replaces the collection instead of
            // adding to it.
            Icons.Clear();
            // When the node has child nodes, an "icons" element is expected. Its children are read
            // in document order.
            if (node.HasChildNodes)
            {
                foreach (XmlNode icon in node.SelectSingleNode("icons").ChildNodes)
                {
                    C1Icon newIcon = null;
                    // Elements with names not listed here are skipped, and no icon is added for
                    // them.
                    switch (icon.Name)
                    {
                        case "fontIcon":
                            newIcon = new C1FontIcon();
                            break;
                        case "bitmapIcon":
                            newIcon = new C1BitmapIcon();
                            break;
                        case "polygonIcon":
                            newIcon = new C1PolygonIcon();
                            break;
                        case "pathIcon":
                            newIcon = new C1FontIcon(); // workaround
                            break;
                        case "compositeIcon":
                            newIcon = new C1CompositeIcon();
                            break;
                    }

                    if (newIcon != null)
                    {
                        // Each child is read before it is added, so the collection never holds a
                        // child with only part of its data. A "compositeIcon" child reads its own
                        // children in turn.
                        newIcon.ReadXml(icon);
                        Icons.Add(newIcon);
                    }
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("compositeIcon");
            if (!IsEmptyColor)
                writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
            if (!IsEmptyBackColor)
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));

            XmlUtil.Write(writer, "key", Key, string.Empty);
            XmlUtil.Write(writer, "size", Size, Size.Empty);
            XmlUtil.Write(writer, "padding", Padding, C1.Framework.Thickness.Empty);

            // An empty collection writes no "icons" element. In that case ReadXml sees no child
            // nodes and simply leaves the collection empty.
            if (Icons.Count > 0)
            {
                writer.WriteStartElement("icons");
                foreach (C1Icon icon in Icons)
                {
                    icon.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override object Clone()
        {
            C1CompositeIcon clone = new C1CompositeIcon() { Color = Color, Key = Key, Padding = Padding, Size = Size, BackColor = BackColor };
            foreach (C1Icon icon in Icons)
            {
                // Each child is cloned by its own Clone, so the copy shares no child instances
                // with the original.
                clone.Icons.Add(icon.Clone() as C1Icon);
            }

            return clone;
        }

        public override bool Equals(object obj)
        {
            C1CompositeIcon icon = obj as C1CompositeIcon;
            int count = Icons.Count;
            // Besides matching properties, the child counts must be equal. Children are then
            // compared in order, so the same icons in a different order are not equal.
            if ((icon != null) && Color.Equals(icon.Color) && (((Key == null) && (icon.Key == null)) || ((Key != null) && Key.Equals(icon.Key))) &&
                Padding.Equals(icon.Padding) && Size.Equals(icon.Size) && BackColor.Equals(icon.BackColor) && count == icon.Icons.Count)
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Icons[i].Equals(icon.Icons[i]))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
