using System;
using System.Collections.Generic;
#if !EXCEL
using C1.FenleVel.Scripting.TalleRenScript.Wrappers;
using C1.FenleVel.DataBinding;
using C1.TalleRen.Util.ScriptEngine;
#endif
using System.Reflection;
using SectionTypeEnum = C1.TalleRen.SectionTypeEnum;
using Field = C1.FenleVel.Scripting.TalleRenScript.Wrappers.Field;

namespace C1.FenleVel.Scripting {
	[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate]
	internal class TalleRenScriptEngine : ScriptEngineBase {
		public TalleRenScriptEngine() {
			_engine = new Engine(this);
		}

		protected override bool IsScriptWrong(string script, IScriptContext context) {
			if (_wrongScripts == null || _wrongScripts.Count <= 0)
				return false;
			return _wrongScripts.ContainsKey(script);
		}

		List<IScriptContext> _contextsStack = new List<IScriptContext>();

		protected override bool InternalCalculate(string expressionText, IScriptContext context, out object value, out DependenciesEnum dependencies) {
			_engine.Dependencies = DependenciesEnum.None;

			_contextsStack.Add(_engine.CurrentContext);
			_engine.CurrentContext = context;

			if (expressionText.StartsWith("="))
				expressionText = expressionText.Substring(1);
			try
			{
				value = _engine.Evaluate(expressionText);
				dependencies = _engine.Dependencies;
				return true;
			}
			catch (Exception exc)
			{
				if (exc is PageNotAvailableException || exc.InnerException is PageNotAvailableException)
				{
					value = null;
					dependencies = _engine.Dependencies;
					return false;
				}
				if (_wrongScripts == null)
					_wrongScripts = new Dictionary<string,object>();
				if (!_wrongScripts.ContainsKey(expressionText))
				{
					_wrongScripts.Add(expressionText, null);
					AddWarning(context.Document, context as IDocumentLocation, expressionText, exc.Message);
				}
				value = expressionText;
				dependencies = DependenciesEnum.None;
				return true;
			}
			finally
			{
				_engine.CurrentContext = _contextsStack[_contextsStack.Count - 1];
				_contextsStack.RemoveAt(_contextsStack.Count - 1);
			}
		}

		protected override void InternalExecute(string script, IScriptContext context) {
			_contextsStack.Add(_engine.CurrentContext);
			_engine.CurrentContext = context;
			try
			{
				_engine.Execute(script);
			}
			catch
			{
			}
			_engine.CurrentContext = _contextsStack[_contextsStack.Count - 1];
			_contextsStack.RemoveAt(_contextsStack.Count - 1);
		}

		public override void Initialize(C1.FenleVel.C1PrintDocument document) {
			_engine.Initialize(document);
		}

		public override void ClearTemporaryInfo() {
			_engine.ClearTemporaryInfo();
			if (_wrongScripts != null)
				_wrongScripts.Clear();
		}

		Engine _engine;
		Dictionary<string, object> _wrongScripts;

		#region ..class Engine..
		class Engine : C1.TalleRen.Util.ScriptEngine.ScriptEngine {
			public Engine(TalleRenScriptEngine owner) {
				_owner = owner;

				_pageField = new PageField(this);
				_pagesField = new PagesField(this);
			}

			static Engine() {
				s_Aggregates = (AggregateFuncEnum[])Enum.GetValues(typeof(AggregateFuncEnum));
				s_AggregatesNames = new string[s_Aggregates.Length];
				s_AggregatesNamesWithBracket = new string[s_Aggregates.Length];
				for (int n = 0; n < s_AggregatesNames.Length; n++)
				{
					if (s_Aggregates[n] == AggregateFuncEnum.Average)
						s_AggregatesNames[n] = "avg";
					else
						s_AggregatesNames[n] = s_Aggregates[n].ToString().ToLower();
					s_AggregatesNamesWithBracket[n] = s_AggregatesNames[n] + "(";
				}
			}
			TalleRenScriptEngine _owner;
			C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen _report;
			Dictionary<IScriptContext, Dictionary<string, object>> _objectsCache = new Dictionary<IScriptContext,Dictionary<string,object>>();
			static AggregateFuncEnum[] s_Aggregates;
			static string[] s_AggregatesNames;
			static string[] s_AggregatesNamesWithBracket;

			public override bool CacheUserObjects { get { return false; } }

