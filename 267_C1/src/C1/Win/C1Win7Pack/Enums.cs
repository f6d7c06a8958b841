using System;

namespace C1.Win.C1Win7Pack
{
    /// <summary>
    /// Describes the progress state of a taskbar button.
    /// The progress bar can be used to report a progress on a current operation without displaying a progress bar.
    /// The progress bar has several different states that describe the status of the current operation:
    /// <list type="bullet">
    /// <listheader>
    /// <term>Value</term>
    /// <description>Description</description>
    /// </listheader>
    /// <item>
    /// <term><see cref="TaskbarProgressState.Indeterminate"/></term>
    /// <description>A moving chunk is displayed to show activity.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TaskbarProgressState.Normal"/></term>
    /// <description>A typical progress bar. Shown in green.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TaskbarProgressState.Error"/></term>
    /// <description>The progress indicator switches to an error mode. Shown in red.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TaskbarProgressState.Paused"/></term>
    /// <description>The progress indicator switches to a paused mode. Shown in yellow.</description>
    /// </item>
    /// </list>
    /// </summary>
    public enum TaskbarProgressState
    {
        /// <summary>
        /// Displays a moving chunk of a progress bar.
        /// </summary>
        Indeterminate = 0x1,

        /// <summary>
        /// Display a progress bar in a green color that indicates progress of an operation.
        /// </summary>
        Normal = 0x2,

        /// <summary>
        /// Displays a progress bar in red color.
        /// </summary>
        Error = 0x4,

        /// <summary>
        /// Displays a progress bar in yellow (signifying a warning).
        /// </summary>
        Paused = 0x8
    }

    /// <summary>
    /// Indicates a reason why a taskbar jump item was rejected by Windows.
    /// </summary>
    public enum JumpItemRejectionReason
    {
        /// <summary>
        /// The taskbar jump has rejected the item because there are no custom categories enabled.
        /// Adding a <see cref="JumpListCustomCategory"/> object to the <see cref="ApplicationJumpList.CustomCategories"/> property will solve this issue.
        /// </summary>
        CustomCategoriesDisabled,

        /// <summary>
        /// The taskbar jump item's configuration is invalid, or the type of the item that has been added is not supported.
        /// </summary>
        InvalidItem,

        /// <summary>
        /// The item has not been assigned to a valid custom category.
        /// You can create a custom category, and add it to the <see cref="ApplicationJumpList.CustomCategories"/> property, and assign that item to the category you have created.
        /// </summary>
        NoCustomCategory,

        /// <summary>
        /// The item does not reference an appropriate registered file type or can't be opened by the corresponding registered application.
        /// For custom destination lists, the reason is, in general, that the file extension type and the application it tries to open by default aren't registered.
        /// </summary>
        NoRegisteredHandler,

        /// <summary>
        /// A user had removed an item.
        /// </summary>
        RemovedByUser,
    }

    /// <summary>
    /// Describes a set of categories that can be added to a <see cref="ApplicationJumpList"/> instance.
    /// </summary>
    public enum JumpListKnownCategory
    {
        /// <summary>
        /// Don't add any known category.
        /// </summary>
        Neither,

        /// <summary>
        /// When the jump list is refreshed, the recently used files are appended to the jump items.
        /// </summary>
        Recent,

        /// <summary>
        /// When the jump list is refreshed, the frequently used files are appended to the jump items.
        /// </summary>
        Frequent
    }

    /// <summary>
    /// Describes the position of the known category of items in the Jump List. Set the position as part of jump list configuration.
    /// </summary>
    public enum KnownCategoryPosition
    {
        /// <summary>
        /// The known category list (recently or frequently used jump list items) will be placed before the custom categories.
        /// </summary>
        BeforeCustomCategories,

        /// <summary>
        /// The known category list (recently or frequently used jump list items) will be placed after the custom categories.
        /// </summary>
        AfterCustomCategories
    }

