/*
 * Declares a covariant contract for a licensed product's display text, visibility, enablement,
 * base date, count and license resolution.
 */
using System;

internal interface IProductInfo<out TProduct> where TProduct : LicensedProduct, new()
{
    TProduct Product { get; }

    string Title { get; }

    string Caption { get; }

    string Description { get; }

    bool IsVisible { get; }

    bool IsEnabled { get; set; }

    bool IsDefault { get; }

    DateTime BaseDate { get; }

    int GetCount();

    void Resolve(out LicenseState state, out string message);
}
