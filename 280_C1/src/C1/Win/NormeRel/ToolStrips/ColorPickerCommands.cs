/*
 * Keeps a static table that maps each color-picker toolbar command to its label, tooltip, image
 * key, a delegate that applies the picked color to the editor's selection, and a delegate that
 * decides whether the command is enabled. The static constructor fills the table once, and
 * InitializeColorPicker, CanExecuteColorCommand and ExecuteColorCommand then look entries up by
 * command value. Each applier wraps its edits in an editor transaction that is committed on
 * success and rolled back on an exception, so one color choice becomes one change. For the fore
 * and back color commands, Color.Empty means removing the color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Resources;


namespace C1.Win.NormeRel.ToolStrips
{
    internal static class ColorPickerCommands
    {      
        /// <summary>
        /// Decides whether a color command may run for the given editor; an entry with a null check
        /// counts as always enabled.
        /// </summary>
        private delegate bool ColorEnabledCheck(NormeRel editor);

        /// <summary>
        /// Writes the picked color into the editor's current selection; ExecuteColorCommand passes
        /// the color on as it received it, including Color.Empty.
        /// </summary>
        private delegate void ColorApplier(NormeRel editor, Color color);

        /// <summary>
        /// One entry of the command table; all five values are set by the constructor and only read
        /// afterwards.
        /// </summary>
        private class ColorCommandInfo
        {
            private readonly string text;

            private readonly string tooltip;

            private readonly string imageKey;
            private readonly ColorEnabledCheck enabledCheck;
            private readonly ColorApplier applier;

            public ColorCommandInfo(string text, string tooltip, string imageKey,
                       ColorApplier applier, ColorEnabledCheck enabledCheck)
            {
                this.text = text;
                this.tooltip = tooltip;
                this.imageKey = imageKey;
                this.enabledCheck = enabledCheck;
                this.applier = applier;
            }

            public string Text
            {
                get
                {
                    return this.text;
                }
            }

            public string Tooltip
            {
                get
                {
                    return this.tooltip;
                }
            }

            public string ImageKey
            {
                get
                {
                    return this.imageKey;
                }
            }

            public ColorEnabledCheck EnabledCheck
            {
                get
                {
                    return this.enabledCheck;
                }
            }

            public ColorApplier Applier
            {
                get
                {
                    return this.applier;
                }
            }
        }

        /// <summary>
        /// Keyed by CommandColorPicker and written only by Register during the static constructor;
        /// the indexer returns null for a command that was never registered, which the lookup
        /// methods turn into exceptions.
        /// </summary>
        private static Hashtable commands;

        static ColorPickerCommands()
        {
            ColorPickerCommands.commands = new Hashtable();

            // None is registered with empty strings and null delegates, so it gets no image,
            // counts as always enabled, and executing it does nothing.
            ColorPickerCommands.Register(CommandColorPicker.None, "", "", "", null, null);
            ColorPickerCommands.Register(CommandColorPicker.ForeColor, "", Strings.ToolStrips.Style.ForeColorTooltip, "ToolStrip_ForeColor",
                new ColorApplier(ColorPickerCommands.ApplyForeColor), new ColorEnabledCheck(ColorPickerCommands.IsDesignMode));
            ColorPickerCommands.Register(CommandColorPicker.BackColor, "", Strings.ToolStrips.Style.BackColorTooltip, "ToolStrip_BackColor",
                new ColorApplier(ColorPickerCommands.ApplyBackColor), new ColorEnabledCheck(ColorPickerCommands.IsDesignMode));
            ColorPickerCommands.Register(CommandColorPicker.ParagraphBackColor, "", Strings.ToolStrips.Style.ParagraphBackColorTooltip,
                "ToolStrip_FillColor",
                new ColorApplier(ColorPickerCommands.ApplyParagraphBackColor), new ColorEnabledCheck(ColorPickerCommands.IsDesignMode));
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException on a duplicate key, so each command can be
        /// registered only once.
        /// </summary>
        private static void Register(CommandColorPicker command, string text, string tooltip, string imageKey,
                              ColorApplier applier, ColorEnabledCheck enabledCheck)
        {
            ColorPickerCommands.commands.Add(command, new ColorCommandInfo(text, tooltip, imageKey, applier, enabledCheck));
        }


        /// <summary>
        /// Shared enabled check of the three color commands: they are available only while the
        /// editor is in Design mode.
        /// </summary>
        private static bool IsDesignMode(NormeRel editor)
        {
            return (editor.Mode == EditorMode.Design);
        }

        /// <summary>
        /// Clears any existing text color first, both as a style and through RemoveFormatting on
        /// the C1TextRange, then sets the new one. Color.Empty stops after the removal, leaving the
        /// selection with no explicit color. ColorTranslator.ToHtml gives the CSS value, e.g. a
        /// known color such as Color.Red as its name and other colors as #RRGGBB.
        /// </summary>
        private static void ApplyForeColor(NormeRel editor, Color color)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                editor.Selection.RemoveStyle("color", null);
                Dictionary<string, string> styles = new Dictionary<string, string>();
                styles.Add("color", null);
                ((C1TextRange)editor.Selection).RemoveFormatting(styles, null);

                if (!color.IsEmpty)
                {
                    string str = ColorTranslator.ToHtml(color);
                    editor.Selection.ApplyStyle("color", str, C1StyleType.Character);
                }

                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        private static void ApplyBackColor(NormeRel editor, Color color)
        {
            editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
            try
            {
                // An empty color removes the character background; any other color is applied as a
                // character-level background-color in its HTML form.
                if (color.IsEmpty)
                {
                    editor.Selection.RemoveStyle("background-color", null);
                }
                else
                {
                    string str = ColorTranslator.ToHtml(color);
                    editor.Selection.ApplyStyle("background-color", str, C1StyleType.Character);
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Sets background-color on the paragraphs of the selection and, separately, on every
        /// caption element found among the tables the selection covers.
        /// </summary>
        private static void ApplyParagraphBackColor(NormeRel editor, Color color)
        {
            string str = ColorTranslator.ToHtml(color);
            editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);
            try
            {
                // Captions are collected before the paragraph style is applied, from the table
                // tags that GetTags returns for the selection.
                List<XmlNode> nodes = C1.Win.Xhtml.XmlNodeHelper.GetChildrenWithNames(editor.Selection.GetTags(C1StyleType.Table, true), new List<string>(new string[]
                {
					"caption"
				}));
                editor.Selection.ApplyStyle("background-color", str, C1StyleType.Paragraph);
                foreach (XmlNode node in nodes)
                {
                    XmlElement element = node as XmlElement;
                    string styleText = "background-color:" + str;
                    string attribute = element.GetAttribute("style");
                    // Merges the new declaration into the caption's existing style text so its
                    // other properties are kept; e.g. a caption styled with a color ends up with
                    // both that color and the new background-color.
                    StyleAttributeParser currentStyle = new StyleAttributeParser(attribute);
                    StyleAttributeParser addedStyle = new StyleAttributeParser(styleText);
                    foreach (string current in addedStyle.GetKeys())
                    {
                        currentStyle.SetValue(current, addedStyle.GetValue(current));
                    }
                    styleText = currentStyle.ToString();
                    // Writes the attribute only when the merged text differs, so a caption that
                    // already carries this color is left untouched.
                    if (attribute != styleText)
                    {
                        element.SetAttribute("style", styleText);
                    }
                }
                editor.CommitTransaction();
            }
            catch
            {
                // Unlike the other appliers, the exception is not rethrown after the rollback, so
                // the caller sees no error and the document stays as before.
                editor.RollbackTransaction();
            }
        }

        /// <summary>
        /// Throws NotImplementedException for a command missing from the table. Only commands with
        /// an image key get an image and a starting color; for None the image is cleared.
        /// </summary>
        internal static void InitializeColorPicker(C1ToolStripColorPicker picker, CommandColorPicker command)
        {
            ColorCommandInfo info = (ColorCommandInfo)ColorPickerCommands.commands[command];
            if (info == null)
            {
                throw new NotImplementedException(command.ToString());
            }
            if (info.ImageKey != "")
            {
                picker.ImageScaling = ToolStripItemImageScaling.None;
                picker.ImageAlign = ContentAlignment.MiddleCenter;
                picker.Image = ColorPickerCommands.GetBitmap(info.ImageKey);
                // Starting color from GetDefaultColor: red for ForeColor, yellow for the two
                // background commands.
                picker.InitColor(ColorPickerCommands.GetDefaultColor(command));
            }
            else
            {
                picker.Image = null;
            }
            picker.Text = info.Text;
            picker.ToolTipText = info.Tooltip;
        }

        /// <summary>
        /// A null editor gives false. A command missing from the table throws
        /// NotSupportedException, while a registered one without a check, such as None, is always
        /// enabled.
        /// </summary>
        internal static bool CanExecuteColorCommand(NormeRel editor, CommandColorPicker command)
        {
            if (editor != null)
            {
                ColorCommandInfo info = (ColorCommandInfo)ColorPickerCommands.commands[command];
                if (info == null)
                {
                    throw new NotSupportedException("This command is not supported");
                }
                if (info.EnabledCheck == null)
                {
                    return true;
                }
                return info.EnabledCheck(editor);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A null editor or a command without an applier, such as None, does nothing; otherwise the
        /// color goes to the applier as is.
        /// </summary>
        internal static void ExecuteColorCommand(NormeRel editor, Color color, CommandColorPicker command)
        {
            if (editor != null)
            {
                ColorCommandInfo info = (ColorCommandInfo)ColorPickerCommands.commands[command];
                if (info == null)
                {
                    throw new NotSupportedException("This command is not supported");
                }
                if (info.Applier != null)
                {
                    info.Applier(editor, color);
                }
            }
        }

        /// <summary>
        /// ResourceManager.GetObject returns null for an unknown name, and the cast then yields a
        /// null image.
        /// </summary>
        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)Resources.Resources.ResourceManager.GetObject(name);
        }

        /// <summary>
        /// Any command other than the three with images gets Color.Empty.
        /// </summary>
        private static Color GetDefaultColor(CommandColorPicker command)
        {
            CommandColorPicker picker = command;
            Color result;
            switch (picker)
            {
                case CommandColorPicker.ForeColor:
                    result = Color.Red;
                    break;
                case CommandColorPicker.BackColor:
                case CommandColorPicker.ParagraphBackColor:
                    result = Color.Yellow;
                    break;
                default:
                    result = Color.Empty;
                    break;
            }
            return result;
        }
    }
}
