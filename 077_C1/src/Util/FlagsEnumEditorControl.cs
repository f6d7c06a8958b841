/*
 * Lets a property grid edit a [Flags] enum value through a drop-down tree of check boxes.
 * FlagsEnumEditor.EditValue creates FlagsEnumEditorControl, assigns the value, and calls
 * DropDownControl; setting Value builds the tree. Each node stands for one named enum value and is
 * nested under the nearest preceding value whose bits strictly include its own. Clicking or
 * pressing Space on a node sets or clears its bits in one shared 64-bit mask, and every node's
 * three-state image is then recomputed from that mask. OK or Cancel records the outcome in Ok and
 * closes the drop-down, and EditValue returns the new value only if Ok is true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Util
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FlagsEnumEditorControl : System.Windows.Forms.UserControl
	{
		private TreeView treeView;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private ImageList imageList;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Used only by the OK and Cancel handlers to close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService _edSvc;
		/// <summary>
		/// Working bitmask for the value being edited, widened to 64 bits by ToUInt64; toggles
		/// change it, and the Value getter turns it back into the enum type.
		/// </summary>
		private ulong _value = (ulong)0;
		private Type _enumType;
		private EnumValueDescCollection _enumValues;

		/// <summary>
		/// Init sets this to true, so only the Cancel button makes EditValue discard the edit.
		/// </summary>
		private bool _ok = false;

		public FlagsEnumEditorControl(IWindowsFormsEditorService edSvc)
		{
			_edSvc = edSvc;
			InitializeComponent();
		}

		#region Class EnumValueDescCollection
		/// <summary>
		/// Holds one EnumValueDesc per browsable enum value, sorted so that any value with more
		/// bits comes before values that could nest under it.
		/// </summary>
		private class EnumValueDescCollection : CollectionBase
		{
			private class Comparer : IComparer
			{
				public static Comparer Instance = new Comparer();

				/// <summary>
				/// Puts zero values first, then orders by falling bit count; for None=0, A=1, AB=3
				/// the order is None, AB, A.
				/// </summary>
				int IComparer.Compare(object x, object y)
				{
					EnumValueDesc xDesc = (EnumValueDesc)x;
					EnumValueDesc yDesc = (EnumValueDesc)y;

					int xBitCount = xDesc.BitCount;
					int yBitCount = yDesc.BitCount;

					if (xBitCount == yBitCount)
					{
						return 0;
					}

					if (xBitCount == 0 && yBitCount != 0)
					{
						return -1;
					}

					if (yBitCount == 0 && xBitCount != 0)
					{
						return 1;
					}

					// A positive result places x after y, so the entry with more bits comes first.
					return yBitCount - xBitCount;
				}
			}

			private Type _enumType;

			public EnumValueDescCollection(Type enumType)
			{
				_enumType = enumType;
				foreach (object enumValue in Enum.GetValues(enumType))
				{
					bool addValue = true;
					string text = enumValue.ToString();
					// Finds the enum field by the value's name and reads a BrowsableAttribute on
					// it, so values marked [Browsable(false)] get no node.
					object[] attrs = this.EnumType.GetField(text).GetCustomAttributes(typeof(BrowsableAttribute), false);
					if (attrs != null && attrs.Length != 0)
					{
						BrowsableAttribute attr = attrs[0] as BrowsableAttribute;
						if (attr != null && !attr.Browsable)
						{
							addValue = false;
						}
					}

					if (addValue)
					{
						this.InnerList.Add(new EnumValueDesc(this, enumValue));
					}
				}

				this.InnerList.Sort(EnumValueDescCollection.Comparer.Instance);
			}

			public Type EnumType
			{
				get { return _enumType; }
			}

			public EnumValueDesc this[int index]
			{
				get
				{
					return (EnumValueDesc)this.InnerList[index];
				}
			}
		}
		#endregion

		#region Class EnumValueDesc
		private class EnumValueDesc
		{
			private EnumValueDescCollection _owner;
			private object _enumValue;
			private ulong _value;
			private int _bitCount;

			/// <summary>
			/// Caches the widened value and its number of set bits, which the collection's comparer
			/// uses for sorting.
			/// </summary>
			public EnumValueDesc(EnumValueDescCollection owner, object enumValue)
			{
				_owner = owner;
				_enumValue = enumValue;
				_value = FlagsEnumEditorControl.ToUInt64(_enumValue);

				_bitCount = 0;
				ulong tmp = _value;
				// Counts set bits by shifting right until nothing is left; 6 (binary 110) gives 2,
				// and a signed -1 gives 64 because of sign extension.
				while (tmp != 0)
				{
					if ((tmp & 1) != 0)
					{
						_bitCount++;
					}
					tmp >>= 1;
				}
			}

			public EnumValueDescCollection Owner
			{
				get { return _owner; }
			}

			public Type EnumType
			{
				get { return this.Owner != null ? this.Owner.EnumType : null; }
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

		#region Class EnumTreeNode
		private class EnumTreeNode : TreeNode
		{
			public EnumValueDesc EnumValue;
			public EnumTreeNode(EnumValueDesc enumValue)
			{
				EnumValue = enumValue;
				this.Text = Enum.GetName(enumValue.EnumType, enumValue.EnumValue);
			}

			/// <summary>
			/// Compares the node's bits with the editor's mask; for a node 3 and a mask 1 some bits
			/// are set but not all, so the node is Indeterminate.
			/// </summary>
			public void UpdateCheckState()
			{
				if ((EnumValue.Value & Editor._value) == 0)
				{
					CheckState = CheckState.Unchecked;
				}
				else if ((EnumValue.Value & Editor._value) == EnumValue.Value)
				{
					CheckState = CheckState.Checked;
				}
				else
				{
					CheckState = CheckState.Indeterminate;
				}
			}

			/// <summary>
			/// Found through the TreeView's parent, so this works only after the node has been
			/// added to this control's tree.
			/// </summary>
			public FlagsEnumEditorControl Editor
			{
				get { return (this.TreeView.Parent as FlagsEnumEditorControl); }
			}

			/// <summary>
			/// Stores the check state as the state image index: 0 unchecked, 1 checked, anything
			/// else indeterminate.
			/// </summary>
			public CheckState CheckState
			{
				get
				{
					switch (this.StateImageIndex)
					{
						case 0: return CheckState.Unchecked;
						case 1: return CheckState.Checked;
					}
					return CheckState.Indeterminate;
				}
				set
				{
					switch (value)
					{
						case CheckState.Unchecked:
							this.StateImageIndex = 0;
							break;
						case CheckState.Checked:
							this.StateImageIndex = 1;
							break;
						default:
							this.StateImageIndex = 2;
							break;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Walks the whole tree depth-first so that parents and children both reflect the current
		/// mask after any change.
		/// </summary>
		private void UpdateNodesCheckState(TreeNodeCollection nodes)
		{
			foreach (EnumTreeNode node in nodes)
			{
				node.UpdateCheckState();
				this.UpdateNodesCheckState(node.Nodes);
			}
		}

		/// <summary>
		/// Rebuilds the tree from _enumType and _value; the Value setter must run first.
		/// </summary>
		private void Init()
		{
			_ok = true;
			treeView.Nodes.Clear();

			_enumValues = new EnumValueDescCollection(_enumType);

			EnumTreeNode[] nodes = new EnumTreeNode[_enumValues.Count];

			for (int i = 0; i < _enumValues.Count; i++)
			{
				EnumValueDesc enumValue = _enumValues[i];
				// Zero values get no node and leave a null slot in nodes, and a zero value is
				// never chosen as a parent.
				if (enumValue.Value != 0)
				{
					EnumTreeNode node = new EnumTreeNode(enumValue);
					TreeNode parent = null;
					// Looks backward for the nearest earlier value that contains all of this
					// value's bits and is not equal to it; since values with more bits sort
					// earlier, any parent already has a node. Equal aliases both stay at their own
					// level.
					for (int j = i - 1; j >= 0; j--)
					{
						if ((enumValue.Value & _enumValues[j].Value) == enumValue.Value 
							&& enumValue.Value != _enumValues[j].Value)
						{
							parent = nodes[j];
							break;
						}
					}

					if (parent == null)
					{
						treeView.Nodes.Add(node);
					}
					else
					{
						parent.Nodes.Add(node);
					}

					nodes[i] = node;
				}
			}

			// Sets every node's initial image from the starting mask before the tree is shown.
			this.UpdateNodesCheckState(treeView.Nodes);

			// Expand whole tree
			foreach (TreeNode node in treeView.Nodes)
			{
				node.Expand();
			}

			treeView.Focus();
		}

		public object Value
		{
			get { return Enum.ToObject(_enumType, _value); }
			set 
			{
				// Null is rejected because the enum type comes from the value's runtime type.
				if (value == null)
				{
					throw new ArgumentException();
				}

				_enumType = value.GetType();
				_value = ToUInt64(value);

				this.Init();
			}
		}

		public bool Ok
		{
			get { return _ok; }
		}

		/// <summary>
		/// For an enum, GetTypeCode yields the underlying type's code; signed types pass through
		/// Int64 so negatives sign-extend, and unsigned types convert directly.
		/// </summary>
		private static ulong ToUInt64(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
					return unchecked((ulong)System.Convert.ToInt64(value));
			}
			return System.Convert.ToUInt64(value);
		}


		#region Windows Form Designer generated code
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
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
		#endregion

		/// <summary>
		/// Only a click on a node's state image toggles it; clicks elsewhere keep normal tree
		/// behaviour.
		/// </summary>
		private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeViewHitTestInfo hitTest = treeView.HitTest(e.X, e.Y);
			if (hitTest == null || hitTest.Node == null || hitTest.Location != TreeViewHitTestLocations.StateImage)
			{
				return;
			}

			EnumTreeNode node = (EnumTreeNode)hitTest.Node;
			// An Indeterminate node counts as not checked, so clicking it sets all of its bits.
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

			// Changing one value's bits can change parents, children and overlapping values, so
			// the whole tree is refreshed.
			this.UpdateNodesCheckState(treeView.Nodes);
		}

		private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Space toggles the selected node in the same way as a mouse click; Handled is set so
			// the tree does no further processing of the key.
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;

				EnumTreeNode node = treeView.SelectedNode as EnumTreeNode;
				if (node == null)
				{
					return;
				}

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

				this.UpdateNodesCheckState(treeView.Nodes);
			}
		}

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
	}

	/// <summary>
	/// Offers the drop-down editor only for enum values whose type carries FlagsAttribute; any
	/// other value is returned unchanged.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FlagsEnumEditor : UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}

		public override bool IsDropDownResizable
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the input unchanged when a context, provider, edit service or value is missing.
		/// </summary>
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if (context == null || provider == null || value == null)
			{
				return value;
			}

			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService; 
			if (edSvc == null)
			{
				return value;
			}

			Type type = value.GetType();

			if (!type.IsEnum)
			{
				return value;
			}

			AttributeCollection coll = TypeDescriptor.GetAttributes(type);
			int i = 0;
			// Scans the type's attributes for FlagsAttribute; if the loop runs to the end, none
			// was found.
			for (; i < coll.Count && !(coll[i] is FlagsAttribute); i++);
			if (i >= coll.Count)
			{
				return value;
			}

			using (FlagsEnumEditorControl editorControl = new FlagsEnumEditorControl(edSvc))
			{
				editorControl.Value = value;
				// Returns once CloseDropDown has been called or the drop-down has been dismissed.
				edSvc.DropDownControl(editorControl);
				if (editorControl.Ok)
				{
					return editorControl.Value;
				}

				return value;
			}
		}
	}
}
