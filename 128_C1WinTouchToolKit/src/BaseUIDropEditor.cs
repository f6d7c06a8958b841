/*
 * A drop-down property editor: EditValue gets the editor service, makes or reuses a ControlUI of
 * the type named by Editor, fills it through Start, shows it, reads back Value, then resets it
 * with End. A ControlUI subclass closes the drop-down by calling TearDown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.TouchToolKit
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using System.Drawing.Drawing2D;
	using C1.Win.TouchToolKit.Common;

	class BaseUIDropEditor : UITypeEditor
	{
		private ControlUI _UIEditor;
		protected object _instance;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_instance = context.Instance;
			if (provider != null)
			{
				IWindowsFormsEditorService svc = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));

				if (svc != null)
				{
					if (!ControlUICacheEnabled || _UIEditor == null)
					{
						// The editor passes itself to the constructor, so a subclass must set
						// Editor to a ControlUI type whose constructor takes this editor.
						_UIEditor = (ControlUI)Activator.CreateInstance(Editor, this);
					}
					var ctrl = _UIEditor;
					if (ctrl != null)
					{
						ctrl.Start(svc, context, value);
						// DropDownControl waits until the drop-down closes, so the Value read next
						// is the edited result.
						svc.DropDownControl(ctrl);
						value = ctrl.Value;

						// End clears the value and service, so a cached control keeps nothing
						// stale between edits.
						ctrl.End();
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public virtual Type Editor
		{
			get { return typeof(object); }
		}

		public virtual bool ControlUICacheEnabled
		{
			get
			{
				return true;
			}
		}

		public virtual object Instance
		{
			get
			{
				return _instance;
			}
		}
	}

	[ToolboxItem(false)]
	abstract class ControlUI : Control
	{
		private IWindowsFormsEditorService _editorService;
		private object _value;

		public virtual object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public virtual void Start(IWindowsFormsEditorService editorService, ITypeDescriptorContext context, object value)
		{
			_editorService = editorService;
			_value = value;
		}

		public virtual void End()
		{
			_editorService = null;
			_value = null;
		}

		protected virtual void TearDown()
		{
			// Works only between Start and End, while the service is set.
			_editorService.CloseDropDown();
		}
	}
}
