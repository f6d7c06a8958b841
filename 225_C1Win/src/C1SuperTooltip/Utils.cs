using System;
using System.Reflection;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Contains miscellaneous static methods.
	/// </summary>
	static internal class Utils
	{
		// retrieve public key and version of the current assembly
		static byte[] _publicKey;
		static Version _version;
		/// <summary>
		/// The public key and version are read once per AppDomain and reused by every SameSignature
		/// call.
		/// </summary>
		static Utils()
		{
			AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
			_publicKey = assemblyName.GetPublicKey();
			_version = assemblyName.Version;
		}

		/// <summary>
		///  Verifies that the calling assembly was signed with the same strong name key and was of the 
		///  same version as the current assembly.
		/// </summary>
		/// <param name="callingAsm">The calling assembly.</param>
		/// <returns>
		/// True if the calling assembly is a valid assembly.
		/// False if the calling assembly is a rogue assembly.
		/// </returns>
		static internal bool SameSignature(Assembly callingAsm)
		{
			// A version mismatch rejects the caller before any attribute or key work is done.
			if (!callingAsm.GetName(false).Version.Equals(_version))
				return false;

			bool retval = false;
			foreach( object o in callingAsm.GetCustomAttributes(true))
			{
				// The attribute is matched by simple type name, so any type with that name counts,
				// whatever its namespace.
				if (o.GetType().Name == "C1ProductInfoAttribute")
				{
					retval = true;
					break;
				}
			}
			if (!retval)
				return false;

			byte[] key1 = _publicKey;
			byte[] key2 = callingAsm.GetName().GetPublicKey();

			// Keys of different length can never match, so this also protects the indexed loop
			// below.
			if (key1.Length != key2.Length)
				return false;

			// signatures are 128-byte long, do quicker comparison comparing 8 bytes at a time.
			for (int i = 0; i < key1.Length; i += 8)
			{
				if (key1[i + 0] != key2[i + 0] ||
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
	}
}