    /// <summary>
    /// Describes the state a program window will appear in when launched.
    /// Create a jump item that refers to an application or document. To link to an application or a document,
    /// see <see cref="FolderItem.FileOperation"/>. To specify an application, see <see cref="JumpTask.Arguments"/>.
    /// </summary>
    public enum ShellLinkShowCommand
    {
        /// <summary>
        /// Launch the program in a normal size state.
        /// </summary>
        ShowNormal = 1,
        /// <summary>
        /// Launch the program in a maximized state.
        /// </summary>
        ShowMaximized = 3,
        /// <summary>
        /// Launch the program in the background.
        /// </summary>
        ShowMinNoActive = 7
    }

    /// <summary>
    /// Describes the standard set of dialog buttons that a task dialog uses.
    /// </summary>
    [Flags]
    public enum TaskDialogCommonButtons
    {
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides no standard buttons.
        /// </summary>
        None = 0,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides an OK standard button.
        /// </summary>
        Ok = 0x0001,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides a Yes standard button.
        /// </summary>
        Yes = 0x0002,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides a No standard button.
        /// </summary>
        No = 0x0004,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides a Cancel standard button.
        /// </summary>
        Cancel = 0x0008,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides a Retry standard button.
        /// </summary>
        Retry = 0x0010,
        /// <summary>
        /// The <see cref="TaskDialog"/> instance provides a Close standard button.
        /// </summary>
        Close = 0x0020,
    }

    /// <summary>
    /// Describes the state of the progress bar in the task dialog while it is displayed.
    /// </summary>
    public enum TaskDialogProgressBarState
    {
        /// <summary>
        /// The progress bar will show as busy and the progress value will ignored.
        /// </summary>
        Indeterminate = 0x00,
        /// <summary>
        /// The progress state is normal and the bar will display based on the provided progress value property.
        /// </summary>
        Normal = 0x01,
        /// <summary>
        /// There is an error and the progress bar will show as error. The progress will continues to display the value given.
        /// </summary>
        Error = 0x02,
        /// <summary>
        /// Progress has paused and the progress bar will show as paused using the value given.
        /// </summary>
        Paused = 0x03,
    }

    /// <summary>
    /// Specifies the information about which button the user has clicked in the Task Dialog.
    /// </summary>
    public enum TaskDialogResult
    {
        /// <summary>
        /// No button was clicked.
        /// </summary>
        None,
        /// <summary>
        /// The OK button was clicked.
        /// </summary>
        Ok,
        /// <summary>
        /// The Cancel button was clicked.
        /// </summary>
        Cancel,
        /// <summary>
        /// The Retry button was clicked.
        /// </summary>
        Retry,
        /// <summary>
        /// The Yes button was clicked.
        /// </summary>
        Yes,
        /// <summary>
        /// The No button was clicked.
        /// </summary>
        No,
        /// <summary>
        /// The Close button was clicked.
        /// </summary>
        Close,
        /// <summary>
        /// A custom button was clicked.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Specifies the position of the Task Dialog when shown as a dialog box.
    /// </summary>
    public enum TaskDialogStartPosition
    {
        /// <summary>
        /// The Task Dialog is positioned at the center of the screen.
        /// </summary>
        CenterScreen,
        /// <summary>
        /// The Task Dialog is positioned at the center of the parent control.
        /// </summary>
        CenterOwner
    }

    /// <summary>
    /// Defines a set of standard icon identifiers that can be associated with a Task Dialog. 
    /// </summary>
    public enum TaskDialogCommonIcon
    {
        /// <summary>
        /// No icon is displayed in the Task Dialog.
        /// </summary>
        None,

        /// <summary>
        /// An error icon is displayed.
        /// </summary>
        Error = 0xFFFE,
        /// <summary>
        /// A warning icon is displayed.
        /// </summary>
        Warning = 0xFFFF,
        /// <summary>
        /// An information icon is displayed.
        /// </summary>
        Information = 0xFFFD,
        /// <summary>
        /// A shield icon is displayed.
        /// </summary>
        Shield = 0xFFFC,
        /// <summary>
        /// A shield icon is displayed. The icon has a yellow background, indicating an error.
        /// </summary>
        ShieldError = 0xFFF9,
        /// <summary>
        /// A shield icon is displayed. The icon has a yellow background, indicating a warning.
        /// </summary>
        ShieldWarning = 0xFFFA,
        /// <summary>
        /// A shield icon is displayed. The icon has a green background, indicating a success.
        /// </summary>
        ShieldOK = 0xFFF8
    }
}
