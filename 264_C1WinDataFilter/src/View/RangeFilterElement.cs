#if !ASPNET
using System;
using System.Collections.Generic;
using C1.Framework;
using System.Drawing;
using System.ComponentModel;
using C1.Win.DataFilter.Styles;
using System.Windows.Forms.Design;
using C1.Win.C1Themes;
using C1.DataCollection;
using C1.Win.DataFilter.View.FilterElements.RangeFilter;

namespace C1.Win.DataFilter.View
{
    internal class RangeFilterElement : ColumnPanel, IElementWithStyle, IFocusContainer
    {
        #region [Fields]

        private EditorElement _lowerEditor;
        private EditorElement _upperEditor;
        private TextElement _lowerLabel;
        private TextElement _upperLabel;
        private RangeSliderElement _slider;
        private RowPanel _editorsPanel;
        private RangeFilter _filter;

        #endregion

        #region [Constructors]

        public RangeFilterElement(RangeFilter filter)
        {
            _filter = filter;
            _filter.PropertyChanged += Filter_PropertyChanged;


            Style = new Style
            {
                HorizontalAlignment = Alignment.Center,
                ChildSpacing = new Size(0, 6),
            };


            _lowerEditor = new EditorElement
            {
                Width = filter.EditorWidth,
                ButtonsVisible = true,
            };
            _lowerEditor.ValueChanged += LowerEditor_ValueChanged;

            _upperEditor = new EditorElement
            {
                Width = filter.EditorWidth,
                ButtonsVisible = true,
            };
            _upperEditor.ValueChanged += UpperEditor_ValueChanged;

            _lowerLabel = new TextElement
            {
                Style = new Style(),
                Text = Localization.RtStrings.RuntimeStrings.From
            };
            _upperLabel = new TextElement
            {
                Style = new Style(),
                Text = Localization.RtStrings.RuntimeStrings.To
            };

            _editorsPanel = new RowPanel();
            _editorsPanel.Children.Add(_lowerLabel);
            _editorsPanel.Children.Add(_lowerEditor);
            _editorsPanel.Children.Add(_upperLabel);
            _editorsPanel.Children.Add(_upperEditor);

            Children.Add(_editorsPanel);

            _slider = new RangeSliderElement(new DoubleThumbElement(filter, false), new DoubleThumbElement(filter, true))
            { 
                Style = new Style()
            };
            _slider.UpperValueChanged += Slider_UpperValueChanged;
            _slider.LowerValueChanged += Slider_LowerValueChanged;
            _slider.UpperValueChanging += Slider_UpperValueChanging;
            _slider.LowerValueChanging += Slider_LowerValueChanging;

            Children.Add(_slider);


            UpdateProperties();
        }


        #endregion

        #region [Methods]


        private void UpdateProperties()
        {
            _slider.MaxValue = _filter.Maximum;
            _slider.MinValue = _filter.Minimum;

            _slider.Visible = _filter.SliderVisible;

            _upperEditor.Value = _filter.UpperValue;
            _lowerEditor.Value = _filter.LowerValue;

            _editorsPanel.Visible = _filter.EditorsVisible;

            _lowerEditor.Incriment = _filter.Increment;
            _upperEditor.Incriment = _filter.Increment;

            _lowerEditor.Width = _filter.EditorWidth;
            _upperEditor.Width = _filter.EditorWidth;

            switch (_filter.EditorsType) 
            {
                case C1.DataFilter.EditorsType.NoControls:
                    _lowerEditor.ButtonsVisible = false;
                    _upperEditor.ButtonsVisible = false;
                    break;
                case C1.DataFilter.EditorsType.SpinEditor:
                    _lowerEditor.ButtonsVisible = true;
                    _upperEditor.ButtonsVisible = true;
                    break;
            }
        }


        public void ApplyStyle(BaseTheme baseTheme)
        {
            DataFilterTheme theme = baseTheme as DataFilterTheme;

            _slider.ApplyStyle(theme);

            _lowerLabel.Style.FontPadding = true;
            _lowerLabel.Style.Padding = new Thickness(4, 2);

            _upperLabel.Style.FontPadding = true;
            _upperLabel.Style.Padding = new Thickness(4, 2);

            _lowerEditor.ApplyStyle(theme);
            _upperEditor.ApplyStyle(theme);

            _lowerLabel.SetDirty();
            _upperLabel.SetDirty();
            SetDirty();
        }

        #endregion

        #region [Event Handler]

        void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        void Slider_LowerValueChanging(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.LowerValue, _filter.Digits);
            _lowerEditor.Value = value;
        }
        void Slider_UpperValueChanging(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _filter.Digits);
            _upperEditor.Value = value;
        }
        void UpperEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = _upperEditor.Value;

            value = Math.Round(value, _filter.Digits);

            _slider.UpperValue = value;
            _upperEditor.Value = _slider.UpperValue;
        }
        void LowerEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = _lowerEditor.Value;


            value = Math.Round(value, _filter.Digits);

            _slider.LowerValue = value;
            _lowerEditor.Value = _slider.LowerValue;
        }

        void Slider_LowerValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.LowerValue, _filter.Digits);

            _lowerEditor.Value = value;
            _slider.LowerValue = value;

            _filter.SetLowerValue(value, true);
        }
        void Slider_UpperValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _filter.Digits);

            _upperEditor.Value = value;
            _slider.UpperValue = value;

            _filter.SetUpperValue(value, true);
        }
        #endregion

        public List<Element> GetFocusableElements()
        {
            List<Element> c = new List<Element>();

            if (_filter.EditorsVisible)
            {
                c.Add(_lowerEditor.Editor);
                c.Add(_upperEditor.Editor);
            }
            return c;
        }
    }
}
#else
using System;
using System.Collections.Generic;

namespace C1.Win.DataFilter.View
{
    class RangeFilterElement
    {
    }
}
#endif
