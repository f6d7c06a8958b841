using System.Collections.Generic;
using System.ComponentModel;

// The interfaces, event data and enums that the controls name and no part declares, written from their callers:
// the controls implement the interfaces and nothing calls a member through them.
namespace C1.Web.Mvc
{
    /// <summary>
    /// The quiet zone (margins) of a barcode.
    /// </summary>
    public interface IQuietZone
    {
    }

    /// <summary>
    /// A component that extends another control (an extender).
    /// </summary>
    public interface IExtender
    {
    }

    /// <summary>
    /// A control with a drop-down part.
    /// </summary>
    public interface IDropDown
    {
    }

    /// <summary>
    /// A chart that animates its plot.
    /// </summary>
    public interface IAnimatable
    {
    }

    /// <summary>
    /// A tile or a group of a split layout.
    /// </summary>
    public interface ISplitLayoutItem
    {
    }

    /// <summary>
    /// The data of an update that a handler can cancel.
    /// </summary>
    internal class UpdatingCancelEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// The data source of a control: a collection view service that holds the data or reads it from the server.
    /// </summary>
    public interface IItemsSource<T>
    {
        IEnumerable<T> SourceCollection { get; }

        string ReadActionUrl { get; }

        string CreateActionUrl { get; }

        string UpdateActionUrl { get; }

        string DeleteActionUrl { get; }

        string BatchEditActionUrl { get; }

        IList<SortDescription> SortDescriptions { get; }

        IList<GroupDescription> GroupDescriptions { get; }

        // the FlexSheet's bound sheet turns the server read off on the source it makes
        bool DisableServerRead { get; set; }
    }

    /// <summary>
    /// The shape of a radial gauge's needle; only the value that the gauge names.
    /// </summary>
    public enum NeedleShape
    {
        None = 0
    }
}
