/*
 * A drop-down editor that shows a flags enum value as a tree of checkable nodes. Setting Value
 * stores the enum type and its bits as a ulong, then Init builds the tree. Zero values are
 * skipped, and each member is placed under the nearest earlier member whose bits strictly contain
 * its own. Clicking a node's state image or pressing Space flips that node's bits in the shared
 * _value, then every node's state is recomputed from _value. OK or Cancel sets Ok and closes the
 * drop-down, and Value reads the bits back as the enum type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Policy;
using System.Runtime.CompilerServices;

namespace C1.Util
{
    internal class FlagsEnumEditorControl : UserControl
    {
        TreeView treeView;
        Button btnOk;
        Button btnCancel;
        /// <summary>
        /// Supplies the tree's state images. Indexes 0, 1 and 2 are read by EnumTreeNode.CheckState
        /// as Unchecked, Checked and Indeterminate.
        /// </summary>
        ImageList imageList;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Editor service, used here only to close the drop-down.
        /// </summary>
        IWindowsFormsEditorService _edSvc;
        /// <summary>
        /// Current bits of the edited value, widened to ulong so that any enum base type fits.
        /// Nodes read it through their Editor property.
        /// </summary>
        ulong                      _value;
        private Type _enumType;
        EnumValueDescCollection _enumValues;
        /// <summary>
        /// False only after Cancel is pressed; Init resets it to true each time a value is loaded.
        /// </summary>
        bool _ok;


        public FlagsEnumEditorControl(IWindowsFormsEditorService edSvc)
        {
            _edSvc = edSvc;
            // this call is required by the Windows Form Designer
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.DesignStrings), this, typeof(FlagsEnumEditorControl));
        }

        /// <summary>
        /// Recursively refreshes every node from _value. Toggling one node therefore also updates
        /// any parent or child that shares its bits.
        /// </summary>
        private  void UpdateNodesCheckState(TreeNodeCollection nodes)
        {
            foreach (EnumTreeNode node in nodes)
            {
                node.UpdateCheckState();
                UpdateNodesCheckState(node.Nodes);
            }
        }

        private void Init()
        {
            _ok = true;
            treeView.Nodes.Clear();

            _enumValues = new EnumValueDescCollection(_enumType);
            // Indexed like _enumValues, so a parent found at index j is nodes[j]. Slots for
            // skipped zero values stay null.
            var nodes = new EnumTreeNode[_enumValues.Count];

            for ( int i = 0 ; i < _enumValues.Count ; i++ )
            {
                EnumValueDesc desc = _enumValues[i];
                if ( desc.Value == 0 ) continue; // We don't handle zero-value flags
                EnumTreeNode node = new EnumTreeNode(desc);


                // Interate backwards to find parent
                TreeNode parent = null;
                for ( int j = i - 1 ; j >= 0 ; j-- )
                {
                    // Only a strict superset qualifies. Because the list is sorted by bit count in
                    // descending order, scanning backwards finds the containing value with the
                    // fewest bits first. For example, 3 (two bits) sorts before 1, so 1 finds 3
                    // and becomes its child. Members with equal values are not nested and become
                    // siblings.
                    if ( (desc.Value & _enumValues[j].Value) == desc.Value && desc.Value != _enumValues[j].Value)
                    {
                        parent = nodes[j];
                        break;
                    }
                }
                if (parent == null)
                {
                    // No containing value was found, so the node becomes a root.
                    treeView.Nodes.Add(node);
                }
                else
                {
                    parent.Nodes.Add(node);
                }
                nodes[i] = node;
            }

            // States are set only after every node exists. The tree is Sorted, so nodes are
            // displayed alphabetically whatever the insertion order.
            UpdateNodesCheckState(treeView.Nodes);
            // Only the root nodes are expanded; deeper levels stay collapsed.
            foreach (TreeNode node in treeView.Nodes)
                node.Expand();

            treeView.Focus();
        }

        public object Value
        {
            get { return Enum.ToObject(_enumType, _value); }
            set
            {
                // A value is required, because the enum type is taken from the value itself.
                if (value == null) 
                    throw new ArgumentException();

                // The type must be stored before Init runs, since Init builds the member list from
                // it.
                _enumType = value.GetType();
                _value = ToUInt64(value);
                Init();
            }
        }

        public bool Ok
        {
            get { return _ok; }
        }

        private static ulong ToUInt64(object value)
        {
            // For enums, GetTypeCode reports the underlying type. Signed types go through Int64
            // and are reinterpreted bit for bit, so an Int32 -1 becomes 0xFFFFFFFFFFFFFFFF instead
            // of throwing; the sign is extended to 64 bits.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return unchecked((ulong)Convert.ToInt64(value));
            }
            return Convert.ToUInt64(value);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlagsEnumEditorControl));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(4, 4);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(220, 220);
            this.treeView.Sorted = true;
            this.treeView.StateImageList = this.imageList;
            this.treeView.TabIndex = 0;
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Unchecked.bmp");
            this.imageList.Images.SetKeyName(1, "Grayed.bmp");
            this.imageList.Images.SetKeyName(2, "Grayed2.bmp");
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(68, 230);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.bOk_Click);
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(149, 230);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.bCancel_Click);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeView);
            this.Name = "FlagsEnumEditorControl";
            this.Size = new System.Drawing.Size(227, 256);
            this.ResumeLayout(false);
        }


        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeViewHitTestInfo info = treeView.HitTest(e.X, e.Y);
            // Only a hit on the state image toggles the node; a click on the text just selects it.
            if ( info == null || info.Node == null || info.Location != TreeViewHitTestLocations.StateImage ) return;

            EnumTreeNode node = (EnumTreeNode)info.Node;

            // A Checked node clears all of its bits, and an Unchecked or Indeterminate node sets
            // all of them. For example, with _value 1, node 3 shows Indeterminate, and clicking it
            // makes _value 3.
            if (node.CheckState == CheckState.Checked)
            {
                node.CheckState = CheckState.Unchecked;
                _value &= ~node.EnumValue.Value;
            }
            else
            {
                node.CheckState = CheckState.Checked;
                _value |= node.EnumValue.Value;
            }

            // Other nodes sharing these bits may change state, so the whole tree is refreshed.
            UpdateNodesCheckState(treeView.Nodes);
        }

        private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Marking the key handled stops the tree from doing its own processing of Space.
                e.Handled = true;
                // With no selected node, Space does nothing beyond being swallowed.
                EnumTreeNode node = treeView.SelectedNode as EnumTreeNode;
                if (node == null) return;

                if (node.CheckState == CheckState.Checked)
                {
                    node.CheckState = CheckState.Unchecked;
                    _value &= ~node.EnumValue.Value;
                }
                else
                {
                    node.CheckState = CheckState.Checked;
                    _value |= node.EnumValue.Value;
                }

                UpdateNodesCheckState(treeView.Nodes);
            }
        }

        #region OK and Cancel Buttons

        private void bOk_Click(object sender, System.EventArgs e)
        {
            _ok = true;
            _edSvc.CloseDropDown();
        }

        private void bCancel_Click(object sender, System.EventArgs e)
        {
            _ok = false;
            _edSvc.CloseDropDown();
        }
        #endregion

        #region EnumValueDesc class

        /// <summary>
        /// Wraps one enum member together with its bits as a ulong and its number of set bits. The
        /// bit count drives the sort order.
        /// </summary>
        private class EnumValueDesc
        {
            EnumValueDescCollection _owner;
            object _enumValue;
            ulong  _value;
            int    _bitCount;

            public EnumValueDesc(EnumValueDescCollection owner, object enumValue)
            {
                _owner = owner;
                _enumValue = enumValue;
                _value = FlagsEnumEditorControl.ToUInt64(_enumValue);

                _bitCount =0;
                // Counts set bits by shifting right until no bits remain; 5 (binary 101) gives 2.
                for (ulong iValue = _value; iValue != 0; iValue >>= 1)
                {
                    if ((iValue & 0x01) != 0)
                        _bitCount++;
                }
            }

            public EnumValueDescCollection Owner
            {
                get { return _owner; }
            }

            public Type EnumType
            {
                get
                {
                    if (_owner != null)
                        return _owner.EnumType;
                    return null;
                }
            }

            public int BitCount
            {
                get { return _bitCount; }
            }

            public object EnumValue
            {
                get { return _enumValue; }
            }

            public ulong Value
            {
                get { return _value; }
            }
        }

        #endregion

        #region EnumValueDescCollection class

        /// <summary>
        /// Holds the enum's members, leaving out any marked Browsable(false), sorted for Init's
        /// parent search.
        /// </summary>
        private class EnumValueDescCollection : CollectionBase
        {
            private Type _enumType;

            public EnumValueDescCollection(Type enumType)
            {
                _enumType = enumType;

                foreach (object val in Enum.GetValues(enumType))
                {
                    string name = val.ToString();
                    // The attribute is looked up on the field that has the member's name.
                    object[] arr = EnumType.GetField(name).GetCustomAttributes(typeof(BrowsableAttribute), false);
                    if (arr == null || arr.Length == 0 || !(arr[ 0 ] is BrowsableAttribute) || ((BrowsableAttribute)arr[ 0 ]).Browsable)
                        List.Add(new EnumValueDesc(this, val));
                }

                InnerList.Sort(Comparer.Instance);
            }

            public Type EnumType
            {
                get { return _enumType; }
            }

            public EnumValueDesc this[int index]
            {
                get { return (EnumValueDesc)List[index]; }
            }

            private class Comparer : IComparer
            {
                public static Comparer Instance = new Comparer();

                /// <summary>
                /// Values with zero bits come first, then values with more bits before values with
                /// fewer, for example 0, 7, 3, 1, 2. Equal counts compare as equal, so their
                /// relative order is left to the sort.
                /// </summary>
                int IComparer.Compare(object x, object y)
                {
                    EnumValueDesc a = (EnumValueDesc)x;
                    EnumValueDesc b = (EnumValueDesc)y;

                    if (a.BitCount == b.BitCount)
                        return 0;
                    if (a.BitCount == 0 && b.BitCount != 0)
                        return -1;
                    if (b.BitCount == 0 && a.BitCount != 0)
                        return 1;

                    return b.BitCount - a.BitCount;
                }

            }
        }

        #endregion

        #region EnumTreeNode class
        /// <summary>
        /// Tree node for one member. Its text is the member's name, and its check state is stored
        /// as the StateImageIndex.
        /// </summary>
        private class EnumTreeNode : TreeNode
        {
            public EnumValueDesc EnumValue;

            public EnumTreeNode(EnumValueDesc enumValue)
            {
                EnumValue = enumValue;
                Text = Enum.GetName(enumValue.EnumType, enumValue.EnumValue);
            }


            public void UpdateCheckState()
            {
                // Unchecked when none of the node's bits are in _value, Checked when all are, and
                // Indeterminate otherwise; node 3 with _value 1 is Indeterminate.
                if ((EnumValue.Value & Editor._value) == 0)
                    CheckState = CheckState.Unchecked;
                else if ((EnumValue.Value & Editor._value) == EnumValue.Value)
                    CheckState = CheckState.Checked;
                else
                    CheckState = CheckState.Indeterminate;
            }

            public FlagsEnumEditorControl Editor
            {
                // Reaches the editor through the tree's parent, so it works only after the node
                // has been added to this control's tree.
                get { return TreeView.Parent as FlagsEnumEditorControl; }
            }

            public CheckState CheckState
            {
                get
                {
                    // Any index other than 0 or 1 reads as Indeterminate.
                    switch (StateImageIndex)
                    {
                        case 0:
                            return CheckState.Unchecked;
                        case 1:
                            return CheckState.Checked;
                        default:
                            return CheckState.Indeterminate;
                    }
                }
                set
                {
                    switch (value)
                    {
                        case CheckState.Unchecked:
                            StateImageIndex = 0;
                            break;
                        case CheckState.Checked:
                            StateImageIndex = 1;
                            break;
                        default:
                            StateImageIndex = 2;
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
