/*
 * Holds the package's shared objects in static fields. Most getters create their object on first
 * request and return the same one afterwards, until ShutdownServices clears the listeners and the
 * task provider so later calls build new ones. Constructors receive the IServiceProvider stored by
 * SetServiceProvider, which GetService2 also uses. The remaining helpers read options and
 * suggestions, detect the shell version, log in debug builds, prompt the user and drive status-bar
 * progress.
 */
namespace C1.MellaTro
{
	using System;
	using System.Text.RegularExpressions;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using C1.Win.LandeRoChecker;

	/// <summary>
	/// A wrapper class for the static methods frequently used in the code
	/// </summary>
	internal static class PackageServices
	{
		private static BackgroundSpellChecker suspender;
		private static RunningDocTableListener docTableListener;
		private static Options options;
		private static FileSpellChecker markerRecreator;
		private static IServiceProvider serviceProvider;
		private static ShellPropertyListener shellPropertyListener;
		private static UpdateSolutionListener updateSolutionReceiver = null;
		private static SolutionListener solutionListener;
		private static LandeRoChecker spellChecker;
		private static SpellTaskProvider spellCheckManager;
		private static Locks suppressionState;
		/// <summary>
		/// Status-bar progress cookie: zero means no progress is showing, and the status bar fills
		/// it in on the first ReportProgress call of an operation.
		/// </summary>
		private static uint progressCookie;
		private static IVsStatusbar statusbar;
		private static SuggestionMenuBase proofingService;
		private static SuggestionMenuBase fallbackService;
		private static Regex wordExtractor;
		private static IVsOutputWindowPane outputPane;

		public static int DefaultRetryCount = 12;
		private static bool trialMsgShown = false;

		public static BackgroundSpellChecker GetSuspender()
		{
			if (suspender == null)
				suspender = new BackgroundSpellChecker();
			return suspender;
		}

		public static SuggestionMenuBase GetProofingService()
		{
			if (proofingService == null)
				proofingService = new SuggestionMenu(serviceProvider);
			return proofingService;
		}

		public static RunningDocTableListener GetDocTableListener()
		{
			if (docTableListener == null)
				docTableListener = new RunningDocTableListener(serviceProvider);
			return docTableListener;
		}

		public static Locks GetSuppressionState()
		{
			if (suppressionState == null)
				suppressionState = new Locks();
			return suppressionState;
		}

		public static FileSpellChecker GetMarkerRecreator()
		{
			if (markerRecreator == null)
				markerRecreator = new FileSpellChecker();
			return markerRecreator;
		}

		public static IServiceProvider GetServiceProvider()
		{
			return serviceProvider;
		}

		/// <summary>
		/// Set this before the first getter that passes serviceProvider to a constructor; objects
		/// already built keep the provider they received, and only later getters and GetService2
		/// see the new value.
		/// </summary>
		public static void SetServiceProvider(IServiceProvider value)
		{
			serviceProvider = value;
		}

		public static ShellPropertyListener GetShellPropertyListener()
		{
			if (shellPropertyListener == null)
				shellPropertyListener = new ShellPropertyListener(serviceProvider);
			return shellPropertyListener;
		}

		public static UpdateSolutionListener GetUpdateSolutionListener()
		{
			if (updateSolutionReceiver == null)
				updateSolutionReceiver = new UpdateSolutionListener(serviceProvider);
			return updateSolutionReceiver;
		}

		public static SolutionListener GetSolutionListener()
		{
			if (solutionListener == null)
				solutionListener = new SolutionListener(serviceProvider);
			return solutionListener;
		}

		/// <summary>
		/// Builds the engine on the first call only; at that point, if the license is not valid and
		/// expiry is near, the about dialog opens modally and the call waits until it closes.
		/// </summary>
		public static LandeRoChecker GetSpellChecker()
		{
			if (spellChecker == null)
			{
				spellChecker = new SpellCheckerEngine();
				if (!trialMsgShown && !MellaTro.Engine.License().IsValid() && MellaTro.Engine.IsNearExpiry())
				{
					trialMsgShown = true;
					using (AboutForm form = new AboutForm())
					{
						form.ShowDialog();
					}
				}
			}
			return spellChecker;
		}

		public static SpellTaskProvider GetSpellCheckManager()
		{
			if (spellCheckManager == null)
				spellCheckManager = new SpellTaskProvider(serviceProvider);
			return spellCheckManager;
		}

		public static SuggestionMenuBase GetFallbackService()
		{
			if (fallbackService == null)
				fallbackService = new TaskListMenuCommand(serviceProvider);
			return fallbackService;
		}

		/// <summary>
		/// Disconnects the document table, shell property, update solution and solution listeners,
		/// unregisters the task provider, then clears each field; the suspender, checker, options
		/// and menus stay cached.
		/// </summary>
		public static void ShutdownServices()
		{
			if (docTableListener != null)
			{
				docTableListener.Disconnect();
				docTableListener = null;
			}
			if (shellPropertyListener != null)
			{
				shellPropertyListener.Disconnect();
				shellPropertyListener = null;
			}
			if (updateSolutionReceiver != null)
			{
				updateSolutionReceiver.Disconnect();
				updateSolutionReceiver = null;
			}
			if (solutionListener != null)
			{
				solutionListener.Disconnect();
				solutionListener = null;
			}
			if (spellCheckManager != null)
			{
				spellCheckManager.UnregisterProvider();
				spellCheckManager = null;
			}
		}