			[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
			class PageField {
				Engine _engine;
				public PageField(Engine engine) {
					_engine = engine;
				}

				public object Value {
					get {
						_engine.Dependencies |= DependenciesEnum.DependsOnPage;
						C1Page page = _engine.CurrentContext.Page;
						if (page == null)
							throw new TalleRenScriptEngine.PageNotAvailableException();
						return page.PageNo;
					}
					set {
						if (!Utils.IsNumber(value))
							return;

						C1PrintDocument doc = _engine.CurrentContext.Document;
						if (doc == null)
							return;
						doc.ChangePageNumbering(doc.CurrentPage.Index,
							new PageNumberingChange(PageNumberingChangeModeEnum.Set, (int)Utils.AsNumber(value)));
					}
				}
			}

			[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
			class PagesField {
				Engine _engine;
				public PagesField(Engine engine) {
					_engine = engine;
				}

				public object Value {
					get {
						_engine.Dependencies |= DependenciesEnum.DependsOnPage;
						C1Page page = _engine.CurrentContext.Page;
						if (page == null)
							throw new TalleRenScriptEngine.PageNotAvailableException();
						return page.PageCount;
					}
				}
			}
			PageField _pageField;
			PagesField _pagesField;

			void SetSectionFragment(RenderSectionFragment rsf)
			{
				if (rsf.RenderObject.Original == null)
					return;

				foreach (Section section in _report.Sections)
					if (section.RenderSection == rsf.RenderObject.Original || section.AdditionalSection == rsf.RenderObject.Original)
					{
						section.RenderFragment = rsf;
						if (rsf.HasChildren)
							foreach (RenderFieldFragment rff in rsf.Children)
							{
								foreach (Field field in _report.Fields)
									if (field.RenderField == rff.RenderObject.Original || field.AdditionalField == rff.RenderObject.Original)
									{
										field.RenderFragment = rff;
									}
							}
					}
			}

			void ResetSectionFragment(RenderSectionFragment rsf)
			{
				if (rsf.RenderObject.Original == null)
					return;

				foreach (Section section in _report.Sections)
					if (section.RenderSection == rsf.RenderObject.Original || section.AdditionalSection == rsf.RenderObject.Original)
					{
						section.RenderFragment = null;
						if (rsf.HasChildren)
							foreach (RenderFieldFragment rff in rsf.Children)
							{
								foreach (Field field in _report.Fields)
									if (field.RenderField == rff.RenderObject.Original || field.AdditionalField == rff.RenderObject.Original)
									{
										field.RenderFragment = null;
									}
							}
					}
			}

			IScriptContext _currentContext;

			public IScriptContext CurrentContext
			{
				get
				{
					return _currentContext;
				}
				set
				{
					RenderSectionFragment rsf = _currentContext as RenderSectionFragment;
					if (rsf != null && _report != null)
						ResetSectionFragment(rsf);

					_currentContext = value;

					rsf = _currentContext as RenderSectionFragment;
					if (rsf != null && _report != null)
						SetSectionFragment(rsf);
				}
			}

			public DependenciesEnum Dependencies;
	
			bool _expressionWithAggregates;

			private void GetParams(IScriptContext context, out C1DataBinding dataBinding, out C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen report)
			{
				dataBinding = null;
				report = _report;

				C1PrintDocument pxdoc = context as C1PrintDocument;
				if (pxdoc != null)
				{
					foreach (RenderObject renderObject in pxdoc.Body.Children)
					{
						RenderSection rs = renderObject as RenderSection;
						if (rs != null)
						{
							if (rs.Type != SectionTypeEnum.Detail)
								continue;

							dataBinding = rs.DataBinding;
							break;
						}
						RenderArea ra = renderObject as RenderArea;
						if (ra != null)
						{
							dataBinding = ra.DataBinding;
							break;
						}
					}
					return;
				}

				RenderObject ro = context as RenderObject;
				if (ro == null)
				{
					RenderFragment rof = context as RenderFragment;
					if (rof != null)
						ro = rof.RenderObject;
					else
					{
						dataBinding = context.GetActiveDataBinding();
						return;
					}
				}
				if (ro.Original != null)
					ro = ro.Original;

				for (RenderObject o = ro; o != null; o = o.Parent)
					if (o is RenderReport && ((RenderReport)o).Wrapper != null)
					{
						report = ((RenderReport)o).Wrapper;
						break;
					}

				RenderSection rsection = ro as RenderSection;
				if (rsection == null)
				{
					RenderField rf = ro as RenderField;
					if (rf != null)
						rsection = (RenderSection)rf.Parent;
					else
					{
						dataBinding = context.GetActiveDataBinding();
						return;
					}
				}

				switch (rsection.Type)
				{
				case SectionTypeEnum.Detail:
					dataBinding = rsection.DataBinding;
					return;

				case SectionTypeEnum.Footer:
				case SectionTypeEnum.Header:
				case SectionTypeEnum.GroupHeader1:
				case SectionTypeEnum.GroupFooter1:
				case SectionTypeEnum.GroupHeader2:
				case SectionTypeEnum.GroupFooter2:
				case SectionTypeEnum.GroupHeader3:
				case SectionTypeEnum.GroupFooter3:
				case SectionTypeEnum.GroupHeader4:
				case SectionTypeEnum.GroupFooter4:
					if (_expressionWithAggregates || rsection.Type==SectionTypeEnum.Header || rsection.Type==SectionTypeEnum.Footer)
					{
						IRenderObjectContainer parent = rsection.OwnerInt;
                        for (int n = 0; n < parent.RenderObjectCount; n++)
                        {
                            RenderSection rs = parent[n] as RenderSection;
							if (rs != null)
							{
								if (rs.Type == SectionTypeEnum.Detail)
								{
									dataBinding = rs.DataBinding;
									break;
								}
							}
							else
							{
								RenderArea ra = parent[n] as RenderArea;
								if (ra != null)
								{
									dataBinding = ra.DataBinding;
									break;
								}
							}
						}
					}
					else
						dataBinding = rsection.Parent.DataBinding;
					return;
				}
			}

			private object GetObject(string name) {
				C1PrintDocument pxdoc = CurrentContext.Document;
				if (pxdoc != null)
				{
					foreach (Tag tag in pxdoc.Tags)
						if (string.Compare(tag.Name, name, true) == 0)
							return tag.Value;
				}

				C1DataBinding db;
				C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen report;
				GetParams(CurrentContext, out db, out report);
				if (db != null)
				{
					db.EnsureDataHandler();// to retrieve data from the database if needed
					for (int ifld=0; ifld<db.Fields.Count; ifld++)
					{
						if (Utils.BracketEqual(db.Fields[ifld].Name, name))
							return new DbField(db, ifld);
					}
				}
				if (report != null)
				{
					foreach (Field field in report.Fields)
						if (Utils.BracketEqual(field.Name, name))
							return field;
				}
				if (report != null)
				{
					foreach (Section section in report.Sections)
						if (Utils.BracketEqual(section.Name, name))
							return section;
				}
				if (report != null)
				{
					foreach (Group group in report.Groups)
						if (Utils.BracketEqual(group.Name, name))
							return group;
				}

				if (string.Compare(name, "Page", true) == 0)
					return _pageField;
				if (string.Compare(name, "Pages", true) == 0)
					return _pagesField;

				for (int i = 0; i < s_AggregatesNames.Length; i++)
				{
					if (string.Compare(s_AggregatesNames[i], name, true) == 0)
						return new AggregateObject(db, s_Aggregates[i]);
				}

				if (string.Compare(name, "Report", true) == 0)
					return report;

				object o = base.GetObjectByName(name);
				if(o != null) return o;

				return null;
			}

			public override object Evaluate(string strExpression) {
				_expressionWithAggregates = false;
				string expr = strExpression.ToLower();
				for (int i=0; i<s_AggregatesNamesWithBracket.Length; i++)
					if (expr.Contains(s_AggregatesNamesWithBracket[i]))
					{
						_expressionWithAggregates = true;
						break;
					}
				return base.Evaluate(strExpression);
			}

			public override object GetObjectByName(string name) {
				name = name.ToLower();
				object result;
				Dictionary<string, object> dict;
				if (!_objectsCache.TryGetValue(this.CurrentContext, out dict) || !dict.TryGetValue(name, out result))
				{
					result = GetObject(name);
					if (result == null)
						return null;
					if (dict == null)
					{
						dict = new Dictionary<string,object>();
						_objectsCache.Add(this.CurrentContext, dict);
					}
					dict.Add(name, result);
				}

				// The dependency is recorded whether the object was just made or came from the cache.
				if (result is DbField)
					Dependencies |= DependenciesEnum.DependsOnDataBinding;
				else if (result is AggregateObject)
					Dependencies |= DependenciesEnum.DependsOnAggregate;
				return result;
			}

			public void ClearTemporaryInfo() {
				_objectsCache.Clear();
				_report = null;
				CurrentContext = null;
			}

			public void Initialize(C1PrintDocument document) {
				_report = C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen.FromDocument(document);
				Reset();
			}
		}
		#endregion
	}
}
