/*
 * Supplies the C1Product base with fixed values for one product: a constant Guid, a display name
 * and a comma-separated code string, each built from literals on every read.
 */
using System;
using System.Security.Cryptography;
 

 
namespace GrapeCity.Common
{
    internal class C1WinformDataServicesProduct : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb"); }
        }


        public override string Name
        { 
            get { return "VelteNor Winforms Data Services Edition"; }
        }

        public override string C1Code
        { 
            get { return "SE,SU"; }
        }
    }
}
