namespace C1.Util.Localization
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Simple localizer utility class.
	/// The class helps localize user interface. 
	/// Each applicaiton has its culture.
	/// When starting the Localizer can create intstance of correct culture class, 
	/// fill in the dictionaries and use them for localization during the rest of app run is time.
	/// </summary>
	internal class Localizer
	{
		private static Hashtable m_eng2tgt;
		private static Hashtable m_eng2cat;
		private static Hashtable m_eng2tgtContext;
		private static Hashtable m_strings;

		/// <summary>
		/// All tables are filled at first use for the current UI culture; a later culture change is
		/// not picked up.
		/// </summary>
		static private void LocalizeInit()
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
			m_eng2tgt = new Hashtable();
			m_eng2cat = new Hashtable();
			m_eng2tgtContext = new Hashtable();
			m_strings = new Hashtable();
			StringTableLoader.a(m_eng2tgt, m_eng2cat, m_strings, m_eng2tgtContext, ci.Name);
		}

		internal static string GetDescription(string england)
		{
			if (m_eng2tgt == null) LocalizeInit();
			// Null when no entry exists, so callers keep their own text.
			return (string)m_eng2tgt[england];
		}

		internal static string GetCategory(string england)
		{
			if (m_eng2cat == null) LocalizeInit();
			return (string)m_eng2cat[england];
		}

		/// <summary>
		/// Returns the key itself when no entry exists.
		/// </summary>
		internal static string GetString(string sts)
		{
			if(m_strings == null) LocalizeInit();

			string en = (string)m_strings[sts];
			
			if (en == null)
				return sts;
			
			return en;
		}

		/// <summary>
		/// Localize control by the localizing context named after the control.
		/// </summary>
		/// <param name="control">Current control</param>
		/// <param name="components">Container (for ToolTip) or null</param>
		static internal void LocalizeNamedControl(Control control, System.ComponentModel.IContainer components)
		{
			if (m_eng2tgtContext == null)
				LocalizeInit();

			if (m_eng2tgtContext != null && m_eng2tgtContext.Contains(control.Name))
			{
				Hashtable ht = (Hashtable)m_eng2tgtContext[control.Name];
				ApplyLocalization(control, components, ht);
			}
		}

		/// <summary>
		/// Localize control with new localizing context.
		/// This method can be used from *.Designer.cs files
		/// for localize by owner-type names.
		/// </summary>
		/// <param name="control">Current control</param>
		/// <param name="components">Container (for ToolTip) or null</param>
		/// <param name="list">Object list for additional localize during a current localize</param>
		static internal void LocalizeControlTree(Control control, System.ComponentModel.IContainer components, object[] list)
		{
			if (m_eng2tgtContext == null)
				LocalizeInit();

			if (m_eng2tgtContext != null)
			{
				System.Type ct = control.GetType();
				string key = control.Name;

				// The first lookup uses the control's Name, then the simple class name of each
				// base type that is still a Control, so tables for base classes also apply to
				// derived controls.
				do
				{
					if (m_eng2tgtContext.Contains(key))
					{
						Hashtable ht = (Hashtable)m_eng2tgtContext[key];
						ApplyLocalization(control, components, ht);

						// Localizes each additional object in a current localizing context

						if (list != null)
						{
							foreach(object obj in list)
								LocalizeObject(obj, ht);
						}
					}
					ct = ct.BaseType;
					// FullName without the namespace; nested types keep their "Outer+Inner" form.
					if (typeof(System.Windows.Forms.Control).IsAssignableFrom(ct))
						key = ct.FullName.Replace(ct.Namespace + ".", String.Empty); // class name
					else break;
				} while (true);
			} 
		}

		/// <summary>
		/// Localize control with new localizing context.
		/// This method can be used from *.Designer.cs files
		/// for localize by owner-type names.
		/// </summary>
		/// <param name="control">Current control</param>
		/// <param name="components">Container (for ToolTip) or null</param>
		static internal void LocalizeControl(Control control, System.ComponentModel.IContainer components)
		{
			LocalizeControlTree(control, components, null);
		}

		/// <summary>
		/// Localize control. 
		/// Localize also contained controls.
		/// </summary>
		/// <param name="control">Current control</param>
		/// <param name="components">Container (for ToolTip) or null</param>
		static internal void ApplyLocalization(Control control, System.ComponentModel.IContainer components, Hashtable ht)
		{
			// Localize Control texts

			string txt = TranslateText(control.Text, ht);
			// Entries match the current text exactly; a missing entry leaves the text unchanged.
			// Children are handled recursively with the same table and container.
			if (txt != null)
				control.Text = txt;

			if (control.ContextMenu != null)
				LocalizeMenuItems(control.ContextMenu.MenuItems, ht);

			// Localize ToolTips for UserControles

			if (control is UserControl && components == null)
			{
				// Without a container, ToolTips are found among non-public instance fields
				// declared on the control's runtime type and gathered into a new container, which
				// the children then share.
				System.Reflection.FieldInfo[] fields = control.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

				foreach(FieldInfo field in fields)
				{
					if (field.FieldType == typeof(ToolTip))
					{
						ToolTip tt = field.GetValue(control) as ToolTip;
						if (components == null) components = new System.ComponentModel.Container(); // do not use Empty!
						components.Add(tt);
					}
				}
			}

			// Localize Controls with container

			if (components != null)
			{
				foreach(System.ComponentModel.IComponent obj in components.Components)
				{
					if (obj is ToolTip)
					{
						ToolTip tt = (ToolTip)obj;

						// Each ToolTip in the container is asked for this control's own text.
						txt = tt.GetToolTip(control);
						txt = TranslateText(txt, ht);

						if (txt != null)
							tt.SetToolTip(control, txt);
					}
				}
			}

			// Localize LinkLabel with manual accelerators
			// link text : [<|>|;|,|.|space][text][<|>|;|,|.|space]

			if (control is LinkLabel)
			{
				txt = control.Text;
				LinkLabel ll = null;

				if (control is LinkLabel)
					ll = (LinkLabel)control;

				// Text between '<' and '>' becomes the link, so "Click <here> now" turns into
				// "Click here now" with LinkArea(6, 4). Without markers the whole text is the
				// link.
				int fromPos = txt.IndexOf('<');
				int toPos = txt.IndexOf('>');

				if (fromPos > -1 && toPos > -1 && toPos > fromPos)
				{
					txt = txt.Replace("<", "");
					txt = txt.Replace(">", "");
					ll.Text = txt;

					ll.LinkArea = new LinkArea(fromPos, toPos-fromPos-1);
				}
				else
				{
					ll.LinkArea = new LinkArea(0, txt.Length);
				}
			}

			// localize ToolBar

			if (control is ToolBar)
			{
				ToolBar bar = (ToolBar) control;
				foreach(ToolBarButton tb in bar.Buttons)
				{
					txt = TranslateText(tb.Text, ht);
					if (txt != null)
						tb.Text = txt;

					txt = TranslateText(tb.ToolTipText, ht);
					if (txt != null)
						tb.ToolTipText = txt;

					if (tb.DropDownMenu != null && tb.DropDownMenu.MenuItems != null)
						LocalizeMenuItems(tb.DropDownMenu.MenuItems, ht);
				}
			}

			// localize ToolStrip

			if (control is ToolStrip)
			{
				ToolStrip ts = (ToolStrip) control;
				LocalizeCollection(ts.Items, ht);
			}

			// localize StatusBar

			if (control is StatusStrip)
			{
				StatusStrip ss = (StatusStrip) control;
				LocalizeCollection(ss.Items, ht);
			}

            // localize TabPage

            if (control is TabPage)
            {
                TabPage tp = (TabPage)control;
                txt = TranslateText(tp.ToolTipText, ht);
                if (txt != null)
                    tp.ToolTipText = txt;
            }

            // localize Form menu

			if (control as Form != null) 
			{
				Form form = (Form)control;
				if (form.Menu != null) 
					LocalizeMenuItems(form.Menu.MenuItems, ht);
			}

			// localize DataGrid properties

			if (control as DataGrid != null) 
			{
				DataGrid grid = (DataGrid)control;
				LocalizeCollection(grid.TableStyles, ht);
			}

			// localize child controls

			foreach(Control cc in control.Controls)
			{
				ApplyLocalization(cc, components, ht);
			}
		}

		static internal void LocalizeMenuItems(Menu.MenuItemCollection items, Hashtable ht)
		{
			foreach(MenuItem mi in items)
			{
				string txt = TranslateText(mi.Text, ht);
				if (txt != null)
					mi.Text = txt;

				if (mi.MenuItems != null)
					LocalizeMenuItems(mi.MenuItems, ht);
			}
		}

		static private void LocalizeObject(object obj, Hashtable ht)
		{
			// ColumnHeaderCollection also implements IList, so it must be tested before the IList
			// case to get its header texts translated.
			if (obj is ContextMenu)
				LocalizeMenuItems(((ContextMenu) obj).MenuItems, ht);
			else if (obj is ListView.ColumnHeaderCollection)
				LocalizeCollection((ListView.ColumnHeaderCollection)obj, ht);
			else if (obj is FileDialog)
				LocalizeDialogs((FileDialog)obj, ht);
			else if (obj is IList)
				LocalizeStringsInList((IList)obj, ht);
		}

		static private void LocalizeCollection(ListView.ColumnHeaderCollection items, Hashtable ht)
		{
			if (items == null) return;

			foreach(ColumnHeader c in items)
			{
				string txt = TranslateText(c.Text, ht);
				if (txt != null)
					c.Text = txt;
			}
		}

		static private void LocalizeDialogs(FileDialog fd, Hashtable ht)
		{
			if (fd == null) return;

			string txt = TranslateText(fd.Title, ht);
			if (txt != null)
				fd.Title = txt;

			// The filter is translated as one whole string, so the entry must match it entirely.
			txt = TranslateText(fd.Filter, ht);
			if (txt != null)
				fd.Filter = txt;
		}

		static private void LocalizeCollection(GridTableStylesCollection tsc, Hashtable ht)
		{
			if (tsc != null)
			{
				foreach(DataGridTableStyle dgts in tsc)
				{
					LocalizeCollection(dgts.GridColumnStyles, ht);					
				}
			}
		}

		static private void LocalizeCollection(GridColumnStylesCollection csc, Hashtable ht)
		{
			if (csc != null) 
			{
				foreach(DataGridColumnStyle cs in csc)
				{
					string txt = TranslateText(cs.HeaderText, ht);
					if (txt != null)
						cs.HeaderText = txt;
				}
			}
		}

		static private void LocalizeCollection(ToolStripItemCollection tsc, Hashtable ht)
		{
			if (tsc != null) 
			{
				foreach(ToolStripItem tssi in tsc)
				{
					string txt = TranslateText(tssi.Text, ht);
					if (txt != null)
						tssi.Text = txt;

					txt = TranslateText(tssi.ToolTipText, ht);
					if (txt != null)
						tssi.ToolTipText = txt;

					if (tssi is ToolStripDropDownItem)
					{
						LocalizeCollection(((ToolStripDropDownItem)tssi).DropDownItems, ht);
					}
					else if (tssi is ToolStripComboBox)
					{
						LocalizeStringsInList(((ToolStripComboBox)tssi).Items, ht);
					}
				}
			}
		}

		/// <summary>
		/// Null for null or empty text and for missing entries; callers assign only non-null
		/// results.
		/// </summary>
		internal static string TranslateText(string text, Hashtable ht)
		{
			if (!System.String.IsNullOrEmpty(text))
			{
				string txt = (string)ht[text];
				return txt;
			}
			return null;
		}

		static private void LocalizeStringsInList(IList list, Hashtable ht)
		{
			// Read-only lists are skipped; only string entries are replaced, in place.
			if (list == null || list.IsReadOnly) return;

			for (int i = 0; i < list.Count; i++)
			{
				string str = list[i] as string;
				if (str != null) 
				{
					str = TranslateText(str, ht);
					if (str != null)
						list[i] = str;
				}
			}
		}
	}
}
