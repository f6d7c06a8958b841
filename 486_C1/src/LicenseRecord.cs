/*
 * Holds an id, name and code with plain get and set access; ProductLicense reads the code through
 * RecordCode.
 */
using System;

internal class LicenseRecord
{
	private Guid id;

	private string name;

	private string code;

	public Guid Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public string Code
	{
		get
		{
			return code;
		}
		set
		{
			code = value;
		}
	}
}
