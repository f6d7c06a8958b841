namespace C1.Win.TouchToolKit
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	
	internal class BaseUIDropEditor : UITypeEditor
	{
		private ControlUI _UI;
		
		protected object _instance = null;
		
		#region Methods
		
		/// <summary>
		///  see SystemDocument
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// context is dereferenced here without a null check, so this editor requires a context
			// that is not null.
			_instance = context.Instance;
			
			if (provider != null)
			{
				IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (service != null)
				{
					// With caching enabled the drop-down control is created once and reused. The
					// Editor type must have a constructor that takes this editor as its only
					// argument.
					if (!ControlUICacheEnabled || _UI == null)
						_UI = (ControlUI)Activator.CreateInstance((Type)this.Editor, new object[] { this });
					
					ControlUI ctlUI = _UI;
					if (ctlUI != null)
					{
						ctlUI.Start(service, context, value);
						// DropDownControl blocks until the drop-down closes, so Value is read
						// after the user has finished editing.
						service.DropDownControl(ctlUI);
						value = ctlUI.Value;
						// End clears the cached control's state so the next edit starts fresh.
						ctlUI.End();
					}
				}
			}
			return value;
		}
		
		/// <summary>
		///  Defines the editing style.
		/// </summary>
		/// <param name="context">A TypeDescriptorContext.</param>
		/// <returns>The editing style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		
		#endregion Method
		
		#region Properties
		
		/// <summary>
		/// Gets the type of the editor in TypeEditor.
		/// </summary>
		public virtual Type Editor
		{
			get
			{
				return typeof(object);
			}
		}
		
		/// <summary>
		/// Determines whether cache _UI is enabled.
		/// </summary>
		public virtual bool ControlUICacheEnabled
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Gets instance object in TypeEditor.
		/// </summary>
		public virtual object Instance
		{
			get
			{
				return _instance;
			}
		}
		
		#endregion Properties
		
	}
}
