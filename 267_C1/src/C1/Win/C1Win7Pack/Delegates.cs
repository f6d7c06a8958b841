namespace C1.Win.C1Win7Pack
{
    /// <summary>
    /// Represents the method that handles rejected jump list items.
    /// </summary>
    public delegate void JumpItemsRejectedEventHandler(object sender, JumpItemsRejectedEventArgs e);

    /// <summary>
    /// Represents the method that handles jump list items removed by the user.
    /// </summary>
    public delegate void JumpItemsRemovedEventHandler(object sender, JumpItemsRemovedEventArgs e);

    /// <summary>
    /// Represents the method that handles a button click in a task dialog.
    /// </summary>
    public delegate void TaskDialogButtonClickEventHandler(object sender, TaskDialogButtonClickEventArgs e);

    /// <summary>
    /// Represents the method that handles a hyperlink click in a task dialog.
    /// </summary>
    public delegate void TaskDialogHyperlinkClickEventHandler(object sender, TaskDialogHyperlinkClickEventArgs e);

    /// <summary>
    /// Represents the method that handles a timer tick of a task dialog.
    /// </summary>
    public delegate void TaskDialogTimerTickEventHandler(object sender, TaskDialogTimerTickEventArgs e);

    /// <summary>
    /// Represents the method that handles a click on a thumb bar button.
    /// </summary>
    public delegate void ThumbButtonEventHandler(object sender, ThumbButtonEventArgs e);
}
