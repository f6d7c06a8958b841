/*
 * Base for grid rows and columns: carries the item's position in its owning collection, -1 while
 * detached, and raises property-change notifications for subclasses.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.iOS.Grid
{
	public abstract class GridRowCol: INotifyPropertyChanged
	{
		private int _index = -1;
		public int Index {
			get { return _index; }
			internal set { _index = value; }
		}

		protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

	}
}
