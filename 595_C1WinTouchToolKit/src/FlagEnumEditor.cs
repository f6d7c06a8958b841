using System;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
#if !MOD_TOUCH_CONFIG
    internal class FlagEnumEditor : BaseUIDropEditor
    {
        public FlagEnumEditor()
        {
        }

        public override Type Editor
        {
            get 
            {
                return typeof(FlagEnumUI);
            }
        }

        private class FlagEnumUI : ControlUI
        {
            private CheckedListBox _checkedListBox;
            private Panel panel1;
            Type _enumType;
            private IWindowsFormsEditorService editorService;
            const int PAD = 3;

            object _oldValue = (int)0;

            public FlagEnumUI(FlagEnumEditor editor)
            {
                _checkedListBox = new CheckedListBox();
                _checkedListBox.CheckOnClick = true;
                _checkedListBox.HandleCreated += new EventHandler(sizeThis);
                InitializeComponent();
            }

            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);
                Height = _checkedListBox.PreferredSize.Height + PAD * 2;
                Width = _checkedListBox.PreferredSize.Width + PAD * 2;
            }

            private void sizeThis(object o, EventArgs e)
            {
                if (_checkedListBox.Items.Count == 0)
                    return;

                int sum = 0;
                int count = _checkedListBox.Items.Count;
                sum = _checkedListBox.GetItemHeight(0) * count;
                if (_checkedListBox.BorderStyle == BorderStyle.FixedSingle)
                {
                    sum += 2;
                }
                else if (_checkedListBox.BorderStyle == BorderStyle.Fixed3D)
                {
                    sum += SystemInformation.BorderSize.Height * 4;
                }
                sum += PAD * 2;
                this.Height = sum;
                panel1.Location = new Point(PAD, PAD);
                panel1.Size = new Size(ClientSize.Width - PAD * 2, ClientSize.Height - PAD * 2);
            }

            private void InitializeComponent()
            {
                this.SuspendLayout();
                _checkedListBox.ItemCheck += new ItemCheckEventHandler(_checkedListBox_ItemCheck);
                _checkedListBox.Dock = DockStyle.Fill;
                _checkedListBox.IntegralHeight =false;
                _checkedListBox.BorderStyle = BorderStyle.FixedSingle;
                panel1 = new Panel();
                panel1.Anchor =AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
                panel1.Controls.Add(_checkedListBox);
                this.Controls.Add(panel1);
                this.BackColor = SystemColors.Control;
                this.ResumeLayout();
            }

            private void loadItems(object value)
            {
                _checkedListBox.Items.Clear();
                if (_enumType == null || !_enumType.IsEnum)
                    return;
                int enumValue = -1;

                bool useFilter = false;

                if (value is Enum)
                {
                    enumValue = (int)value;
                    useFilter = true;
                }
                foreach (object obj in Enum.GetValues(_enumType))
                {
                    int val = (int)obj;
                    double check = Math.Log(val, 2);
                    if (check == (int)check)
                    {
                        if (useFilter)
                        {
                            if ((val & enumValue) == val)
                            {
                                _checkedListBox.Items.Add(obj);
                            }
                        }
                        else
                        {
                            _checkedListBox.Items.Add(obj);
                        }
                    }
                }
            }

            public override void Start(IWindowsFormsEditorService editorService, ITypeDescriptorContext context, object value)
            {
                this.editorService = editorService;
                if (value != null)
                    _enumType = value.GetType();
                else
                    _enumType = context.PropertyDescriptor.PropertyType;
                FlagEnumFilterAttribute attr = context.PropertyDescriptor.Attributes[typeof(FlagEnumFilterAttribute)] as FlagEnumFilterAttribute;
                object attrValue = null;
                if (attr != null)
                {
                    attrValue = attr.Value;
                }
                loadItems(attrValue);
                if (!_checkedListBox.IsHandleCreated)
                    _checkedListBox.CreateControl();
                Width = _checkedListBox.PreferredSize.Width + PAD * 2;

                _oldValue = value;
                base.Start(editorService, context, value);

                if (_checkedListBox != null && _checkedListBox.Items.Count > 0)
                {
                    for (int i = 0; i < _checkedListBox.Items.Count; i++)
                    {
                        _checkedListBox.SetItemChecked(i, false);
                    }
                }
                CheckOriginalValue(_oldValue == null ? 0 : (int)_oldValue);
            }

            private void CheckOriginalValue(int value)
            {
                for (int i = 0; i < _checkedListBox.Items.Count; i++)
                {
                    int filterVal = Convert.ToInt32(_checkedListBox.Items[i]);
                    if ((value & filterVal) == filterVal)
                    {
                        _checkedListBox.SetItemChecked(i, true);
                    }
                }
            }

            private void _checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                if (_enumType == null || !_enumType.IsEnum)
                    return;
                object currentValue;
                currentValue = Value == null ? 0 : Value;
                if (e.NewValue == CheckState.Checked)
                {
                    Value = Enum.ToObject(_enumType, Convert.ToInt32(currentValue) | Convert.ToInt32(_checkedListBox.Items[e.Index]));
                }
                else
                {
                    Value = Enum.ToObject(_enumType, Convert.ToInt32(currentValue) & ~Convert.ToInt32(_checkedListBox.Items[e.Index]));

                }
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Escape)
                {
                    Value = _oldValue;
                }
                if (keyData == Keys.Return)
                {
                    if (editorService != null)
                    {
                        editorService.CloseDropDown();
                    }
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void OnGotFocus(EventArgs e)
            {
                _checkedListBox.Select();
                _checkedListBox.Focus();
                base.OnGotFocus(e);
            }
        }
    }
#endif
}
