/*
 * Builds the gallery tile for one existing icon model. The base tile's top text shows the model's
 * Type, its bottom text shows the model's Size and its icon area shows the model's icon. A remove
 * button docked at the right of the top row raises RemoveClick, so whoever holds the tile can
 * react to it.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    class IconView : IconViewBase
    {
        internal IconView(IconViewModel icon)
        {
            IconViewModel = icon;
            TopText = icon.Type;
            BottonText = icon.Size;
            // HitTestable is set so this nested button can take the mouse click that feeds
            // RemoveClick.
            ButtonElement removeElement = new ButtonElement() { HitTestable = true };
            IconElement removeButtonIcon = IconElement.CreateElement(RemoveIcon);
            removeButtonIcon.Size = ScaleToDeviceDPI(new Size(22, 22));
            removeElement.Children.Add(removeButtonIcon);
            removeElement.Click += (s, e) => { OnRemoveClick(); };
            TopPanel.AddChild(removeElement, DockStyle.Right);
            InitilizeStyles(removeElement);
            // The base constructor already placed a placeholder icon here, so the panel is cleared
            // first and holds only this model's icon.
            IconPanel.Children.Clear();
            IconElement = IconElement.CreateElement(icon.C1Icon);
            IconPanel.Children.Add(IconElement);
        }

        private void InitilizeStyles(ButtonElement removeButton)
        {
            removeButton.Style = new Style()
            {
                Hot = new Style()
                {
                    BackColor = Color.LightGray
                },
                Pressed = new Style()
                {
                    BackColor = Color.Gray
                }
            };
        }

        internal IconViewModel IconViewModel { get; }
        internal event EventHandler RemoveClick;
        private void OnRemoveClick()
        {
            RemoveClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each read creates a new C1PathIcon, so every tile gets its own instance, with smoothing
        /// on and a view box wider than the path.
        /// </summary>
        protected static C1PathIcon RemoveIcon
        {
            get
            {
                var removeIcon = new C1PathIcon("Remove")
                {
                    Data = "M23.954 21.03l-9.184-9.095 9.092-9.174-2.832-2.807-9.09 9.179-9.176-9.088-2.81 2.81 9.186 9.105-9.095 9.184 2.81 2.81 9.112-9.192 9.18 9.1z",
                    ViewBox = new Rectangle(-4, -4, 32, 32),
                    AllowSmoothing = true
                };
                return removeIcon;
            }
        }
    }
}
