/*
 * Edits a value of a flags enum in a drop-down tree of check boxes. FlagsEnumEditor.EditValue goes
 * on only for a non-null enum value whose type carries FlagsAttribute and only when a Windows
 * Forms editor service is available. It then hands the value to FlagsEnumEditorControl and shows
 * that control with DropDownControl. Setting Value on the control rebuilds the tree, nesting each
 * member under the nearest member whose bits contain its own. Clicks and Space toggle bits in the
 * shared _value field, after which every node's check state is recomputed, and Ok tells EditValue
 * whether to return the edited value or the original.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Util
{
    /// <summary>
    /// Provides a drop-down editor for flags Enums.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FlagsEnumEditor : UITypeEditor
    {
        /// <summary>
        /// Overrides <see cref="System.Drawing.Design.UITypeEditor.GetEditStyle(System.ComponentModel.ITypeDescriptorContext)"/>.
		/// Gets the editor style used by the <see cref="System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,Object)"/> method.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that represents the context of this expression.</param>
        /// <returns>Returns <see cref="System.Drawing.Design.UITypeEditorEditStyle.DropDown"/>.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        // allow the dialog to be resized
        /// <summary>
        /// Gets a value indicating whether drop-down editor should be resizable by the user.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get { return true; }
        }

        //edit the value
        /// <summary>
        /// Overrides <see cref="System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,Object)"/>.
		/// Edits the specified object's value using the editor style indicated by GetEditStyle.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that represents the context in which the editing occurs.</param>
        /// <param name="provider">An <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null || value == null)
                return value;
            IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (edSvc == null)
                return value;
            Type type = value.GetType();
            if (!type.IsEnum)
                return value;
            //check whether the type has FlagsAttribute
            AttributeCollection attrs = TypeDescriptor.GetAttributes(type); 
            // Scans the type's attributes for FlagsAttribute; when i runs off the end, the enum is
            // not a flags enum and the value is returned unedited.
            int i = 0; 
            while (i < attrs.Count && !(attrs[i] is FlagsAttribute)) i++; 
            if (i >= attrs.Count)
                return value;
            //using the UI control
            using (FlagsEnumEditorControl ctrl = new FlagsEnumEditorControl(edSvc))
            {
                // The control is disposed when the using block ends, so the edited value must be
                // read from it before the block returns.
                ctrl.Value = value;
                // DropDownControl returns only once the drop-down has closed. Ok is still true
                // unless Cancel was pressed, because Init sets it to true.
                edSvc.DropDownControl(ctrl);
                if (ctrl.Ok)
                    return ctrl.Value;
                return value;
            }
        }
    }

    /// <summary>
    /// Drop-down body: a TreeView whose state images show unchecked, checked or partly checked
    /// members, plus OK and Cancel buttons that set Ok and close the drop-down through the editor
    /// service.
    /// </summary>
    internal class FlagsEnumEditorControl : UserControl
    {
        /// <summary>
        /// Wraps one enum member with its value widened to ulong and its number of set bits, which
        /// drives both sort order and nesting; for example, 5 has BitCount 2 and 0 has BitCount 0.
        /// </summary>
        class EnumValueDesc
        {
            private EnumValueDescCollection _owner;
            private object _enumValue;
            private ulong _value;
            private int _bitCount;

            public EnumValueDesc(EnumValueDescCollection owner, object enumValue)
            {
                _owner = owner;
                _enumValue = enumValue;
                _value = FlagsEnumEditorControl.ToUInt64(_enumValue);
                _bitCount = 0;
                ulong val = _value;
                while (val != 0)
                {
                    if ((val & 1) != 0)
                        _bitCount++;
                    val >>= 1;
                }
            }
            public EnumValueDescCollection Owner
            {
                get
                {
                    return _owner;
                }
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
                get
                {
                    return _bitCount;
                }
            }
            public object EnumValue
            {
                get
                {
                    return _enumValue;
                }
            }
            public ulong Value
            {
                get
                {
                    return _value;
                }
            }
        }

        /// <summary>
        /// Holds the browsable members of one enum type sorted by Comparer, so every strict bit
        /// superset of a non-zero member comes before that member.
        /// </summary>
        class EnumValueDescCollection : CollectionBase
        {
            class Comparer : IComparer
            {
                /// <summary>
                /// Puts zero values first, then the rest by descending bit count. Equal counts
                /// compare as 0, so their relative order is whatever the sort leaves; for example,
                /// 7, 3, 0, 1 sorts to 0, 7, 3, 1.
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

                public static Comparer Instance = new Comparer();
            }

            private Type _enumType;

            public EnumValueDescCollection(Type enumType)
            {
                _enumType = enumType;
                foreach (object val in Enum.GetValues(enumType))
                {
                    string strVal = val.ToString();
                    // Reads BrowsableAttribute from the member's field, looked up by name; a
                    // member is left out only when that attribute is present with Browsable false.
                    object[] attrs = EnumType.GetField(strVal).GetCustomAttributes(typeof(System.ComponentModel.BrowsableAttribute), false);
                    //hidden members are not added to the collection
                    if (attrs == null || attrs.Length == 0 || !(attrs[0] is System.ComponentModel.BrowsableAttribute) 
                        || ((System.ComponentModel.BrowsableAttribute)attrs[0]).Browsable)
                    InnerList.Add(new EnumValueDesc(this, val));
                }
                InnerList.Sort(Comparer.Instance);
            }

            public Type EnumType
            {
                get
                {
                    return _enumType;
                }
            }
            public EnumValueDesc this[int index]
            {
                get
                {
                    return (EnumValueDesc)InnerList[index];
                }
            }
        }

        /// <summary>
        /// Tree node for one enum member; its check state lives in StateImageIndex so the
        /// TreeView's state image list draws it.
        /// </summary>
        class EnumTreeNode : TreeNode
        {
            public EnumValueDesc EnumValue;
            public EnumTreeNode(EnumValueDesc enumValue)
            {
                EnumValue = enumValue;
                Text = Enum.GetName(enumValue.EnumType, enumValue.EnumValue);
            }
            public void UpdateCheckState()
            {
                // Compares the member's bits with the control's current value: no bits set is
                // unchecked, all set is checked, and some set is indeterminate. For example, with
                // value 1, a member of value 3 shows indeterminate.
                if ((EnumValue.Value & Editor._value) == 0)
                    CheckState = CheckState.Unchecked;
                else if ((EnumValue.Value & Editor._value) == EnumValue.Value)
                    CheckState = CheckState.Checked;
                else
                    CheckState = CheckState.Indeterminate;
            }
            public FlagsEnumEditorControl Editor
            {
                get
                {
                    // Resolves only while the node sits in the control's own TreeView, because the
                    // editor is found as that tree's parent.
                    return TreeView.Parent as FlagsEnumEditorControl;
                }
            }
            public CheckState CheckState
            {
                get
                {
                    // Indexes 0, 1 and 2 stand for unchecked, checked and indeterminate; any other
                    // index reads as indeterminate.
                    switch (StateImageIndex)
                    {
                        case 0:
                            return CheckState.Unchecked;
                        case 1:
                            return CheckState.Checked;
                        default:
                        case 2:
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
                        case CheckState.Indeterminate:
                            StateImageIndex = 2;
                            break;                       
                    }
                }
            }
        }

        private TreeView treeView;
        private Button btnOk;
        private Button btnCancel;
        private ImageList imageList;
        private System.ComponentModel.IContainer components;

        private IWindowsFormsEditorService _edSvc;
        /// <summary>
        /// Bits being edited, shared by all nodes: toggles change it, and every node's state is
        /// derived from it.
        /// </summary>
        private ulong _value;
        private Type _enumType;
        private EnumValueDescCollection _enumValues;


        private bool _ok;
        public FlagsEnumEditorControl(IWindowsFormsEditorService edSvc)
        {
            _edSvc = edSvc;
            InitializeComponent();
        }

        /// <summary>
        /// Recurses through every level, since one toggle can change the state of ancestors and of
        /// other members that share bits.
        /// </summary>
        private void UpdateNodesCheckState(TreeNodeCollection nodes)
        {
            foreach (EnumTreeNode node in nodes)
            {
                node.UpdateCheckState();
                UpdateNodesCheckState(node.Nodes);
            }
        }

        /// <summary>
        /// Rebuilds the tree from _enumType and _value, skipping zero members. Because the list is
        /// sorted by descending bit count, scanning backward from i finds the nearest member that
        /// holds all of this member's bits with a different value, and its node becomes the parent.
        /// With A=1, B=2, C=4, AB=3 and All=7, AB goes under All, A and B under AB, and C under
        /// All. Siblings display alphabetically because the TreeView is sorted.
        /// </summary>
        private void Init()
        {
            _ok = true;
            treeView.Nodes.Clear();
            _enumValues = new EnumValueDescCollection(_enumType);
            // Indexed like _enumValues so a parent found at j can be fetched directly; slots for
            // zero members stay null and are never chosen, since a zero value cannot contain
            // non-zero bits.
            EnumTreeNode[] cachedNodes = new EnumTreeNode[_enumValues.Count];
            for (int i = 0; i < _enumValues.Count; i++)
            {
                EnumValueDesc val = _enumValues[i];
                if (val.Value == 0)
                    continue;
                EnumTreeNode node = new EnumTreeNode(val);
                TreeNode parent = null;
                for (int j = i - 1; j >= 0; j--)
                {
                    if ((((EnumValueDesc)_enumValues[j]).Value & val.Value) != val.Value)
                        continue;
                    // Skips a member with the same value under another name, so no value is nested
                    // under its own alias.
                    if (val.Value == _enumValues[j].Value)
                        continue;
                    parent = cachedNodes[j];
                    break;
                }
                if (parent == null)
                    treeView.Nodes.Add(node);
                else
                    parent.Nodes.Add(node);
                cachedNodes[i] = node;
            }
            UpdateNodesCheckState(treeView.Nodes);
            foreach (TreeNode node in treeView.Nodes)
                node.Expand();
            treeView.Focus();
        }

        /// <summary>
        /// Setting records the enum type and the widened bits, then rebuilds the tree, and null
        /// throws ArgumentException; getting converts the bits back to the enum type.
        /// </summary>
        public object Value
        {
            get
            {
                return Enum.ToObject(_enumType, _value);
            }
            set
            {
                if (value == null)
                    throw new ArgumentException();
                _enumType = value.GetType();
                _value = ToUInt64(value);
                Init();
            }
        }

        public bool Ok
        {
            get
            {
                return _ok;
            }
        }

        /// <summary>
        /// Widens any enum or integer to ulong. Signed types go through Int64 and are reinterpreted
        /// unchecked, so -1 becomes all 64 bits set, where Convert.ToUInt64 alone throws
        /// OverflowException for negative values.
        /// </summary>
        private static ulong ToUInt64(object value)
        {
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlagsEnumEditorControl));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView
            // 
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
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Unchecked.bmp");
            this.imageList.Images.SetKeyName(1, "Grayed.bmp");
            this.imageList.Images.SetKeyName(2, "Grayed2.bmp");
            // 
            // btnOk
            // 
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(68, 230);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(149, 230);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // FlagsEnumEditorControl
            // 
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeView);
            this.Name = "FlagsEnumEditorControl";
            this.Size = new System.Drawing.Size(227, 256);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Toggles only when the click lands on a node's state image. A checked member is cleared
        /// by removing all its bits, and an unchecked or indeterminate one is checked by setting
        /// all its bits. For example, with value 1, clicking AB (3) gives 3, so AB becomes checked
        /// and All (7) indeterminate.
        /// </summary>
        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeViewHitTestInfo info = treeView.HitTest(e.X, e.Y);
            if (info == null || info.Node == null || info.Location != TreeViewHitTestLocations.StateImage)
                return;
            EnumTreeNode node = (EnumTreeNode)info.Node;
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
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles the selected node the same way as a click on its state image; Handled
            // stops the TreeView's own handling of the key.
            if (e.KeyCode == Keys.Space)
            {
                e.Handled = true;
                EnumTreeNode node = this.treeView.SelectedNode as EnumTreeNode;                
                if (node == null)
                    return;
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
        private void bOk_Click(object sender, EventArgs e)
        {
            _ok = true;
            _edSvc.CloseDropDown();
        }

        /// <summary>
        /// Cancel is the only path that sets Ok to false, which makes EditValue return the original
        /// value.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            _ok = false;
            _edSvc.CloseDropDown();
        }
    }
}
