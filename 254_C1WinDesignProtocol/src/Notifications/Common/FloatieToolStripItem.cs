/*
 * Describes one tool-strip entry, together with its child entries, in a form the data pipe can
 * write and rebuild. WriteProperties and ReadProperties handle the fields in the same order and
 * under the same names. Child Items are themselves FloatieToolStripItem objects, written and read
 * through this same pair of methods, so one item can hold a tree of any depth.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    public class FloatieToolStripItem : IDataPipeObject
    {
        public string Name { get; private set; }
        public string Text { get; private set; }
        public string ToolTipText { get; private set; }
        public object Image { get; private set; }
        public FloatieToolStripItemType Type { get; private set; }
        public FloatieToolStripItem[] Items { get; private set; }
        public Keys ShortcutKeys { get; private set; }
        public bool Enabled { get; private set; }
        public bool Visible { get; private set; }

        public FloatieToolStripItem()
        {

        }

        /// <summary>
        /// Only the type is required. The other parameters default to an enabled, visible entry
        /// with no image, no children and no shortcut.
        /// </summary>
        public FloatieToolStripItem(FloatieToolStripItemType type,
                                    string name = "",
                                    string text = "",
                                    string toolTipText = "",
                                    object image = null,
                                    FloatieToolStripItem[] items = null,
                                    Keys shortcutKeys = Keys.None,
                                    bool enabled = true,
                                    bool visible = true)
        {
            Name = name;
            Text = text;
            ToolTipText = toolTipText;
            Image = image;
            Type = type;
            // The array reference is stored as given, so later changes to the caller's array show
            // up here as well.
            Items = items;
            ShortcutKeys = shortcutKeys;
            Enabled = enabled;
            Visible = visible;
        }

        public void ReadProperties(IDataPipeReader reader)
        {
            Name = reader.ReadString(nameof(Name));
            Text = reader.ReadString(nameof(Text));
            ToolTipText = reader.ReadString(nameof(ToolTipText));
            // Image is optional on the pipe. WriteObjectIfNotNull skips it when it is null, and
            // ReadObjectOrNull turns the missing entry back into null.
            Image = reader.ReadObjectOrNull(nameof(Image));
            // The type is cast back from its stored int. Renumbering FloatieToolStripItemType
            // members therefore changes which member a given number means on the other end.
            Type = (FloatieToolStripItemType)reader.ReadInt32(nameof(Type));
            Items = reader.ReadDataPipeObjectArrayOrNull<FloatieToolStripItem>(nameof(Items));
            // Keys travel as their int flag value. For example, Keys.Control | Keys.S is 0x20000 |
            // 0x53 = 131155, and that value casts back to the same combination.
            ShortcutKeys = (Keys)reader.ReadInt32(nameof(ShortcutKeys));
            Enabled = reader.ReadBoolean(nameof(Enabled));
            Visible = reader.ReadBoolean(nameof(Visible));
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Name), Name);
            writer.Write(nameof(Text), Text);
            writer.Write(nameof(ToolTipText), ToolTipText);
            writer.WriteObjectIfNotNull(nameof(Image), Image);
            writer.Write(nameof(Type), (int)Type);
            writer.WriteDataPipeObjectArrayIfNotNull(nameof(Items), Items);
            writer.Write(nameof(ShortcutKeys), (int)ShortcutKeys);
            writer.Write(nameof(Enabled), Enabled);
            writer.Write(nameof(Visible), Visible);
        }
    }
}
