/*
 * Opens a closed DbConnection using the given settings. When the settings are read-only and the
 * app domain has no DataDirectory value, it points DataDirectory at the startup path only while
 * opening. It then restores the earlier value.
 */
using System;
using System.Data.Common;
using System.Data;

internal static class ConnectionOpener
{
	public static void OpenConnection(DbConnection conn, ConnectionSettings ADM)
	{
		if (ADM == null)
			throw new ArgumentNullException();

		// The settings must be non-null, but a null connection is simply ignored.
		if (conn == null)
			return;

		bool fixConnection = ADM.IsReadOnly;

		// Connections that are already open, connecting or broken are left untouched.
		if (conn.State == ConnectionState.Closed)
		{
			if (ADM != null)
				ADM.SetConnection(conn);

			bool isSet = false;
			object oldDataDir = null;

			try
			{
				if (fixConnection)
				{
					oldDataDir = AppDomain.CurrentDomain.GetData("DataDirectory");

					string oldDataDirectory = oldDataDir as string;

					if (StringHelper.IsNullOrEmpty(oldDataDirectory))
					{
						string currentDataDir = null;

						try
						{
							currentDataDir = BrowsableAttributeApplier.GetStartupPath();
						}
						catch
						{
						}

						if (!StringHelper.IsNullOrEmpty(currentDataDir))
						{
							AppDomain.CurrentDomain.SetData("DataDirectory", currentDataDir);
							// The finally block restores the earlier null or empty value only when
							// isSet is true, even if Open throws.
							isSet = true;

							//recalc connection
							string cs = conn.ConnectionString;
							conn.ConnectionString = "";
							conn.ConnectionString = cs;
						}
					}
				}

				conn.Open();
			}
			finally
			{
				if (isSet)
					AppDomain.CurrentDomain.SetData("DataDirectory", oldDataDir);
			}
		}
	}
}
