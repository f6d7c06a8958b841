/*
 * Design-time behavior for a panel that holds a collection of input items. It adds verbs and
 * smart-tag actions, a glyph adorner, and hit-testing so the panel's active elements take mouse
 * input in the designer. On every selection change it checks which components are selected and
 * swaps the host's Delete, Cut, Copy and Paste commands for its own handlers, then restores them
 * later; static fields record which designer owns the swap, so several panels on one surface never
 * stack replacements. Copy serializes the selected items and their sited descendants into a
 * private clipboard format, and Paste accepts that data only if it matches the bytes this process
 * last copied. The first designer that initializes while no other owns it replaces Select All, and
 * puts it back when disposed.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Util.Localization;
using C1.Util.Licensing;

namespace C1.Win.GaldaZoPanel
{	
	/// <summary>
	/// Implements ITypeDescriptorContext and IWindowsFormsEditorService itself, so EditItems can
	/// pass this designer as both the context and the service provider to the collection editor.
	/// </summary>
	internal class GaldaZoPanelDesigner : ControlDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private GaldaZoPanel _inputPanel;
		private DesignerServiceHolder _sh;
		/// <summary>
		/// Descriptor of the panel's "Items" property, found in Initialize. It is the member named
		/// in change notifications and the source of the collection editor; it stays null for
		/// read-only inherited panels.
		/// </summary>
		private PropertyDescriptor _pd;
		private Adorner _adorner;
		private PasteMenuCommand _newPasteCommand;
		private PanelPasteCommand _newPanelPasteCommand;
		private MenuCommand _newDeleteCommand;
		private MenuCommand _newCopyCommand;
		private MenuCommand _newCutCommand;
		private MenuCommand _newSelectAllCommand;
		/// <summary>
		/// True while this designer's Paste, Delete, Copy and Cut replacements are registered.
		/// </summary>
		private bool _inputCommandsAssigned;
		/// <summary>
		/// True while the panel-level paste command is registered in place of the host's Paste.
		/// </summary>
		private bool _panelPasteAssigned;
		private bool _inheritMode;
		/// <summary>
		/// Designer whose replacement commands are currently in the shared menu command service, or
		/// null when the host's own commands are in place; only that instance may revoke them.
		/// </summary>
		private static GaldaZoPanelDesigner _commandOwner;
		/// <summary>
		/// Host commands removed by InternalRevokeStdCommands and held here until
		/// InternalRestoreStdCommands adds them back; static because every panel designer on the
		/// surface shares one menu command service.
		/// </summary>
		private static MenuCommand _pasteCommand;
		private static MenuCommand _deleteCommand;
		private static MenuCommand _copyCommand;
		private static MenuCommand _cutCommand;
		/// <summary>
		/// Designer that replaced Select All and that restores the original in Dispose.
		/// </summary>
		private static GaldaZoPanelDesigner _selectAllOwner;
		private static MenuCommand _selectAllCommand;
		/// <summary>
		/// Set by DeleteSelectedItems while it moves the selection off the items to be deleted, so
		/// every designer's selection handler skips that change and the selected-items list keeps
		/// the doomed items.
		/// </summary>
		private static bool _ignoreSelectionChanges;
		/// <summary>
		/// True while the host commands are removed with no replacement, which happens when this
		/// panel's items are selected together with other components.
		/// </summary>
		private static bool _stdCommandsRevoked;
		/// <summary>
		/// Bytes last put on the clipboard by CopySelectedItems; PasteItems deserializes clipboard
		/// data only when it is byte-for-byte equal to these.
		/// </summary>
		private static byte[] _clipboardData;

		/// <summary>
		/// For read-only inherited panels this returns before the service holder is created, so _sh
		/// stays null and no verbs, adorner or command swaps are set up; every action method checks
		/// _sh for this reason.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_inputPanel = (GaldaZoPanel)component;
			base.Initialize(component);
			InheritanceAttribute ia = InheritanceAttribute;
			_inheritMode = ia != InheritanceAttribute.NotInherited;
			if (ia == InheritanceAttribute.InheritedReadOnly)
				return;
			// The holder gives access to the designer services used below; if it cannot be
			// created, the designer stays passive in the same way as a read-only inherited panel.
			_sh = DesignerServiceHolder.Create(_inputPanel, this);
			if (_sh != null)
			{
				_pd = TypeDescriptor.GetProperties(_inputPanel).Find("Items", false);
				
				// actions
				Verbs.Add(new DesignerVerb(Strings.Designer.Localize("Edit Items"), new EventHandler(EditItems)));
				Verbs.Add(new DesignerVerb(Strings.Designer.Localize("Check Accelerators"), new EventHandler(CheckAccelerators)));
				Verbs.Add(new DesignerVerb(Strings.Designer.Localize("Clear All Items"), new EventHandler(ClearAll)));
				Verbs.Add(new DesignerVerb(Strings.Designer.Localize("Load From XML File"), new EventHandler(LoadXml)));
				Verbs.Add(new DesignerVerb(Strings.Designer.Localize("Save As XML File"), new EventHandler(SaveXml)));

				// One adorner per designer, holding a single glyph for this panel; Dispose removes
				// it again.
				_adorner = new Adorner();
				_sh.GetBehaviorService().Adorners.Add(_adorner);
				_adorner.Glyphs.Add(new InputPanelGlyph(_sh));
				_sh.GetSelectionService().SelectionChanged += new EventHandler(SelectionService_SelectionChanged);								

				// swap Select All command
				if (_selectAllOwner == null)
				{
					// The host's Select All is kept so Dispose can put it back once the
					// replacement is removed.
					_selectAllCommand = _sh.GetMenuCommandService().FindCommand(StandardCommands.SelectAll);
					_newSelectAllCommand = new MenuCommand(new EventHandler(SelectAllExceptInputComponents), StandardCommands.SelectAll);
					_sh.GetMenuCommandService().RemoveCommand(_selectAllCommand);
					_sh.GetMenuCommandService().AddCommand(_newSelectAllCommand);
					_selectAllOwner = this;
				}
			}
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			// New panels are given the system message-box font.
			_inputPanel.Font = SystemFonts.MessageBoxFont;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the owning designer undoes the command swap. RevokeInputCommands also restores
			// the host commands, RestoreStdCommands covers the mixed-selection case, and
			// RevokePanelPaste covers the panel-only case; each one is a no-op unless its flag is
			// set.
			if (disposing && _sh != null)
			{
				// revoke new commands
				if (_commandOwner == this)
				{
					RevokeInputCommands();
					RestoreStdCommands();
					RevokePanelPaste();
				}
				_newPasteCommand = null;
				_newPanelPasteCommand = null;
				_newDeleteCommand = null;
				_newCopyCommand = null;
				_newCutCommand = null;

				// restore Select All command
				if (_selectAllOwner == this)
				{
					_sh.GetMenuCommandService().RemoveCommand(_newSelectAllCommand);
					_newSelectAllCommand = null;
					_sh.GetMenuCommandService().AddCommand(_selectAllCommand);
					_selectAllCommand = null;
					_selectAllOwner = null;
				}
				
				// Detaching from the behavior and selection services and clearing _sh makes any
				// later verb or action call return early.
				_sh.GetBehaviorService().Adorners.Remove(_adorner);
				_sh.GetSelectionService().SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);
				_sh = null;
			}
			base.Dispose(disposing);
		}

        protected override bool GetHitTest(Point point)
        {
	        // The point arrives in screen coordinates. Returning true for either active element
	        // that is displayed lets clicks reach the control at design time; any other point
	        // falls back to the base test.
	        Point pt = _inputPanel.PointToClient(point);
	        InputPanelElement xip = _inputPanel.XInputPanel;
	        VisualElement o = xip.GetFirstActiveElement();
	        if (o.IsDisplayed())
	        {
		        Rectangle rc = _inputPanel.GetElementBounds(o);
		        if (rc.Contains(pt))
			        return true;
	        }
	        o = xip.GetSecondActiveElement();
	        if (o.IsDisplayed())
	        {
		        if (_inputPanel.GetElementBounds(o).Contains(pt))
			        return true;
	        }
	        return base.GetHitTest(point);
        }

		/// <summary>
		/// Only sited items are returned. When the panel has no sited items, the base collection is
		/// returned instead of an empty list.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get	
			{
				ArrayList aList = null;
				foreach(InputComponent ic in _inputPanel.Items)
				{
					if (ic.Site != null)
					{	// if component is sited
						if (aList == null)
							aList = new ArrayList();
						aList.Add(ic);
					}	
				}
				if (aList == null)
					return base.AssociatedComponents;
				return aList;
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The panel's own action list comes first, followed by any lists the base designer
				// provides.
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.Add(new InputPanelActionList(this));
				actionLists.AddRange(base.ActionLists);
				return actionLists;
			}
		}

		/// <summary>
		/// Hides any open in-place UI, then runs the Items editor directly. It expects the
		/// descriptor's editor to be an InputCollectionEditor and passes this designer as the
		/// context and the provider.
		/// </summary>
		internal void EditItems(object sender, EventArgs e)
		{
			if (_pd != null)
			{
				_sh.GetEditorManager().HideUI(_inputPanel);
				InputCollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor;
				editor.EditValue(this, this, _inputPanel.Items);
			}
		}

		internal void CheckAccelerators(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				_sh.GetEditorManager().HideUI(_inputPanel);
				// Changing accelerators is refused while the debugger runs, and a message explains
				// why.
				if (_sh.IsDebuggerRunning())
				{
					MessageBox.Show(Strings.Designer.Localize("Unable to modify keyboard accelerators while the debugger is running."),
									Strings.Designer.Localize("Check Accelerators"));
					return;
				}				
				using (AcceleratorsDialog dlg = new AcceleratorsDialog(_inputPanel))
				{
					dlg.ShowDialog();
				}
			}
		}

		internal void ClearAll(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				_sh.GetEditorManager().HideUI(_inputPanel);
				if (_sh.IsDebuggerRunning())
				{
					MessageBox.Show(Strings.Designer.Localize("Unable to modify the Input Panel while the debugger is running."),
									Strings.Designer.Localize("Clear All Items"));
					return;
				}				
				// The user confirms the action, with the panel's site name in the prompt, before
				// any change is made.
				DialogResult tmp = MessageBox.Show(string.Format(Strings.Designer.Localize("Are you sure you want to delete all items from {0}?"), _inputPanel.Site.Name),
											  Strings.Designer.Localize("Clear All Items"), 
											  MessageBoxButtons.YesNo, 
											  MessageBoxIcon.Question);
				if (tmp == DialogResult.Yes)
				{
					DesignerTransaction t = null;
					try
					{
						// When the checkout is cancelled (CheckoutException.Canceled), nothing
						// happens; any other checkout failure is rethrown.
						t = _sh.GetDesignerHost().CreateTransaction(string.Format(Strings.Designer.Localize("Clear All Items from {0}"), _inputPanel.Site.Name));
					}
					catch (CheckoutException cx)
					{
						if (cx != CheckoutException.Canceled)
							throw;
						else
							return;
					}
					try
					{
						_inputPanel.ClearItems(true);
						t.Commit();
						// t is cleared after Commit, so the finally block cancels the transaction,
						// and with it the partial clear, only when ClearItems or Commit threw.
						t = null;
					}
					finally 
					{
						if (t != null)
							t.Cancel();
					}
				}
			}
		}
		
		internal void LoadXml(object sender, EventArgs e)
		{
			if (_sh == null)
				return;
			_sh.GetEditorManager().HideUI(_inputPanel);
			if (_sh.IsDebuggerRunning())
			{
				MessageBox.Show(Strings.Designer.Localize("Unable to modify the Input Panel while the debugger is running."),
								Strings.Designer.Localize("Load From XML File"));
				return;
			}				
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.DefaultExt = ".xml";
				ofd.Filter = Strings.Designer.Localize("XML files|*.xml|All files|*.*");
				ofd.Title = Strings.Designer.Localize("Load From XML File");
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					// If the change service refuses the change, nothing is loaded.
					if (!_sh.OnComponentChanging(_inputPanel, null))
						return;
					try
					{
						_inputPanel.Load(ofd.FileName);				
					}
					catch
					{
						// Any load failure is reported as bad XML. OnComponentChanged below runs
						// either way, to pair the Changing call made earlier.
						MessageBox.Show(Strings.Designer.Localize("Bad Input Panel XML."), ofd.Title);				
					}
					_sh.OnComponentChanged(_inputPanel, null);
				}
			}
		}

		internal void SaveXml(object sender, EventArgs e)
		{
			if (_sh == null)
				return;
			// Saving does not modify the panel, so there is no debugger check here, unlike the
			// loading actions.
			_sh.GetEditorManager().HideUI(_inputPanel);
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.DefaultExt = ".xml";
				sfd.FileName = "inputpanel";
				sfd.Filter = Strings.Designer.Localize("XML files|*.xml|All files|*.*");
				sfd.Title = Strings.Designer.Localize("Save As XML File");
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					_inputPanel.Save(sfd.FileName);				
				}
			}
		}

		#region Component selection handling

		/// <summary>
		/// Every panel designer subscribes, so each one runs this on every selection change. It
		/// rebuilds its list of selected items, scrolls a lone selected item into view, repaints
		/// glyphs, and then decides which command set to install.
		/// </summary>
		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			if (_sh != null && !_ignoreSelectionChanges)
			{
				_sh.GetEditorManager().HideUI(_inputPanel);
				
				// get selection
				DesignerServiceHolder sh = _sh;
				// The holder's selected-items list is cleared and refilled in place with the items
				// that belong to this panel.
				List<InputComponent> cos = sh.GetSelectedItems();
				cos.Clear();	// clear the selection (if any)
				ICollection selection = sh.GetSelectionService().GetSelectedComponents();
				
				// determine input panel and its components selected
				// - if target of paste (InputPanel, single selection)
				bool pasteTargetSelected = false; 	
				foreach(IComponent c in selection)  
				{              
					// - if only input panel is selected
					if (c is GaldaZoPanel)
					{
						if (object.ReferenceEquals(c, _inputPanel))
							pasteTargetSelected = true;
					}
					// - collect selected input items owned by this input panel
					else
					{
						InputComponent ic = c as InputComponent;
						if (ic != null && object.ReferenceEquals(ic.InputPanel, _inputPanel))
							cos.Add(ic);
					}
				}

				// sync Visual Element when having single input item selected
				if (cos.Count == 1 && selection.Count == 1)
				{
					InputElement ce = cos[0].XInputElement;
					if (object.Equals(cos[0].Owner, _inputPanel) && ce.IsVisible())
					{
						_inputPanel.XInputPanel.GetElements().EnsureVisible(ce);
					}
				}

				// InvalidateGlyphs
				_adorner.Invalidate();
			
				// check if own selection
				if (_commandOwner != null && _commandOwner != this)
				{
					_commandOwner.SelectionService_SelectionChanged(sender, e);
					if (_commandOwner != null)
						return;
				}
				// apply user commands
				bool ownSel = cos.Count > 0 && cos.Count == selection.Count;
				bool partlyOwnSel = cos.Count > 0 && !ownSel;
				bool panelPasteSel = pasteTargetSelected && selection.Count == 1;
							
				// Revocations run before assignments because every assign method requires that no
				// designer owns the commands. For example, moving from the panel alone to one of
				// its items must release the panel paste before AssignInputCommands can register.
				if (!ownSel)
					RevokeInputCommands();
				if (!partlyOwnSel)
					RestoreStdCommands();
				if (!panelPasteSel)
					RevokePanelPaste();

				if (ownSel)
					AssignInputCommands();
				if (partlyOwnSel)
					RevokeStdCommands();
				if (panelPasteSel)
					AssignPanelPaste();
			}
		}

		/// <summary>
		/// The flag keeps a second call from running InternalRevokeStdCommands again, which would
		/// overwrite the saved host commands with whatever is currently registered.
		/// </summary>
		private void RevokeStdCommands()
		{
			if (!_stdCommandsRevoked)
			{
				InternalRevokeStdCommands();
				_stdCommandsRevoked = true;
			}
		}

		private void RestoreStdCommands()
		{
			if (_stdCommandsRevoked)
			{
				InternalRestoreStdCommands();
				_stdCommandsRevoked = false;
			}
		}

		private void AssignInputCommands()
		{
			// The replacement objects are created once per designer on first use and reused on
			// later assignments. Registering them also makes this designer the owner.
			if (!_inputCommandsAssigned && _commandOwner == null)
			{
				InternalRevokeStdCommands();
				if (_newDeleteCommand == null)
				{
					_newPasteCommand = new PasteMenuCommand(new EventHandler(PasteItems));
					_newDeleteCommand = new MenuCommand(new EventHandler(DeleteSelectedItems), StandardCommands.Delete);
					_newCopyCommand = new MenuCommand(new EventHandler(CopySelectedItems), StandardCommands.Copy);
					_newCutCommand = new MenuCommand(new EventHandler(CutSelectedItems), StandardCommands.Cut);
				}
				_sh.GetMenuCommandService().AddCommand(_newPasteCommand);
				_sh.GetMenuCommandService().AddCommand(_newDeleteCommand);
				_sh.GetMenuCommandService().AddCommand(_newCopyCommand);
				_sh.GetMenuCommandService().AddCommand(_newCutCommand);
				_inputCommandsAssigned = true;
				_commandOwner = this;
			}
		}

		private void RevokeInputCommands()
		{
			// Removes the four replacements and puts back the host commands saved when they were
			// assigned.
			if (_inputCommandsAssigned && _commandOwner == this)
			{
				_sh.GetMenuCommandService().RemoveCommand(_newPasteCommand);
				_sh.GetMenuCommandService().RemoveCommand(_newDeleteCommand);
				_sh.GetMenuCommandService().RemoveCommand(_newCopyCommand);
				_sh.GetMenuCommandService().RemoveCommand(_newCutCommand);
				InternalRestoreStdCommands();
				_inputCommandsAssigned = false;
				_commandOwner = null;
			}
		}

		private void InternalRevokeStdCommands()
		{
			// revoke standard commands
			_deleteCommand = _sh.GetMenuCommandService().FindCommand(StandardCommands.Delete);
			_sh.GetMenuCommandService().RemoveCommand(_deleteCommand);
			_cutCommand = _sh.GetMenuCommandService().FindCommand(StandardCommands.Cut);
			_sh.GetMenuCommandService().RemoveCommand(_cutCommand);
			_copyCommand = _sh.GetMenuCommandService().FindCommand(StandardCommands.Copy);
			_sh.GetMenuCommandService().RemoveCommand(_copyCommand);
			_pasteCommand = _sh.GetMenuCommandService().FindCommand(StandardCommands.Paste);
			_sh.GetMenuCommandService().RemoveCommand(_pasteCommand);
		}
		
		/// <summary>
		/// Adds the saved host commands back and clears the static fields, so a second restore has
		/// nothing left to add.
		/// </summary>
		private void InternalRestoreStdCommands()
		{
			// restore standard commands
			_sh.GetMenuCommandService().AddCommand(_deleteCommand);
			_deleteCommand = null;
			_sh.GetMenuCommandService().AddCommand(_cutCommand);
			_cutCommand = null;
			_sh.GetMenuCommandService().AddCommand(_copyCommand);
			_copyCommand = null;
			_sh.GetMenuCommandService().AddCommand(_pasteCommand);
			_pasteCommand = null;
		}

		private void AssignPanelPaste()
		{
			if (!_panelPasteAssigned && _commandOwner == null)
			{
				// The host's Paste is kept inside the panel paste command, which forwards to it
				// when the clipboard holds ordinary designer components instead of input items.
				MenuCommand tmp = _sh.GetMenuCommandService().FindCommand(StandardCommands.Paste);
				_sh.GetMenuCommandService().RemoveCommand(tmp);
				if (_newPanelPasteCommand == null)
				{
					_newPanelPasteCommand = new PanelPasteCommand(new EventHandler(PasteItems));
				}
				_newPanelPasteCommand.ControlPasteCommand = tmp;
				_sh.GetMenuCommandService().AddCommand(_newPanelPasteCommand);
				_panelPasteAssigned = true;
				_commandOwner = this;
			}
		}

		private void RevokePanelPaste()
		{
			if (_panelPasteAssigned && _commandOwner == this)
			{
				_sh.GetMenuCommandService().RemoveCommand(_newPanelPasteCommand);
				// The wrapped host Paste is put back into the service before the wrapper forgets
				// it.
				_sh.GetMenuCommandService().AddCommand(_newPanelPasteCommand.ControlPasteCommand);
				_newPanelPasteCommand.ControlPasteCommand = null;
				_panelPasteAssigned = false;
				_commandOwner = null;
			}
		}

		#endregion

		#region Standard commands

		/// <summary>
		/// If any selected component is an input item, this selects every item of the first such
		/// item's panel. Otherwise it selects all components except input items and the root.
		/// Example: with one text item of panel A selected, Select All picks all of A's items and
		/// nothing else.
		/// </summary>
		private void SelectAllExceptInputComponents(object sender, EventArgs e)
		{
			IComponent rc = _sh.GetDesignerHost().RootComponent;
			if (rc != null && rc.Site != null)
			{
				ArrayList comps = new ArrayList();
				ICollection selection = _sh.GetSelectionService().GetSelectedComponents();	
				GaldaZoPanel ip = null;
				foreach (IComponent c in selection)
				{
					InputComponent ic = c as InputComponent;
					if (ic != null)
					{
						ip = ic.InputPanel;
						break;
					}
				}
				foreach (IComponent c in rc.Site.Container.Components)
				{
					if (ip != null)
					{	// skip other input panels and their items
						InputComponent ic = c as InputComponent; 
						if (ic != null && object.ReferenceEquals(ic.InputPanel, ip))
							comps.Add(ic);
					}
					else
					{	// skip input components
						if (!(c is InputComponent) && !object.ReferenceEquals(c, rc))
							comps.Add(c);
					}
				}
				_sh.GetSelectionService().SetSelectedComponents(comps, SelectionTypes.Replace);
			}
		}

		private void PasteItems(object sender, EventArgs e)
		{
			// get data from clipboard
			object o = null;
			IDataObject data = Clipboard.GetDataObject();
			if (data != null)
			{
				// Ordinary designer components on the clipboard are passed to the host's Paste
				// when this runs as the panel paste command; from the item-level paste command it
				// simply returns.
				if (data.GetDataPresent("CF_DESIGNERCOMPONENTS_V2", false))
				{	// controls paste 
					PanelPasteCommand ppc = sender as PanelPasteCommand;
					if (ppc != null)
						ppc.ControlPasteCommand.Invoke();
					return;
				}
				// only accept input components placed on the clipboard by this process
				o = data.GetData("CF_DESIGNERINPUTCOMPONENTS", false);
				if (!(o is byte[]) || _clipboardData == null || !System.Linq.Enumerable.SequenceEqual((byte[])o, _clipboardData))
					return;
			}
			// o stays null when the clipboard returned no data object, and nothing is pasted.
			if (!(o is byte[]))
				return;

			// create transaction
			DesignerTransaction t = null;
			try
			{
				t = _sh.GetDesignerHost().CreateTransaction(Strings.Designer.Localize("Paste input component(s)"));				
			}
			catch (CheckoutException cx)
			{
				if (cx != CheckoutException.Canceled)
					throw;
				else
					return;
			}
			ArrayList al = null;
			bool updating = false;
			bool paste = false;
			try
			{
				// The bytes are read back with BinaryFormatter and then handed to the designer
				// serialization service, which recreates the components as new instances.
				MemoryStream ms = new MemoryStream((byte[])o);
				BinaryFormatter bf = new BinaryFormatter();
				ms.Seek(0, SeekOrigin.Begin);
				object obj = bf.Deserialize(ms);
				ICollection coll = _sh.GetSerializationService().Deserialize(obj);

				// get data and create clones
				int count = 0;
				// The collection starts with an int, the number of top-level items, followed by
				// those items and then their nested children. Example: copying A and B, where A
				// has sited child A1, gives [2, A, B, A1]. Only A and B go into al; A1 still has
				// its event bindings cleared.
				if (coll.Count > 0)
				{
					foreach (object obj2 in coll)
					{
						if (al == null && obj2 is int)
						{
							count = (int)obj2;
							al = new ArrayList(count);
						}
						else
						{
							InputComponent ic = obj2 as InputComponent;
							if (ic != null)
							{
								if (al != null && al.Count < count)
									al.Add(ic);

								// event bindings can't be copied
								EventDescriptorCollection eds = TypeDescriptor.GetEvents(ic);
								PropertyDescriptorCollection peds = _sh.GetEventBindingService().GetEventProperties(eds);
								foreach (PropertyDescriptor pd in peds)
								{
									if (pd != null && !pd.IsReadOnly && pd.GetValue(ic) is string)
										pd.SetValue(ic, null);
								}
							}
						}
					}
				}					
				// Items are inserted only when all counted top-level clones were recovered.
				if (al != null && count > 0 && al.Count == count)
				{	
					// determine destination index
					InputComponentCollection icc = _inputPanel.Items;
					// The insertion point is the lowest index among the selected items, or the end
					// of the list when none are selected. Example: with items 3 and 1 selected,
					// the clones go in at 1, 2, and so on, ahead of the current selection.
					int insertIndex = icc.Count;
					for (int i = 0; i < _sh.GetSelectedItems().Count; i++)
					{
						int tmp = icc.IndexOf(_sh.GetSelectedItems()[i]);
						if (tmp >= 0 && tmp < insertIndex)
							insertIndex = tmp;
					}					

					//paste to GaldaZoPanel 
					_sh.GetComponentChangeService().OnComponentChanging(_inputPanel, _pd);
					updating = true;
					_inputPanel.BeginUpdate();
					for (int i = 0; i < count; i++)
					{
						icc.Insert(insertIndex, (InputComponent)al[i]);
						insertIndex++;
					}					
				}				
			}
			catch (Exception x)
			{
				// Any failure cancels the transaction and shows the error; the finally block then
				// skips the commit.
				t.Cancel();
				DisplayExceptionMessage(x);
			}
			finally
			{
				// Changed and EndUpdate run only if BeginUpdate was reached. They pair with the
				// Changing call made before the inserts.
				if (!t.Canceled)
				{
					if (updating)
					{
						_sh.GetComponentChangeService().OnComponentChanged(_inputPanel, _pd, null, null);
						_inputPanel.EndUpdate();
						paste = true;
					}					
					t.Commit();
				}
			}
			// The pasted top-level items become the new selection, after the transaction has been
			// committed.
			if (paste)
				_sh.GetSelectionService().SetSelectedComponents(al, SelectionTypes.Replace);
		}

		private void DeleteSelectedItems(object sender, EventArgs e)
		{
			// Chooses the component to select after deletion, then deletes every selected item in
			// one transaction, and finally refreshes the command state.
			if (_sh != null && _sh.GetSelectedItems().Count > 0)
			{
				_ignoreSelectionChanges = true;
				
				// determine item to select after delete
				InputComponentCollection icc = _inputPanel.Items;
				Component cmp = null;
				// The follow-up selection is the first visible item after the highest selected
				// index. If there is none, it is the nearest visible unselected item before that
				// index, and if there is none of those either, it is the panel. Example: items 0
				// to 4 with 1 and 3 selected picks 4 if it is visible, otherwise 2.
				int lastIndex = -1;
				foreach (InputComponent ic in _sh.GetSelectedItems())
				{
					int tmp = icc.IndexOf(ic);
					if (tmp > lastIndex)
						lastIndex = tmp;
				}
				for (int i = lastIndex + 1; i < icc.Count; i++)
				{
					if (icc[i].XInputElement.IsVisible())
					{	// select next visible element
						cmp = icc[i];
						break;
					}
				}
				if (cmp == null)
				{
					for (int i = lastIndex - 1; i >= 0; i--)
					{
						InputComponent ic = icc[i];
						if (ic.XInputElement.IsVisible())
						{
							bool deleted = false;
							foreach (InputComponent ci in _sh.GetSelectedItems())
							{
								if (object.ReferenceEquals(ic, ci))
								{	// skip deleted
									deleted = true;
									break;
								}
							}
							if (!deleted)
							{	// select visible element
								cmp = ic;
								break;
							}
						}
					}
				}
				// default is input panel
				if (cmp == null)
					cmp = _inputPanel;
				
				// do selection
				ISelectionService sel = _sh.GetSelectionService();
				sel.SetSelectedComponents(new IComponent[] { cmp }, SelectionTypes.Replace);
				_ignoreSelectionChanges = false;

				// delete
				DesignerTransaction t = null;
				try
				{
					// The transaction name carries the number of items being deleted.
					t = _sh.GetDesignerHost().CreateTransaction(string.Format(Strings.Designer.Localize("Delete {0} input component(s)"), _sh.GetSelectedItems().Count));
				}
				catch (CheckoutException cx)
				{
					if (cx != CheckoutException.Canceled)
						throw;
					else
						return;
				}

				try
				{
					// If the change cannot start, the transaction is cancelled and the error shown
					// before anything is removed.
					_sh.GetComponentChangeService().OnComponentChanging(_inputPanel, _pd);
				}
				catch (InvalidOperationException x)
				{
					t.Cancel();
					DisplayExceptionMessage(x);
					return;
				}
				
				try
				{
					_inputPanel.BeginUpdate();
					foreach (InputComponent ic in _sh.GetSelectedItems())
					{
						// Each item first clears its own nested collection through the change
						// service, then is removed from the panel and disposed.
						ic.ClearCollectionOnDesignSurface(_sh.GetComponentChangeService());
						icc.Remove(ic);
						ic.Dispose();
					}
					_inputPanel.EndUpdate();
				
					_sh.GetComponentChangeService().OnComponentChanged(_inputPanel, _pd, null, null);
					t.Commit();
					t = null;
				}
				finally
				{
					if (t != null)
						t.Cancel();
				}

				// The selection change was suppressed above, so the handler runs once here to
				// install commands for the new selection.
				SelectionService_SelectionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Depth-first walk that appends each sited child and then its own children; an unsited
		/// child and its whole subtree are skipped.
		/// </summary>
		private void AddAssociatedComponents(InputComponent component, List<InputComponent> list)
		{
			InputComponentCollection col = component.GetComponents();
			if (col != null)
			{
				for (int i = 0; i < col.Count; i++)
				{
					InputComponent ic = col[i];
					if (ic.Site != null)
					{
						list.Add(ic);
						AddAssociatedComponents(ic, list);
					}
				}
			}
		}

		private List<InputComponent> GetCopySelection()
		{
			// The selected items come first and their descendants follow, which is the order
			// PasteItems relies on when it takes the first count entries as top-level items.
			List<InputComponent> list = new List<InputComponent>();
			foreach (InputComponent ic in _sh.GetSelectedItems())
				list.Add(ic);

			// expand selection for associated components
			foreach (InputComponent ic in _sh.GetSelectedItems())
				AddAssociatedComponents(ic, list);

			return list;
		}

		private ICollection PrependComponentCount(List<InputComponent> list)
		{
			int count = list.Count;
			object[] objects = new object[count + 1];
			// The prefix is the number of selected items, not the list length, so descendants are
			// not inserted as top-level items on paste.
			objects[0] = _sh.GetSelectedItems().Count;
			for (int i = 0; i < count; i++)
				objects[i + 1] = list[i];
			return objects;
		}

		private void CopySelectedItems(object sender, EventArgs e)
		{
			// get selection and expand for associated components
			List<InputComponent> list = GetCopySelection();

			// serialize clones
			ICollection coll = PrependComponentCount(list);
			// The serialized form is written with BinaryFormatter. The same byte array goes on the
			// clipboard and into _clipboardData, which PasteItems compares against.
			object obj = _sh.GetSerializationService().Serialize(coll);

			// add to clipboard
			MemoryStream ms = new MemoryStream();			
			new BinaryFormatter().Serialize(ms, obj);
			ms.Seek(0, SeekOrigin.Begin);
			byte[] bb = ms.GetBuffer();
			IDataObject data = new DataObject("CF_DESIGNERINPUTCOMPONENTS", bb);
			_clipboardData = bb;
			Clipboard.SetDataObject(data);
		}

		private void CutSelectedItems(object sender, EventArgs e)
		{
			// Delete runs on the same selected-items list that Copy has just serialized.
			CopySelectedItems(sender, e);
			DeleteSelectedItems(sender, e);
		}

		#endregion

		internal void DisplayExceptionMessage(Exception e)
		{
			DisplayError(e);
		}

		#region IServiceProvider

		object IServiceProvider.GetService(Type serviceType)
		{
			// The editor service is this designer, so dialogs from the collection editor open
			// modally through ShowDialog. Other services come from the panel's site, and null is
			// returned when the panel is unsited.
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			ISite site = _inputPanel.Site;
			if (site != null)
				return site.GetService(serviceType);
			return null;
		}
		#endregion

		#region ITypeDescriptorContext

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = _inputPanel.Site;
				if (site == null)
					return null;
				return site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return _inputPanel;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			// Returns false when the designer has no service holder, so an editor treats the
			// change as refused.
			return (_sh != null && _sh.OnComponentChanging(_inputPanel, _pd));
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			if (_sh != null)
				_sh.OnComponentChanged(_inputPanel, _pd);
		}

		#endregion

		#region IWindowsFormsEditorService

		/// <summary>
		/// Drop-down hosting does nothing through this provider; only modal dialogs are shown.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion

		#region Embedded classes

		internal class PasteMenuCommand : MenuCommand
		{
			/// <summary>
			/// Enabled bit of the OLE status word; it is cleared when the clipboard lacks
			/// input-component data, so menus show Paste as disabled.
			/// </summary>
			private const int MSOLE_ENABLED = 2;

			public PasteMenuCommand(EventHandler handler) : base(handler, StandardCommands.Paste)
			{			
			}

			public override int OleStatus
			{
				get
				{
					int ole = base.OleStatus;
					if (!HasDataInClipboard)
						ole &= ~MSOLE_ENABLED;
					return ole;
				}
			}
			
			public override bool Enabled
			{
				get
				{
					// The command reports enabled only when both the base state allows it and
					// matching clipboard data exists; setting the value only changes the base
					// state.
					return base.Enabled && HasDataInClipboard;
				}
				set
				{
					base.Enabled = value;
				}
			}

			protected virtual bool HasDataInClipboard
			{
				get
				{
					return Clipboard.ContainsData("CF_DESIGNERINPUTCOMPONENTS");
				}
			}
		}

		/// <summary>
		/// Paste command for a selected panel: it is also enabled for ordinary designer components,
		/// which PasteItems forwards to ControlPasteCommand.
		/// </summary>
		internal class PanelPasteCommand : PasteMenuCommand
		{
			private MenuCommand _controlPasteCommand;
			
			public PanelPasteCommand(EventHandler handler) : base(handler)
			{
			}

			internal MenuCommand ControlPasteCommand
			{
				get
				{
					return _controlPasteCommand;
				}
				set
				{
					_controlPasteCommand = value;
				}
			}
			
			protected override bool HasDataInClipboard
			{
				get
				{
					return base.HasDataInClipboard || Clipboard.ContainsData("CF_DESIGNERCOMPONENTS_V2");
				}
			}
		}

		/// <summary>
		/// Refusing conversion from any type keeps the NewItem action value from being typed in, so
		/// only the drop-down editor can be used.
		/// </summary>
		public sealed class NewItemConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return false;
			}
		}

		/// <summary>
		/// Drop-down editor for the NewItem action: it lists the panel's item types, and a picked
		/// type creates a new item in its own transaction.
		/// </summary>
		public sealed class NewItemEditor : UITypeEditor
		{
			private ListBox _typesListBox;
			private class TypeItem
			{
				private Type _type;
				private string _name;
				private Image _image;
				/// <summary>
				/// The display name is the text after the last dot, e.g. "Ns.Sub.Item" becomes
				/// "Item", and that short name is also the key for the icon lookup.
				/// </summary>
				internal TypeItem(Type type)
				{
					_type = type;
					_name = _type.ToString();
					_name = _name.Substring(_name.LastIndexOf('.') + 1);
					_image = ItemImages.GetImage(_name);
				}
				internal Type Type
				{
					get { return _type; }
				}
				internal string TypeName
				{
					get { return _name; }
				}
				internal Image TypeImage
				{
					get { return _image; }
				}
			}
			private IWindowsFormsEditorService _editorService;
			private int _selectedIndex;

			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				return UITypeEditorEditStyle.DropDown;
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				_editorService = null;
				if (provider != null)
					_editorService = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));

				DesignerServiceHolder sh = null;
				// The context instance must be the panel action list, because the service holder
				// and the Items descriptor are taken from it; otherwise no list is shown.
				InputPanelActionList actionList = context.Instance as InputPanelActionList;
				if (actionList != null)
					sh = actionList.ServiceHolder;

				if (_editorService != null && sh != null)
				{
					// The list box is built once per editor instance from the panel's item types,
					// with its height fitted to them. Example: 5 types at 18 px each give 90 px.
					if (_typesListBox == null)
					{
						_typesListBox = new ListBox();
						_typesListBox.BorderStyle = BorderStyle.None;						
						_typesListBox.DrawMode = DrawMode.OwnerDrawFixed;
						_typesListBox.ItemHeight = 18;
						
						Type[] ts = ((IInputTypeProvider)sh.GetInputPanel()).GetItemTypes();						
						for (int i = 0; i < ts.Length; i++)
							_typesListBox.Items.Add(new TypeItem(ts[i]));
						_typesListBox.Height = ts.Length * _typesListBox.ItemHeight;

						_typesListBox.DrawItem += new DrawItemEventHandler(typesListBox_DrawItem);
						_typesListBox.MouseClick += new MouseEventHandler(typesListBox_MouseClick);
						_typesListBox.KeyDown += new KeyEventHandler(typesListBox_KeyDown);
					}
					else if (_typesListBox.Parent != null)
						_typesListBox.Parent.Width = 152;
					// The selection is reset before each opening, so closing the list without a
					// pick (Escape or clicking away) adds nothing. DropDownControl returns only
					// after the drop-down closes.
					_typesListBox.SelectedIndex = -1;
					_selectedIndex = -1;
					_editorService.DropDownControl(_typesListBox);
					if (_selectedIndex >= 0)
						AddItem(((TypeItem)_typesListBox.Items[_selectedIndex]).Type, sh, actionList.ItemsPropertyDescriptor);
				}
				_editorService = null;
				// The value is returned unchanged; the NewItem setter discards it in any case.
				return value;
			}
						
			private static void AddItem(Type itemType, DesignerServiceHolder sh, PropertyDescriptor itemsDescriptor)
			{
				sh.GetEditorManager().HideUI(sh.GetInputPanel());

				IDesignerHost dh = sh.GetDesignerHost();
				DesignerTransaction t = null;
				try
				{
					t = dh.CreateTransaction(string.Format(Strings.Designer.Localize("Create new component: '{0}'"), itemType.Name));
				}
				catch (CheckoutException cx)
				{
					if (cx != CheckoutException.Canceled)
						throw;
					else
						return;
				}
				
				IComponent ic = null;
				try
				{
					// An InputControlHost needs a dialog to pick the hosted control. If that
					// dialog is cancelled, ic stays null and the finally block cancels the
					// transaction.
					if (!itemType.Equals(typeof (InputControlHost)))
					{
						ic = dh.CreateComponent(itemType);
					}
					else
					{
						HostControlDialog host = new HostControlDialog(dh);
						if (host.ShowDialog() == DialogResult.OK)
						{
							ic = host.GetHostComponent();
						}
						host.Dispose();
					}
					if (ic != null)
					{
						InputComponent input = (InputComponent)ic;
						GaldaZoPanel ip = sh.GetInputPanel();
						// The item is set up against the panel's collection before it is added.
						input.InitializeNewItem(ip.Items);
						if (sh.OnComponentChanging(ip, itemsDescriptor))
						{
							ip.Items.Add(input);
							sh.OnComponentChanged(ip, itemsDescriptor);
							t.Commit();
							t = null;
						}
					}
				}
				finally 
				{
					// If the commit was not reached, the transaction is cancelled and ic cleared,
					// so nothing gets selected.
					if (t != null)
					{
						t.Cancel();
						ic = null;
					}
				}

				// post selection (after transaction)
				if (ic != null)
				{
					ISelectionService selSvc = sh.GetSelectionService();
					selSvc.SetSelectedComponents(new IComponent[] { ic }, SelectionTypes.Replace);					
				}
			}
			
			/// <summary>
			/// Layout: a 24 px icon column holding a 16×16 icon inset by 4 px, then the text area
			/// with 2 px of padding. Example: a 150 px row leaves 126 px for the highlight and 124
			/// px for the text.
			/// </summary>
			private void typesListBox_DrawItem(object sender, DrawItemEventArgs e)
			{
				// If the Index value is negative, don't do anything as it's an invalid index.
				if (e.Index == -1)
					return;

				// get item
				ListBox lb = (ListBox)sender;
				TypeItem ti = (TypeItem)lb.Items[e.Index];

				// draw icon
				Rectangle iconRect = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 1, 16, 16);
				Rectangle backRect = e.Bounds;
				backRect.Width = 24;
				e.Graphics.FillRectangle(SystemBrushes.Window, backRect);
				e.Graphics.DrawImage(ti.TypeImage, iconRect);

				// draw text
				Rectangle teRect = e.Bounds;
				teRect.X = backRect.Right;
				teRect.Width -= backRect.Width;

				Rectangle te2Rect = new Rectangle(teRect.X + 2, teRect.Y, teRect.Width - 2, teRect.Height - 1);
				
				Color col;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					col = SystemColors.HighlightText;
					e.Graphics.FillRectangle(SystemBrushes.Highlight, teRect);
				}
				else
				{
					col = SystemColors.WindowText;
					e.Graphics.FillRectangle(SystemBrushes.Window, teRect);
				}

				TextFormatFlags tff = TextFormatFlags.VerticalCenter;
				TextRenderer.DrawText(e.Graphics, ti.TypeName, e.Font, te2Rect, col, tff);
			}

			private void typesListBox_KeyDown(object sender, KeyEventArgs e)
			{
				// Escape closes the list without changing _selectedIndex, which is still -1. Enter
				// records the current index and closes only if an item is selected.
				if (!e.Handled)
				{
					if (e.KeyData == Keys.Escape)
					{
						_editorService.CloseDropDown();
						e.Handled = true;
					}
					else
					if (e.KeyData == Keys.Enter)
					{
						_selectedIndex = _typesListBox.SelectedIndex;
						if (_selectedIndex >= 0)
						{
							_editorService.CloseDropDown();
							e.Handled = true;
						}
					}	
				}
			}

			private void typesListBox_MouseClick(object sender, MouseEventArgs e)
			{
				// IndexFromPoint returns a negative value below the last item, and then the list
				// stays open.
				_selectedIndex = _typesListBox.IndexFromPoint(e.X, e.Y);
				if (_selectedIndex >= 0)
					_editorService.CloseDropDown();
			}
		}

		/// <summary>
		/// Smart-tag panel that exposes the designer's state and forwards each method action to the
		/// matching designer method, with a null sender.
		/// </summary>
		internal class InputPanelActionList : DesignerActionList
		{
			private GaldaZoPanelDesigner _designer;

			internal InputPanelActionList(GaldaZoPanelDesigner designer) : base(designer._inputPanel)
			{
				_designer = designer;
			}

			private GaldaZoPanel InputPanel
			{
				get { return _designer._inputPanel; }
			}

			internal DesignerServiceHolder ServiceHolder
			{
				get { return _designer._sh; }
			}

			internal bool InheritanceMode
			{
				get { return _designer._inheritMode; }
			}

			internal PropertyDescriptor ItemsPropertyDescriptor
			{
				get { return _designer._pd; }
			}
			
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

				//newitem
				actionItems.Add(new DesignerActionPropertyItem("NewItem", Strings.Designer.Localize("Add New Item"), "NewItem"));
				
				// common functionality
				actionItems.Add(new DesignerActionMethodItem(this, "EditItems", 
					Strings.Designer.Localize("Edit Items"), "Behavior", false));
				actionItems.Add(new DesignerActionMethodItem(this, "CheckAccelerators",
					Strings.Designer.Localize("Check Accelerators"), "Behavior", false));
				actionItems.Add(new DesignerActionMethodItem(this, "ClearAll", 
					Strings.Designer.Localize("Clear All Items"), "Behavior", false));
			
				// data binding (not for inherited input panel)
				if (!InheritanceMode)
				{
					DesignerActionPropertyItem dataSourcePropertyItem = new DesignerActionPropertyItem("DataSource",
						Strings.Designer.Localize("Choose Data Source"));
					dataSourcePropertyItem.RelatedComponent = InputPanel;
					actionItems.Add(dataSourcePropertyItem);
				}

				// appearance - theming, schemas, styles
				actionItems.Add(new DesignerActionPropertyItem("VisualStyle", Strings.Designer.Localize("Visual Style"), "Appearance"));				             
			
				// XML
				actionItems.Add(new DesignerActionMethodItem(this, "LoadXml", 
					Strings.Designer.Localize("Load From XML File"), "XML", false));
				actionItems.Add(new DesignerActionMethodItem(this, "SaveXml", 
					Strings.Designer.Localize("Save As XML File"), "XML", false));

				// about box
				actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", 
					Strings.Designer.Localize("About GaldaZoPanel"), "Misc", true));
				
				return actionItems;
			}

			#region Designer action properties and methods

			[TypeConverter(typeof (NewItemConverter))]
			[Editor(typeof (NewItemEditor), typeof (UITypeEditor))]
			public string NewItem
			{
				set {}
				get { return Strings.Designer.Localize("(select item type)"); }
			}

			[AttributeProvider(typeof (IListSource))]
			public object DataSource
			{
				get
				{
					return InputPanel.DataSource;
				}
				set
				{
					// The value is set through the property descriptor instead of the panel
					// property, so the designer records the change; if the property is not found,
					// nothing is set.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(InputPanel).Find("DataSource", false);
					if (pd != null)
						pd.SetValue(InputPanel, value);
				}
			}

			public void EditItems()
			{
				_designer.EditItems(null, EventArgs.Empty);
			}

			public void CheckAccelerators()
			{
				_designer.CheckAccelerators(null, EventArgs.Empty);
			}

			public void ClearAll()
			{
				_designer.ClearAll(null, EventArgs.Empty);
			}

			public VisualStyle VisualStyle
			{
				get
				{
					return InputPanel.VisualStyle;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(InputPanel).Find("VisualStyle", false);
					if (pd != null)
						pd.SetValue(InputPanel, value);
				}
			}

			public void LoadXml()
			{
				_designer.LoadXml(null, EventArgs.Empty);
			}

			public void SaveXml()
			{
				_designer.SaveXml(null, EventArgs.Empty);
			}

			public void ShowAboutBox()
			{
				// Read-only inherited panels have no service holder, so only the about box is
				// shown for them.
				DesignerServiceHolder sh = ServiceHolder;
				if (sh != null)
					sh.GetEditorManager().HideUI(InputPanel);
				LicenseAboutBox.Show(Component);
			}

			#endregion
		}

		#endregion
	}
}
