/*
 * Four internal C1Product subclasses each supply a fixed identity through overridden properties: a
 * GUID, a display name and a short code string. The JP variants reuse the code of their matching
 * edition, so only Guid and Name tell those pairs apart.
 */
using System;
using GrapeCity.Common;

namespace GrapeCity.Common
{
    internal class C1AspNetWebFormsProduct : C1Product
    {
        /// <summary>
        /// The expression body parses the literal on every read, so each call returns a new but
        /// equal Guid value.
        /// </summary>
        public override Guid Guid => new Guid("66129dc3-6206-4481-af49-00d38c22db2d");

        public override string Name => "VelteNor ASP.NET WebForms Edition";

        public override string C1Code => "S9,AW";
    }

    internal class C1WinUIProduct : C1Product
    {
        public override Guid Guid => new Guid("2a3824b1-d97d-4084-9803-135f20af54e6");

        public override string Name => "VelteNor WinUI Edition";

        public override string C1Code => "WU";
    }
    internal class C1WinUIProductJP : C1Product
    {
        public override Guid Guid => new Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b");

        public override string Name => "VelteNor WinUI Edition JP";

        public override string C1Code => "WU";
    }

    internal class C1AspNetWebFormsProductJP : C1Product
    {
        public override Guid Guid => new Guid("b874b8f2-1dae-4095-9c10-a4494c370216");

        public override string Name => "VelteNor ASP.NET Web Forms Edition JP";

        public override string C1Code => "S9,AW";
    }
}
