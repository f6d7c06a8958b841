using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Xml;
using C1.Win.NormeRel.Internal;
using ContentAlignment = System.Drawing.ContentAlignment;
using System.Drawing.Text;

namespace C1.Win.NormeRel
{
    #region Public interface and enumerations
    /// <summary>
    /// <see cref="EditorMode"/> determines how <see cref="NormeRel"/> interacts with and displays a user and content.
    /// </summary>
    public enum EditorMode
    {
        /// <summary>
        /// User may edit content using mouse and keys in WYSIWYG mode (close to today's IE MSHTML output mode)
        /// </summary>
        Design,
        /// <summary>
        /// User may edit content using mouse and keyboard in textual mode. This includes textual XHTML code editing.
        /// </summary>
        Source,
        /// <summary>
        /// User may not edit anything and sees live content as it is supposed look in final software.
        /// </summary>
        Preview
    }
    #endregion

    #region Editor HTML event delegates
    /// <summary>
    /// Emunerator of all possible win-forms HTML events recognized by the NormeRel.
    /// </summary>
    public enum HtmlEventTypes
    {
        /// <summary>
        /// Unknown is the first member and therefore the default value, 0, which this code gives to
        /// an event type that is not recognized.
        /// </summary>
        Unknown,
        Help, Click, DoubleClick, KeyDown, KeyUp, KeyPress,
        MouseDown, MouseUp, MouseMove, MouseOver, MouseOut,
        ReadyState, BeforeUpdate, AfterUpdate, RowExit, RowEnter,
        DragStart, SelectStart, ErrorUpdate, ContextMenu, Stop,
        RowsDelete, RowInserted, CellChange, PropertyChange,
        DatasetChanged, DataAvailable, DatasetComplete,
        BeforeEditFocus, SelectionChange, ControlSelect,
        MouseWheel, FocusIn, FocusOut, Activate, Deactivate,
        BeforeActivate, BeforeDeactivate
    }

    /// <summary>
    /// Windows.Forms HTML event handler delegate.
    /// </summary>
    /// <param name="sender">Event originator.</param>
    /// <param name="e">HTML event data.</param>
    public delegate void HtmlEventEventHandler(object sender, HtmlEventEventArgs e);
    #endregion

    #region Design-time Dialogs
    /// <summary>
    /// Identifies the built-in dialogs the editor can show.
    /// </summary>
    public enum DialogType
    {
        NewTable, Image, FlashMovie, Hyperlink, Bookmark, Find, Replace, Format, PageSetup
    }
    #endregion

    #region Private interface
    /// <summary>
    /// Event handler delegate for document change events.
    /// </summary>
    /// <param name="sender">Event originator.</param>
    /// <param name="e">Event data.</param>
    internal delegate void DocumentChangedEventHandler(object sender, DocumentChangedEventArgs e);
    #endregion

    /// <summary>
    /// Raised before the editor switches between modes, with the data in BeforeModeChangeEventArgs.
    /// </summary>
    public delegate void BeforeModeChangeEventHandler(object sender, BeforeModeChangeEventArgs e);

    /// <summary>
    /// Flags enum, so values combine with bitwise OR. Each member takes its own bit, and Any is the
    /// union of all of them, 15.
    /// </summary>
    [System.Flags]
    public enum C1StyleType
    {
        /// <summary>
        /// Used for setting style at the level of the character.
        /// </summary>
        Character = 1,
        /// <summary>
        /// Whole paragraph style.
        /// </summary>
        Paragraph = 2,
        /// <summary>
        /// Table is given the third bit, 4.
        /// </summary>
        Table = 4,
        List = 8,
        /// <summary>
        /// All style levels.
        /// </summary>
        Any = Character | Paragraph | Table | List
    }

    /// <summary>
    /// Determines which part of word to moove.
    /// </summary>
    public enum MoveUnit
    {
        /// <summary>
        /// Character is the first member and therefore the default value, 0.
        /// </summary>
        Character,
        StartOfWord,
        EndOfWord
    }
    #region IView
    /// <summary>
    /// Interface to get common resources and commands for editor views.
    /// </summary>
    internal interface IView
    {
        /// <summary>
        /// Aggregator for command executing.
        /// </summary>
        /// <param name="command">String with command name.</param>
        void ExecuteCommand(string command);
    }
    #endregion

    #region Styles
    #region ICheckForStyleBehaviour
    /// <summary>
    /// Hooks around a check over XML nodes; AfterCheck receives the combined result.
    /// </summary>
    internal interface ICheckForStyleBehaviour
    {
        void BeforeCheck();
        bool CheckForStyle(XmlNode node);
        void AfterCheck(bool isApplied);
    }
    #endregion

    /// <summary>
    /// Hooks called while a style is applied to XML nodes. StyleApplying can change the action
    /// through its ref parameter, and OnValidate can change the validation result.
    /// </summary>
    internal interface IApplyStyleBehaviour
    {
        void BeforeApplying();
        /// <summary>
        /// The action chosen here is what StyleApplied receives for the same node.
        /// </summary>
        void StyleApplying(XmlNode node, ref ApplyStyleAction action);
        void StyleApplied(XmlNode node, ApplyStyleAction action);
        void OnValidate(ref bool validate);
        void AfterApplying();
    }
    #endregion
}

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// XHTML is the first member and therefore the default value, 0.
    /// </summary>
    internal enum DocumentFormat { XHTML, RTF }

    internal enum HtmlSizeType
    {
        Pixel,
        Percent
    }

    internal delegate void CustomSelectionChangeEventHandler( object sender, CustomSelectionChangeEventArgs e );

    internal delegate void GotoErrorEventHandler(object sender, GotoErrorEventArgs e);

    /// <summary>
    /// Relative position of one element to another; Unsupported is for positions this enum does not
    /// describe.
    /// </summary>
    internal enum ElementComparePosition
    {
        Equal,
        Right,
        Left,
        Parent,
        Child,
        Unsupported
    }

    /// <summary>
    /// Default is the first member and therefore the default value, 0.
    /// </summary>
    public enum D2HWebBrowserModes
    {
        Default,
        DownloadOnly,
        ShowAllMedia,
        ShowImages
    }

    internal enum DragStates
    {
        Enter,
        Over,
        Leave,
        Drop
    }
}
