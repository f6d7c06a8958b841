/*
 * Groups what is kept for one named product license: a path under AppPaths.LicenseFolder, a
 * LicenseRecord, a TrialRegistry and a list of ProductRelease entries. The constructor creates all
 * three objects so they start non-null, and only this class can replace them.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ProductLicense
{
	private string path;

	private string name;

	private LicenseRecord record;

	private TrialRegistry trialStore;

	private List<ProductRelease> licenses;

	public string Name => name;

	public string Path => path;

	public LicenseRecord Record
	{
		get
		{
			return record;
		}
		private set
		{
			record = value;
		}
	}

	public TrialRegistry TrialStore
	{
		get
		{
			return trialStore;
		}
		private set
		{
			trialStore = value;
		}
	}

	public List<ProductRelease> Licenses
	{
		get
		{
			return licenses;
		}
		private set
		{
			licenses = value;
		}
	}

	/// <summary>
	/// Empty when there is no record or the record has no code.
	/// </summary>
	public string RecordCode => Record?.Code ?? string.Empty;

	public ProductLicense(string name)
	{
		// The stored name is upper-cased, but the path is built from the name as given.
		this.name = name.ToUpperInvariant();
		this.path = System.IO.Path.Combine(AppPaths.LicenseFolder, name);
		Record = new LicenseRecord();
		TrialStore = new TrialRegistry();
		Licenses = new List<ProductRelease>();
	}
}
