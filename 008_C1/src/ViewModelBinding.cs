/*
 * Holds one view model together with its virtual mode, owning listener, data columns and
 * auto-refresh flag. All of these are fixed at construction and exposed read-only. It also holds a
 * mutable ViewBindingState.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Collections;
using C1.C1DataExtender;

internal class ViewModelBinding
{
    private readonly C1ViewModel _bindingViewModel;
    private readonly VirtualModeEnum _virtualMode;
    private readonly ICollectionChangeListener _owner;
    private readonly IList<DataColumn> _dataColumns;

    public ViewModelBinding(ICollectionChangeListener owner, C1ViewModel viewModel, VirtualModeEnum virtualMode, IList<DataColumn> dataColumns, bool autoRefresh)
    {
        // Only the view model is checked, so owner and dataColumns may be null.
        if (viewModel == null)
        {
            throw new ArgumentNullException();
        }

        this._bindingViewModel = viewModel;
        this._virtualMode = virtualMode;
        this._owner = owner;
        this._dataColumns = dataColumns;
        this._autoRefresh = autoRefresh;
    }

    public ICollectionChangeListener Owner
    {
        get
        {
            return _owner;
        }
    }

    public object GetViewModelOwner
    {
        get
        {
            // Returns null when there is no view model; otherwise returns the view model's
            // ViewModelOwner.
            return (ViewModel != null) ? ViewModel.ViewModelOwner : null;
        }
    }

    public C1ViewModel ViewModel
    {
        get
        {
            return _bindingViewModel;
        }
    }

    public VirtualModeEnum VirtualMode
    {
        get
        {
            return _virtualMode;
        }
    }

    public ViewBindingState State
    {
        get
        {
            return this._state;
        }
    }

    public IList<DataColumn> DataColumns
    {
        get
        {
            return this._dataColumns;
        }
    }

    public bool AutoRefresh
    {
        get
        {
            return _autoRefresh;
        }
    }

    /// <summary>
    /// Created once per binding and never replaced, so every caller of State shares the same
    /// instance.
    /// </summary>
    private readonly ViewBindingState _state = new ViewBindingState();
    /// <summary>
    /// The true initializer is always overwritten by the constructor argument.
    /// </summary>
    private readonly bool _autoRefresh = true;
}
