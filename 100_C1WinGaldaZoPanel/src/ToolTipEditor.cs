/*
 * Edits an InputComponent's ToolTipText in a modal ToolTipDlg. Without a designer host but with an
 * editor service, the dialog result is taken directly; with a host, editing is refused while the
 * debugger runs, and the edit is wrapped in a designer transaction that is committed on OK and
 * cancelled otherwise. The panel and context are exposed to the dialog only while it is open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
	#region ToolTipEditor

	internal class ToolTipEditor : UITypeEditor 
	{
		#region private variables
		/// <summary>
		/// Set just before a dialog opens and reset to null afterwards, so both properties are
		/// non-null only during a dialog.
		/// </summary>
		private ITypeDescriptorContext _context;
		private GaldaZoPanel _inputPanel;		
		#endregion

		#region properties
		internal ITypeDescriptorContext Context 
		{
			get { return _context;}
		}
		internal GaldaZoPanel InputPanel
		{
			get { return _inputPanel; }
		}
		#endregion

		#region UITypeEditor implementation
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			#region check enabling conditions
			if ( context == null || provider == null ) return value;
			InputComponent component = context.Instance as InputComponent;
			if ( component == null || component.InputPanel == null) return value;

			IWindowsFormsEditorService edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService) provider.GetService (typeof(IWindowsFormsEditorService));
			IDesignerHost svzentaToer = (IDesignerHost) provider.GetService(typeof(IDesignerHost));
			if (svzentaToer == null && component.Site != null)
				svzentaToer = (IDesignerHost) component.Site.GetService(typeof(IDesignerHost));
			// No host was found through the provider or the component's site, so no transaction is
			// used.
			if (svzentaToer == null && edSvc != null)
			{
				_inputPanel = component.InputPanel;
				_context = context;
				using (ToolTipDlg fr = new ToolTipDlg(this))
				{
					fr.ToolTipText = value;
					if (edSvc.ShowDialog(fr) == DialogResult.OK) value = fr.ToolTipText;
					fr.ToolTipText = null; // release!
				}
				_inputPanel = null;
				_context = null;
				return value;
			}
			// A host exists but there is no editor service to show the dialog, so the value is
			// returned unchanged.
			if ( edSvc == null ) return value;
			if (Util.GetDebuggerIsRunning(svzentaToer))
			{
				MessageBox.Show(C1Localizer.GetString("Unable to modify the ToolTipText property while the debugger is running."), C1Localizer.GetString("ToolTip Editor"));
				return value;
			}
			#endregion

			#region use transactions
			DesignerTransaction trans = null;
			try 
			{
				string sTrans = string.Format(C1Localizer.GetString("Modify {0}.ToolTipText"), component.Site.Name);
				trans = svzentaToer.CreateTransaction (sTrans);
			}
			catch (CheckoutException ex)
			{
				// A cancelled checkout leaves the value unchanged; any other checkout failure is
				// rethrown.
				if (ex == CheckoutException.Canceled) return value;
				throw ex;
			}
			try
			{
				_inputPanel = component.InputPanel;
				_context = context;
				using (ToolTipDlg fr = new ToolTipDlg(this))
				{
					fr.ToolTipText = value;
					if (edSvc.ShowDialog(fr) == DialogResult.OK)
					{
						value = fr.ToolTipText;
						trans.Commit();
						// Clearing trans after committing stops the finally block from cancelling
						// it; on Cancel or an exception, the transaction is cancelled there.
						trans = null;
					}
					fr.ToolTipText = null; // release!
				}
			}
			finally
			{
				_inputPanel = null;
				_context = null;
				if (trans != null) trans.Cancel();
			}
			return value;
			#endregion
		}
		#endregion
	}
	#endregion
}
