/*
 * Declares four assembly-level attributes that record product codes, GUIDs, extra redistribution
 * codes, studio GUIDs and support addresses, and exposes them through internal read-only
 * properties. Each attribute keeps its constructor arguments in private fields.
 * ZenleRenKeyAttribute also splits a delimited GUID list and sets a flag for each of three fixed
 * GUIDs it finds. Only C1ProductExtraCodeAttribute may be applied more than once to an assembly.
 */
using System;
using System.Security.Permissions;

namespace C1.Win
{
	// attribute used to identify products
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _code;
		private string _guid;
		private bool _alwaysDesignTime;
		
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_code = productCode;
			_guid = productGUID;
		}
		/// <summary>
		/// Chains to the two-argument constructor, so code and GUID are set before the flag is
		/// stored.
		/// </summary>
		public C1ProductInfoAttribute(string productCode, string productGUID, bool alwaysDesignTime) : this(productCode, productGUID)
		{
			_alwaysDesignTime = alwaysDesignTime;
		}
		internal string ProductCode
		{
			get { return _code; }
		}

		internal string ProductGUID
		{
			get { return _guid; }
		}

		internal bool AlwaysDesignTime
		{
			get { return _alwaysDesignTime; }
		}
	}
	
	// attribute used to identify multiple redistribution codes for the same assembly.
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
	internal class C1ProductExtraCodeAttribute : Attribute
	{
		private string _code;
		private string _guid;
		
		public C1ProductExtraCodeAttribute(string code, string guid)
		{
			_code = code;
			_guid = guid;
		}
		internal string Code
		{
			get { return _code; }
		}

		internal string GUID
		{
			get { return _guid; }
		}
	}

	// attribute used to identify studio products
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	internal class ZenleRenKeyAttribute : Attribute
	{
		private string[] _guids;

		/// <summary>
		/// These flags are set by the constructor when a matching entry is present and stay false
		/// otherwise.
		/// </summary>
		internal bool isFirstStudioGuid;
		internal bool isSecondStudioGuid;
		internal bool isThirdStudioGuid;
		
		/// <summary>
		/// Returns true only for an exact, case-sensitive match with one of the three fixed GUIDs;
		/// null gives false.
		/// </summary>
		internal static bool sguidCheck(string studioGUID)
		{
			if (studioGUID == null) return false;
			return studioGUID.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46") ||
				studioGUID.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A") ||
				studioGUID.Equals("5C114645-719C-4545-891F-1DE9152952A4");
		}

		/// <summary>
		/// True as soon as any split entry passes sguidCheck.
		/// </summary>
		internal bool guidCheck()
		{
			foreach (string s in _guids) if (sguidCheck(s)) return true;
			return false;
		}

		private bool paramCheck(string studioGUID)
		{
			// additional args check.
			if (studioGUID.Length == 0) return true;
			return sguidCheck(studioGUID);
		}

		public ZenleRenKeyAttribute(string studioGUIDs)
		{
			if (studioGUIDs != null)
			{
				// Splitting on comma, space or semicolon keeps empty entries, so "A, B" yields
				// "A", "" and "B"; empty entries match no GUID and set no flag.
				_guids = studioGUIDs.Split(new char[] { ',', ' ', ';' });
				
				// parse desired test guids.
				for (int i = 0; i < _guids.Length; i++)
				{
					if (_guids[i].Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46"))
						isFirstStudioGuid = true;
					else if (_guids[i].Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A"))
						isSecondStudioGuid = true;
					else if (_guids[i].Equals("5C114645-719C-4545-891F-1DE9152952A4"))
						isThirdStudioGuid = true;
				}
			}
		}

		/// <summary>
		/// Returns the first split entry, or null when the constructor received null.
		/// </summary>
		internal string StudioGUID
		{
			get 
			{ 
				if (_guids == null) return null;
				return _guids[0];
			}
		}

		internal string[] StudioGUIDs
		{
			get { return (string[])_guids.Clone(); }
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	internal class C1ProductSupportAttribute : Attribute
	{
		string _support;
		string _newsgroup;
		string _updates;
		
		/// <summary>
		/// Null arguments are stored as empty strings, so these properties never return null.
		/// </summary>
		public C1ProductSupportAttribute(string supportURL, string newsgroupURL, string updatesURL)
		{
			if (supportURL != null) _support = supportURL; else _support = "";
			if (newsgroupURL != null) _newsgroup = newsgroupURL; else _newsgroup = "";
			if (updatesURL != null) _updates = updatesURL; else _updates = "";
		}
		internal string SupportURL
		{
			get { return _support; }
		}
		
		internal string NewsgroupURL
		{
			get { return _newsgroup; }
		}
		
		internal string UpdatesURL
		{
			get { return _updates; }
		}
	}
}
