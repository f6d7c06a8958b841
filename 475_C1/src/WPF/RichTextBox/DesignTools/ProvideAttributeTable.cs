/*
 * Builds the design-time metadata table for the rich text box control, naming every target type by
 * its full name string rather than by a Type reference. Each read of AttributeTable creates a new
 * builder and fills it with the generated toolbox and per-property description entries. It then
 * calls AttributeTableHook to add hand-written entries to the same builder, and only after that
 * produces the table. The hook depends on Builder being set and must run before CreateTable, or
 * its entries would be missing or it would fail on a null builder. The class carries the empty
 * class-only AttributeTableGenerator attribute.
 */
using System;
using System.ComponentModel;
using C1.AttributeTableGenerator;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.WPF.RichTextBox.DesignTools
{
	[AttributeTableGenerator]
    public class ProvideAttributeTable : IProvideAttributeTable
	{
		/// <summary>
		/// Full type name of the control, used as the target of every entry for the control itself;
		/// it must match that type's full name exactly for those entries to apply to it.
		/// </summary>
		private const string C1RichTextBoxTypeId = "C1.WPF.RichTextBox.C1RichTextBox";

        /// <summary>
        /// Replaced on every read of AttributeTable and null until the first read; derived classes
        /// can read it, but only this class assigns it.
        /// </summary>
        protected AttributeTableBuilder Builder { get; private set; }

		/// <summary>
		/// Nothing is cached, so each get builds a fresh table: two reads produce two separate
		/// tables, each holding the full set of entries below.
		/// </summary>
		public AttributeTable AttributeTable
		{
            get
            {
                try
                {
                    // A new builder per call keeps entries from an earlier read from being added a
                    // second time to the next table.
                    Builder = new AttributeTableBuilder();
                    #region Auto-generated attribute table
                    // Type-level entries with no property name: they place the control in a
                    // toolbox category and make it visible in the toolbox.
                    Builder.AddCustomAttributes(C1RichTextBoxTypeId, new ToolboxCategoryAttribute("VelteNor", true));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, ToolboxBrowsableAttribute.Yes);
				    // Type-level description for the control; the entries that follow pass a
				    // property name as the second argument, so each description attaches to that
				    // one property and shows as its help text in the property window.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, new DescriptionAttribute("Powerful rich text editor that allows you to load, edit, and save formatted text as HTML documents."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ViewManager", new DescriptionAttribute("Gets the  currently used by this ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "DocumentHistory", new DescriptionAttribute("Gets the  associated with current , used for undoing and redoing actions."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Text", new DescriptionAttribute("Gets or sets the text inside the  of the ."));
				    // Selection also gets a serialization-hidden entry in AttributeTableHook, so
				    // it ends up with both a description and that setting.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Selection", new DescriptionAttribute("Gets or sets the  selected in the 's document."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "EditRanges", new DescriptionAttribute("Gets the editable ranges in selection."));
				    // Only the control's Html property is described here; the Html property hidden
				    // in AttributeTableHook belongs to C1TextRange, a different type.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Html", new DescriptionAttribute("Gets or sets the content of the  in HTML format."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "NavigationMode", new DescriptionAttribute("Indicates when the  event is fired."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ClipboardMode", new DescriptionAttribute("Indicates how the  uses the clipboard."));
				    // SelectionStart, SelectionLength and SelectedText describe the selection as
				    // character positions and text, next to the Selection entry above.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SelectionStart", new DescriptionAttribute("Gets or sets the starting position of the text selected in the rich text box."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SelectionLength", new DescriptionAttribute("Gets or sets the number of characters in the current selection in the rich text box."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SelectedText", new DescriptionAttribute("Gets or sets the content of the current selection in the rich text box."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "StyleOverrides", new DescriptionAttribute("Gets the collection of  associated with this ."));
				    // Painters receives three entries in all: this description, plus
				    // serialization-hidden and non-browsable entries in AttributeTableHook, so it
				    // stays out of the property window even though it has a description.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Painters", new DescriptionAttribute("Gets the collection of  associated with this ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SpellChecker", new DescriptionAttribute("Gets or sets the  used for as-you-type spell checking."));
				    // The editing-behavior properties from IsReadOnly through DisableSelection get
				    // only a description; none of them has a serialization or browsability entry
				    // in this file.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "IsReadOnly", new DescriptionAttribute("Gets or sets whether the user is allowed to modify the text in the control."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HideSelection", new DescriptionAttribute("Gets or sets whether the control should highlight the selection when not in focus."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "IsFocused", new DescriptionAttribute("Returns true if the control has the focus."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "TextWrapping", new DescriptionAttribute("Gets or sets whether the control should wrap the text to fit its width."));
				    // Scrolling and size measurements from here through ViewportHeight are only
				    // described, so they keep the designer's default visibility and serialization.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HorizontalScrollBarVisibility", new DescriptionAttribute("Gets or sets a value that indicates whether a horizontal  should be displayed."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "VerticalScrollBarVisibility", new DescriptionAttribute("Gets or sets a value that indicates whether a horizontal  should be displayed."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "AcceptsReturn", new DescriptionAttribute("Gets or sets a value that indicates how the text editing control responds when the user presses the ENTER key."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SelectionBackground", new DescriptionAttribute("Gets or sets the brush used to fill the background of the selected text."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "SelectionForeground", new DescriptionAttribute("Gets or sets the brush used to fill the foreground of the selected text."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ReturnMode", new DescriptionAttribute("Gets or sets a value of  that indicates how the  handles the Return key."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "AcceptsTab", new DescriptionAttribute("Gets or sets whether tabs are accepted."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "TabSize", new DescriptionAttribute("Gets or sets the size of a tab character in spaces."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HideCaret", new DescriptionAttribute("Gets or sets whether the caret is hidden."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "DisableSelection", new DescriptionAttribute("Gets or sets whether text selection is disabled."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ComputedHorizontalScrollBarVisibility", new DescriptionAttribute("Gets or sets a value that indicates whether the horizontal  is visible."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ComputedVerticalScrollBarVisibility", new DescriptionAttribute("Gets or sets a value that indicates whether the vertical  is visible."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HorizontalOffset", new DescriptionAttribute("Gets or sets a value that indicates the horizontal offset of the scrolled content."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "VerticalOffset", new DescriptionAttribute("Gets or sets a value that indicates the vertical offset of the scrolled content."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ScrollableWidth", new DescriptionAttribute("Gets or sets a value that represents the vertical size of the area that can be scrolled. The difference between the width of the extent and the width of the viewport."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ScrollableHeight", new DescriptionAttribute("Gets or sets a value that represents the horizontal size of the area that can be scrolled. The difference between the height of the extent and the height of the viewport."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ExtentWidth", new DescriptionAttribute("Gets or sets the horizontal size of all the content for display in the ;."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ExtentHeight", new DescriptionAttribute("Gets or sets the vertical size of all the content for display in the ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ViewportWidth", new DescriptionAttribute("Gets or sets a value that contains the horizontal size of the viewable content."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ViewportHeight", new DescriptionAttribute("Gets or sets a value that contains the vertical size of the viewable content."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Document", new DescriptionAttribute("Gets or sets the  for the ."));
				    // ViewMode is also offered as an editable property in the General smart-tag
				    // group of the suggested action provider registered in AttributeTableHook.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ViewMode", new DescriptionAttribute("Gets or sets the  of the ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "PrintTemplate", new DescriptionAttribute("Gets or sets the  used to present the  in print mode."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "PrintPageLayout", new DescriptionAttribute("Gets or sets the layout used for the pages when  is ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Zoom", new DescriptionAttribute("Gets or sets a zoom value applied to the contents of the ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "PrintPanelTemplate", new DescriptionAttribute("Gets or sets the  used for the panel containing the pages in print view mode."));
				    // HtmlFilter is also marked serialization-hidden in AttributeTableHook, so the
				    // designer does not write a value for it into markup.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HtmlFilter", new DescriptionAttribute("Gets or sets the  used by this  to serialize and deserialize from HTML."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "PageNumber", new DescriptionAttribute("Gets or sets the page number for the currently displayed page."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "PageCount", new DescriptionAttribute("Gets or sets the current number of display pages for the content hosted by the ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ScrollBarStyle", new DescriptionAttribute("Gets or sets the Style used by the two ScrollBar controls contained in the default template."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "UIContainerResizeTemplate", new DescriptionAttribute("Gets or sets the  that generates the thumbs for resizing ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "CaretBrush", new DescriptionAttribute("Gets or sets the brush of blinking cursor of the ."));
				    // The remaining entries describe appearance and input options; each call adds
				    // one description to one named property of the control.
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "DefaultParagraphMargin", new DescriptionAttribute("Gets or sets the default outer margin of a  element."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Placeholder", new DescriptionAttribute("Gets or sets the placeholder text shown when there is not text in the control."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "AutoFormatHyperlinks", new DescriptionAttribute("Gets or sets a value that indicates whether url strings would be converted to hyperlink when the user presses the ENTER or SPACE key."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "AutoCapitalizationMode", new DescriptionAttribute("Gets or sets a value of  that indicates how the  handles the auto capitalization."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "LineNumberMode", new DescriptionAttribute("Gets or sets the line-number mode of the ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "ValidationDecoratorStyle", new DescriptionAttribute("Gets or sets the style that is applied to the inner ."));
				    Builder.AddCustomAttributes(C1RichTextBoxTypeId, "MouseOverBorderBrush", new DescriptionAttribute("Gets or sets the  used to highlight the border of the control when it has the mouse over."));
                    #endregion
				          
                    // Runs after the generated region so the hand-written entries go into the same
                    // builder before the table is created.
                    AttributeTableHook();
                    // Produces the table from every entry added above, both generated and
                    // hand-written.
                    return Builder.CreateTable();
                }
                catch (Exception)
                {
					// A bare throw rethrows the original exception with its stack trace, so a
					// failure while building reaches the designer unchanged.
					throw;
                }
            }
		}

		/// <summary>
		/// Adds entries that the generated region does not produce; it is private and called only
		/// from the AttributeTable getter, after Builder has been assigned.
		/// </summary>
		private void AttributeTableHook()
		{
			#region User may update the generated table manually
			#endregion

            // Hides document-model properties from designer serialization so their values are not
            // written into markup; these entries target types other than the control, each named
            // by its full type name.
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.BeldaTor", "FragmentRange", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextRange", "Fragment", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextRange", "Html", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextElement", "Style", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			// Hides three of the control's own properties from serialization; each already has a
			// description from the generated region.
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Selection", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, "HtmlFilter", new[] { DesignerSerializationVisibilityAttribute.Hidden });
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Painters", new[] { DesignerSerializationVisibilityAttribute.Hidden });

			// Add smart tag (item initializer) to customize default properties/behaviours
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, new FeatureAttribute(typeof(RichTextBoxItemInitializer)));
			// Also hides Painters from the property window, in addition to hiding it from
			// serialization above.
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, "Painters", new[] { BrowsableAttribute.No });

            // Add action list to the components.
            Builder.AddCustomAttributes(C1RichTextBoxTypeId, new FeatureAttribute(typeof(RichTextBoxSuggestedActionProvider)));

			// Associates a documentation address with the control type for the designer's help.
			Builder.AddCustomAttributes(C1RichTextBoxTypeId, new DocumentationAttribute("https://developer.soldenix.com/veltenor/docs/wpf/online-richtextbox/overview.html"));
		}
	}
}
