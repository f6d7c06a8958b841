/*
 * Two Windows Forms timer variants. GuardedTimer ignores Enabled assignments that repeat the
 * current state or arrive while a base assignment is still running. AdaptiveTimer restarts from
 * StartInterval each time it is enabled and shortens its interval by IntervalStep on every tick,
 * never below MinInterval.
 */
using System;
using System.Windows.Forms;

internal class GuardedTimer  : Timer
{
	private bool _fOriginated;

	public override bool Enabled
	{
		get {return base.Enabled;}
		set
		{
			if (value == base.Enabled)
				return;

			if (!this._fOriginated)
			{
				this._fOriginated = true;
				base.Enabled = value;
				this._fOriginated = false;
			}
		}
	}
}

internal class AdaptiveTimer : Timer
{
	private bool _once = true;
	public bool RepeatTickOnStart
	{
		get { return _once; }
		set { _once = value; }
	}
	private int _delay = 500;
	public int StartInterval
	{
		get { return _delay; }
		set { _delay = value; }
	}
	private int _minDelay = 100;
	public int MinInterval
	{
		get { return _minDelay; }
		set { _minDelay = value; }
	}
	private int _intervalDelta = 50;
	public int IntervalStep
	{
		get { return _intervalDelta; }
		set { _intervalDelta = value; }
	}

	public override bool Enabled
	{
		get { return base.Enabled; }
		set
		{
			if (base.Enabled != value)
			{
				if (value)
				{					
					// A non-positive StartInterval keeps the interval reached in the previous run.
					if (this.StartInterval > 0)
						Interval = this.StartInterval;
				}
				base.Enabled = value;
				// The immediate tick runs just after the timer starts and already shortens the
				// first wait, for example from 500 to 450.
				if (value && this.RepeatTickOnStart)
					OnTick(EventArgs.Empty);
			}
		}
	}
	protected override void OnTick(EventArgs e)
	{
		base.OnTick (e);

		// For example, Interval 120 with a step of 50 gives 70, which is raised to the minimum of
		// 100.
		int newInterval = Interval - this.IntervalStep;
		Interval = newInterval > this.MinInterval ? newInterval : this.MinInterval; 
	}
}
