/*
 * Design-time support for ribbon components. Three component designers report which sited child
 * components (sub-items, groups, tabs) belong with a selected ribbon element. The item designer
 * also swaps in design-only properties that add an item to, or remove it from, the owning ribbon's
 * Quick Access Toolbar and its menu. A dialog lists loaded RibbonControlHost subclasses and checks
 * the class name the user picks or types when it closes. Unless asked for the type only, it then
 * creates that component through the designer host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Collections;
using System.Runtime.Remoting;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Designer for ribbon items. Initialize must run first, because every member below reads the
	/// item it stores.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonItemDesigner : ComponentDesigner
	{
		RibbonItem _item = null;

		public override void Initialize(IComponent c)
		{
			// The cast throws if the designed component is not a RibbonItem.
			_item = (RibbonItem)c;
			base.Initialize(c);
		}

		/// <summary>
		/// Collects sited sub-items from the Items, RightPaneItems and ExtraItems lists, in that
		/// order. Items without a Site are not designer components and are left out. For example, a
		/// button with two sited right-pane items and nothing else yields a list of those two. If
		/// nothing qualifies, the base result is returned instead.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList arr = null;
				IRibbonItem item = _item;

                // The main Items list of a font combo box or color picker is never reported.
                if (!(item is RibbonFontComboBox || item is RibbonColorPicker))
                {
					RibbonItemCollectionBase items = item.GetItems(ItemListType.Items);
					if (items != null)
						foreach (RibbonItem subItem in items)
						{
							if (subItem.Site != null)
							{
								// The list is created lazily, so it stays null when nothing
								// qualifies and the fallback below is chosen.
								if (arr == null)
									arr = new ArrayList();
								arr.Add(subItem);
							}
						}
                }

				RibbonItemCollectionBase itemsRPane = item.GetItems(ItemListType.RightPaneItems);
				if (itemsRPane != null)
					foreach (RibbonItem subItem in itemsRPane)
					{
						if (subItem.Site != null)
						{
							if (arr == null)
								arr = new ArrayList();
							arr.Add(subItem);
						}
					}

				RibbonItemCollectionBase itemsExtra = item.GetItems(ItemListType.ExtraItems);
				if (itemsExtra != null)
					foreach (RibbonItem subItem in itemsExtra)
					{
						if (subItem.Site != null)
						{
							if (arr == null)
								arr = new ArrayList();
							arr.Add(subItem);
						}
					}

				if (arr == null)
					return base.AssociatedComponents;

				return arr;
			}
		}

		/// <summary>
		/// Runs only when the item exposes ShowInQat. It then replaces the descriptors with ones
		/// declared on this designer, so the property grid reads and writes the designer properties
		/// below. The two QAT membership properties are design-only and hidden from serialization,
		/// so their state lives in the QAT collections rather than in a stored value.
		/// CanBeAddedToQat stays a normal property that passes through to the item.
		/// </summary>
		protected override void PostFilterProperties(IDictionary props)
		{
			base.PostFilterProperties (props);

			if (props["ShowInQat"] != null)
			{
				props["CanBeAddedToQat"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner), "CanBeAddedToQat", typeof(bool), 
					new Attribute[] { CategoryAttribute.Behavior, new C1DescriptionAttribute("RibbonItem.CanBeAddedToQat", "Indicates whether the user can add this RibbonItem to the Quick Access Toolbar at runtime."),
										 DesignOnlyAttribute.No,
										new DefaultValueAttribute(true)});

				props["ShowInQat"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner), "ShowInQat", typeof(bool), 
					new Attribute[] { CategoryAttribute.Design, new C1DescriptionAttribute("RibbonItem.ShowInQat", "Gets or sets whether the item should appear in the Quick Access Toolbar."), 
										new DesignOnlyAttribute(true),
										new DefaultValueAttribute(false),
										new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)});

				// Separators get no ShowInQatMenu entry.
				if (!(_item is RibbonSeparator))
					props["ShowInQatMenu"] = TypeDescriptor.CreateProperty(typeof(RibbonItemDesigner), "ShowInQatMenu", typeof(bool),
						new Attribute[] { CategoryAttribute.Design, new C1DescriptionAttribute("RibbonItem.ShowInQatMenu", "Gets or sets whether the item should appear in the \"Customize QAT\" menu."), 
										  new DesignOnlyAttribute(true), 
										  new DefaultValueAttribute(false),
										  new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)});
			}
		}

		public bool CanBeAddedToQat
		{
			get { return _item.CanBeAddedToQat; }
			set { _item.CanBeAddedToQat = value; }
		}

		public bool ShowInQat
		{
			get
			{
				// This is false whenever the owner is not a C1Ribbon, such as an item that is not
				// yet placed.
				C1Ribbon ribbon = _item.OwnerControl as C1Ribbon;
				return ribbon != null && ribbon.Qat.Items.Contains(_item);
			}
			// Adding happens only when the item is absent, so duplicates never appear. Setting
			// this with no C1Ribbon owner does nothing.
			set
			{
				C1Ribbon ribbon = _item.OwnerControl as C1Ribbon;
				if (ribbon == null)
					return;

				RibbonQatItemCollection col = ribbon.Qat.Items;

				int index = col.IndexOf(_item);
				
				if (value)
				{
					if (index < 0)
						col.Add(_item);
				}
				else
				{
					if (index >= 0)
					{
						// Removal deselects the entry in the ribbon's client designer before it is
						// detached, removed and disposed. This way the design selection is cleared
						// before the object is disposed.
						RibbonItem toRemove = col[index];
						IRibbonClientDesigner designer = ((IRibbonControl)ribbon).ClientDesigner;
						if (designer != null)
							designer.DeselectQatItem(toRemove);

						toRemove.Detach();
						col.RemoveAt(index);
						toRemove.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Same add/remove rules as ShowInQat, applied to the QAT menu items, but without the
		/// deselect step.
		/// </summary>
		public bool ShowInQatMenu
		{
			get
			{
				C1Ribbon ribbon = _item.OwnerControl as C1Ribbon;
				return ribbon != null && ribbon.Qat.MenuItems.Contains(_item);
			}
			set
			{
				C1Ribbon ribbon = _item.OwnerControl as C1Ribbon;
				if (ribbon != null)
				{
					RibbonQatItemCollection col = ribbon.Qat.MenuItems;

					int index = col.IndexOf(_item);

					if (value)
					{
						if (index < 0)
							col.Add(_item);
					}
					else
					{
						if (index >= 0)
						{
							RibbonItem toRemove = col[index];
							toRemove.Detach();
							col.RemoveAt(index);
							toRemove.Dispose();
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Designer for a ribbon tab. It reports the tab's sited groups, or the base result when there
	/// are none.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonTabDesigner : ComponentDesigner
	{
		public RibbonTabDesigner()
		{
		}

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList arr = null;
				RibbonTab tab = Component as RibbonTab;
				if (tab != null)
					foreach (RibbonGroup group in tab.Groups)
					{
						if (group.Site != null)
						{
							if (arr == null)
								arr = new ArrayList();
							arr.Add(group);
						}
					}

				if (arr == null)
					return base.AssociatedComponents;

				return arr;
			}
		}
	}

	/// <summary>
	/// Designer for a contextual tab group. It reports the group's sited tabs, or the base result
	/// when there are none.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonTabGroupDesigner : ComponentDesigner
	{
		public RibbonTabGroupDesigner()
		{
		}

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList arr = null;
				RibbonContextualTabGroup group = Component as RibbonContextualTabGroup;
				if (group != null)
					foreach (RibbonTab tab in group.Tabs)
					{
						if (tab.Site != null)
						{
							if (arr == null)
								arr = new ArrayList();
							arr.Add(tab);
						}
					}

				if (arr == null)
					return base.AssociatedComponents;

				return arr;
			}
		}
	}

	/// <summary>
	/// Summary description for ControlHostForm.
	/// </summary>
	internal class ControlHostForm : System.Windows.Forms.Form
	{
		private IDesignerHost _designerHost;
		private RibbonControlHost _result;
		private Type _resultType;
		private ConstructorInfo _ci;
		/// <summary>
		/// When true, a validated OK records the type and constructor but creates no component.
		/// </summary>
		private bool _getTypeOnly;

		/// <summary>
		/// Localized texts are assigned after InitializeComponent, because the controls exist only
		/// from then on.
		/// </summary>
		public ControlHostForm()
		{
			InitializeComponent();
			label1.Text = DesignStrings.MiscStrings.ClassNameOfControlHost;
			btnOK.Text = DesignStrings.MiscStrings.Ok;
			btnCancel.Text = DesignStrings.MiscStrings.Cancel;
			Text = DesignStrings.MiscStrings.AddingControlHost;
		}

		internal ControlHostForm(IDesignerHost designerHost, bool getTypeOnly) : this()
		{
			_designerHost = designerHost;
			_getTypeOnly = getTypeOnly;
			// With AutoScaleMode.Font set in InitializeComponent, the dialog scales to the system
			// message box font.
			Font = SystemFonts.MessageBoxFont;
			ComboBox.ObjectCollection items = classesComboBox.Items;

			// Each assembly in the current domain is scanned. Any assembly whose GetTypes throws
			// is skipped by the empty catch. Only subclasses with a parameterless constructor are
			// listed, and names already present are not added again.
			Assembly[] ass = System.Threading.Thread.GetDomain().GetAssemblies();

			for (int i = 0; i < ass.Length; i++)
			{
				try
				{
					Type[] tt = ass[i].GetTypes();

					foreach (Type t in tt)
						if (t.IsSubclassOf(typeof(RibbonControlHost)))
						{
							ConstructorInfo ci = t.GetConstructor(new Type[0]);
							string s = t.ToString();
							if (ci != null && !items.Contains(s))
								items.Add(s);
						}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Result stays null unless OK passed validation, creation was requested, and
		/// CreateComponent did not throw.
		/// </summary>
		internal RibbonControlHost Result { get { return _result; } }
		internal Type ResultType { get { return _resultType; } }
		internal ConstructorInfo ConstructorInfo { get { return _ci; } }

		/// <summary>
		/// On OK, the name goes through a chain of checks in order: non-empty, contains a dot, type
		/// resolution service available, type found, derives from RibbonControlHost, and has a
		/// parameterless constructor. For example, "MyHost" fails the dot check. Each failure warns
		/// and cancels the close, so the dialog stays open. A Cancel result skips all checks.
		/// </summary>
		private void ControlHostForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				string name = classesComboBox.Text;
				if (name.Length == 0)
				{
					Msg(e, DesignStrings.MiscStrings.ClassNameCantBeEmpty);
					return;
				}

				if (name.IndexOf('.') < 0)
				{
					Msg(e, DesignStrings.MiscStrings.ClassNameMustIncludeNamespace);
					return;
				}

				ITypeResolutionService srv = (ITypeResolutionService) _designerHost.GetService(typeof(ITypeResolutionService));
				if (srv == null)
				{
					Msg(e, DesignStrings.MiscStrings.TypeResolutionNotAvailable);
					return;
				}

				// The first lookup is case-sensitive and the second ignores case. Neither throws
				// when the type is not found.
				_resultType = srv.GetType(name, false, false);
				if (_resultType == null)
					_resultType = srv.GetType(name, false, true);

				if (_resultType == null)
				{
					Msg(e, string.Format(DesignStrings.MiscStrings.TypeNotFound, name));
					return;
				}
				
				if (!_resultType.IsSubclassOf(typeof(RibbonControlHost)))
				{
					Msg(e, DesignStrings.MiscStrings.TypeDoesntDeriveFromControlHost);
					return;
				}

				_ci = _resultType.GetConstructor(new Type[0]);
				if (_ci == null)
				{
					Msg(e, DesignStrings.MiscStrings.NoCtorWithoutParameters);
					return;
				}
				
				if (!_getTypeOnly)
				{
					try
					{
						// A failure here is swallowed: the dialog still closes with OK, but Result
						// stays null.
						_result = (RibbonControlHost) _designerHost.CreateComponent(_resultType);
					}
					catch {}

				}
			}
		}

		/// <summary>
		/// Shows a warning titled with the dialog caption and cancels the pending close.
		/// </summary>
		private void Msg(System.Windows.Forms.FormClosingEventArgs e, string text)
		{
			MessageBox.Show(text, DesignStrings.MiscStrings.AddingControlHost, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			e.Cancel = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The buttons carry DialogResult values, so clicking either one closes the form, and
		/// FormClosing sees OK or Cancel. AcceptButton and CancelButton tie these to Enter and
		/// Escape.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.classesComboBox = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(254, 13);
			this.label1.TabIndex = 0;
			// 
			// classesComboBox
			// 
			this.classesComboBox.FormattingEnabled = true;
			this.classesComboBox.Location = new System.Drawing.Point(12, 38);
			this.classesComboBox.Name = "classesComboBox";
			this.classesComboBox.Size = new System.Drawing.Size(333, 21);
			this.classesComboBox.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(189, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(270, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ControlHostForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(357, 111);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.classesComboBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ControlHostForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControlHostForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox classesComboBox;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private IContainer components;
	}
}
