using System;
using System.Text;
using C1.Win.LandeRoChecker;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace C1.MellaTro
{
	/// <summary>
	/// Represents project item checker.
	/// </summary>
	internal class ProjectItemChecker
	{
		/// <summary>
		/// Performs check for specified file.
		/// </summary>
		/// <param name="moniker">Canonical name that is unique.</param>
		/// <param name="project">Project that moniker belongs to.</param>
		/// <param name="abortCallback">Callback that used for interrupt after parser run next unit of job.</param>
		/// <returns>File task that contain all errors for current file.</returns>
		public FileTask CheckProjectItem( string moniker, string project, Aborter abortCallback )
		{
			// Content of an open editor takes precedence over the file on disk, so unsaved edits
			// are checked.
			FileTask fileTask = new FileTask( moniker, project, Helper.TaskProvider );
			string content = DocHelper.GetContentFromIDE( fileTask.FilePath );
			// If file is not open.
			if ( content == null )
			{
				// Read file content to string.
				StringBuilder builder = new StringBuilder();
				StreamReader sr = null;
				// Read failures are swallowed; the file then yields empty content and no tasks,
				// but is still marked checked.
				try
				{
					sr = new StreamReader( fileTask.FilePath, Encoding.Default );
					string line;
					while ( ( line = sr.ReadLine() ) != null )
					{
						builder.AppendLine( line );
					}
				}
				catch ( Exception )
				{
				}
				finally
				{
					if ( sr != null )
					{
						sr.Dispose();
					}
				}
				content = builder.ToString();
			}
			if ( !string.IsNullOrEmpty( content ) )
			{
				// Create a parser.
				BaseCustomParser parser = null;
				// The file category picks the parser; anything unrecognised falls back to plain
				// text.
				FileCategory cat = Helper.GetOptions(false).GetCategory(fileTask.FilePath);
				switch (cat)
				{
					case FileCategory.CssCode:
						parser = new CssCodeParser(abortCallback);
						break;
					case FileCategory.CsCode:
						parser = new CsCodeParser(abortCallback);
						break;
					case FileCategory.VbCode:
						parser = new VbCodeParser(abortCallback);
						break;
					case FileCategory.ResX:
						parser = new ResxParser( abortCallback );
						break;
					case FileCategory.Html:
						parser = new HtmlParser(abortCallback, Helper.GetOptions(false).HtmlSettings.Attributes.ToArray(), Helper.GetOptions(false).HtmlSettings.ScriptSettings);
						break;
					case FileCategory.Xml:
						// XML uses the HTML parser with script blocks disabled.
						parser = new HtmlParser(abortCallback, Helper.GetOptions(false).XmlSettings.Attributes.ToArray(), Settings.ScriptBlockCodeSettings.DisabledSettings);
						break;
					default:
						parser = new PlainTextParser( abortCallback );
						break;
				}

				// Sets parser as custom.
				Helper.SpellChecker.CustomParser = parser;
				// Sets spell chcecker options to the parser.
				SetCheckerSettings(parser);

				// Create abs to line col position converter.
				CachedAbsPosConverter spanConv = new CachedAbsPosConverter( content, false );
				// Set international dictionary.
				string mainDict = Helper.SpellChecker.MainDictionary.FileName;
				// With multilingual off, or no matching culture dictionary, the configured main
				// dictionary is used.
				string internationalDict = Helper.GetOptions(false).MultiLingual ? this.GetInternationalDictionary(fileTask.FilePath) : null;

				if (internationalDict != null)
				{
					Helper.SpellChecker.MainDictionary.FileName = internationalDict;
				}
				// Dictionary used for this check.
				string currentDictPath = Helper.SpellChecker.MainDictionary.FileName;
				// Find spell errors.
				CharRangeList errors = Helper.SpellChecker.CheckText( content );
				// Copy each char range to file task.
				for ( int i = 0; i < errors.Count; ++i )
				{
					// If abort callback is specified.
					if ( abortCallback != null && abortCallback() )
						break;
					CharRange span = errors[i];
					LineColPosition lineSpan = spanConv.Convert(span.Start);
					Task task = new Task( lineSpan.Index, lineSpan.Line, 
										  lineSpan.Column, span.Text, span.Duplicate, currentDictPath );
					fileTask.Tasks.Add( task );
				}
				// Restore main dictionary.
				if(internationalDict != null)
                    Helper.SpellChecker.MainDictionary.FileName = mainDict;
            }
            fileTask.Checked = true;
            return fileTask;
		}
	
		/// <summary>
		/// Performs recheck and markers recreation for specified file.
		/// </summary>
		/// <param name="moniker">Canonical name that is unique.</param>
		/// <param name="project">Project that moniker belongs to.</param>
		/// <param name="frame">View window frame.</param>
		/// <param name="recheck">If <c>true</c> performs new spell check.</param>
		public void RecheckAndRecreateMarkers(string moniker, string project, IVsWindowFrame frame, bool recheck)
		{
			if ( frame == null )
				return;

			FileTask ft = Helper.TaskProvider.Tasks[ moniker ];
			// Spell check.
			if ( recheck )
			{
				// Rechecks pass no aborter, so they always run to completion.
				FileTask task = Helper.ProjectItemChecker.CheckProjectItem( moniker, project, null );
				if ( ft == null )
				{
					Helper.TaskProvider.Tasks.Add( task );
					ft = task;
				}
				else
				{
					// The existing FileTask object is kept so references held by the task list
					// stay valid; only its task list is replaced.
					ft.Tasks.Clear();
					ft.Tasks = task.Tasks;
					ft.MarkersPosChanged = false;
				}
			}
			// Create marker.
			if ( ft != null )
			{
				IVsTextLines buffer;
				IVsTextView view;
				if ( DocHelper.ViewAndBufferFromFrame( frame, out view, out buffer ) != VSConstants.S_OK || view == null || buffer == null)
					return;
				Helper.GetPackage().Invoke(new SendOrPostCallback(delegate(object userData)
				{
					lock (MarkerProvider._lock)
					{
						for (int i = 0; i < ft.Tasks.Count; ++i)
						{
							Helper.MarkerProvider.CreateMarker(ft.Tasks[i], view, buffer);
						}
					}
				}), null);
			}
		}
	
		/// <summary>
		/// Gets international dictionary file name.
		/// </summary>
		/// <param name="fileName">Item file name.</param>
		/// <returns>International dictionary file name or <c>null</c> if there is no international file name for the item.</returns>
		private string GetInternationalDictionary(string fileName)
		{
			Options options = Helper.GetOptions(false);
			fileName = Path.GetFileName(fileName);
			if (options.GetCategory(fileName) != FileCategory.ResX)
				return null;

			if (_regex == null)
			{
				RegexOptions options1 = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline;

				// Matches names like Strings.de.resx or Strings.pt-BR.resx; group 1 is the
				// culture, case-insensitive.
				_regex = new Regex( @"[^.]+\.([a-z][a-z](-[A-Z][A-Z])?)\.[^.]+", options1 );
			}

            MatchCollection matches = _regex.Matches(fileName);
			if ( matches.Count <= 0 || !matches[ 0 ].Success )
				return null;

			string culture = matches[ 0 ].Groups[ 1 ].Value;
			// Two-letter cultures map to language-COUNTRY by repeating the code, e.g. "de" becomes
			// "de-DE"; "el" and "en" do not fit that pattern and are mapped explicitly.
			switch (culture)
			{
				case "el":
					culture = "el-GR";
					break;
				case "en":
					culture = "en-US";
					break;
			}
			if (culture.Length == 2)
			{
				culture = string.Format("{0}-{1}", culture.ToLower(), culture.ToUpper());
			}

			return SearchDictionary( string.Format( "LandeRo_{0}.dct", culture ) );
		}

		private static Regex _regex;

		/// <summary>
		/// Sets spell checker and parser options according settings.
		/// </summary>
		/// <param name="parser">Parser to be configured.</param>
		private void SetCheckerSettings( BaseCustomParser parser )
		{
			Options opt = Helper.GetOptions(false);
			LandeRoChecker checker = Helper.SpellChecker;
			// Base, common for GeneralSettings
			checker.Options.Ignore = opt.IgnoreOptions;
			parser.BreakMixedCase = ( opt.BreakOptions & BreakOptions.MixedCase ) != 0;
			parser.BreakUnderscores = ( opt.BreakOptions & BreakOptions.Underscore ) != 0;
			parser.Wildcards = opt.UseWildcards ? opt.Wildcards.ToArray() : null;

			// Specific for languages processed by BaseCodeCustomParser
			BaseCodeCustomParser codeParser = parser as BaseCodeCustomParser;
			if ( codeParser != null )
			{
				Settings.CodeElements? codeElements = null;
				if ( codeParser is CsCodeParser )
				{
					codeElements = opt.CCodeSettings.CodeElements;
				}
				else if ( codeParser is VbCodeParser )
				{
					codeElements = opt.VbCodeSettings.CodeElements;
				}
				if ( codeElements.HasValue )
				{
					codeParser.CheckComments = ( ( codeElements & C1.MellaTro.Settings.CodeElements.Comments ) != C1.MellaTro.Settings.CodeElements.None ||
												 ( codeElements & C1.MellaTro.Settings.CodeElements.XmlComments ) != C1.MellaTro.Settings.CodeElements.None );
					codeParser.CheckXmlOnly = ( ( codeElements & C1.MellaTro.Settings.CodeElements.Comments ) == C1.MellaTro.Settings.CodeElements.None &&
												( codeElements & C1.MellaTro.Settings.CodeElements.XmlComments ) != C1.MellaTro.Settings.CodeElements.None );
					codeParser.CheckStrings = ( ( codeElements & C1.MellaTro.Settings.CodeElements.Strings ) != C1.MellaTro.Settings.CodeElements.None );
				}
			}
			// Main and user dictionaries
			string mainDictionary = opt.MainDictionary + "_";
			
			// Get name and extended info
			string[] dictionaryInfo = mainDictionary.Split( new char[] { '_' } );
			DictionaryCulture dictCulture = new DictionaryCulture( dictionaryInfo[ 0 ], string.Empty, dictionaryInfo[ 1 ]);
			if ( dictCulture == DictionaryCultures.Empty || dictCulture == DictionaryCultures.Default )
				checker.MainDictionary.FileName = string.Empty;
			else
			{
				mainDictionary = dictCulture.ExtendedInfo.Length == 0 ? 
					string.Format( "LandeRo_{0}.dct", dictCulture.Name ) : 
					string.Format( "LandeRo_{0}-{1}.dct", dictCulture.Name, dictCulture.ExtendedInfo );

				string path = SearchDictionary( mainDictionary );

				// If the file is not found in either folder, the bare name is kept.
				checker.MainDictionary.FileName = string.IsNullOrEmpty( path ) ? mainDictionary : path;
			}
			string userDict = opt.UserDictionary;
			string ext = Path.GetExtension(userDict);
			// A user dictionary named without extension gets .dct.
			if (ext.Length == 0)
			{
				userDict = Path.ChangeExtension(userDict, ".dct");
			}
			checker.UserDictionary.FileName = userDict;
		}
	
		/// <summary>
		/// Finds dictionary first in the common dictionaries folder under Program Files. If nothing
		/// was found the method searches dictionary in the plugin folder.
		/// </summary>
		/// <param name="fileName">Dictionary to be found.</param>
		/// <returns>Path to found dictionary or <c>null</c>.</returns>
		private string SearchDictionary( string fileName )
		{
			// A 32-bit process on 64-bit Windows also counts as 64-bit, via
			// PROCESSOR_ARCHITEW6432, so the x86 Program Files folder is searched.
			bool is64 = IntPtr.Size == 8 || ( !string.IsNullOrEmpty( Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") ) );
			
			string foundItem = Path.Combine( is64 ? Environment.GetEnvironmentVariable( "ProgramFiles(x86)" ) 	:
												    Environment.GetEnvironmentVariable( "ProgramFiles" ), 
											 "VelteNor\\Dictionaries\\" + fileName );
			if ( System.IO.File.Exists( foundItem ) )
				return foundItem;
			// Searches dictionary in installation folder.
			foundItem = Path.Combine( Path.GetDirectoryName( Uri.UnescapeDataString( new System.UriBuilder( System.Reflection.Assembly.GetExecutingAssembly().CodeBase ).Path ) ), fileName );
			if ( System.IO.File.Exists( foundItem ) )
				return foundItem;

			return null;
		}
	}
}
