/*
 * Holds a pie slice's name and value in plain get/set properties; PieSliceCollection is an
 * ObservableCollection of them, so it raises change notifications when slices are added or
 * removed.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace C1.iOS.Chart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class PieSlice
	{
		private string _name;
		private double _value;

		public PieSlice()
		{

		}

		public PieSlice(double value, string name)
		{
			_name = name;
			_value = value;
		}
		
		public string Name { get { return _name; } set { _name = value; } }
		public double Value { get { return _value; } set { _value = value; } }
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class PieSliceCollection : ObservableCollection<PieSlice>
	{
		public PieSliceCollection()
		{
		}
	}
}
