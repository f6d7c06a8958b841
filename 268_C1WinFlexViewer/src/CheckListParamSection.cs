/*
 * Multi-select editor that shows AllowedValues as check buttons in a drop-down menu, with a Select
 * All button at index 0 when there are at least two values. Pressed buttons are kept in
 * _selectedItems in menu order. Their Tags go to the parameter as an object[], or null when
 * nothing is selected. The menu text summarizes the selection, and the value is validated and
 * pushed only when the drop-down closes.
 */
using System.Collections.Generic;
using System.Text;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;

namespace C1.Win.FlexViewer
{
  internal class CheckListParamSection : BaseParamSection
  {
    InputMenu _menu;
    InputButton _selectAllItem;
    List<InputButton> _selectedItems;

    /// <summary>
    /// This is a separate flag from the base class's private one. It stops the press handlers from
    /// reacting while this code itself sets Pressed.
    /// </summary>
    bool _updating;

    internal override void CreateBody(InputComponentCollection coll)
    {
      _menu = new InputMenu();
      _menu.Text = _fvp.ParameterStrings.NoneLabel;
      // Keeps the menu open so several items can be toggled in one visit.
      _menu.NoHideOnItemClick = true;
      _menu.GripHandleVisible = true;
      _menu.MaxDropDownItems = 12;
      _menu.DropDownClosed += (sender, e) =>
      {
        OnValueChanged();
      };
      coll.Add(_menu);
      _selectedItems = new List<InputButton>();
    }

    internal override void InternalUpdateWidth(int width)
    {
      _menu.Width = width;
    }

    private void UpdateText()
    {
      int n = _selectedItems.Count;
      if (n == 0)
      {
        _menu.Text = _fvp.ParameterStrings.NoneLabel;
      }
      else if (n > 1 && n == _menu.Items.Count - 1)
      {
        _menu.Text = _fvp.ParameterStrings.AllLabel;
      }
      else
      {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < n; i++)
        {
          // The length is checked before each label is added, so the text can run one label past
          // 180 characters before "..." ends it.
          if (sb.Length > 180)
          {
            sb.Append("...");
            break;
          }
          if (i > 0)
          {
            sb.Append(", ");
          }
          sb.Append(_selectedItems[i].Text);
        }
        _menu.Text = sb.ToString();
      }
    }

    internal override void InternalCopyValueToSection()
    {
      LabeledValues vals = _p.AllowedValues;
      var items = _menu.Items;
      // The menu is rebuilt from AllowedValues on every load.
      items.Clear(true);
      _selectAllItem = null;
      int noneIndex = -1;
      object val = null;
      for (int i = 0; i < vals.Count; i++)
      {
        var lv = vals[i];
        val = CoerceValue(lv.Value);
        bool existed = false;
        // Only the first null-valued entry gets a button, and that button has no Tag. Later
        // entries whose Tag equals an existing one are skipped.
        if (val == null)
        {
          existed = noneIndex >= 0;
        }
        else
        {
          for (int j = 0; j < items.Count; j++)
          {
            if (val.Equals(items[j].Tag))
            {
              existed = true;
              break;
            }
          }
        }
        if (!existed)
        {
          var btn = new InputButton();
          btn.Text = lv.Label;
          if (val == null)
          {
            noneIndex = items.Count;
          }
          else
          {
            btn.Tag = val;
          }
          btn.CheckOnClick = true;
          btn.PressedChanged += Item_PressedChanged;
          items.Add(btn);
        }
      }
      _menu.Enabled = items.Count > 0;
      _updating = true;
      _selectedItems.Clear();
      // The value may be a single item or an array. Each element is matched to the first unpressed
      // button with an equal Tag, so a duplicate element can select a second equal button or
      // nothing.
      val = CoerceValue(_p.Value);
      if (val != null)
      {
        object[] vs = val as object[];
        if (vs == null)
        {
          vs = new object[] { val };
        }
        for (int i = 0; i < vs.Length; i++)
        {
          object obj = CoerceValue(vs[i]);
          if (obj == null)
          {
            if (noneIndex >= 0)
            {
              var btn = (InputButton)items[noneIndex];
              if (!btn.Pressed)
              {
                _selectedItems.Add(btn);
                btn.Pressed = true;
              }
            }
          }
          else
          {
            for (int j = 0; j < items.Count; j++)
            {
              var btn = (InputButton)items[j];
              if (obj.Equals(btn.Tag) && !btn.Pressed)
              {
                _selectedItems.Add(btn);
                btn.Pressed = true;
                break;
              }
            }
          }
        }
        // Unmatched values are dropped by writing back the selection: value {1,9} with items 1 and
        // 2 selects 1, so the parameter becomes {1}.
        if (vs.Length != _selectedItems.Count)
        {
          CopyValueToParameter();
        }
      }
      // Select All is inserted only after matching, so noneIndex and the indices used above stay
      // valid.
      if (items.Count > 1)
      {
        _selectAllItem = new InputButton();
        _selectAllItem.Text = _fvp.ParameterStrings.SelectAllLabel;
        _selectAllItem.Tag = null;
        _selectAllItem.CheckOnClick = true;
        // At this point items does not yet hold Select All, so the full count means every item is
        // selected.
        _selectAllItem.Pressed = _selectedItems.Count == items.Count;
        _selectAllItem.PressedChanged += SelectAll_PressedChanged;
        items.Insert(0, _selectAllItem);
      }
      UpdateText();
      _updating = false;
    }

