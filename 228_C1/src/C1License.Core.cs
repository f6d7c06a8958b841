/*
 * A License subclass that stores a key string, a target type and a Placement state, and derives
 * its licensed and expired flags from that state. RemainingDays, TrialDaysRemaining and the
 * TrialDaysRemaining setter all read or change the same state, so the order of reads and
 * assignments affects the results.
 */
using System;
using System.ComponentModel;

#nullable disable
internal class TrialLicense : License
{
    // internal flags
    internal const int TrialDays = 30;

    // license as passed to constructor
    private string _key;

    private Placement _state;
    private Type _type;
    private bool _isActivated;
    private bool _isVerified;

    internal int DaysLeft = Int32.MaxValue;

    /// <summary>
    /// Int32.MinValue means the value has not been computed yet, so the first read of
    /// TrialDaysRemaining computes it.
    /// </summary>
    private int _trialDaysRemaining = Int32.MinValue;

    // --------------------------------------------------
    // performing license management functions

    public override void Dispose()
    {
    }

    internal TrialLicense(Type type, Placement key)
    {
        TargetType = type;
        State = key;
    }

    internal Placement State
    {
        get
        {
            return _state;
        }

        set
        {
            _state = value;
        }
    }

    internal Type TargetType
    {
        get
        {
            return _type;
        }

        set
        {
            _type = value;
        }
    }

    internal int RemainingDays
    {
        get
        {
            // A Near state always reports -1, whatever DaysLeft holds.
            if (State != Placement.Near)
                return DaysLeft;
            else
                return -1;
        }
    }

    internal bool IsActivated
    {
        get
        {
            return _isActivated;
        }

        set
        {
            _isActivated = value;
        }
    }

    internal bool IsLicensed
    {
        get
        {
            return State == Placement.Near;
        }
    }

    internal bool IsExpired
    {
        get
        {
            return State == Placement.Center;
        }
    }

    internal bool IsVerified
    {
        get
        {
            return _isVerified;
        }

        set
        {
            _isVerified = value;
        }
    }

    internal int TrialDaysRemaining
    {
        get
        {
            if (_trialDaysRemaining == Int32.MinValue)
                _trialDaysRemaining = TrialDays - RemainingDays;
            return _trialDaysRemaining;
        }

        set
        {
            _trialDaysRemaining = value;
            if (_trialDaysRemaining <= 0)
            {
                // Zero is stored as -1. Assigning Int32.MinValue still sets Center but clears the
                // cache, so the next read recomputes the value.
                if (_trialDaysRemaining == 0)
                    _trialDaysRemaining = -1;
                State = Placement.Center;
            }
        }
    }

    // License interface
    public override string LicenseKey
    {
        get
        {
            // This is null until ProductKey is assigned, because the constructor leaves the key
            // unset.
            return ProductKey;
        }
    }

    internal string ProductKey
    {
        get
        {
            return this._key;
        }

        set
        {
            this._key = value;
        }
    }
} // TrialLicense
