using System;
using System.Reflection;

namespace C1.Win.C1SuperTooltip
{
    internal static class Utils
    {
        #region  Invariants
        static byte[] _publicKey;
        static System.Version _version;
        /// <summary>
        /// The executing assembly's key and version are read once, when the class is first used,
        /// and reused for every check.
        /// </summary>
        static Utils()
        {
            AssemblyName an = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            _publicKey = an.GetPublicKey();
            _version = an.Version;
        }

        /// <summary>
        /// True only when the caller has the same version, carries the product info attribute, and
        /// has a public key identical to this assembly's.
        /// </summary>
        internal static bool SameSignature(Assembly callingAsm)
        {
            // check that there is no conflict with revisions, even if that shouldn't happen...
            if (!callingAsm.GetName(false).Version.Equals(_version))
                return false;
            
            // check that the calling assembly has the info-attribute
            // within same assembly, we just use the name to avoid direct coupling
            // of the class 
            bool gotInfoAttribute = false;
            foreach (var attr in callingAsm.GetCustomAttributes(true))
            {
                // Matched by simple type name only, so any attribute with this name counts,
                // whatever its namespace or assembly.
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                {
                    gotInfoAttribute = true;
                    break;
                }
            }
            if (!gotInfoAttribute)
                return false;

            // check the signatures
            byte[] key1 = _publicKey;
            byte[] key2 = callingAsm.GetName().GetPublicKey();
            // Keys of different length can never match, so the byte loop is skipped.
            if (key1.Length != key2.Length)
                return false;

            // Step through the keys in blocks of 8 bytes
            for (int i = 0; i < key1.Length; i += 8)
            {
                // A single differing byte anywhere in the block rejects the caller.
                if (key1[i] != key2[i] ||
                    key1[i + 1] != key2[i + 1] ||
                    key1[i + 2] != key2[i + 2] ||
                    key1[i + 3] != key2[i + 3] ||
                    key1[i + 4] != key2[i + 4] ||
                    key1[i + 5] != key2[i + 5] ||
                    key1[i + 6] != key2[i + 6] ||
                    key1[i + 7] != key2[i + 7])
                    return false;
            }
            return true;
        }
        #endregion
    }

}
