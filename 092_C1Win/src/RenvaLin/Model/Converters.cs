// The type converters the Gantt view's classes name in their TypeConverter attributes, written from those
// attributes (no part declares them): like the view's other object converters (BaseWorkWeekConverter,
// ProgressLineConverter, ...), each expands the object's properties in a property grid and shows it by its
// type's short name.
namespace C1.Win.RenvaLin
{
	internal class CustomCalendarConverter : GenericExpandableConverter { }
	internal class CustomFieldGroupConverter : GenericExpandableConverter { }
	internal class PredecessorConverter : GenericExpandableConverter { }
	internal class ResourceConverter : GenericExpandableConverter { }
	internal class StatusGroupConverter : GenericExpandableConverter { }
	internal class TimescaleConverter : GenericExpandableConverter { }
	internal class WorkWeekConverter : GenericExpandableConverter { }
	internal class DateRangeFilterConverter : GenericExpandableConverter { }
	internal class BaseTestOperatorConverter : GenericExpandableConverter { }
}
