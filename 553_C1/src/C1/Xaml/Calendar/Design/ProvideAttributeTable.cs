/*
 * Supplies designer metadata for C1Calendar when the base attribute table calls the hook. The
 * class gets an initializer feature and a default event, and individual properties get categories,
 * editors, browsability and a type converter. The date and date-collection properties use the
 * empty inline editor. Several style and template properties are marked advanced, WorkDays is
 * hidden, and FirstDayOfWeek parses day names through DayOfWeekConverter.
 */
using System.ComponentModel;
using C1.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

namespace C1.Xaml.Calendar.Design
{
	/// <summary>
	///     Registers design-time attributes for classes defined in the assembly.
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			this.Main("C1Calendar");
			this.AddCustomAttributes("C1Calendar",
				new FeatureAttribute(typeof(C1CalendarInitializer)));
			this.AddCustomAttributes("C1Calendar",
				new DefaultEventAttribute("SelectedDateChanged"));

			// Each of these three attribute instances is shared by every property it is added to
			// below.
			var browsable = new BrowsableAttribute(false);
			var commonCategory = new CategoryAttribute("Common Properties");
			var advancedBrowsing = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

			// The date and collection properties get the Common Properties category plus the
			// EmptyEditor, whose inline template comes from the shared design resources.
			this.AddCustomAttributes("C1Calendar", "MaxDate",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			this.AddCustomAttributes("C1Calendar", "MinDate",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			this.AddCustomAttributes("C1Calendar", "SelectedDate",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			this.AddCustomAttributes("C1Calendar", "DisplayDate",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			this.AddCustomAttributes("C1Calendar", "SelectedDates",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			this.AddCustomAttributes("C1Calendar", "BoldedDates",
				commonCategory,
				PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor))
			);
			// EditorBrowsableState.Advanced marks these style and template properties as advanced
			// rather than common.
			this.AddCustomAttributes("C1Calendar", "ButtonStyle", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DaySlotStyle", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DayOfWeekSlotStyle", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DayOfWeekSlotTemplate", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DayOfWeekSlotTemplateSelector", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DaySlotTemplate", advancedBrowsing);
			this.AddCustomAttributes("C1Calendar", "DaySlotTemplateSelector", advancedBrowsing);
			// BrowsableAttribute(false) keeps WorkDays out of the property grid.
			this.AddCustomAttributes("C1Calendar", "WorkDays", browsable);
			// Day names typed in the current culture or in English convert to DayOfWeek here. The
			// category for this property is added in a separate call further down.
			this.AddCustomAttributes("C1Calendar", "FirstDayOfWeek", new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)
				, new TypeConverterAttribute(typeof(DayOfWeekConverter))
			);
			this.AddCustomAttributes("C1Calendar", "DayOfWeekFormat", commonCategory);
			this.AddCustomAttributes("C1Calendar", "MonthHeaderFontFamily", commonCategory);
			this.AddCustomAttributes("C1Calendar", "MonthHeaderFontSize", commonCategory);
			this.AddCustomAttributes("C1Calendar", "FirstDayOfWeek", commonCategory);
			this.AddCustomAttributes("C1Calendar", "MaxSelectionCount", commonCategory);
			this.AddCustomAttributes("C1Calendar", "ShowMonthHeader", commonCategory);
			this.AddCustomAttributes("C1Calendar", "ShowWeekNumbers", commonCategory);
		}
	}
}
