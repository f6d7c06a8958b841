/*
 * Shows the combo box's items in a table view. It also forwards hardware key commands to the combo
 * box, and can become first responder or take focus so those commands reach it.
 */
using Foundation;
using UIKit;

using C1.CollectionView;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    internal class ComboBoxDropDownView : UITableView
    {
        internal string _simpleIdentifier;
        internal C1ComboBox ComboBox { get; set; }
        internal UIColor TextColor { get; set; }

        #region Constructors
        internal ComboBoxDropDownView()
        {
            _simpleIdentifier = "SimpleIdentifier";
            Editing = false;
        }
        #endregion constructors

        internal void SetTextColor(UIColor color)
        {
            TextColor = color;
            ReloadData();
        }

        /// <summary>
        /// Binds a new TableViewSource to ComboBox.CollectionView and reloads the rows. ComboBox
        /// must be set before this call.
        /// </summary>
        internal void SetSource(ICollectionView<object> collectionView)
        {
            var source = new TableViewSource(this)
            {
                ItemsSource = ComboBox.CollectionView,
            };
            source._comboBox = ComboBox;
            Source = source;
            ReloadData();
        }

        public override UIKeyCommand[] KeyCommands
        {
            get
            {
                return ComboBox.GetCommands();
            }
        }

        /// <summary>
        /// Exported under the Objective-C selector "OnKeyDown:", so key commands that name that
        /// selector can reach this method.
        /// </summary>
        [Export("OnKeyDown:")]
        void OnKeyDown(UIKeyCommand cmd)
        {
            ComboBox.ProcessKeyboardHandling(cmd.GetKey());
        }

        public override bool CanBecomeFirstResponder
        {
            get { return true; }
        }

        public override bool CanBecomeFocused
        {
            get { return true; }
        }
    }
}
