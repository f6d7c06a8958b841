/*
 * Design-time helpers for the Gantt view. StorageEditor opens a modal form that hosts a mapping
 * control for a storage source, and it reports a component change only when the dialog returns OK.
 * TaskSerializer adds to the default CodeDom output for a task a SetFieldValue call for each
 * stored field value and one SplitTask call for its parts. FlagsEditor shows a drop-down checked
 * list of the single-bit members of a flags enum and converts the checked names back into a value.
 * If the drop-down is cancelled with Escape, the value is left unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using C1.MisaVia;
using C1.Win.RenvaLin.Design.Forms;
using C1.Win.RenvaLin.Localization;

using CodeDomTask = System.CodeDom;
using System.Collections.Generic;

namespace C1.Win.RenvaLin.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class StorageEditor : UITypeEditor
	{
		/// <summary>
		/// Holds the editor service from the latest EditValue call, and all instances share it.
		/// </summary>
		private static IWindowsFormsEditorService _edSvc = null;

		internal StorageEditor()
		{
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a full property context, the base edit style is used instead of the modal
			// dialog.
			if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			IComponentChangeService changeSvc = provider.GetService(typeof(IComponentChangeService)) as
												IComponentChangeService;
			// Without a change service, or if the changing notice throws, nothing is edited and
			// null is returned.
			if (changeSvc == null)
			{
				return null;
			}
			try
			{
				changeSvc.OnComponentChanging(value, null);
			}
			catch
			{
				return null;
			}

			if (_edSvc != null)
			{
				C1.Win.RenvaLin.Design.Forms.RenvaLinStorageEditorForm form = new C1.Win.RenvaLin.Design.Forms.RenvaLinStorageEditorForm();
				C1.Win.RenvaLin.Design.Forms.GanttViewBaseMappingControl ctl = new C1.Win.RenvaLin.Design.Forms.GanttViewBaseMappingControl(value as C1.MisaVia.C1BindingSource);
				ctl.Location = new System.Drawing.Point(0, 0);
				ctl.Provider = provider;
				form.Controls.Add(ctl);
				// The caption comes from the value's IMappingCollection Caption, so the value must
				// implement that interface.
				form.Name = form.Text = string.Format(DesignStrings.StoragePropertiesFormCaption, ((C1.GanttView.IMappingCollection)value).Caption);
				_edSvc.ShowDialog(form);
				// Only an OK result raises the changed notice and returns the value; any other
				// result returns null.
				if (form.DialogResult == DialogResult.OK)
				{
					changeSvc.OnComponentChanged(value, null, null, null);
					return value;
				}
			}
			return null;
		}
	}
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class TaskSerializer : CodeDomSerializer
	{
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			//use default serializer
			object codeObject = base.Serialize(manager, value);
			// The extra calls are appended to the statement list produced by the default
			// serializer.
			CodeDomTask.CodeStatementCollection statements = codeObject as CodeDomTask.CodeStatementCollection;

			//now add our own stuff
			CodeDomTask.CodeExpression localref = this.SerializeToExpression(manager, value);
			if (localref != null)
			{
				BaseTask task = value as BaseTask;
				if (task != null)
				{
					CodeDomTask.CodeMethodReferenceExpression setFieldMethod = new CodeDomTask.CodeMethodReferenceExpression(localref, "SetFieldValue");
					foreach (KeyValuePair<string, object> kvp in task.FieldValues)
					{
						CodeDomTask.CodeExpression value1; 
						// A decimal is emitted as decimal.Parse with its invariant text and
						// CultureInfo.InvariantCulture, so 1.5m becomes decimal.Parse("1.5",
						// CultureInfo.InvariantCulture). Other values become primitive
						// expressions.
						if (kvp.Value is decimal)
						{
							CodeDomTask.CodeMethodReferenceExpression decmr = new CodeDomTask.CodeMethodReferenceExpression(new CodeDomTask.CodeTypeReferenceExpression(typeof(decimal)), "Parse");
							CodeDomTask.CodePrimitiveExpression vtcp = new CodeDomTask.CodePrimitiveExpression(((decimal)kvp.Value).ToString(System.Globalization.CultureInfo.InvariantCulture));
							CodeDomTask.CodePropertyReferenceExpression invc = new CodeDomTask.CodePropertyReferenceExpression(new CodeDomTask.CodeTypeReferenceExpression(typeof(System.Globalization.CultureInfo)), "InvariantCulture");
							value1 = new CodeDomTask.CodeMethodInvokeExpression(decmr, new CodeDomTask.CodeExpression[] {vtcp, invc});
						}
						else
							value1 = new CodeDomTask.CodePrimitiveExpression(kvp.Value);
							var exp2 = new CodeDomTask.CodeMethodInvokeExpression(
								setFieldMethod,
								new CodeDomTask.CodePrimitiveExpression(kvp.Key),
								value1);
						statements.Add(exp2);
					}
					// Parts become one SplitTask call that takes a new double array of the parts
					// in order, for example SplitTask(new double[] {0.5, 2}).
					if (task.Parts != null && task.Parts.Count > 0)
					{
						setFieldMethod = new CodeDomTask.CodeMethodReferenceExpression(localref, "SplitTask");
						List<CodeDomTask.CodePrimitiveExpression> _list = new List<CodeDomTask.CodePrimitiveExpression>();
						foreach (double d in task.Parts)
						{
							_list.Add(new CodeDomTask.CodePrimitiveExpression(d));
						}
						var arExp = new CodeDomTask.CodeArrayCreateExpression(typeof(double), _list.ToArray());
						var exp = new CodeDomTask.CodeMethodInvokeExpression(
											setFieldMethod,
											arExp);
						statements.Add(exp);
					}
				}
			}
			return codeObject;
		}
	}
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FlagsEditor : UITypeEditor
	{
		/// <summary>
		/// Reused across edits and cleared after each one, but dropped after an edit started from a
		/// designer action list.
		/// </summary>
		private CancellableCheckedListBox _listBox;


		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			if (_listBox != null)
				_listBox.Items.Clear();
			else
			{
				_listBox = new CancellableCheckedListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.CheckOnClick = true;
				_listBox.IntegralHeight = true;
				_listBox.ThreeDCheckBoxes = false;
			}

			// A member is checked when all its bits are set in the current value. With a value of
			// 5, members 1 and 4 are checked, member 2 is unchecked, and a combined member 3 or
			// zero is not listed.
			Array values = Enum.GetValues(ctx.PropertyDescriptor.PropertyType);
			foreach (object v in values)
			{
				int iv = (int)v;
				CheckState state = ((int)value & iv) == iv ? CheckState.Checked : CheckState.Unchecked;
				int bits = 0;
				// Counts the set bits, and a negative value counts as zero and is never listed.
				while (iv > 0)
				{
					bits += iv & 1;
					iv >>= 1;
				}
				if (bits == 1)
					_listBox.Items.Add(v, state);
			}

			_listBox.Width = 60;
			_listBox.Height = _listBox.Items.Count * 18 /* item height for CheckListBox */;
			_listBox.Cancel = false;
			_listBox.EditorService = edSvc;

			edSvc.DropDownControl(_listBox);

			// The checked names are joined with commas, as in "A, C", and parsed by the property's
			// converter. If nothing is checked, "0" is parsed.
			if (!_listBox.Cancel)
			{
				StringBuilder sb = new StringBuilder();
				foreach (object o in _listBox.CheckedItems)
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(o.ToString());
				}
				string s = sb.Length > 0 ? sb.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(s);
			}

			_listBox.EditorService = null;
			_listBox.Items.Clear();

			if (ctx.Instance is DesignerActionList)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			return value;
		}

		private class CancellableCheckedListBox : CheckedListBox
		{
			private bool _cancel;
			private IWindowsFormsEditorService _editorService;


			internal bool Cancel
			{
				get { return _cancel; }
				set { _cancel = value; }
			}
			internal IWindowsFormsEditorService EditorService
			{
				get { return _editorService; }
				set { _editorService = value; }
			}


			/// <summary>
			/// Escape sets the cancel flag before closing, so EditValue keeps the original value.
			/// </summary>
			protected override bool ProcessDialogKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					_cancel = true;
					_editorService.CloseDropDown();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				// Enter or Ctrl+Enter closes the drop-down without cancelling, so the checked
				// items are applied.
				if (e.KeyData == Keys.Enter || e.KeyData == (Keys.Control | Keys.Enter))
				{
					_editorService.CloseDropDown();
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}
		}
	}
}
