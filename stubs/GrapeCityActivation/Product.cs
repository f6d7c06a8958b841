// Stand-in for the maker's licence-activation library (GrapeCity.Common.Activation), which no registry serves.
// The product and licence data types that the design client's about box (067_C1's GcAboutBox.cs) derives from and
// implements; called members only. Nothing here checks or grants a licence.
using System;

namespace GrapeCity.Common.Activation
{
    /// <summary>A licensed product: its name and version, as the licence dialogs show them.</summary>
    public abstract class Product
    {
        public abstract string Name { get; protected set; }
        public abstract Version Version { get; protected set; }
    }

    /// <summary>
    /// The activation state of a product, by the names the design server sends. The default is
    /// <see cref="NoLicense"/>; a value is a label to show, never a permission.
    /// </summary>
    public enum ActivationState
    {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired,
        EvaluationLicense
    }

    /// <summary>What the licence dialogs read of a product's licence: its state and the days left.</summary>
    public interface ILicenseData<T> where T : Product, new()
    {
        ActivationState State { get; }
        int GetLeftDays();
    }
}
