/*
 * Horizontal, hit-testable stacks and a repeat button that drive drop-down items. MenuItemStack
 * stores a menu item's toggle and check state and mirrors them into its pressed state. Mouse-up or
 * Activate lead to the owner's OnClick, and every pressed or hot change is reported back to the
 * owning DropDownMenuItem. HoldRepeatButton passes a click on only while the left mouse button is
 * still down over it.
 */
namespace C1.Win.GaldaZo { using System; using System.Windows.Forms; using C1.Framework;

    internal abstract class ActivatablePanel : StackPanel {
        protected abstract void ActivateItem();

        internal ActivatablePanel() {
            this.HitTestable = true;
            this.Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        internal virtual void Activate() {
            this.ActivateItem();
        }

        public override void OnMouseEnter(EventArgs e) {
            base.IsHot = true;
        }
   }

    internal class MenuItemStack : ActivatablePanel {
        private DropDownMenuItem owner;
        private bool isToggle;
        private bool isChecked;

        internal MenuItemStack(DropDownMenuItem owner) {
            this.owner = owner;
        }

        internal DropDownMenuItem Owner {
            get {
                return this.owner;
            }
        }

        internal bool IsToggle {
            get {
                return this.isToggle;
            }
            set {
                if (this.isToggle != value) {
                    this.isToggle = value;
                    // Outside a popup pane, turning toggle mode on shows the check state as
                    // pressed, and turning it off releases a checked item.
                    if (!this.owner.IsHotStyled) {
                        if (value) {
                            base.IsPressed = this.isChecked;
                        }
                        else if (this.isChecked) {
                            base.IsPressed = false;
                        }
                    }
                }
            }
        }

        internal bool IsChecked {
            get {
                return this.isChecked;
            }
            set {
                if (this.isChecked != value) {
                    this.isChecked = value;
                    // On a toggle item the pressed state always follows the check state.
                    if (this.isToggle) {
                        base.IsPressed = value;
                    }
                }
            }
        }

        public override void OnMouseLeave(EventArgs e) {
            // A focused item stays hot when the mouse leaves it.
            if (!this.owner.Focused) {
                base.IsHot = false;
            }
        }

        public override void OnMouseLeaveHover(EventArgs e) {
            if (!this.owner.IsHotStyled) {
                // When the pointer leaves, a non-popup item drops any pending press but keeps a
                // checked toggle pressed.
                base.IsPressed = this.isToggle ? this.IsChecked : false;
            }
        }

        public override void OnMouseUp(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.owner.IsHotStyled) {
                this.ActivateItem();
                base.IsPressed = false;
            }
        }

        protected override void ActivateItem() {
            // Activation is ignored for a non-popup item that is the current item but not focused.
            // Otherwise it flips a toggle, clears hot outside popups, then calls the owner's
            // OnClick.
            if (this.owner.IsHotStyled || !this.owner.IsCurrentItem || this.owner.Focused) {
                if (this.isToggle) {
                    this.IsChecked = !this.IsChecked;
                }
                if (!this.owner.IsHotStyled) {
                    base.IsHot = false;
                }
                this.owner.OnClick();
            }
        }

        protected override void OnStateChanged(Element.ElementFlags flags) {
            if (this.owner != null) {
                // A change of the pressed state is copied to the owner and announced through
                // OnPressedStateChanged; a hot change is forwarded to OnHotChanged.
                if (base.IsPressed ^ (((flags & Element.ElementFlags.PressedBranch) == Element.ElementFlags.PressedBranch))) {
                    this.owner.IsPressed = base.IsPressed;
                    this.owner.OnPressedStateChanged();
                }
                if (base.IsHot ^ (((flags & Element.ElementFlags.HotBranch) == Element.ElementFlags.HotBranch))) {
                    this.owner.OnHotChanged();
                }
            }
        }
    }

    internal class HoldRepeatButton  : RepeatButtonElement {
        private bool mouseDownInProgress;

        internal HoldRepeatButton() {}

        public override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter (e);
            base.IsHot = true;
        }

        public override void OnMouseDown(MouseEventArgs e) {
            // Marks clicks raised from inside the base mouse-down, so OnClick lets them through
            // even before IsPressed is set.
            this.mouseDownInProgress = true;
            base.OnMouseDown(e);
            this.mouseDownInProgress = false;
        }

        protected override void OnClick() {
            if (this.mouseDownInProgress || base.IsPressed) {
                // The click goes through only while the left mouse button is held and the pointer
                // is still over the button; otherwise the press is dropped.
                if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && InputUtil.IsElementHot(this)) {
                    base.OnClick();
                }
                else {
                    base.IsPressed = false;
                }
            }
        }
   }
}
