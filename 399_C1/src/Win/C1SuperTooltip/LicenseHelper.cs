/*
 * Checks whether another assembly matches the running one. The static constructor reads the
 * executing assembly's public key and version once, and IsAuthenticAssembly compares a candidate
 * against them. A match needs an equal version, an attribute whose type name is
 * C1ProductInfoAttribute, and an identical public key.
 */
using System;
using System.Reflection;

namespace C1.Win.C1SuperTooltip
{
    internal static class LicenseHelper
    {
        private static byte[] executingPublicKey;
        private static Version executingVersion;
        static LicenseHelper()
        {
            AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            executingPublicKey = assemblyName.GetPublicKey();
            executingVersion = assemblyName.Version;
        }

        internal static bool IsAuthenticAssembly(System.Reflection.Assembly assembly)
        {
            if (!assembly.GetName(false).Version.Equals(executingVersion))
            {
                return false;
            }
            bool flag = false;
            byte[] aArray;
            byte[] bArray;
            foreach (object val in assembly.GetCustomAttributes(true))
            {
                // The attribute is matched by simple type name only, so a class with that name in
                // any namespace satisfies the check.
                if (((Attribute)val).GetType().Name == "C1ProductInfoAttribute")
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                return false;
            }
            aArray = executingPublicKey;
            bArray = assembly.GetName().GetPublicKey();
            // Returning early on unequal lengths keeps the indexed loop within bArray.
            if (aArray.Length != bArray.Length)
            {
                return false;
            }
            // The loop compares eight bytes per pass, so a 160-byte key takes 20 passes. Any
            // differing byte returns false.
            for (int num = 0; num < aArray.Length; num = num + 8)
            {
                if (aArray[num] != bArray[num] || aArray[num + 1] != bArray[num + 1] || aArray[num + 2] != bArray[num + 2] || aArray[num + 3] != bArray[num + 3] || aArray[num + 4] != bArray[num + 4] || aArray[num + 5] != bArray[num + 5] || aArray[num + 6] != bArray[num + 6] || aArray[num + 7] != bArray[num + 7])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
