/*
 * Single-choice drop-down list built from AllowedValues, where each option's Tag holds the coerced
 * value and null-valued options have no Tag. Loading selects the option whose Tag matches the
 * parameter. It adds a None option for a nullable parameter or a prompt for a required one when
 * needed. A committed choice is validated and pushed through OnValueChanged.
 */
using System;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.FlexViewer
{
  internal class ComboParamSection : BaseParamSection
  {
    InputComboBox _cb;

    internal override void CreateBody(InputComponentCollection coll)
    {
      _cb = new InputComboBox();
      _cb.DropDownStyle = InputComboBoxStyle.DropDownList;
      _cb.MaxDropDownItems = 12;
      _cb.ChangeCommitted += (sender, e) =>
      {
        OnValueChanged();
      };
      coll.Add(_cb);
    }

    internal override void InternalUpdateWidth(int width)
    {
      _cb.Width = width;
    }

    internal override void InternalCopyValueToSection()
    {
      LabeledValues vals = _p.AllowedValues;
      var items = _cb.Items;
      items.Clear(true);
      int noneIndex = -1;
      object val = null;
      for (int i = 0; i < vals.Count; i++)
      {
        var lv = vals[i];
        val = CoerceValue(lv.Value);
        bool found = false;
        // An entry counts as a duplicate only when both its label and its value match, so the same
        // value under two labels makes two options.
        for (int j = 0; j < items.Count; j++)
        {
          var item = items[j];
          if (item.Text == lv.Label)
          {
            if (val != null)
            {
              found = val.Equals(item.Tag);
            }
            else
            {
              found = item.Tag == null;
            }
            if (found)
            {
              break;
            }
          }
        }
        if (!found)
        {
          var io = new InputOption(lv.Label);
          if (val == null)
          {
            noneIndex = items.Count;
          }
          else
          {
            io.Tag = val;
          }
          items.Add(io);
        }
      }
      // A nullable parameter without a null-valued entry gets a None option at index 0.
      if (noneIndex < 0 && _p.Nullable)
      {
        items.Insert(0, new InputOption(_fvp.ParameterStrings.NoneLabel));
        noneIndex = 0;
      }
      bool matched = false;
      val = CoerceValue(_p.Value);
      // Picks the first option whose Tag equals the value. A null value picks the first option
      // with no Tag.
      for (int i = 0; i < items.Count; i++)
      {
        if (val == null)
        {
          if (items[i].Tag == null)
          {
            matched = true;
          }
        }
        else
        {
          if (val.Equals(items[i].Tag))
          {
            matched = true;
          }
        }
        if (matched)
        {
          _cb.SelectedIndex = i;
          break;
        }
      }
      // With no match, the parameter is rewritten from the combo's current selection. Selection
      // then moves to None, or for a required parameter to a new prompt option at index 0. That
      // prompt has no Tag, so HasValue is false and CheckValue reports ValueNotSpecified.
      if (!matched)
      {
        CopyValueToParameter();
        if (_p.Nullable)
        {
          _cb.SelectedIndex = noneIndex;
        }
        else
        {
          InputOption opt = new InputOption(_fvp.ParameterStrings.SelectValue);
          items.Insert(0, opt);
          _cb.SelectedIndex = 0;
        }
      }
      // A single option leaves nothing to choose, so the combo is disabled.
      _cb.Enabled = items.Count > 1;
    }

    internal override void InternalCopyValueToParameter()
    {
      int i = _cb.SelectedIndex;
      // Returns the selected option's Tag, which is null for None, the prompt, or no selection.
      _p.Value = i >= 0 ? _cb.Items[i].Tag : null;
    }

    internal override bool HasValue()
    {
      int i = _cb.SelectedIndex;
      return i >= 0 && _cb.Items[i].Tag != null;
    }

    internal override bool InternalCheckValue(ref string errMsg)
    {
      object obj = null;
      int i = _cb.SelectedIndex;
      if (i >= 0)
      {
        obj = _cb.Items[i].Tag;
      }
      if (!_p.Nullable && obj == null)
      {
        errMsg = _fvp.ParameterStrings.ValueNotSpecified;
      }
      return true;
    }

    internal override void InternalFocus()
    {
      _cb.Focus();
    }
  }
}
