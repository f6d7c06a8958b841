using System;
using System.ComponentModel;

/// <summary>
/// License that carries a level, a target type and remaining trial days. Dispose has nothing to
/// release.
/// </summary>
internal class LicenseInfo : License
{
    internal const int TrialDays = 30;    // Started expire count
    private string licenseKeyValue;
    private LicenseLevel level;
    private Type targetType;
    private bool nagShown;
    private bool validated;

    public override void Dispose()
    {
    }

    public override string LicenseKey
    {
        get
        {
            return this.LicenseKeyValue;
        }
    }

    internal string LicenseKeyValue
    {
        get { return licenseKeyValue; }
        set { licenseKeyValue = value; }
    }

    internal int MaxDays = int.MaxValue;
    private int daysLeft = int.MinValue;

    internal LicenseInfo(Type targetType, LicenseLevel level)
    {
        this.TargetType = targetType;
        this.Level = level;
    }

    internal LicenseLevel Level
    {
        get { return level; }
        set { level = value; }
    }

    internal Type TargetType
    {
        get { return targetType; }
        set { targetType = value; }
    }

    /// <summary>
    /// MaxDays unless Expired, then -1.
    /// </summary>
    internal int Duration
    {
        get
        {
            if (this.Level != LicenseLevel.Expired)
            {
                return this.MaxDays;
            }
            else
            {
                return -1;
            }
        }
    }

    internal bool NagShown
    {
        get { return nagShown; }
        set { nagShown = value; }
    }

    internal bool IsFull
    {
        get
        {
            return this.Level == LicenseLevel.Full;
        }
    }

    internal bool IsExpired
    {
        get
        {
            return this.Level == LicenseLevel.Expired;
        }
    }

    internal bool Validated
    {
        get { return validated; }
        set { validated = value; }
    }

    /// <summary>
    /// int.MinValue marks DaysLeft as unset. The getter then derives it without changing Level:
    /// Expired gives 30 - (-1) = 31, any other level 30 - int.MaxValue = -2147483617.
    /// </summary>
    internal int DaysLeft
    {
        get
        {
            if (this.daysLeft == int.MinValue)
            {
                this.daysLeft = TrialDays - this.Duration;
            }
            return this.daysLeft;
        }
        // Zero is stored as -1, and any value of zero or less forces Level to Expired.
        set
        {
            this.daysLeft = value;
            if (this.daysLeft <= 0)
            {
                if (this.daysLeft == 0)
                {
                    this.daysLeft = -1;
                }
                this.Level = LicenseLevel.Expired;
            }
        }
    }

}
