/*
 * Creates a separate AppDomain, builds an object inside it from the executing assembly and exposes
 * that object through Processor. Disposing or finalizing unloads the domain, and it does so at
 * most once.
 */
using System;

namespace C1.Win.DorviRo
{
	public class AppDomainProxy<TAppClass> : IDisposable
	{
		AppDomain appDomain;
		bool disposed;
		protected TAppClass Processor;

		public AppDomainProxy(string AppName)
		{
			if (AppName == null)
			{
				AppName = typeof(TAppClass).Name;
			}
			this.initializeLoader(AppName, true);
		}

		public AppDomainProxy(string AppName, bool FromFile)
		{
			if (AppName == null)
			{
				AppName = typeof(TAppClass).Name;
			}
			this.initializeLoader(AppName, FromFile);
		}

		private void Dispose(bool disposing)
		{
			if(!this.disposed) 
			{
				if(appDomain != null) 
				{
                    // Exceptions from Unload are swallowed, so the domain reference is still
                    // cleared and the object is still marked disposed.
                    try
                    {
                        AppDomain.Unload(appDomain);
                    }
					catch
					{
					}
					appDomain = null;
				}
				this.disposed = true;
			}
		}

		~AppDomainProxy()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private bool initializeLoader(string AppName, bool FromFile)
		{
			bool retVal = false;
			AppDomainSetup apSetup = new AppDomainSetup();
			apSetup.ApplicationName = AppName;
			apSetup.ShadowCopyFiles = "false";
			
			try
			{
				System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				// FromFile decides whether the assembly is found by its file path or by its
				// display name, and the matching CreateInstance call below must use the same form.
				string link = FromFile ? assembly.Location : assembly.FullName;
				this.appDomain = AppDomain.CreateDomain(
					AppName + "AppDomain",
					assembly.Evidence,
					apSetup);
				// The type must be this proxy's namespace plus AppName. When AppName is null, the
				// constructors have already replaced it with TAppClass's simple name.
				string className = this.GetType().Namespace + "." +
					apSetup.ApplicationName;

				if (FromFile)
				{
					this.Processor = (TAppClass)appDomain.CreateInstanceFromAndUnwrap(link,
						 className);
				}
				else
				{
					this.Processor = (TAppClass)appDomain.CreateInstanceAndUnwrap(link,
						className);
				}
				retVal = true;
			}
			catch (Exception)
			{
				// On any failure, Processor stays at its default and the method returns false,
				// which neither constructor checks.
				retVal = false;
			}
			return retVal;
		}
	}
}