    void Item_PressedChanged(object sender, System.EventArgs e)
    {
      if (!_updating)
      {
        _updating = true;
        _selectedItems.Clear();
        InputComponentCollection items = _menu.Items;
        for (int i = 0; i < items.Count; i++)
        {
          InputButton btn = (InputButton)items[i];
          // The list is rebuilt from the menu, so it follows menu order rather than click order.
          if (btn != _selectAllItem && btn.Pressed)
          {
            _selectedItems.Add(btn);
          }
        }
        if (_selectAllItem != null)
        {
          // Items.Count - 1 leaves out Select All itself.
          _selectAllItem.Pressed = _selectedItems.Count == items.Count - 1;
        }
        UpdateText();
        _updating = false;
      }
    }

    void SelectAll_PressedChanged(object sender, System.EventArgs e)
    {
      if (!_updating && _selectAllItem != null)
      {
        _updating = true;
        InputComponentCollection items = _menu.Items;
        _selectedItems.Clear();
        if (_selectAllItem.Pressed)
        {
          // Starting at 1 skips Select All at index 0.
          for (int i = 1; i < items.Count; i++)
          {
            var btn = (InputButton)items[i];
            _selectedItems.Add(btn);
            btn.Pressed = true;
          }
        }
        else
        {
          for (int i = 1; i < items.Count; i++)
          {
            ((InputButton)items[i]).Pressed = false;
          }
        }
        // The text is set directly. A pressed Select All means every item was chosen, and an
        // unpressed one means none were.
        if (_selectedItems.Count > 0)
        {
          _menu.Text = _fvp.ParameterStrings.AllLabel;
        }
        else
        {
          _menu.Text = _fvp.ParameterStrings.NoneLabel;
        }
        _updating = false;
      }
    }

    internal override void InternalCopyValueToParameter()
    {
      int n = _selectedItems.Count;
      if (n == 0)
      {
        // A button with no Tag, such as the null entry, contributes null inside the array.
        _p.Value = null;
      }
      else
      {
        object[] vs = new object[n];
        for (int i = 0; i < n; i++)
        {
          vs[i] = _selectedItems[i].Tag;
        }
        _p.Value = vs;
      }
    }

    internal override bool HasValue()
    {
      return _selectedItems.Count > 0;
    }

    internal override bool InternalCheckValue(ref string errMsg)
    {
      // Always returns true, so an empty required selection shows a message but is still written
      // as null.
      if (!_p.Nullable && _selectedItems.Count == 0)
      {
        errMsg = _fvp.ParameterStrings.ValueNotSpecified;
      }
      return true;
    }

    internal override void InternalFocus()
    {
      _menu.Focus();
    }
  }
}
