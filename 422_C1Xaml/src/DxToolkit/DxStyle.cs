/*
 * Two event-argument types report style changes. One names the kind and index of a changed item
 * plus a settable action, and the other carries only the action for a whole style set.
 */
using System;

using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;


namespace C1.Xaml.DxToolkit
{
    internal class DxStyleChangedEventArgs : EventArgs
    {
        private DxStyleItemType _itemType;
        private DxStyleChangeAction _changeAction;
        private int _itemIndex;

        /// <summary>
        /// The change action is not a constructor argument; it keeps its default until the code
        /// raising the event sets it.
        /// </summary>
        internal DxStyleChangedEventArgs(DxStyleItemType itemType, int itemIndex)
        {
            _itemType = itemType;
            _itemIndex = itemIndex;
        }

        public DxStyleChangeAction ChangeAction
        {
            get { return _changeAction; }
            set { _changeAction = value;  }
        }

        public DxStyleItemType ItemType
        {
            get { return _itemType; }
        }

        public int ItemIndex
        {
            get { return _itemIndex;  }
        }
    }

    internal class DxStyleSetChangedEventArgs : EventArgs
    {
        private DxStyleChangeAction _changeAction;

        internal DxStyleSetChangedEventArgs(DxStyleChangeAction changeAction)
        {
            _changeAction = changeAction;
        }

        public DxStyleChangeAction ChangeAction
        {
            get { return _changeAction; }
        }
    }
}
