using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
	/// <summary>
	/// Exposes Gauge class to UI Automation.
	/// </summary>
	public class C1GaugeAutomationPeer : FrameworkElementAutomationPeer, IValueProvider, IRangeValueProvider
	{
		/// <summary>
		/// Typed dynamic so Value, Minimum and Maximum bind at run time; an owner lacking them
		/// fails on first read, not at construction.
		/// </summary>
		private dynamic _owner;
		/// <summary>
		/// Creates new instance of <see cref="C1GaugeAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner"></param>
		public C1GaugeAutomationPeer(FrameworkElement owner) : base(owner) 
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets the control type for the Gauge owner element.
		/// </summary>
		/// <returns>Returns <see cref="AutomationControlType.Custom"/></returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Custom;
		}

		/// <summary>
		/// Gets the class name for the <see cref="_owner"/>.
		/// </summary>
		/// <returns></returns>
		protected override string GetClassNameCore()
		{
			return _owner.GetType().Name;
		}

		/// <summary>
		/// Gets the control pattern for the Gauge owner.
		/// </summary>
		/// <param name="patternInterface"></param>
		/// <returns></returns>
		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			// Both patterns are served by this peer itself.
			if (patternInterface == PatternInterface.Value)
			{
				return this;
			}

			if (patternInterface == PatternInterface.RangeValue)
			{
				return this;
			}

			return base.GetPatternCore(patternInterface);
		}

		void IValueProvider.SetValue(string value)
		{
			// Checked before parsing, so while read-only even valid text is refused with
			// ElementNotEnabledException.
			if (IsReadOnly)
				throw new ElementNotEnabledException();

			double v;
			// Parsing uses the current culture, so the decimal separator a client must send
			// depends on it.
			if (double.TryParse(value, out v))
			{
				Gauge.Value = v;
			}
			else
			{
				throw new System.ArgumentException("Value of real type expected.");
			}
		}

		string IValueProvider.Value
		{
			get { return System.Convert.ToString(_owner.Value); }
		}

		bool IValueProvider.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		bool IRangeValueProvider.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		double IRangeValueProvider.LargeChange
		{
			// A quarter of the range; e.g. Minimum 0 and Maximum 100 give 25. Minimum equal to
			// Maximum gives 0.
			get { return (_owner.Maximum - _owner.Minimum) / 4; }
		}

		double IRangeValueProvider.Maximum
		{
			get { return _owner.Maximum; }
		}

		double IRangeValueProvider.Minimum
		{
			get { return _owner.Minimum; }
		}

		double IRangeValueProvider.SmallChange
		{
			// A twentieth of the range; e.g. Minimum 0 and Maximum 100 give 5.
			get { return (_owner.Maximum - _owner.Minimum) / 20; }
		}

		double IRangeValueProvider.Value
		{
			get { return _owner.Value; }
		}

		void IRangeValueProvider.SetValue(double value)
		{
			if (IsReadOnly)
				throw new ElementNotEnabledException();

			Gauge.Value = value;
		}

		/// <summary>
		/// Gets the owner of the peer as Gauge object.
		/// </summary>
		protected dynamic Gauge
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets value indicating whether <see cref="Gauge"/> value
		/// can be changed with <see cref="IValueProvider.SetValue"/>.
		/// </summary>
		protected virtual bool IsReadOnly
		{
			// Always true here, so both SetValue methods throw unless a derived peer overrides
			// this.
			get { return true; }
		}
	}
}
