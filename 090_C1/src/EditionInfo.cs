/*
 * Base for edition classes, which replace the ID, name and code with their own values but inherit
 * the version.
 */
using System;
using System.Reflection;

internal class EditionInfo : LicensedProduct
{
    public override Guid EditionId
    {
        get { return Guid.Empty; }
    }

    public override string ProductName
    {
        get { return string.Empty; }
    }

    public override Version ProductVersion
    {
        // Reads the version of the assembly holding this code, so subclasses that don't override
        // it all report one version.
        get { return Assembly.GetExecutingAssembly().GetName().Version; }
    }

    public virtual string ProductCode
    {
        get
        {
            return null;
        }
    }

}
