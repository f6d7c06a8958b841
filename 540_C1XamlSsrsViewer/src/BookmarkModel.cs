/*
 * Exposes one outline node to XAML binding as a bookmark entry, styled by its nesting level. The
 * level sets the left margin, left rule, font size and font weight. A lazily built command sends
 * the node's link target to the owning viewer for navigation. RelayCommand is a small ICommand
 * that forwards Execute and CanExecute to the delegates it is given.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.ComponentModel;
using System.Windows.Input;

namespace C1.Xaml.SsrsViewer
{
    [Windows.UI.Xaml.Data.Bindable]
    class BookmarkModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Built on the first read of NavigateToCommand and reused after that, so every binding
        /// gets the same command instance.
        /// </summary>
        private RelayCommand _navigateToCommand;
        private C1SsrsViewer _viewer;
        private C1.Xaml.Document.OutlineNode _oNode;
        /// <summary>
        /// Nesting depth as passed in by the caller; all the styling properties below derive from
        /// it.
        /// </summary>
        private int _level;

        internal BookmarkModel(C1SsrsViewer viewer, C1.Xaml.Document.OutlineNode oNode, int level)
        {
            _viewer = viewer;
            _oNode = oNode;
            _level = level;
        }
        public RelayCommand NavigateToCommand
        {
            get
            {
                if (_navigateToCommand == null)
                    _navigateToCommand = new RelayCommand(async () =>
                    {
                        // The async lambda is converted to an Action, so Execute returns at the
                        // first await rather than when navigation finishes.
                        await _viewer.OpenLinkTarget(_oNode.LinkTarget);
                    });
                return _navigateToCommand;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Caption
        {
            get { return _oNode.Caption; }
        }
        public Thickness BorderMargin
        {
            // Indents 20 pixels per level, e.g. level 3 gives a left margin of 60.
            get { return new Thickness(_level * 20, 0, 0, 0); }
        }

        public Thickness BorderThickness
        {
            get
            {
                // Top-level entries get no border, and nested entries get a 1-pixel left rule.
                if (_level == 0)
                {
                    return new Thickness();
                }
                else
                {
                    return new Thickness(1, 0, 0, 0);
                }
            }
        }

        public double FontSize
        {
            get
            {
                // Level 0 (or below) uses 18, and every deeper level uses 16.
                if (_level <= 0)
                {
                    return 18;
                }
                else
                {
                    return 16;
                }
            }
        }
        public string FontWeight
        {
            get
            {
                // Levels 0 and 1 are bold, e.g. level 2 and deeper are normal.
                if (_level <= 1)
                {
                    return "Bold";
                }
                else
                {
                    return "Normal";
                }
            }
        }

        internal C1.Xaml.Document.C1LinkTargetBase LinkTarget
        {
            get
            {
                return _oNode.LinkTarget;
            }
        }

        public int Level
        {
            get { return _level; }
        }

        internal class RelayCommand : ICommand
        {
            private Action _execute;
            private Func<bool> _canExecute;

            public event EventHandler CanExecuteChanged;

            public RelayCommand(Action execute)
                : this(execute, null)
            {
            }

            public RelayCommand(Action execute, Func<bool> canExecute)
            {
                _execute = execute;
                _canExecute = canExecute;
            }
            public bool CanExecute(object parameter)
            {
                // With no predicate the command is always executable.
                return _canExecute == null ? true : _canExecute();
            }
            public void Execute(object parameter)
            {
                _execute();
            }

            public void RaiseCanExecuteChanged()
            {
                // The handler is copied to a local so an unsubscribe between the null check and
                // the call cannot leave a null delegate to invoke.
                EventHandler handler = CanExecuteChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
