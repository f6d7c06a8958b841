/*
 * Abstract control for a property editor's drop-down; Start stores the editor service and starting
 * value, Value carries the edit, and End clears both.
 */
namespace C1.Win.TouchToolKit
{
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	
	[ToolboxItem(false)]
	internal abstract class ControlUI : Control
	{
		private IWindowsFormsEditorService _editorService;
		private object _value;
		
		public virtual object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		
		//抽象类，所以用virtual方法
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
		
		/// <summary>
		/// Call only between Start and End, since End sets the service to null.
		/// </summary>
		protected virtual void TearDown()
		{
			_editorService.CloseDropDown();
		}
	}
}
