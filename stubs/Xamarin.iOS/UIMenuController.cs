// Stand-in for UIKit's edit menu controller (the device's platform, which no registry serves): the members the iOS
// grid (612) calls. It keeps the target rectangle and view and whether the menu is shown.
using CoreGraphics;

namespace UIKit
{
    public class UIMenuController : Foundation.NSObject
    {
        public static UIMenuController SharedMenuController { get; } = new UIMenuController();
        public bool MenuVisible { get; private set; }
        public CGRect TargetRect { get; private set; }
        public UIView TargetView { get; private set; }
        public void SetTargetRect(CGRect rect, UIView view) { TargetRect = rect; TargetView = view; }
        public void SetMenuVisible(bool visible, bool animated) => MenuVisible = visible;
    }
}