		/// <summary>
		/// When expired, every call returns Options.Default and the cached instance is neither
		/// built nor reloaded.
		/// </summary>
		public static Options GetOptions(bool reload)
		{
			if (MellaTro.Engine.IsExpired())
				return Options.Default;
			if (options == null)
			{
				// A new instance is always loaded once, whatever the caller passed for reload;
				// after that, storage is read again only when reload is true.
				reload = true;
				options = new Options(GetServiceProvider());
			}
			if (options != null && reload)
				options.Load();
			return options;
		}

		public static MellaTro GetPackage()
		{
			return GetService2(typeof(Microsoft.VisualStudio.Shell.Package)) as MellaTro;
		}

		public static object GetService2(Type serviceType)
		{
			// Fails fast with InvalidOperationException if SetServiceProvider has not supplied a
			// provider.
			if (serviceProvider == null)
				throw new InvalidOperationException(Properties.Resources.ServiceProviderIsNull);
			return serviceProvider.GetService(serviceType);
		}

		/// <summary>
		/// Gets suggestions for the passed word using custom user settings
		/// </summary>
		public static string[] GetSuggestions2(SpellIssue item)
		{
			return GetSuggestionsForText(item, item.GetWord());
		}

		public static string[] GetSuggestionsForText(SpellIssue item, string word)
		{
			// Points the shared engine at the issue's document dictionary just for this lookup,
			// then puts the saved path back so other checks keep using the main dictionary.
			string baseFile = GetSpellChecker().MainDictionary.FileName; // save the current dictionary path
			GetSpellChecker().MainDictionary.FileName = item.GetDocumentDictionary();
			string[] suggestions = GetSpellChecker().GetSuggestions(word, GetOptions(false).MaxSuggestions);
			GetSpellChecker().MainDictionary.FileName = baseFile; // restore the saved path
			return suggestions;
		}

		/// <summary>
		/// Returns the shell's virtual registry root, or an empty string when the shell service or
		/// the property is unavailable.
		/// </summary>
		public static string GetInstallRoot()
		{
			IVsShell shell = GetService2(typeof(SVsShell)) as IVsShell;
			if (shell != null)
			{
				object value = null;
				if (shell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out value) == VSConstants.S_OK && value != null)
					return (string)value;
			}
			return string.Empty;
		}

		public static VsVersionFlags GetVsVersion()
		{
			string version = GetInstallRoot();
			VsVersionFlags result = VsVersionFlags.None2;
			if (!string.IsNullOrEmpty(version))
			{
				if (wordExtractor == null)
					wordExtractor = new Regex(@"\D+(\d+\.\d+)(\D*)", RegexOptions.Compiled | RegexOptions.Singleline);
				Match match = wordExtractor.Match(version);
				if (match.Success)
				{
					switch (match.Groups[1].Value)
					{
						case "8.0":
							result = VsVersionFlags.Vs2005;
							break;
						case "9.0":
							result = VsVersionFlags.Vs2008;
							break;
					}
					// Only an exact, case-insensitive tail of exp counts; a root such as
					// 9.0Exp\Config captures the whole tail and is not treated as Express.
					if (match.Groups[2].Value.ToLower() == "exp")
						result |= VsVersionFlags.Express;
				}
			}
			return result;
		}

		/// <summary>
		/// Because of ConditionalAttribute, calls to this method are dropped from builds without
		/// the DEBUG symbol. The General pane is fetched on the first call and cached.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void LogDebug(string message)
		{
			if (outputPane == null)
			{
				// the first time this method is used, create the pane
				var devenvService = GetService2(typeof(SVsOutputWindow)) as IVsOutputWindow;
				if (devenvService != null)
				{
					Guid guidGeneral = VSConstants.OutputWindowPaneGuid.GeneralPane_guid;
					// create the pane first
					devenvService.CreatePane(ref guidGeneral, "General", 1, 0);
					devenvService.GetPane(ref guidGeneral, out outputPane);
				}
			}
			if (outputPane != null)
			{
				outputPane.OutputStringThreadSafe("MellaTro: " + message + Environment.NewLine);
				outputPane.FlushToTaskList();
			}
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public static void TraceStatus(bool done, string operation)
		{
		}

		/// <summary>
		/// Returns false when the UI shell service is missing, the same result as a No answer.
		/// </summary>
		public static bool PromptYesNo(string message)
		{
			IVsUIShell uiShell = GetServiceProvider().GetService(typeof(SVsUIShell)) as IVsUIShell;
			if (uiShell != null)
				return VsShellUtilities.PromptYesNo(message,
					"VelteNor IntelliSpell",
					OLEMSGICON.OLEMSGICON_QUERY,
					uiShell);
			else
				return false;
		}

		public static void ShowMessage(string message)
		{
			VsShellUtilities.ShowMessageBox(
				GetServiceProvider(),
				message,
				"VelteNor IntelliSpell",
				OLEMSGICON.OLEMSGICON_INFO,
				OLEMSGBUTTON.OLEMSGBUTTON_OK,
				OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
		}

		/// <summary>
		/// Steps of one operation share progressCookie by reference, so they update one progress
		/// bar; done=true clears the bar and zeroes the cookie so the next operation starts fresh.
		/// </summary>
		public static void ReportProgress(bool done, string operation, uint complete, uint total)
		{
			if (statusbar == null)
				statusbar = GetService2(typeof(SVsStatusbar)) as IVsStatusbar;
			if (statusbar != null)
				statusbar.Progress(ref progressCookie, done ? 0 : 1, string.Format("{0}: {1}", "VelteNor IntelliSpell", operation), complete, total);
			if (done)
				progressCookie = 0;
		}
	}
}
