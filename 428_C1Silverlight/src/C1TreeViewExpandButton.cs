using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Windows;
using System.Windows.Resources;

namespace C1.Silverlight
{
    /// <summary>
    /// Expand button for the items of the <see cref="C1TreeView"/> control.
    /// </summary>
    public class C1TreeViewExpandButton : System.Windows.Controls.Primitives.ToggleButton
    {
        #region [Code for ExpandButton]
        #region [DependencyProperty] - ShowLines

        /// <summary>
        /// Identifies the <see cref="ShowLines"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register("ShowLines",
            typeof(bool), typeof(C1TreeViewExpandButton), new PropertyMetadata(false, ShowLinesChanged));

        /// <summary>
        /// Gets or sets a Boolean value that indicates whether C1 TreeView should display plus-minus.
        /// </summary>
        internal bool ShowLines
        {
            get
            {
                return (bool)GetValue(ShowLinesProperty);
            }
            set
            {
                SetValue(ShowLinesProperty, value);
            }
        }


        /// <summary>
        /// Occurs when dependency property DependencyProperty <see cref="ShowLines" /> is changed.
        /// </summary>
        private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            C1TreeViewExpandButton pr = d as C1TreeViewExpandButton;

            // Animated switch when the property changes at run time.
            pr.ChangeVisualStateShowIcon(true);
        }

        #endregion
        
        #region [Template]

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // No transitions on template load, so the icon starts in the correct state instead of
            // animating into it.
            this.ChangeVisualStateShowIcon(false);
        }
        #endregion

        #region [Visual State]

        /// <summary>
        /// Manages Visual State 'ShowIconStates' for C1TreeViewExpandButton control.
        /// </summary>
        protected void ChangeVisualStateShowIcon(bool useTransitions)
        {
            // ShowLines true selects the plus icon state, false the triangle; the template must
            // define both states.
            if (ShowLines == true)
            {
                VisualStateHelper.GoToState(this, "ShowPlusIcon", useTransitions); 
            }
            else
            {
                VisualStateHelper.GoToState(this, "ShowTriangleIcon", useTransitions); 
            }
        }
        #endregion

        #endregion
    }
}
