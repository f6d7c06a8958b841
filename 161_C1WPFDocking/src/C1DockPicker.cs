using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.CodeGeneration;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Represents a picker control in <see cref="DockPickerDropDown"/>.
	/// </summary>
	[C1Control]
	public class C1DockPicker : Control, IComponent
	{
		[C1DependencyProperty]
		private PickerLoadingEventArgs _pickerState;
		#region PickerState Property.

		/// <summary>
		/// Identifies the <see cref="PickerState"/> dependency property.
		/// </summary>
		/// <remarks>Corresponds to the <see cref="PickerState"/> property.</remarks>
		public static readonly DependencyProperty PickerStateProperty =
			DependencyPropertyEx.Register<C1DockPicker, PickerLoadingEventArgs>("PickerState", null,
				onChanged: (c, o, n) => {
				});
		/// <summary>
		/// Gets or sets <see cref="PickerState"/> property value.
		/// </summary>
		public PickerLoadingEventArgs PickerState
		{
			get { return (PickerLoadingEventArgs)GetValue(PickerStateProperty); }
			set { SetValue(PickerStateProperty, (PickerLoadingEventArgs)value); }
		}

		#endregion PickerState Property.


		/// <summary>
		/// Call this method in OnPropertyChanged to go through all public parts and reinitialize all styles, if necessary.
		/// </summary>
		internal virtual void UpdatePart()
		{
			// hands the state on to the parts, whose visibility follows its flags
			foreach (var part in GetParts() ?? new List<C1DockPickerPart>())
				part.PickerState = PickerState;
		}

		protected List<C1DockPickerPart> _parts = null;

		static C1DockPicker()
		{
			// Points the default style key at this type, so the theme style defined for
			// C1DockPicker applies instead of the one for Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockPicker), new FrameworkPropertyMetadata(typeof(C1DockPicker)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DockPicker"/> class.
		/// </summary>
		public C1DockPicker()
		{
			// The theme is taken from this control's context and released in Dispose.
			Theme = ThemeEx.ForContext(this);
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1DockPicker), this);
		}

		/// <summary>
		/// Gets picker parts in picker hierarchy.
		/// </summary>
		/// <returns></returns>
		internal virtual List<C1DockPickerPart> GetParts()
		{
			// The parts list is built once and cached. If the search finds no parts, it stays null
			// and the tree is searched again on the next call. Once built, it is kept as is.
			if (_parts == null)
			{
				IList<DependencyObject> allChildren = new List<DependencyObject>();
				VTreeHelper.GetChildrenOfType(this, typeof(C1DockPickerPart), ref allChildren);
				if (allChildren.Count > 0)
				{
					_parts = new List<C1DockPickerPart>();
					foreach (var c in allChildren)
					{
						_parts.Add(c as C1DockPickerPart);
					}
				}
			}
			return _parts;
		}

		#region OnApplyTemplate

		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Called when the <see cref="P:System.Windows.Controls.Control.Template"/> property changes.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if(IsUIInitialized)
			{
				
			}
			base.OnApplyTemplate();
			// Marks that a template has been applied. Dispose clears this flag.
			IsUIInitialized = true;
		}

		#endregion OnApplyTemplate

		#region Theme

		internal C1.WPF.Core.ThemeEx Theme { get; set; }

		#endregion Theme

		#region IDisposable

		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Disposes the C1 object.
		/// </summary>
		public void Dispose()
		{
			IsUIInitialized = false;

			// Clearing Theme after disposing it means a second Dispose call skips it. The Disposed
			// event is still raised on every call.
			if (Theme != null)
			{
				Theme.Dispose();
				Theme = null;
			}
			
			if (Disposed != null)
				Disposed(this, new EventArgs());
		}

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		#endregion IDisposable
	}
}
