/*
 * Provides the design-time behavior of a single splitter panel. The panel gets no move or resize
 * handles, can only be parented under a SplitContainerDesigner, and shows a smart-tag list of its
 * main properties. The nested action list reads those properties directly from the panel. It
 * writes them through the panel's PropertyDescriptors, so designer change notifications are raised
 * as they are for edits in the property grid.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using C1.Win.C1SplitContainer.Localization.Strings;

namespace C1.Win.C1SplitContainer.Design
{
	public class SplitterPanelDesigner : ScrollableControlDesigner
	{
		C1SplitterPanel _panel;

		#region Overrides
		public override void Initialize(IComponent component)
		{
			// The cast throws InvalidCastException if the designer is attached to a component that
			// is not a C1SplitterPanel.
			_panel = (C1SplitterPanel)component;
			base.Initialize(component);
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				// None gives the panel no move or resize handles on the design surface.
				return SelectionRules.None; 
			}
		}

		#region Design-time options and features

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType()]
		internal class SplitterPanelActionList : DesignerActionList
		{
			SplitterPanelDesigner _designer;
			C1SplitterPanel _panel;

			internal SplitterPanelActionList(SplitterPanelDesigner designer)
				: base(designer._panel)
			{
				_designer = designer;
				_panel = designer._panel;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				// Each item refers to a property of this class by its string name, so renaming a
				// property here requires updating its item. All items share the Panel category and
				// take their display names from Actions.
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				items.Add(new DesignerActionPropertyItem("Text", Actions.Text, "Panel"));
				items.Add(new DesignerActionPropertyItem("HeaderTextAlign", Actions.TextAlign, "Panel"));
				items.Add(new DesignerActionPropertyItem("BorderWidth", Actions.BorderWidth, "Panel"));
				items.Add(new DesignerActionPropertyItem("Dock", Actions.Dock, "Panel"));
				items.Add(new DesignerActionPropertyItem("KeepRelativeSize", Actions.KeepRelativeSize, "Panel"));
				items.Add(new DesignerActionPropertyItem("Resizable", Actions.Resizable, "Panel"));
				items.Add(new DesignerActionPropertyItem("ResizeWhileDragging", Actions.ResizeWhileDraggingSplitter, "Panel"));
				items.Add(new DesignerActionPropertyItem("Collapsible", Actions.Collapsible, "Panel"));
				items.Add(new DesignerActionPropertyItem("ShowCloseButton", Actions.ShowCloseButton, "Panel"));
				return items;
			}

			#region Properties

			public string Text
			{
				get { return _panel.Text; }
				set
				{
					// Setting through the PropertyDescriptor, rather than assigning _panel.Text,
					// lets the designer's change notifications record the edit. If no descriptor
					// with this name is found, the value is dropped. The setters below follow the
					// same pattern.
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("Text", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public PanelTextAlign HeaderTextAlign
			{
				get { return _panel.HeaderTextAlign; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("HeaderTextAlign", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public int BorderWidth
			{
				get { return _panel.BorderWidth; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("BorderWidth", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public PanelDockStyle Dock
			{
				get { return _panel.Dock; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("Dock", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public Boolean KeepRelativeSize
			{
				get { return _panel.KeepRelativeSize; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("KeepRelativeSize", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public Boolean Resizable
			{
				get { return _panel.Resizable; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("Resizable", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public Boolean ResizeWhileDragging
			{
				get { return _panel.ResizeWhileDragging; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("ResizeWhileDragging", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public Boolean Collapsible
			{
				get { return _panel.Collapsible; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("Collapsible", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}

			public Boolean ShowCloseButton
			{
				get { return _panel.ShowCloseButton; }
				set
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(_panel).Find("ShowCloseButton", false);
					if (prop != null)
						prop.SetValue(_panel, value);
				}
			}
			#endregion
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The panel's own list is added first, so its items appear ahead of the base
				// designer's lists. A new collection is built on every get.
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.Add(new SplitterPanelActionList(this));
				actionLists.AddRange(base.ActionLists);
				return actionLists;
			}
		}
		#endregion

		#region Design-time restrictions
		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			// Only a SplitContainerDesigner can accept the panel as a child; placing it into any
			// other container is refused.
			return parentDesigner is SplitContainerDesigner;
		}
		#endregion
		#endregion
	}
}
