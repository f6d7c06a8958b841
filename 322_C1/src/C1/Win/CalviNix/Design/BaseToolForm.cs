/*
 * A borderless tool window base that reads and writes properties of a designer element through
 * TypeDescriptor. When a write changes the value, it notifies the component change service, then
 * redraws the form through the overridable FullRefresh. A failed write stores the message, closes
 * the form, and shows the message once from OnClosed. Closing is guarded by _closing and triggered
 * by Escape or by deactivation, unless a dropdown is open or the form is modal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.CalviNix.Design
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class BaseToolForm : Form
	{
		/// <summary>
		/// Read by CreateParams, which the window handle's creation uses, so a glyph must be set
		/// before then to change the window style.
		/// </summary>
		protected GlyphBase _glyph;
		protected bool _closing;
		protected bool _inDropDown;
		protected IBarDesignerHost _floatieService;
		protected IComponentChangeService _componentChangeService;
		protected object _element;
		private string _errorMessage;
		
		public BaseToolForm()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.FormBorderStyle		= FormBorderStyle.None;
			this.KeyPreview				= true;
			this.MaximizeBox			= false;
			this.MinimizeBox			= false;
			this.ShowIcon				= false;
			this.ShowInTaskbar			= false;
			this.StartPosition			= FormStartPosition.Manual;
		}

		public BaseToolForm(object component) : this()
		{
			_element = component;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Always adds one style bit, and adds a second bit only when a glyph is attached.
				createParams.Style |= (int)0x00800000L;
				if (_glyph != null)
				{
					createParams.Style |= unchecked((int)0x80000000L);
				}
				return createParams;
			}
		}

		public virtual void InitFloatieForm(IBarDesignerHost floatieService)
		{
			_floatieService = floatieService;
			_componentChangeService = floatieService.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.Opacity = 0.9;
			this.Opacity = 1.0;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			_closing = true;
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (_glyph != null)
			{
				// After closing, asks the glyph's behavior service to resync the designer
				// selection.
				_glyph.ServiceHost.BehaviorService.SyncSelection();
			}

			// An error stored by a failed SetValue is shown once the form has closed, then cleared
			// so it is not shown again.
			if (!String.IsNullOrEmpty(_errorMessage))
			{
				MessageBox.Show(_errorMessage);
				_errorMessage = null;
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (!_closing && !_inDropDown && !this.Modal)
			{
				Close();
			}
			base.OnDeactivate(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				e.Handled = true;
				if (!_closing)
				{
					Close();
				}
			}

			base.OnKeyDown(e);
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		virtual protected void FullRefresh()
		{ 
			// derived classes should override this methods and
			// refresh the UI with values from the current 
			// element.
		}

		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public GlyphBase Glyph
		{
			get { return _glyph; }
			set
			{
				// Compares references, so assigning the same glyph does not trigger a refresh.
				if ((object)_glyph == (object)value)
				{
					return;
				}

				_glyph = value;
				FullRefresh();	// new element is being shown; refresh UI
			}
		}

		protected object GetValue(string propertyName)
		{
			return GetValue(_element, propertyName);
		}

		protected object GetValue(object element, string propertyName)
		{
			if (element != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(element)[propertyName];
				if (pd !=  null)
				{
					return pd.GetValue(element);
				}
			}
			return null;
		}

		protected bool GetFlag(string propName, object flagValue)
		{
			// Assumes the property and the flag both unbox to int, so the property must be an
			// int-backed enum. An unknown property gives null and the cast throws.
			return (((int)GetValue(propName) & ((int)flagValue)) != 0);
		}

		protected void SetValue(string propertyName, object value)
		{
			SetValue(_element, propertyName, value);
		}

		protected virtual void SetValue(object element, string propertyName, object value)
		{
			if (element != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(element)[propertyName];
				if (pd != null)
				{
					object curValue = pd.GetValue(element);
					// Equal values return early, so no notification or refresh happens.
					if ((curValue == null && value == null) || (curValue != null && curValue.Equals(value)))
					{
						return; // already has proper value
					}

					try
					{
						// Notifications are raised only for an element other than _element, or for
						// a C1NavBarButton. They always name _element as the changed component.
						if ((element != _element) || (element is C1NavBarButton))
						{
							if (_componentChangeService != null)
							{
								// let the world know something is about to change
								_componentChangeService.OnComponentChanging(_element, null);
							}
						}

						pd.SetValue(element, value);

						if ((element != _element) || (element is C1NavBarButton))
						{
							if (_componentChangeService != null)
							{
								// let the world know something changed 
								_componentChangeService.OnComponentChanged(_element, null, null, null);
							}
						}
					
						// Refreshes after every successful write. In BaseFloatieForm the refresh
						// lock turns any SetValue it triggers into a no-op.
						FullRefresh(); // some settings can affect others; refresh UI
					}
					catch (Exception ex)
					{
						_errorMessage = ex.Message;

						if (!_closing) // this can happen from OnDeactivate
						{
							this.Close();
						}
					}
				}
			}
		}


		/// <summary>
		/// Sets or clears the flag bits and writes the result back. For example, f = 0101 with flag
		/// 0100 and value false gives 0001.
		/// </summary>
		protected virtual void SetFlag(string propName, object flagValue, bool value)
		{
			int f = (int)GetValue(propName);
			if (value)
			{
				f |= (int)flagValue;
			}
			else
			{
				f &= ~((int)flagValue);
			}
			SetValue(propName, f);
		}
	}
}
