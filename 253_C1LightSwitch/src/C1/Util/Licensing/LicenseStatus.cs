/*
 * Internal license states: Valid is zero, and Expired and Unlicensed are the two nonzero states.
 */
namespace C1.Util.Licensing {
	internal enum LicenseStatus {
		Valid			= 0x000,
		Expired			= 0x001,
		Unlicensed	= 0x002
	}

}
