/*
 * Records one type's license status. IsLicensed and IsExpired read Status, and DaysRemaining
 * computes or stores the remaining trial days, switching Status to LIC_DAYS0 when it is set to
 * zero or less.
 */
using System;
using System.ComponentModel;
using C1.Util.Licensing;

/// <summary>
/// License that records the licensing status of a type.
/// </summary>
internal class LicenseRecord : License
{
    internal const int TrialDays = 30;

    /// <summary>
    /// Counts only when Status is not the enum's default value; otherwise EffectiveDaysUsed reports
    /// -1.
    /// </summary>
    internal int DaysUsed = int.MaxValue;
    /// <summary>
    /// int.MinValue marks the remaining days as not yet computed.
    /// </summary>
    private int _daysRemaining = int.MinValue;

    internal LicenseRecord(Type type, LicStatusTypeStatus status)
    {
        LicensedType = type;
        Status = status;
    }

    /// <summary>
    /// The record kept when the licence provider fails with anything but a licence exception: the assembly's
    /// signature could not be checked.
    /// </summary>
    internal LicenseRecord(Type type, System.Reflection.Assembly assembly) : this(type, LicStatusTypeStatus.LIC_BADSIG)
    {
    }

    public override void Dispose()
    {
    }

    public override string LicenseKey
    {
        get
        {
            return Key;
        }
    }

    internal string Key
    {
        get;
        set;
    }

    internal LicStatusTypeStatus Status
    {
        get;
        set;
    }

    internal Type LicensedType
    {
        get;
        set;
    }

    internal int EffectiveDaysUsed
    {
        get
        {
            if (Status != default(LicStatusTypeStatus))
            {
                return DaysUsed;
            }
            return -1;
        }
    }

    internal bool IsLocked
    {
        get;
        set;
    }

    internal bool IsLicensed
    {
        get
        {
            return Status == LicStatusTypeStatus.LIC_OK;
        }
    }

    internal bool IsExpired
    {
        get
        {
            return Status == LicStatusTypeStatus.LIC_DAYS0;
        }
    }

    internal bool IsNagSuppressed
    {
        get;
        set;
    }

    internal int DaysRemaining
    {
        get
        {
            // Computed once, on first read. With Status at its default, EffectiveDaysUsed is -1,
            // giving 30 - (-1) = 31. Otherwise, with DaysUsed left at int.MaxValue, it gives 30 -
            // 2147483647 = -2147483617. Reading never changes Status.
            if (_daysRemaining == int.MinValue)
                _daysRemaining = TrialDays - EffectiveDaysUsed;
            return _daysRemaining;
        }
        set
        {
            _daysRemaining = value;
            // Zero is stored as -1, so a set value of 0 reads back as -1, and any value of zero or
            // less marks the record expired.
            if (_daysRemaining <= 0)
            {
                if (_daysRemaining == 0)
                    _daysRemaining = -1;
                Status = LicStatusTypeStatus.LIC_DAYS0;
            }
        }
    }
}
