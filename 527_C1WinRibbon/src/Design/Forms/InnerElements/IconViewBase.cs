/*
 * Base gallery tile: a bordered button whose single child is a vertical stack of a top row
 * (TopPanel, with text docked left), a fixed-size square icon area and a bottom text line. Derived
 * tiles set TopText and BottonText, add extra elements to TopPanel, or replace what IconPanel
 * holds. IconElement starts as the viewer's placeholder icon. The border color changes between the
 * normal, Hot and Pressed states, while margins and border width stay the same.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerControls;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    class IconViewBase : ButtonElement
    {
        /// <summary>
        /// Side of the square icon area before DPI scaling.
        /// </summary>
        private const int ITEM_SIZE = 94;
        private readonly TextElement _topTextElement;
        private readonly TextElement _bottomTextElement;

        internal IconViewBase()
        {
            _topTextElement = new TextElement();
            TopPanel = new DockPanel();
            TopPanel.AddChild(_topTextElement, DockStyle.Left);
            IconElement = IconElement.CreateElement(IconSetViewer.NoneIcon);
            // Near alignment pins the icon to the top-left of the fixed square, whatever size the
            // icon itself has.
            IconPanel = new ColumnPanel() { Style = new Style() { HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Near }, Size = ScaleToDeviceDPI(new Size(ITEM_SIZE, ITEM_SIZE)) };
            IconPanel.Children.Add(IconElement);
            _bottomTextElement = new TextElement();

            var rowPanel = new ColumnPanel() { Style = new Style() { HorizontalAlignment = Alignment.Center } };
            rowPanel.Children.Add(TopPanel);
            rowPanel.Children.Add(IconPanel);
            rowPanel.Children.Add(_bottomTextElement);

            InitilizeStyles();

            Children.Add(rowPanel);
        }

        private void InitilizeStyles()
        {
            Style = new Style()
            {
                Border = new Thickness(1),
                BorderColor = Color.FromArgb(133, 145, 162),
                Margins = new Thickness(2),
                HorizontalAlignment = Alignment.Center,
                Hot = new Style() { Margins = new Thickness(2), Border = new Thickness(1), BorderColor = Color.FromArgb(0, 150, 204), HorizontalAlignment = Alignment.Center },
                Pressed = new Style() { Margins = new Thickness(2), Border = new Thickness(1), BorderColor = Color.FromArgb(0, 102, 215), HorizontalAlignment = Alignment.Center }
            };
            _topTextElement.Style = new Style() { Margins = new Thickness(5, 4), VerticalAlignment = Alignment.Near };
            // Cloned so the bottom text gets the same margins and alignment without sharing one
            // Style object with the top text.
            _bottomTextElement.Style = _topTextElement.Style.Clone();
        }

        /// <summary>
        /// Settable so derived tiles can keep a reference to their own icon; assigning it does not
        /// change IconPanel's children, which must be updated separately.
        /// </summary>
        protected IconElement IconElement { get; set; }
        protected ColumnPanel IconPanel { get; }
        protected DockPanel TopPanel { get; }
        protected string TopText { get => _topTextElement.Text; set => _topTextElement.Text = value; }
        protected string BottonText { get => _bottomTextElement.Text; set => _bottomTextElement.Text = value; }
    }
}
