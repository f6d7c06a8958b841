#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Represents the method that handles a PageAdded event.
    /// </summary>
    /// <param name="sender">
    /// The object that raised the event.
    /// </param>
    /// <param name="e">
    /// The event data.
    /// </param>
    public delegate void RtfPageAddedHandler(object sender, RtfPageAddedArgs e);
}
