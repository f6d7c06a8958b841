// Written from their callers (the web schedule MisaVia, its renderer, storages, commands and event args; no part holds
// them): the web controls' localized attributes and strings under the names the schedule imports, the views, week layouts and work-week option modes the schedule names, its event delegates, the commands a
// client callback runs, the storages' design-time link to their schedule and the kinds of storage changed.
namespace C1.Web.UI.Controls.MisaVia
{
    using C1.Web.UI.Controls.MisaVia.Common;

    /// <summary>The views of the schedule (sent to and from the client as numbers).</summary>
    public enum ScheduleViewEnum
    {
        DayView,
        WeekViewWorkWeek,
        WeekViewWeekVertical,
        WeekViewWeekHorizontal,
        MonthView
    }

    /// <summary>How the week views are offered.</summary>
    public enum DefaultWeekViewLayout
    {
        None,
        Vertical,
        VerticalAndHorizontal
    }

    /// <summary>The look of the week view.</summary>
    public enum WeekViewStyleEnum
    {
        Office2003,
        Office2007
    }

    /// <summary>How the work-week option is shown.</summary>
    public enum WorkWeekOptionMode
    {
        ShowAsButtonGroup,
        ShowAsRadioButton
    }

    public delegate void BeforeAppointmentCreateEventHandler(object sender, CancelableAppointmentEventArgs e);

    public delegate void BeforeAppointmentDeleteEventHandler(object sender, CancelableAppointmentEventArgs e);

    public delegate void BeforeAppointmentUpdateEventHandler(object sender, CancelableAppointmentEventArgs e);

    public delegate void BeforeViewChangeEventHandler(object sender, CancelableBeforeViewChangeEventArgs e);

    public delegate void CustomClientCallEventHandler(object sender, CustomClientCallEventArgs e);

    /// <summary>A command of a client callback: its result is the text sent back.</summary>
    internal interface ICommand
    {
        string Execute();
    }

    /// <summary>A command on a schedule.</summary>
    internal abstract class CommandBase : ICommand
    {
        protected CommandBase(MisaVia control)
        {
            Control = control;
        }

        protected MisaVia Control { get; private set; }

        public abstract string Execute();
    }

    /// <summary>A storage's link to the schedule that holds it (for its designers).</summary>
    public interface IWebScheduleDesignSupport
    {
        MisaVia GetParentSchedule();
    }
}

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
    /// <summary>The storage whose data changed.</summary>
    internal enum StorageChangedId
    {
        AppointmentStorage,
        CategoryStorage,
        ContactStorage,
        LabelStorage,
        ResourceStorage,
        StatusStorage
    }
}

namespace C1.Util.Localization
{
    /// <summary>A description of the web schedule looked up by its key (the web controls' localized attribute).</summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Web.UI.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string defaultValue) : base(key, defaultValue) { }
    }

    /// <summary>The web controls' localized strings, as the web schedule names them.</summary>
    internal static class C1Localizer
    {
        internal static string GetString(string key)
        {
            return C1.Web.UI.Localization.C1Localizer.GetString(key);
        }
    }

    /// <summary>A category of the web schedule's properties.</summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Web.UI.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string name) : base(name) { }
    }
}
