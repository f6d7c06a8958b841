// Written for the build from its caller (GridBase.Events.cs, the selection menu): an action mode callback made of
// delegates, in the order of Android's ActionMode.ICallback (create, prepare, destroy, item clicked); a null
// delegate does nothing (create and prepare then answer false).
using System;
using Android.Views;

namespace C1.Android.Core
{
    internal class ActionModeCallback : Java.Lang.Object, ActionMode.ICallback
    {
        private readonly Func<ActionMode, IMenu, bool> _create;
        private readonly Func<ActionMode, IMenu, bool> _prepare;
        private readonly Action<ActionMode> _destroy;
        private readonly Func<ActionMode, IMenuItem, bool> _itemClicked;

        public ActionModeCallback(Func<ActionMode, IMenu, bool> create, Func<ActionMode, IMenu, bool> prepare,
            Action<ActionMode> destroy, Func<ActionMode, IMenuItem, bool> itemClicked)
        {
            _create = create;
            _prepare = prepare;
            _destroy = destroy;
            _itemClicked = itemClicked;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu) => _create?.Invoke(mode, menu) ?? false;

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu) => _prepare?.Invoke(mode, menu) ?? false;

        public void OnDestroyActionMode(ActionMode mode) => _destroy?.Invoke(mode);

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item) => _itemClicked?.Invoke(mode, item) ?? false;
    }
}
