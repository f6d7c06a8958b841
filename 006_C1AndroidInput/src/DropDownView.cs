/*
 * Builds and sizes the panel that a C1DropDown shows: a vertical layout holding an optional
 * horizontal header row (editable header view and/or close button) above the drop-down content
 * view. Each of the four dependency properties has a change callback that calls InitializeView,
 * which rebuilds every child from scratch; nothing is built while DropDown is null. The measure
 * and layout overrides read the owner's width, height, limit and mode values without a null check,
 * so DropDown must be assigned before the view is measured. Disposal detaches and releases the
 * close button, then raises Disposed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using C1.Android.Core;
using Java.IO;
using Java.Lang;
using System;

namespace C1.Android.Input
{
    /// <summary>
    /// Panel view owned by one C1DropDown, which is reached through the DropDown property for every
    /// sizing and mode decision.
    /// </summary>
    internal class DropDownView : LinearLayout, IDependencyObject
    {
        /// <summary>
        /// Created lazily by InitializeCloseButton and then reused across rebuilds; null until then
        /// and again after FinalizeUI.
        /// </summary>
        Button _closeButton;
        // Default width of close button
        const int CLOSE_BUTTON_WIDTH = 23;
        // Default margin of close button
        const int CLOSE_BUTTON_MARGIN = 5;
        /// <summary>
        /// Header row kept across InitializeView calls and emptied at the start of each one, so it
        /// is never added to this layout twice.
        /// </summary>
        LinearLayout headerLayout; 
        #region Properties

        // Dependency Property to Get and Set the EditableHeaderContent view.
        public static readonly DependencyProperty EditableHeaderContentProperty =
            DependencyPropertyEx.Register<DropDownView, View>(p => p.EditableHeaderContent,
                defaultValue: default(View),
                changedCallback: (s, o, n) => s.OnEditableHeaderContentPropertyChanged(o, n));

        /// <summary>
        /// Null, or ShowEditableHeaderContent false, means no header view is placed in the header
        /// row.
        /// </summary>
        public View EditableHeaderContent
        {
            get { return (View)GetValue(EditableHeaderContentProperty); }
            set { SetValue(EditableHeaderContentProperty, value); }
        }

        // Dependency Property to Get and Set the DropDownContent view.
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyPropertyEx.Register<DropDownView, View>(p => p.DropDownContent,
                defaultValue: default(View),
                changedCallback: (s, o, n) => s.OnDropDownContentPropertyChanged(o, n));

        public View DropDownContent
        {
            get { return (View)GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        // Dependency Property to Get and Set the visibility of editable header content.
        public static readonly DependencyProperty ShowEditableHeaderContentProperty =
            DependencyPropertyEx.Register<DropDownView, bool>(p => p.ShowEditableHeaderContent,
                defaultValue: true,
                changedCallback: (s, o, n) => s.OnShowEditableHeaderContentPropertyChanged(o, n));

        public bool ShowEditableHeaderContent
        {
            get { return (bool)GetValue(ShowEditableHeaderContentProperty); }
            set { SetValue(ShowEditableHeaderContentProperty, value); }
        }

        // Dependency Property to Get and Set the visibility of close button.
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyPropertyEx.Register<DropDownView, bool>(p => p.ShowCloseButton,
                defaultValue: false,
                changedCallback: (s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));

        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        #endregion Properties

        internal Button CloseButton
        {
            get { return _closeButton; }
        }

        /// <summary>
        /// Storage lives in the DependencyProperty, keyed by this instance, and the registered
        /// callbacks are reached through these two helpers.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Leaves the view empty; children appear only once InitializeView runs with DropDown set.
        /// </summary>
        void Initialize()
        {
            RemoveAllViews();
        }

        public DropDownView(Context context) : this(context, null)
        {
        }

        /// <summary>
        /// The constructor only sets the black background and clears children; content is built
        /// later by InitializeView.
        /// </summary>
        public DropDownView(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            SetBackgroundColor(Color.Black);
            Initialize();
        }

        /// <summary>
        /// Sizes come from the owner in density-independent units and are scaled by density. For
        /// example, DropDownWidth 200 at density 2.0 gives an exact width of 400 px.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int childWidthMeasureSpec = widthMeasureSpec;
            int childHeightMeasureSpec = heightMeasureSpec;
            float density = Resources.DisplayMetrics.Density;

            // An explicit DropDownWidth wins; Width is used only outside full-screen mode and
            // outside AnchorInput with ShowFullScreen.
            if (DropDown.DropDownWidth > 0)
            {
                childWidthMeasureSpec = MeasureSpec.MakeMeasureSpec((int)Java.Lang.Math.Round(DropDown.DropDownWidth * density), MeasureSpecMode.Exactly);
            }
            else if (DropDown.Width > 0 && DropDown.DropDownMode != DropDownMode.FullScreen)
            {
                if (DropDown.DropDownMode != DropDownMode.AnchorInput || !DropDown.ShowFullScreen)
                {
                    // Width is converted straight to an int with no density factor, unlike the
                    // other sizes in this method.
                    childWidthMeasureSpec = MeasureSpec.MakeMeasureSpec(Convert.ToInt32(DropDown.Width), MeasureSpecMode.Exactly);
                }
            }

            if (DropDown.DropDownHeight > 0)
            {
                // DropDownHeight is clamped to MaxDropDownHeight when that is set. For example,
                // 300 with a maximum of 250 at density 2.0 gives an exact 500 px.
                double childHeight = DropDown.DropDownHeight;
                if (DropDown.MaxDropDownHeight > 0 && DropDown.DropDownHeight > DropDown.MaxDropDownHeight)
                {
                    childHeight = DropDown.MaxDropDownHeight;
                }
                childHeightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)Java.Lang.Math.Round(childHeight * density), MeasureSpecMode.Exactly);
            }
            else
            {
                // With no fixed height, the maximum becomes an AtMost limit, so shorter content
                // can still measure smaller.
                int maxHeight = MeasureSpec.GetSize(heightMeasureSpec);
                if (DropDown.MaxDropDownHeight > 0 && DropDown.MaxDropDownHeight < maxHeight)
                {
                    childHeightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)Java.Lang.Math.Round(DropDown.MaxDropDownHeight * density), MeasureSpecMode.AtMost);
                }
            }
            // First pass; MeasuredHeight is only valid after this call, which is why the minimum
            // check follows it.
            base.OnMeasure(childWidthMeasureSpec, childHeightMeasureSpec);

            // A second pass runs only when the first result is shorter than MinDropDownHeight. For
            // example, a minimum of 100 at density 2.0 forces an exact 200 px.
            if (DropDown.MinDropDownHeight > 0)
            {
                int childHeight = MeasuredHeight;
                if (childHeight < DropDown.MinDropDownHeight)
                {
                    childHeightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)Java.Lang.Math.Round(DropDown.MinDropDownHeight * density), MeasureSpecMode.Exactly);
                    base.OnMeasure(childWidthMeasureSpec, childHeightMeasureSpec);
                }
            }
        }

        /// <summary>
        /// With no explicit DropDownWidth (NaN or not positive), a left-to-right layout ends at
        /// left plus the header's measured width, so the panel matches the header's width.
        /// Right-to-left layouts keep the full bounds.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (double.IsNaN(DropDown.DropDownWidth) || DropDown.DropDownWidth <= 0)
            {
                var mWidth = DropDown.Header.MeasuredWidth;
                if (this.IsRTL())
                    base.OnLayout(changed, left, top, right, bottom);
                else
                    base.OnLayout(changed, left, top, left + mWidth, bottom);
            }
            else
            {
                base.OnLayout(changed, left, top, right, bottom);
            }
        }

        /// <summary>
        /// Acts only when the header view exists and is shown. ToggleSoftInput flips the keyboard's
        /// state rather than only showing it.
        /// </summary>
        internal  void EditableHeaderContentGetFocus()
        {
            if (EditableHeaderContent != null && ShowEditableHeaderContent)
            {
                InputMethodManager manager = (InputMethodManager)Context.GetSystemService(global::Android.App.Application.InputMethodService);
                manager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
            }
        }

        /// <summary>
        /// Clears focus inside this view and hides the keyboard tied to this view's window token,
        /// under the same header condition as above.
        /// </summary>
        internal void EditableHeaderContentLostFocus()
        {
            if (EditableHeaderContent != null && ShowEditableHeaderContent)
            {
                this.ClearFocus();
                var manager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                manager.HideSoftInputFromWindow(this.WindowToken, 0);
            }
        }

        /// <summary>
        /// The old and new values in the four callbacks are ignored; any change rebuilds the whole
        /// layout.
        /// </summary>
        void OnEditableHeaderContentPropertyChanged(View oldValue, View newValue)
        { 
            this.InitializeView();
        }

        void OnDropDownContentPropertyChanged(View oldValue, View newValue)
        {
            this.InitializeView();
        }

        void OnShowEditableHeaderContentPropertyChanged(bool oldValue, bool newValue)
        {
            this.InitializeView();
        }

        void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
        {
            this.InitializeView();
        }

        /// <summary>
        /// A null element is skipped; false maps to Gone, so the view also gives up its space.
        /// </summary>
        void UpdateContentVisibility(View element, bool propertyValue)
        {
            if (element != null)
                element.Visibility = propertyValue ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Rebuilds in order: header row (header view, then close button), then content, then
        /// visibility. Does nothing while DropDown is null.
        /// </summary>
        internal void InitializeView()
        {
            if (DropDown != null)
            {
                this.RemoveAllViews();
                Orientation = Orientation.Vertical;
                var layoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                if (headerLayout == null)
                    headerLayout = new LinearLayout(Context);
                headerLayout.RemoveAllViews();
                headerLayout.LayoutParameters = layoutParams;
                headerLayout.Orientation = Orientation.Horizontal;
                // Weight 1 lets the header view take the row width left over beside the close
                // button.
                LinearLayout.LayoutParams headerLayoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent, 1.0f);
                if (EditableHeaderContent != null && ShowEditableHeaderContent)
                {
                    EditableHeaderContent.LayoutParameters = headerLayoutParams;
                    headerLayout.AddView(EditableHeaderContent);
                }
                if (ShowCloseButton)
                {
                    // The close button is placed only in FullScreen mode or AnchorInput with
                    // ShowFullScreen; in other modes ShowCloseButton changes no layout.
                    if (DropDown.DropDownMode == DropDownMode.FullScreen || (DropDown.DropDownMode == DropDownMode.AnchorInput && DropDown.ShowFullScreen))
                    {
                        InitializeCloseButton();
                        // set the width and height of close button
                        _closeButton.LayoutParameters = new LinearLayout.LayoutParams(Convert.ToInt32(40f * Resources.DisplayMetrics.Density), Convert.ToInt32(40f * Resources.DisplayMetrics.Density));
                        headerLayout.AddView(_closeButton);
                    }
                }
                // The header row is added only when it holds something, using the same two
                // conditions as above.
                if ((EditableHeaderContent != null && ShowEditableHeaderContent) || (ShowCloseButton && (DropDown.DropDownMode == DropDownMode.FullScreen || (DropDown.DropDownMode == DropDownMode.AnchorInput && DropDown.ShowFullScreen))))
                {
                    this.AddView(headerLayout);
                }
                if (DropDownContent != null)
                {
                    if (EditableHeaderContent == null || !ShowEditableHeaderContent)
                    {
                        // With no header row at all, the content fills this view in both
                        // directions.
                        if (!ShowCloseButton)
                        {
                            headerLayoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
                            DropDownContent.LayoutParameters = headerLayoutParams;
                        }
                        else if (DropDown.DropDownMode == DropDownMode.FullScreen || (DropDown.DropDownMode == DropDownMode.AnchorInput && DropDown.ShowFullScreen))
                        {
                            // When the close button sits alone in the row, gravity End pushes it
                            // to the trailing edge.
                            headerLayout.SetGravity(GravityFlags.End);
                        }
                    }
                    // Added after the header row, so the content appears below it in this vertical
                    // layout.
                    this.AddView(DropDownContent);
                }
                UpdateContentVisibility(EditableHeaderContent, ShowEditableHeaderContent);
                // _closeButton may be null (skipped) or may exist from an earlier build without
                // having been added this time.
                UpdateContentVisibility(_closeButton, ShowCloseButton);
            }
        }

        /// <summary>
        /// Kept so FinalizeUI can remove the same delegate that was subscribed.
        /// </summary>
        EventHandler listener;

        /// <summary>
        /// Builds the button once; later changes to the owner's close button colors do not reach a
        /// button that already exists.
        /// </summary>
        void InitializeCloseButton()
        {
            if (_closeButton == null)
            {
                // Create a shape drawable
                GradientDrawable shape = new GradientDrawable();
                
                // Set shape type as rectangle
                shape.SetShape(ShapeType.Rectangle);
                // Set the stroke width and color
                shape.SetStroke(3, DropDown.CloseButtonTextColor);

                // Set the solid shape (rectangle, oval) color
                shape.SetColor((int)(DropDown.CloseButtonBackgroundColor));
                // Set the corner radius for rectangle shape
                shape.SetCornerRadius(35f);

                // Create a Button
                _closeButton = new Button(Context);
                _closeButton.Text = "X";

                // This background color is replaced at the end by the rounded, stroked shape
                // drawable.
                _closeButton.SetBackgroundColor(DropDown.CloseButtonBackgroundColor);
                _closeButton.SetForeground(DropDown.CloseButtonTextColor);
                
                // Center align button text
                _closeButton.Gravity = GravityFlags.Center;
                _closeButton.SetWidth(Convert.ToInt32(50 * Resources.DisplayMetrics.Density));
                _closeButton.SetHeight(Convert.ToInt32(50 * Resources.DisplayMetrics.Density));
                _closeButton.SetRenderScale(0.6, 0.6);
                _closeButton.SetBackgroundDrawable(shape);

                // A click closes the panel by setting the owner's IsDropDownOpen to false.
                listener = (object sender, EventArgs e) => DropDown.IsDropDownOpen = false;
                _closeButton.Click += listener;
            }
        }

        /// <summary>
        /// Owner set from outside; InitializeView, measure and layout all depend on it.
        /// </summary>
        internal C1DropDown DropDown
        {
            get; set;
        }

        /// <summary>
        /// Keeps the current width and casts the height to int, which truncates; LayoutParameters
        /// must already exist. Refresh calls Invalidate, which schedules a redraw.
        /// </summary>
        internal void SetDropDownHeight(double height)
        {
            this.LayoutParameters = new ViewGroup.LayoutParams(this.LayoutParameters.Width, (int)height);
            Refresh();
        }

        /// <summary>
        /// Mirror of SetDropDownHeight: keeps the current height and truncates the new width to
        /// int.
        /// </summary>
        internal void SetDropDownWidth(double width)
        {
            this.LayoutParameters = new ViewGroup.LayoutParams((int)width, this.LayoutParameters.Height);
            Refresh();
        }

        internal void Refresh()
        {
            this.Invalidate();
        }

        /// <summary>
        /// The close button is released before base disposal, and Disposed is raised last, after
        /// the base view has been disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            FinalizeUI();
            base.Dispose(disposing);
            Disposed?.Invoke(this, new EventArgs());
        }

        private void FinalizeUI()
        {
            // Unsubscribes before disposing, then nulls the field so a later rebuild would create
            // a new button.
            if (_closeButton != null)
            {
                _closeButton.Click -= listener;
                _closeButton.Dispose();
                _closeButton = null;
            }
        }

        /// <summary>
        /// Raised from Dispose with empty EventArgs, so the owner can react when the panel is torn
        /// down.
        /// </summary>
        public event EventHandler Disposed;
    }
}
