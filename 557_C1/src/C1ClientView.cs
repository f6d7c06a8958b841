/*
 * Declares internal contracts for a view bound to load parameters, position and read-only state,
 * and a scheduled variant that adds page size, range, timeout and a range-request event.
 */
using System;
using System.ComponentModel;

internal interface IBoundView
{
	ViewLoaderBase.LoadParameters Schema { get; }
	ICollectionView View { get; }
	void SetPosition(int position);
	void SetReadOnly(bool readOnly);
}

internal interface IScheduledView : IBoundView
{
	void SetPageSize(int pageSize);
	void SetRange(int start, int count);
	void SetTimeout(TimeSpan timeout);
	event Action<RangeRequestArgs> ValueChanged;
}

internal enum ViewOption
{
	First = 0,
	Second = 1,
	Third = 2,
	Fourth = 3,
	Fifth = 4,
	Sixth = 5,
}
