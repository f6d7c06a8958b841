// What an input field tells about itself where it is exported as a form field (015's input fragment writes it in
// its metafile record; 019's text, combo box and radio button fields override it): its value (a text field's
// text; a field with no text value, its checked state), the other information (a list's items, joined by \x01),
// whether it draws a border of its own, its checked state as text, its radio group. The defaults of 519's
// RenderInputBase (made partial). Written from those callers. And the control the preview shows over the field
// (106's RenderInputLink.InitControl), its style resolved in the field's first fragment.
namespace C1.FenleVel
{
    public abstract partial class RenderInputBase
    {
        /// <summary>A control that stands for the field in a preview, its style resolved in the context of the
        /// field's first fragment (none before the layout).</summary>
        public System.Windows.Forms.Control CreateControl()
        {
            return CreateControl(FirstFragment);
        }

        /// <summary>The field's value as exported: by default its checked state (a field with no text).</summary>
        internal virtual string GetFieldValue(RenderFragment fragment)
        {
            return GetCheckedText(fragment);
        }

        /// <summary>The items of a list field joined by \x01; none by default.</summary>
        internal virtual string GetItemsText(RenderFragment fragment)
        {
            return string.Empty;
        }

        /// <summary>Whether the field draws its own border; none by default.</summary>
        internal virtual bool ShowsBorder(RenderFragment fragment)
        {
            return false;
        }

        /// <summary>A check or radio field's state as text ("True"/"False"); none by default.</summary>
        internal virtual string GetCheckedText(RenderFragment fragment)
        {
            return string.Empty;
        }

        /// <summary>The radio group the field belongs to; -1 (none) by default.</summary>
        internal virtual int GetGroupIndexValue(RenderFragment fragment)
        {
            return -1;
        }
    }
}
