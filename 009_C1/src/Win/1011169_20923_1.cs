/*
 * Defines an assembly-level attribute that splits a delimited list of GUID strings, keeps the
 * pieces, and sets one of three flags for each piece equal to one of three fixed GUID strings.
 * sguidCheck and guidCheck report whether a given string or any kept piece matches those strings.
 * Also declares an empty marker attribute, an empty form and three internal interfaces.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.Remoting.Lifetime;

namespace C1.Win
{
	/// <summary>
	/// Definitions support for 'ZenleRenLicenseProvider' (e.g. VB web deployment assembly).
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	class ZenleRenKeyAttribute : Attribute
	{
		string[] _sguids = null;
		internal bool _isNormal, _isSL, _isOem;
        /// <summary>
        /// Returns false for null. string.Equals compares ordinally and case-sensitively, so a
        /// lowercase form of a listed GUID does not match.
        /// </summary>
        internal static bool sguidCheck(string studioGUID)
		{
			return (studioGUID == null) ? false
				: (studioGUID.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46") || 
                studioGUID.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A") || 
                studioGUID.Equals("5C114645-719C-4545-891F-1DE9152952A4"));
		}
		internal bool guidCheck()
		{
			if (_sguids == null)
				return false;
			// Returns at the first matching piece.
			foreach (var s in _sguids)
				if (sguidCheck(s))
					return true;
			return false;
		}
		private bool paramCheck(string studioGUID)
		{
			// An empty string also passes. A null argument throws, because Length is read before
			// sguidCheck can test for null.
			return (studioGUID.Length == 0 || sguidCheck(studioGUID));
		}

		#region Constructor

		/// <summary>
		/// Attribute for license key check (for non .Net-3.5 win platform)
		/// </summary>
		public ZenleRenKeyAttribute(string studioGUIDs)
		{
			if (studioGUIDs != null)
			{
				// Split keeps empty entries, so "A, B" yields "A", "" and "B". The empty piece
				// matches no flag.
				_sguids = studioGUIDs.Split(new char[] { ',', ' ', ';' });
				foreach (var s in _sguids)
				{
					if (s.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46"))
						_isNormal = true;
                    else if (s.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A"))
						_isSL = true;
                    else if (s.Equals("5C114645-719C-4545-891F-1DE9152952A4"))
                        _isOem = true;            
				}
			}
		}

		#endregion

        #region Public interface

        internal string StudioGUID
        {
            // Returns the first piece only, which is empty when the input starts with a delimiter.
            get { return (_sguids != null ? _sguids[0] : null); }
        }
        internal string[] StudioGUIDs
        {
            // Returns a copy of the array, so callers cannot replace the stored entries.
            get { return (_sguids != null ? (string[])_sguids.Clone() : null); }
        }
		#endregion
	}

	/// <summary>
	/// For support C1 runtime utility.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	class C1RuntimeUtilityAttribute : Attribute
	{
		public C1RuntimeUtilityAttribute()
		{
		}
	}

	class LicensingForm : Form
	{
		#region Public interface

		public LicensingForm()
		{
		}

		#endregion
	}

	internal interface IC1CompactSupportInfo
	{
		void SetStudioGUID(string res);
	}

	internal interface IC1LibrarySupport
	{
		System.Reflection.Assembly GetLibraryAssembly();
	}

	internal interface IC1RuntimeSupport{
		string GetComponentInfo();
	}
}
