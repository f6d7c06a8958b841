using System;
using Microsoft.Win32;

namespace C1.Win
{
	/// <summary>
	/// Caches the subkey names of HKCR\Licenses and looks up or deletes entries for a GUID and up
	/// to _maxGuidExt numbered variants of it.
	/// </summary>
	internal class RegLicKeyCache : IDisposable
	{
		private int         _maxGuidExt;
		private string[]    _keynames;
		private RegistryKey _hLicKeys;
		/// <summary>
		/// True only when this object opened the key itself, so Close never closes a key that was
		/// handed in by the caller.
		/// </summary>
		private bool        _hLicKeysClose;

		private static RegistryKey openLicensesKey(bool writable)
		{
			return Registry.ClassesRoot.OpenSubKey("Licenses", writable);
		}

		/// <summary>
		/// Adds extension to the hex value of the first 8 characters; e.g. "0000000A-..." with
		/// extension 3 gives "0000000D-...". Returns the input unchanged if extension is 0, the
		/// prefix is not hex, or the sum would pass uint.MaxValue.
		/// </summary>
		public static string GuidExtender(string strGuid, int extension)
		{
			if (extension != 0)
			{
				// Extract the first 8 chars
				string strFirst8 = strGuid.Substring(0, 8);

				// Try to convert the first 8 chars
				uint nFirst8Value = 0;
				if (uint.TryParse(strFirst8,
					System.Globalization.NumberStyles.AllowHexSpecifier,
					null, out nFirst8Value))
				{
					// Increment/decrement the value
					if (((Int64)uint.MaxValue - extension) >= nFirst8Value)
					{
						// For a negative extension, (uint)extension wraps, so this branch does not
						// simply subtract its magnitude.
						if (extension >= 0)
							nFirst8Value += (uint)extension;
						else
							nFirst8Value -= (uint)extension;

						// Convert it back to a string and replace the first part
						strGuid = nFirst8Value.ToString("X8") + strGuid.Substring(8);
					}
				}
			}

			return strGuid;
		}

		private void _refreshKeys()
		{
			if (_hLicKeys != null)
				_keynames = _hLicKeys.GetSubKeyNames();
		}

		private void _init(RegistryKey regKey, int maxGuid)
		{
			_maxGuidExt = maxGuid;
			_hLicKeys = regKey;
			_refreshKeys();
		}

		public RegLicKeyCache(RegistryKey regKey, int maxGuid)
		{
			_init(regKey, maxGuid);
		}

		public RegLicKeyCache(int maxGuid)
		{
			// Opened read-only; DeleteLicSubKeys reopens the key for writing only when a deletion
			// is needed.
			RegistryKey regKey = openLicensesKey(false);
			_hLicKeysClose = true;
			_init(regKey, maxGuid);
		}

		public bool IsValid
		{
			get
			{
				// False when the Licenses key could not be opened, or after Close on an owned key.
				return (_hLicKeys != null && _keynames != null);
			}
		}

		public void Close()
		{
			if (_hLicKeys != null && _hLicKeysClose)
			{
				_hLicKeys.Close();
				_hLicKeys = null;
				_hLicKeysClose = false;
			}
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Index i holds the name with extension i, so index 0 is the plain name and index
		/// _maxGuidExt the highest variant.
		/// </summary>
		private string[] possibleKeys(string name)
		{
			// Get the possible keys names for the provided name
			string[] possibles = new string[_maxGuidExt + 1];
			possibles[0] = name;
			for (int i = 1; i <= _maxGuidExt; i++)
			{
				possibles[i] = GuidExtender(name, i);
			}

			return possibles;
		}

		/// <summary>
		/// Finds the index range of cached names between possibles[0] and possibles[_maxGuidExt].
		/// This relies on the cached names being sorted ignoring case, so the scan can stop at the
		/// first name at or past the upper bound.
		/// </summary>
		private bool getKeynameLimits(string[] possibles, out int low, out int high)
		{
			// Iterate through the subkey names to get
			// the range within our names of copnsideration
			//     (This speeds up the process considerably, assuming that we actually are
			//      speding some time opening non-existing subkeys)
			low = int.MaxValue;
			high = int.MinValue;
			for (int i = 0; i < _keynames.Length; i++)
			{
				string subkeyname = _keynames[i];
				if (low > i)
				{
					if (string.Compare(subkeyname, possibles[0], 
						System.StringComparison.OrdinalIgnoreCase) < 0)
					{
						continue;
					}
					low = i;
				}
				high = i;
				// high includes the first name at or above the upper bound, because that name may
				// equal the highest variant.
				if (string.Compare(subkeyname, possibles[_maxGuidExt],
					System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					break;
				}
			}

			return (low != int.MaxValue && high != int.MinValue);
		}

		/// <summary>
		/// Returns the existing subkey with the highest extension, or null. The caller owns the
		/// returned key.
		/// </summary>
		public RegistryKey OpenMaxSubKey(string name)
		{
			string[] possibles = possibleKeys(name);

			// Get boundaries
			int low, high;
			if (getKeynameLimits(possibles, out low, out high))
			{
				// Iterate through them by descending order of guid extensions
				for (int extI = _maxGuidExt; extI >= 0; extI--)
				{
					// Get one possible one
					string possibleKeyname = possibles[extI];

					// Iterate on the subkey names backwards
					for (int i = high; i >= low; i--)
					{
						string subkeyname = _keynames[i];

						if (string.Compare(possibleKeyname, subkeyname, 
							System.StringComparison.OrdinalIgnoreCase) == 0)
						{
							RegistryKey retkeys = _hLicKeys.OpenSubKey(possibleKeyname);
							return retkeys;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Deletes every cached subkey matching the name or one of its variants. Returns false if
		/// Licenses cannot be opened for writing or any deletion throws. Deletions that succeed
		/// before a failure are kept.
		/// </summary>
		public bool DeleteLicSubKeys(string name)
		{
			bool success = true;

			string[] possibles = possibleKeys(name);

			// Get boundaries
			int low, high;
			if (getKeynameLimits(possibles, out low, out high))
			{
				RegistryKey hkLics = null;

				// Iterate through them by descending order of guid extensions
				for (int extI = _maxGuidExt; extI >= 0; extI--)
				{
					// Get one possible one
					string possibleKeyname = possibles[extI];

					// Iterate on the subkey names backwards
					for (int i = high; i >= low; i--)
					{
						string subkeyname = _keynames[i];

						if (string.Compare(possibleKeyname, subkeyname, 
							System.StringComparison.OrdinalIgnoreCase) == 0)
						{
							// Open 'Licenses' with write access
							if (hkLics == null)
							{
								// We can't just leave it opened for the lifetime of 
								//   this object because we may fail to open it for writing
								try
								{
									hkLics = openLicensesKey(true);
								}
								catch
								{
									hkLics = null;
								}

								// If we couldn't open it, return 'failure'
								if (hkLics == null)
								{
									return false;
								}
							}

							// Delete that subkey
							try
							{
								hkLics.DeleteSubKeyTree(subkeyname);
							}
							catch
							{
								success = false;
							}
						}
					}
				}

				// Close it if we have had a chance to modify it
				if (hkLics != null)
				{
					hkLics.Close();

					// Refresh the key names
					_refreshKeys();
				}
			}

			return success;
		}

	}
}
