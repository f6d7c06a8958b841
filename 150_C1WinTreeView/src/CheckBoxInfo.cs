using C1.Win.TreeView.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Specifies the behavior of check boxes in this instance of the <see cref="C1TreeView"/> class.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CheckBoxInfo : INotifyPropertyChanged
	{
		private CheckState _checkState;
		private bool _visible;

		internal CheckBoxInfo()
		{
			_checkState=CheckState.Unchecked;
			_visible=false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the CheckBox are displayed in header of first visible <see cref="C1TreeColumn"/>.
		/// </summary>
		[C1Description("CheckBoxInfo.Visible", "Gets or sets a value indicating whether the CheckBox are displayed in header of first visible C1TreeColumn.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool Visible
		{
			get{return _visible;}
			set{SetField(ref _visible, value, "Visible");}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tree node checkbox is in the checked state.
		/// </summary>
		[C1Description("CheckBoxInfo.Checked", "Gets or sets a value indicating whether the tree node checkbox is in the checked state.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool Checked
		{
			// Indeterminate counts as checked.
			get{return _checkState!=CheckState.Unchecked;}
			set
			{
				// Setting true while Indeterminate changes nothing, because Checked already
				// reports true, so the state stays Indeterminate.
				if(value==this.Checked) return;

				CheckState = value ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Gets or sets the state of the tree node checkbox.
		/// </summary>
		[C1Description("CheckBoxInfo.CheckState", "Gets or sets the state of the tree node checkbox.")]
		[C1Category("Behavior")]
		[DefaultValue(CheckState.Unchecked)]
		public CheckState CheckState
		{
			get{return _checkState;}
			// Order matters: handlers of HeaderCheckStateChanging may cancel first. A cancel
			// leaves the state unchanged and raises no events. Otherwise the field is stored, then
			// HeaderCheckStateChanged, then PropertyChanged.
			set
			{
				if (value != _checkState)
				{
					CancelEventArgs e= new CancelEventArgs();
					OnHeaderCheckStateChanging(e);

					if(e.Cancel) return;

					_checkState= value;
					OnHeaderCheckStateChanged (EventArgs.Empty);
                    OnPropertyChanged("CheckState");
				}
			}
		}

		internal event CancelEventHandler HeaderCheckStateChanging;
		internal event EventHandler HeaderCheckStateChanged;

		internal void OnHeaderCheckStateChanging(CancelEventArgs e)
		{
			if (HeaderCheckStateChanging != null)
				HeaderCheckStateChanging(this, e);
		}


		internal void OnHeaderCheckStateChanged(EventArgs e)
		{
			if (HeaderCheckStateChanged != null)
				HeaderCheckStateChanged(this, e);
		}

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

		internal bool SetField<T>(ref T field, T value, string propertyName = null)
		{
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
		}

	}
}
