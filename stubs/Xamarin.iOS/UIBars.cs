// Stand-in for UIKit's toolbar and bar buttons (the device's platform, which no registry serves): the members the
// iOS grid (612) calls. A toolbar keeps its items; a bar button raises Clicked through Click().
using System;
using CoreGraphics;

namespace UIKit
{
    public enum UIBarButtonSystemItem
    {
        Done,
        Cancel,
        FlexibleSpace = 5,
        FixedSpace = 6,
    }

    public class UIBarItem : Foundation.NSObject
    {
        public virtual string Title { get; set; }
        public virtual bool Enabled { get; set; } = true;
    }

    public class UIBarButtonItem : UIBarItem
    {
        public UIBarButtonItem(UIBarButtonSystemItem systemItem) { SystemItem = systemItem; }
        public UIBarButtonSystemItem SystemItem { get; }
        public event EventHandler Clicked;
        /// <summary>Does the user's tap on the button.</summary>
        public void Click() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class UIToolbar : UIView
    {
        public UIToolbar() { }
        public UIToolbar(CGRect frame) : base(frame) { }
        public virtual UIBarButtonItem[] Items { get; set; }
        public virtual void SetItems(UIBarButtonItem[] items, bool animated) => Items = items;
    }
}
