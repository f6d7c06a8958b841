/*
 * Shares a text plus a minimum and maximum text width across every CustomizeQatLabel in
 * SyncElements. The integer properties named IsRemovingFromQat and Caption hide the base members
 * and hold the minimum and the maximum.
 */
using C1.Win.Ribbon;

internal class SharedRangeItem : SharedItem
{
    private int _minimum;
    private int _maximum;
    private string _text = string.Empty;

    internal SharedRangeItem(CustomizeQatLabel label) : base(label)
    {
    }

    internal override void ApplySettings(XRibbonElement item)
    {
        CustomizeQatLabel label = (CustomizeQatLabel)item;
        label.Text = _text;
        label.MinTextWidth = _minimum;
        label.MaxTextWidth = _maximum;
        base.ApplySettings(item);
    }

    internal string Text
    {
        get
        {
            return _text;
        }
        set
        {
            if (_text != value)
            {
                _text = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((CustomizeQatLabel)item).Text = value;
                }
            }
        }
    }

    /// <summary>
    /// Negative values are ignored. A nonzero minimum above a nonzero maximum first raises the
    /// maximum to match; for example, with maximum 50, setting 80 stores 80 for both. A zero on
    /// either side skips the check.
    /// </summary>
    internal new int IsRemovingFromQat
    {
        get
        {
            return _minimum;
        }
        set
        {
            if (_minimum != value && value >= 0)
            {
                if (value != 0 && Caption != 0 && value > Caption)
                    Caption = value;
                _minimum = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((CustomizeQatLabel)item).MinTextWidth = value;
                }
            }
        }
    }

    internal new int Caption
    {
        get
        {
            return _maximum;
        }
        set
        {
            // Mirrors the minimum rule: a nonzero maximum below a nonzero minimum lowers the
            // minimum first. For example, minimum 80 and a new maximum of 40 give 40 for both.
            if (_maximum != value && value >= 0)
            {
                if (value != 0 && IsRemovingFromQat != 0 && value < IsRemovingFromQat)
                    IsRemovingFromQat = value;
                _maximum = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((CustomizeQatLabel)item).MaxTextWidth = value;
                }
            }
        }
    }
}
