using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Shows a boolean parameter as a pair of radio buttons labelled with the localized True and
    /// False strings.
    /// </summary>
    class BooleanParamSection : BaseParamSection
    {
        InputRadioButton _trueItem;
        InputRadioButton _falseItem;

        /// <summary>
        /// Gets a value which indicates whether to check null value.
        /// </summary>
        internal override bool NeedNullCheck
        {
            get
            {
                // Always asks for a null check, since the radio pair has no way to show null.
                return true;
            }
        }

        internal override void CreateBody(InputComponentCollection coll)
        {
            // a pair of radio buttons is used instead of a checkbox
            _trueItem = new InputRadioButton();
            _trueItem.Text = _fvp.ParameterStrings.TrueLabel;
            // BreakType.None keeps the False button on the same row as the True button.
            _trueItem.Break = BreakType.None;

            // each parameter display its own set of bool components and therefore
            // should have a different GroupName attribute (to keep the buttons mutually exclusive)
            _trueItem.GroupName = _p.Name;

            // common handler for all changes
            _trueItem.Click += (sender, e) => OnValueChanged();
            coll.Add(_trueItem);

            _falseItem = new InputRadioButton();
            _falseItem.Text = _fvp.ParameterStrings.FalseLabel;
            _falseItem.GroupName = _p.Name;
            _falseItem.Click += (sender, e) => OnValueChanged();
            coll.Add(_falseItem);

            // usually the separator is not visible when the label is located to the side,
            // but we will be drawing horizontally positioned radio buttons with no vertical space
            // between the label and the buttons, so this will be better
            SeparatorAlwaysVisible = true;
        }
        internal override void InternalUpdateWidth(int width)
        {
        }
        internal override void InternalCopyValueToSection()
        {
            // display false by default
            bool dataCopied = false;
            if (!IsNull)
            {
                if (_p.Value is bool)
                {
                    if ((bool)_p.Value)
                    {
                        _trueItem.Checked = true;
                    }
                    else
                    {
                        _falseItem.Checked = true;
                    }

                    dataCopied = true;
                }
            }

            // A null parameter or a non-bool value checks False. Only the non-bool case writes
            // false back, so the parameter matches the display; a null parameter stays null.
            if (!dataCopied)
            {
                _falseItem.Checked = true;
                if (!IsNull)
                {
                    CopyValueToParameter();
                }
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // If neither button is checked, the parameter keeps its previous value.
            if (_trueItem.Checked)
            {
                _p.Value = true;
            }
            else if (_falseItem.Checked)
            {
                _p.Value = false;
            }
        }

        internal override bool HasValue()
        {
            // we always have some selection
            return true;
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            // nothing to do here; we always get some user selection
            return true;
        }

        internal override void UpdateEnabled(bool enabled)
        {
            _trueItem.Enabled = enabled;
            _falseItem.Enabled = enabled;
        }

        internal override void InternalFocus()
        {
            // Focuses whichever button is checked; if none is checked, focus is not moved.
            if (_trueItem.Checked)
            {
                _trueItem.Focus();
            }
            else if (_falseItem.Checked)
            {
                _falseItem.Focus();
            }
        }
    }
}
