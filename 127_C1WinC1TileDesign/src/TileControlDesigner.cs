/*
 * Provides the design-time behaviour of a tile control. Initialize gathers the host's services,
 * subscribes to selection changes and registers the designer with the control. Each selection
 * change updates the control's own highlight state and records a single active tile or group.
 * While tiles or groups are selected, the host's clipboard, delete and z-order commands are
 * replaced by disabled placeholders, and they are restored later. TileControlActionList builds a
 * smart-tag panel for the active tile, the active group or the control itself. Its
 * collection-editing actions store the target object and property on the designer, which then
 * serves as the editor's context, service provider and dialog host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Tile.Localization.DesignStrings;

namespace C1.Win.C1Tile.Design
{
	#region TileControlDesigner

	/// <summary>
	/// Provides a designer for the <see cref="C1TileControl"/> class.
	/// </summary>
	public class TileControlDesigner : ParentControlDesigner, ITileControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		#region Fields

		/// <summary>
		/// OwnerRef marks a placeholder command made by some instance of this designer. StdRef
		/// holds, on a placeholder, the host command that the placeholder replaced.
		/// </summary>
		private const string OwnerRef = "c1owner";
		private const string StdRef = "vsstd";

		/// <summary>
		/// The control being designed. It is set in Initialize before anything else runs.
		/// </summary>
		private C1TileControl _tc;
		/// <summary>
		/// The active tile and group are non-null only when the whole selection is exactly one tile
		/// or one group of this control. Both are reset on every selection change.
		/// </summary>
		private Tile _activeTile;
		private Group _activeGroup;
		/// <summary>
		/// Holds the tiles and groups this designer has marked as selected. They can then be
		/// unmarked on the next selection change, even if the host no longer reports them.
		/// </summary>
		private List<IComponent> _selection = new List<IComponent>();
		private bool _autoPopupSmartTag = true;
		/// <summary>
		/// The object and property that the currently open collection editor works on. They are
		/// read back through the ITypeDescriptorContext members, so each Edit* method sets both
		/// before it opens an editor.
		/// </summary>
		private object _instance;
		private PropertyDescriptor _pd;
		/// <summary>
		/// These stay null unless Initialize finds them. _ss is assigned only after the change,
		/// action UI and menu services are all found, so a non-null _ss means the designer is fully
		/// initialized.
		/// </summary>
		private ISelectionService _ss;
		private IComponentChangeService _ccs;
		private IMenuCommandService _menuService;
		private DesignerActionUIService _actionUIService;
		private IDesignerHost _dh;
		/// <summary>
		/// The six placeholders are created together on first use. Code elsewhere treats a non-null
		/// _newDeleteCommand as proof that all six exist.
		/// </summary>
		private MenuCommand _newPasteCommand;
		private MenuCommand _newDeleteCommand;
		private MenuCommand _newCopyCommand;
		private MenuCommand _newCutCommand;
		private MenuCommand _newBringToFrontCommand;
		private MenuCommand _newSendToBackCommand;

		#endregion

		#region Designer Overloads

		/// <summary>
		/// Does nothing, because placeholders are created disabled and invisible.
		/// </summary>
		private void DummyMenuCommand(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Tags each placeholder with OwnerRef so that another designer of this type can recognise
		/// it as a placeholder and not as a host command.
		/// </summary>
		private MenuCommand CreateDummyCommand(CommandID id)
		{
			return new MenuCommand(new EventHandler(DummyMenuCommand), id)
			{
				Properties = { [OwnerRef] = this },
				Enabled = false,
				Visible = false,
			};
		}

		/// <summary>
		/// For each of the six standard commands, any registered command that is not this
		/// designer's placeholder is swapped for the placeholder. If the found command is another
		/// designer's placeholder, its StdRef is copied instead of the command itself. For example,
		/// if control A's placeholder is installed and B then revokes, B stores the host original
		/// taken from A's StdRef. Restoring B's placeholder therefore brings back the host command
		/// and not A's placeholder.
		/// </summary>
		private void RevokeStdCommands()
		{
			// Placeholders are built once and reused on later calls.
			if (_newDeleteCommand == null)
			{
				_newPasteCommand = CreateDummyCommand(StandardCommands.Paste);
				_newDeleteCommand = CreateDummyCommand(StandardCommands.Delete);
				_newCopyCommand = CreateDummyCommand(StandardCommands.Copy);
				_newCutCommand = CreateDummyCommand(StandardCommands.Cut);
				_newBringToFrontCommand = CreateDummyCommand(StandardCommands.BringToFront);
				_newSendToBackCommand = CreateDummyCommand(StandardCommands.SendToBack);
			}
			
			IMenuCommandService menuService = _menuService;
			// When the host has no such command, nothing is replaced, and the placeholder is not
			// registered for that command.
			MenuCommand command  = menuService.FindCommand(StandardCommands.Paste);
			if (!ReferenceEquals(command, _newPasteCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newPasteCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newPasteCommand);
			}

			command = menuService.FindCommand(StandardCommands.Delete);
			if (!ReferenceEquals(command, _newDeleteCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newDeleteCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newDeleteCommand);
			}

			command = menuService.FindCommand(StandardCommands.Copy);
			if (!ReferenceEquals(command, _newCopyCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newCopyCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newCopyCommand);
			}

			command = menuService.FindCommand(StandardCommands.Cut);
			if (!ReferenceEquals(command, _newCutCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newCutCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newCutCommand);
			}

			command = menuService.FindCommand(StandardCommands.BringToFront);
			if (!ReferenceEquals(command, _newBringToFrontCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newBringToFrontCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newBringToFrontCommand);
			}

			command = menuService.FindCommand(StandardCommands.SendToBack);
			if (!ReferenceEquals(command, _newSendToBackCommand) && command != null)
			{
				menuService.RemoveCommand(command);
				_newSendToBackCommand.Properties[StdRef] = !command.Properties.Contains(OwnerRef)
					? command : (MenuCommand)command.Properties[StdRef];
				menuService.AddCommand(_newSendToBackCommand);
			}
		}

		/// <summary>
		/// Reverses RevokeStdCommands. A command is put back only where the registered one is this
		/// designer's own placeholder. A placeholder installed by another designer is left for that
		/// designer to restore.
		/// </summary>
		private void AddStdCommands()
		{
			IMenuCommandService menuService = _menuService;

			MenuCommand command = menuService.FindCommand(StandardCommands.Paste);
			if (ReferenceEquals(command, _newPasteCommand))
			{
				menuService.RemoveCommand(command);
				// Puts back the command that was saved in the placeholder's StdRef when it was
				// revoked.
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}

			command = menuService.FindCommand(StandardCommands.Delete);
			if (ReferenceEquals(command, _newDeleteCommand))
			{
				menuService.RemoveCommand(command);
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}

			command = menuService.FindCommand(StandardCommands.Copy);
			if (ReferenceEquals(command, _newCopyCommand))
			{
				menuService.RemoveCommand(command);
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}

			command = menuService.FindCommand(StandardCommands.Cut);
			if (ReferenceEquals(command, _newCutCommand))
			{
				menuService.RemoveCommand(command);
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}

			command = menuService.FindCommand(StandardCommands.BringToFront);
			if (ReferenceEquals(command, _newBringToFrontCommand))
			{
				menuService.RemoveCommand(command);
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}

			command = menuService.FindCommand(StandardCommands.SendToBack);
			if (ReferenceEquals(command, _newSendToBackCommand))
			{
				menuService.RemoveCommand(command);
				menuService.AddCommand((MenuCommand)command.Properties[StdRef]);
			}
		}

		/// <summary>See base.</summary>
		public override void Initialize(IComponent component)
		{
			// The control is stored before base.Initialize, so any override reached during base
			// initialization already has it.
			_tc = (C1TileControl)component;
			base.Initialize(component);
			// Inherited read-only controls get no services. _ss then stays null, and the designer
			// does no selection tracking, no command swapping and adds no AutoPopupSmartTag
			// property.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				ISite site = _tc.Site;
				if (site != null)
				{
					_dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
					if (_dh != null)
					{
						_ccs = (IComponentChangeService)_dh.GetService(typeof(IComponentChangeService));
						_actionUIService = (DesignerActionUIService)_dh.GetService(typeof(DesignerActionUIService));
						_menuService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
						// If any of the three services is missing, the designer neither subscribes
						// to selection changes nor registers itself with the control.
						if (_ccs != null && _actionUIService != null && _menuService != null)
						{
							_ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
							if (_ss != null)
							{
								_ss.SelectionChanged += SelectionService_SelectionChanged;
								// Registers this designer with the control. Dispose undoes this by
								// passing null.
								_tc.SetDesigner(this);
							}
						}
					}
				}
			}
		}

		/// <summary>See base.</summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Runs only when a control is newly created in the designer. It fills the default
			// template with a bottom-left panel that holds an image and then a text element, and
			// adds one group with three coloured sample tiles.
			base.InitializeNewComponent(defaultValues);
            _tc.AllowChecking = true;
			Template template = _tc.DefaultTemplate;
			PanelElement panel = new PanelElement();
			template.Elements.Add(panel);
			panel.Alignment = ContentAlignment.BottomLeft;
			panel.Margin = new Padding(10, 6, 10, 6);
			ImageElement img = new ImageElement();
			TextElement txt = new TextElement();
			panel.Children.Add(img);
			panel.Children.Add(txt);
			Group group;
			Tile tile;

			group = new Group();
			_tc.Groups.Add(group);
			group.Text = Strings.Group1;
			tile = new Tile();
			tile.BackColor = Color.LightCoral;
			tile.Text = Strings.Tile1;
			group.Tiles.Add(tile);
			tile = new Tile();
			tile.BackColor = Color.Teal;
			tile.Text = Strings.Tile2;
			group.Tiles.Add(tile);
			tile = new Tile();
			tile.BackColor = Color.SteelBlue;
			tile.Text = Strings.Tile3;
			group.Tiles.Add(tile);
		}

		/// <summary>See base.</summary>
		protected override void Dispose(bool disposing)
		{
			// The _ss check limits cleanup to fully initialized designers. Host commands are
			// restored only if placeholders were ever built.
			if (disposing && _ss != null)
			{
				if (_newDeleteCommand != null)
				{
					AddStdCommands();
				}
				// The list is cleared without unmarking the items, because the control is detached
				// from the designer straight after.
				_selection.Clear();
				_ss.SelectionChanged -= SelectionService_SelectionChanged;
				_tc.SetDesigner(null);
			}
			base.Dispose(disposing);
		}

		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			// The smart tag is hidden first. It can be reopened through ShowSmartTag once the new
			// active item is known.
			_actionUIService.HideUI(_tc);
			bool changed = false;
			// Unmarks everything this designer marked last time. The item is cast to Group when it
			// is not a Tile, because only tiles and groups are ever stored in _selection.
			foreach (IComponent item in _selection)
			{
				if (item is Tile)
				{
					Tile tile = (Tile)item;
					// Collects whether any highlight state actually changed, so the control is
					// repainted only when needed.
					changed |= tile.SetDesignerSelected(false, false);
				}
				else
				{
					Group group = (Group)item;
					changed |= group.SetDesignerSelected(false);
				}
			}
			_activeTile = null;
			_activeGroup = null;
			_selection.Clear();
			// The new selection is rebuilt from the host's current list.
			var selection = _ss.GetSelectedComponents();
			bool hasTilesOrGroups = false;
			foreach (IComponent item in selection)
			{
				Tile tile = null;
				Group group = null;
				if (item is Tile)
				{
					// This flag is set before the ownership check below, so tiles or groups of
					// another tile control still cause the commands to be revoked here.
					hasTilesOrGroups = true;
					tile = (Tile)item;
					// A tile with no group leaves group null and is ignored.
					group = tile.Group;
				}
				else if (item is Group)
				{
					hasTilesOrGroups = true;
					group = (Group)item;
				}
				if (group != null && group.TileControl == _tc) // ignore items out of control
				{
					if (tile != null)
					{
						_selection.Add(tile);
						// Count covers every selected component, not only tiles. For example, one
						// tile selected together with a button gives Count 2: the tile is
						// highlighted but does not become active.
						if (selection.Count > 1)
						{
							changed |= tile.SetDesignerSelected(true, false);
						}
						else
						{
							// For a lone tile, the second argument is true only when the control's
							// automatic layout is off.
							changed |= tile.SetDesignerSelected(true, !_tc.AutomaticLayout);
							_activeTile = tile;
						}
					}
					else
					{
						_selection.Add(group);
						changed |= group.SetDesignerSelected(true);
						// A group becomes active only when it is the sole selected component.
						if (selection.Count == 1)
						{
							_activeGroup = group;
						}
					}
				}
			}
			// Commands stay revoked while any tile or group is selected. They are restored only
			// when placeholders exist and the new selection holds neither.
			if (hasTilesOrGroups)
			{
				RevokeStdCommands();
			}
			else if (_newDeleteCommand != null)
			{
				AddStdCommands();
			}
			if (changed)
			{
				_tc.Invalidate();
			}
		}

		/// <summary>See base.</summary>
		public override ICollection AssociatedComponents
		{
			// Returns the components the host treats as belonging to the control: a sited image
			// list, sited templates, sited groups, and the sited tiles inside those groups. Tiles
			// of an unsited group are skipped even when they are sited themselves.
			get
			{
				ArrayList list = new ArrayList();
				ImageList ilst = _tc.ImageList;
				if (ilst != null && ilst.Site != null)
				{
					list.Add(ilst);
				}
				foreach (Template template in _tc.Templates)
				{
					if (template.Site != null)
					{
						list.Add(template);
					}
				}
				foreach (Group group in _tc.Groups)
				{
					if (group.Site != null)
					{
						list.Add(group);
						foreach (Tile tile in group.Tiles)
						{
							if (tile.Site != null)
							{
								list.Add(tile);
							}
						}
					}
				}
				return list;
			}
		}
		
		/// <summary>Pre filters properties.</summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			// Adds a design-only AutoPopupSmartTag property backed by this designer's own
			// property. It is hidden from serialization, so it is never written into the form's
			// code, and it is added only for fully initialized designers.
			base.PreFilterProperties(props);
			if (_ss != null)
			{
				props["AutoPopupSmartTag"] = TypeDescriptor.CreateProperty(GetType(), "AutoPopupSmartTag",
					typeof(bool), CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true),
					new DescriptionAttribute(Strings.AutoPopupSmartTag), new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
				);
			}
		}
		
		/// <summary>Gets or sets a value indicating whether <c>SmartTag</c> is displayed automatically.</summary>
		public bool AutoPopupSmartTag
		{
			get
			{
				return _autoPopupSmartTag;
			}
			set
			{
				_autoPopupSmartTag = value;
			}
		}

		/// <summary>See base.</summary>
		protected override bool GetHitTest(Point point)
		{
			// Once the control is known, every point counts as a hit, so design-time mouse input
			// reaches the control. The base test is used only while _tc is null.
			return _tc != null || base.GetHitTest(point);
		}

		/// <summary>See base.</summary>
		public override bool CanParent(Control control)
		{
			// Controls can never be dropped into the tile control.
			return false;
		}

		/// <summary>See base.</summary>
		protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			// Forwards a toolbox drop to the parent control's designer and returns null, so
			// nothing is created inside the tile control. With no parent or no parent designer,
			// the drop has no effect.
			Control parent = _tc.Parent;
			if (parent != null && _dh != null)
			{
				ParentControlDesigner parentDesigner = _dh.GetDesigner(parent) as ParentControlDesigner;
				if (parentDesigner != null)
				{
					InvokeCreateTool(parentDesigner, tool);
				}
			}
			return null;
		}

		#endregion

		#region C1TileControlDesigner Overloads

		/// <summary>See base.</summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The tile control's own action list comes first, ahead of the base lists.
				var actionList = new DesignerActionListCollection
				{
					new TileControlActionList(this)
				};
				actionList.AddRange(base.ActionLists);
				return actionList;
			}
		}

		#endregion

		#region ITileControlDesigner implementation

		/// <summary>See <see cref="ITileControlDesigner"/>.</summary>
		public Tile ActiveTile
		{
			get
			{
				return _activeTile;
			}
		}

		/// <summary>See <see cref="ITileControlDesigner"/>.</summary>
		public Group ActiveGroup
		{
			get
			{
				return _activeGroup;
			}
		}

		bool ITileControlDesigner.CanShowSmartTag
		{
			get
			{
				// Requires an active tile or group, the user setting switched on, and an available
				// action UI service.
				return (_activeTile != null || _activeGroup != null) && _autoPopupSmartTag && _actionUIService != null;
			}
		}

		void ITileControlDesigner.ShowSmartTag()
		{
			_actionUIService.ShowUI(_tc);
		}

		IComponentChangeService ITileControlDesigner.ChangeService
		{
			get
			{
				return _ccs;
			}
		}

		IDesignerHost ITileControlDesigner.DesignerHost
		{
			get
			{
				return _dh;
			}
		}
		
		void ITileControlDesigner.SelectComponent(Component item)
		{
			_ss.SetSelectedComponents(new IComponent[] { item }, SelectionTypes.Auto);
		}

		void ITileControlDesigner.ShowContextMenu()
		{
			// The cursor position is read before the selection changes. Selecting the control
			// itself makes the selection menu act on the control.
			Point cursor = System.Windows.Forms.Control.MousePosition;
			_ss.SetSelectedComponents(new IComponent[] { _tc }, SelectionTypes.Replace);
			_menuService.ShowContextMenu(MenuCommands.SelectionMenu, cursor.X, cursor.Y);
		}

		void ITileControlDesigner.DoDefaultAction(Tile tile)
		{
			// Hides the smart tag, then runs the default action of the tile's own designer, taken
			// from the host.
			_actionUIService.HideUI(_tc);
			_dh.GetDesigner(tile).DoDefaultAction();
		}

		#endregion
		#region Designer Actions

		private void SelectGroup()
		{
			// Needs an active tile. It selects that tile's group, reopens the smart tag for the
			// group and scrolls the group into view.
			if (_ss != null && _activeTile != null)
			{
				Group group = _activeTile.Group;
				_ss.SetSelectedComponents(new IComponent[] { group }, SelectionTypes.Replace);
				_actionUIService.ShowUI(_tc);
				_tc.ScrollToGroup(group, false);
			}
		}

		/// <summary>
		/// Selects the control itself, so the next smart tag shows the control-level items.
		/// </summary>
		private void SelectControl()
		{
			if (_ss != null)
			{
				_ss.SetSelectedComponents(new IComponent[] { _tc }, SelectionTypes.Replace);
				_actionUIService.ShowUI(_tc);
			}
		}

		/// <summary>
		/// Edits the elements of the active tile's template, or of the default template when the
		/// tile has none. _pd and _instance are set before EditValue, so change notifications from
		/// the editor are reported against that template's Elements property.
		/// </summary>
		private void EditTemplateElements()
		{
			if (_activeTile != null)
			{
				Template template = _activeTile.Template;
				if (template == null)
				{
					template = _tc.DefaultTemplate;
				}
				_pd = TypeDescriptor.GetProperties(template)["Elements"];
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = template;
					// The designer passes itself as both context and provider. Dialogs therefore
					// open through its ShowDialog, and change events go through its
					// OnComponentChanging and OnComponentChanged.
					editor.EditValue(this, this, template.Elements);
				}
			}
		}

		/// <summary>
		/// Same flow as EditTemplateElements, but for the template's Slides collection.
		/// </summary>
		private void EditSlides()
		{
			if (_activeTile != null)
			{
				Template template = _activeTile.Template;
				if (template == null)
				{
					template = _tc.DefaultTemplate;
				}
				_pd = TypeDescriptor.GetProperties(template)["Slides"];
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = template;
					editor.EditValue(this, this, template.Slides);
				}
			}
		}

		/// <summary>
		/// Edits the control's Templates collection, with the control as the context instance.
		/// </summary>
		private void EditTemplates()
		{
			_pd = TypeDescriptor.GetProperties(_tc)["Templates"];
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = _tc;
				editor.EditValue(this, this, _tc.Templates);
			}
		}

		/// <summary>
		/// Always edits the default template's elements, whatever tile is active.
		/// </summary>
		private void EditDefaultTemplateElements()
		{
			Template template = _tc.DefaultTemplate;
			_pd = TypeDescriptor.GetProperties(template)["Elements"];
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = template;
				editor.EditValue(this, this, template.Elements);
			}
		}

		/// <summary>
		/// Always edits the default template's slides.
		/// </summary>
		private void EditDefaultTemplateSlides()
		{
			Template template = _tc.DefaultTemplate;
			_pd = TypeDescriptor.GetProperties(template)["Slides"];
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = template;
				editor.EditValue(this, this, template.Slides);
			}
		}

		/// <summary>
		/// Edits the control's Groups collection.
		/// </summary>
		private void EditGroups()
		{
			_pd = TypeDescriptor.GetProperties(_tc)["Groups"];
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = _tc;
				editor.EditValue(this, this, _tc.Groups);
			}
		}

		/// <summary>
		/// Edits the tiles of the active group. It does nothing when no single group is selected.
		/// </summary>
		private void EditTiles()
		{
			Group group = _activeGroup;
			if (group != null)
			{
				_pd = TypeDescriptor.GetProperties(group)["Tiles"];
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = group;
					editor.EditValue(this, this, group.Tiles);
				}
			}
		}

		/// <summary>
		/// Any exception from loading is shown in a message box titled like the dialog.
		/// </summary>
		private void LoadXml()
		{
			if (_actionUIService != null)
			{
				_actionUIService.HideUI(_tc);
			}
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = Strings.FileNamePattern;
                dlg.Title = Actions.LoadFromXMLFile;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						_tc.LoadXml(dlg.FileName);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, dlg.Title);
					}
				}
			}
		}

		private void SaveXml()
		{
			if (_actionUIService != null)
			{
				_actionUIService.HideUI(_tc);
			}
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = ".xml";
				// Default file name offered when the dialog opens. DefaultExt adds ".xml" when the
				// user types no extension.
				dlg.FileName = "tilecontrol";
				dlg.Filter = Strings.FileNamePattern;
                dlg.Title = Actions.SaveAsXMLFile;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_tc.SaveXml(dlg.FileName);
				}
			}
		}

		/// <summary>
		/// Hides the smart tag before the modal about box opens.
		/// </summary>
		private void ShowAboutBox()
		{
			if (_actionUIService != null)
			{
				_actionUIService.HideUI(_tc);
			}
			_tc.ShowAboutBox();
		}

		#endregion

		#region IServiceProvider implementation

		/// <summary>
		/// Answers IWindowsFormsEditorService with the designer itself, so collection editors show
		/// their forms through ShowDialog below. Every other service request goes to the control's
		/// site, and the result is null when the control is unsited.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			ISite site = _tc.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			return null;
		}

		#endregion

		#region ITypeDescriptorContext implementation

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				// Returns null when the control has no site.
				ISite site = _tc.Site;
				if (site == null)
				{
					return null;
				}
				return site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				// Meaningful only after an Edit* method has set it.
				return _instance;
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
			// This calls the designer's inherited GetService, not the explicit IServiceProvider
			// member. It returns false when there is no change service, or when the service throws
			// InvalidOperationException, in which case the error is displayed first. A false
			// result tells the editor not to proceed.
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool changing = false;
			if (changeService != null)
			{
				try
				{
					changeService.OnComponentChanging(_instance, _pd);
					changing = true;
				}
				catch (InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}
			return changing;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (changeService != null)
			{
				// Reports the change without old or new values.
				changeService.OnComponentChanged(_instance, _pd, null, null);
			}
		}

		#endregion

		#region IWindowsFormsEditorService implementation
		
		/// <summary>
		/// Only modal dialogs are hosted here, so drop-down requests are ignored.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// Shows the editor's form modally, with no owner window.
			return dialog.ShowDialog();
		}

		#endregion

		#region ActionList

		/// <summary>Provides a <see cref="DesignerActionList"/> for the <see cref="C1TileControl"/> class.</summary>
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class TileControlActionList : DesignerActionList
		{
			/// <summary>
			/// The active tile and group here are snapshots taken in GetSortedActionItems. The
			/// properties below act on these snapshots, not on the designer's current state.
			/// </summary>
			private TileControlDesigner _designer;
			private C1TileControl _tc;
			private Tile _activeTile;
			private Group _activeGroup;

			/// <summary>
			/// Property and method items resolve by name against members of this list, so each name
			/// used below must match a public member here.
			/// </summary>
			internal TileControlActionList(TileControlDesigner designer)
				: base(designer._tc)
			{
				_designer = designer;
				_tc = designer._tc;
			}

			internal C1TileControl TileControl
			{
				get
				{
					return _tc;
				}
			}

			/// <summary>
			/// Builds one of three layouts: tile items when a tile is active, group items when only
			/// a group is active, and control items otherwise. A final true argument also exposes
			/// the method as a designer verb.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				_activeTile = _designer.ActiveTile;
				_activeGroup = _designer.ActiveGroup;
				if (_activeTile != null)
				{
					// The header shows the tile's Name followed by a colon.
					items.Add(new DesignerActionHeaderItem(string.Format("{0}:", _activeTile.Name), "Header"));
					items.Add(new DesignerActionPropertyItem("Text", Actions.TileText, "View"));
					items.Add(new DesignerActionPropertyItem("ToolTipText", Actions.ToolTipText, "View"));
					items.Add(new DesignerActionPropertyItem("TileGroup", Actions.TileGroup, "View"));
					items.Add(new DesignerActionPropertyItem("TileIndex", Actions.TileIndex, "View"));
					items.Add(new DesignerActionPropertyItem("HorizontalSize", Actions.HorizontalSize, "View"));
					items.Add(new DesignerActionPropertyItem("VerticalSize", Actions.VerticalSize, "View"));
					items.Add(new DesignerActionPropertyItem("Template", Actions.Template, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTemplateElements", Actions.EditTemplateElements, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditSlides", Actions.EditSlides, "View"));
					items.Add(new DesignerActionPropertyItem("ShowSlides", Actions.ShowSlides, "View"));
					items.Add(new DesignerActionMethodItem(this, "SelectGroup", Actions.SelectGroup, "Design"));
					items.Add(new DesignerActionMethodItem(this, "SelectControl", Actions.SelectC1TileControl, "Design"));
				}
				else if (_activeGroup != null)
				{
					items.Add(new DesignerActionHeaderItem(string.Format("{0}:", _activeGroup.Name), "Header"));
					items.Add(new DesignerActionPropertyItem("Text", Actions.GroupText, "View"));
					items.Add(new DesignerActionPropertyItem("GroupIndex", Actions.GroupIndex, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTiles", Actions.EditTiles, "View", true));
					items.Add(new DesignerActionMethodItem(this, "SelectControl", Actions.SelectC1TileControl, "Design"));
				}
				else
				{
					items.Add(new DesignerActionPropertyItem("Text", Actions.Text, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTemplates", Actions.EditTemplates, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateElements", Actions.EditDefaultTemplateElements, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateSlides", Actions.EditDefaultTemplateSlides, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditGroups", Actions.EditGroups, "View", true));
					items.Add(new DesignerActionPropertyItem("AllowChecking", Actions.AllowChecking, "View"));
					items.Add(new DesignerActionPropertyItem("AllowRearranging", Actions.AllowRearranging, "View"));
					items.Add(new DesignerActionPropertyItem("AutomaticLayout", Actions.AutomaticLayout, "View"));
					items.Add(new DesignerActionPropertyItem("PassthroughNavigation", Actions.PassthroughNavigation, "View"));
					items.Add(new DesignerActionPropertyItem("VerticalOrientation", Actions.VerticalOrientation, "View"));
					items.Add(new DesignerActionMethodItem(this, "LoadXml", Actions.LoadFromXMLFile, "XML", true));
					items.Add(new DesignerActionMethodItem(this, "SaveXml", Actions.SaveAsXMLFile, "XML", true));
					// Only None and Fill docking offer an item. Any other Dock value shows neither
					// dock nor undock.
					if (_tc.Dock == DockStyle.None)
					{
						items.Add(new DesignerActionMethodItem(this, "DockInParent", Actions.DockInParentContainer, "Design"));
					}
					else if (_tc.Dock == DockStyle.Fill)
					{
						items.Add(new DesignerActionMethodItem(this, "UndockInParent", Actions.UndockInParentContainer, "Design"));
					}
					items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", Actions.AboutC1TileControl, "Design", true));
					items.Add(new DesignerActionPropertyItem("AutoPopupSmartTag", Actions.AutoPopupSmartTag, "Design"));
				}

				return items;
			}

			/// <summary>
			/// Reads and writes the text of the active tile, then the active group, then the
			/// control, in that order of preference.
			/// </summary>
			public string Text
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Text;
					}
					if (_activeGroup != null)
					{
						return _activeGroup.Text;
					}
					return _tc.Text;
				}
				set
				{
					object obj;
					if (_activeTile != null)
					{
						obj = _activeTile;
					}
					else if (_activeGroup != null)
					{
						obj = _activeGroup;
					}
					else
					{
						obj = _tc;
					}
					// Setting through the property descriptor lets the host see the change, unlike
					// a direct assignment.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)["Text"];
					if (pd != null)
					{
						pd.SetValue(obj, value);
					}
				}
			}

			public string ToolTipText
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.ToolTipText;
					}
					// Gives an empty string when no tile is active. Setting does nothing in that
					// case.
					return string.Empty;
				}
				set
				{
					if (_activeTile != null)
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(_activeTile)["ToolTipText"];
						if (pd != null)
						{
							pd.SetValue(_activeTile, value);
						}
					}
				}
			}

			/// <summary>
			/// The drop-down choices come from GroupRefConverter, which lists the control's groups.
			/// </summary>
			[TypeConverter(typeof(GroupRefConverter))]
			public Group TileGroup
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Group;
					}
					return null;
				}
				set
				{
					if (_activeTile != null)
					{
						_activeTile.Group = value;
					}
				}
			}

			/// <summary>
			/// Reads 0 when no tile is active. Setting does nothing in that case.
			/// </summary>
			public int TileIndex
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Index;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						_activeTile.Index = value;
					}
				}
			}

			public int HorizontalSize
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.HorizontalSize;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(_activeTile)["HorizontalSize"];
						if (pd != null)
						{
							pd.SetValue(_activeTile, value);
							// After a resize, the tile is scrolled into view again.
							_tc.ScrollToTile(_activeTile, false);
						}
					}
				}
			}

			public int VerticalSize
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.VerticalSize;
					}
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(_activeTile)["VerticalSize"];
						if (pd != null)
						{
							pd.SetValue(_activeTile, value);
							_tc.ScrollToTile(_activeTile, false);
						}
					}
				}
			}

			/// <summary>
			/// A null value means the tile uses the control's default template.
			/// TemplateRefConverter shows null as its default-item text.
			/// </summary>
			[TypeConverter(typeof(TemplateRefConverter))]
			public Template Template
			{
				get
				{
					if (_activeTile != null)
					{
						return _activeTile.Template;
					}
					return null;
				}
				set
				{
					if (_activeTile != null)
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(_activeTile)["Template"];
						if (pd != null)
						{
							pd.SetValue(_activeTile, value);
						}
					}
				}
			}

			public void EditTemplateElements()
			{
				_designer.EditTemplateElements();
			}

			public void EditSlides()
			{
				_designer.EditSlides();
			}

			public bool ShowSlides
			{
				get
				{
					// Reads false when no tile is active.
					return _activeTile != null && _activeTile.ShowSlides;
				}
				set
				{
					if (_activeTile != null)
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(_activeTile)["ShowSlides"];
						if (pd != null)
						{
							pd.SetValue(_activeTile, value);
						}
					}
				}
			}

			public void SelectGroup()
			{
				_designer.SelectGroup();
			}

			public void SelectControl()
			{
				_designer.SelectControl();
			}

			public int GroupIndex
			{
				get
				{
					if (_activeGroup != null)
					{
						return _activeGroup.Index;
					}
					return 0;
				}
				set
				{
					if (_activeGroup != null)
					{
						_activeGroup.Index = value;
					}
				}
			}

			public void EditTiles()
			{
				_designer.EditTiles();
			}

			public void EditTemplates()
			{
				_designer.EditTemplates();
			}

			public void EditDefaultTemplateElements()
			{
				_designer.EditDefaultTemplateElements();
			}

			public void EditDefaultTemplateSlides()
			{
				_designer.EditDefaultTemplateSlides();
			}

			public void EditGroups()
			{
				_designer.EditGroups();
			}

			public bool AllowChecking
			{
				get
				{
					return _tc.AllowChecking;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["AllowChecking"];
					if (pd != null)
					{
						pd.SetValue(_tc, value);
					}
				}
			}

			public bool AllowRearranging
			{
				get
				{
					return _tc.AllowRearranging;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["AllowRearranging"];
					if (pd != null)
					{
						pd.SetValue(_tc, value);
					}
				}
			}

			public bool AutomaticLayout
			{
				get
				{
					return _tc.AutomaticLayout;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["AutomaticLayout"];
					if (pd != null)
					{
						pd.SetValue(_tc, value);
					}
				}
			}

			public bool PassthroughNavigation
			{
				get
				{
					return _tc.PassthroughNavigation;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["PassthroughNavigation"];
					if (pd != null)
					{
						pd.SetValue(_tc, value);
					}
				}
			}

			/// <summary>
			/// Maps the bool to the Orientation enum. Any orientation other than Vertical reads as
			/// false.
			/// </summary>
			public bool VerticalOrientation
			{
				get
				{
					return _tc.Orientation == LayoutOrientation.Vertical;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["Orientation"];
					if (pd != null)
					{
						pd.SetValue(_tc, value ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal);
					}
				}
			}

			public void LoadXml()
			{
				_designer.LoadXml();
			}

			public void SaveXml()
			{
				_designer.SaveXml();
			}

			/// <summary>
			/// Stored only on the designer, not on the control, so it is not part of the
			/// component's serialized state.
			/// </summary>
			public bool AutoPopupSmartTag
			{
				get
				{
					return _designer.AutoPopupSmartTag;
				}
				set
				{
					_designer.AutoPopupSmartTag = value;
				}
			}

			public void DockInParent()
			{
				// Sets Dock through its descriptor so the host records the change.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["Dock"];
				if (pd != null)
				{
					pd.SetValue(_tc, DockStyle.Fill);
				}
			}

			public void UndockInParent()
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_tc)["Dock"];
				if (pd != null)
				{
					pd.SetValue(_tc, DockStyle.None);
				}
			}

			public void ShowAboutBox()
			{
				_designer.ShowAboutBox();
			}
		}

		/// <summary>
		/// Lets the smart tag pick a tile's group from a drop-down and expand its properties.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class GroupRefConverter : ReferenceConverter
		{
			public GroupRefConverter()
				: base(typeof(Group))
			{
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// The list is filled only when the context instance is a TileControlActionList.
				// Any other non-null instance gets an empty list, not the base values.
				if (context != null && context.Instance != null)
				{
					ArrayList list = new ArrayList();
					TileControlDesigner.TileControlActionList actionList = context.Instance as TileControlDesigner.TileControlActionList;
					if (actionList != null && actionList.TileControl != null)
					{
						list.AddRange(actionList.TileControl.Groups);
					}
					return new StandardValuesCollection(list);
				}
				return base.GetStandardValues(context);
			}
		}

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class TemplateRefConverter : ReferenceConverter
		{
			/// <summary>
			/// This text stands for a null template, meaning the control's default template.
			/// </summary>
			private static readonly string DefaultTemplateText = Strings.DefaultItem;

			public TemplateRefConverter()
				: base(typeof(Template))
			{
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				// Input is trimmed before the comparison. For example, a value of the default-item
				// text with a trailing space still converts to null.
				if (value is string && ((string)value).Trim() == DefaultTemplateText)
				{
					return null;
				}
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				// Null is shown as the default-item text, never as an empty string.
				if (value == null && destinationType == typeof(string))
				{
					return DefaultTemplateText;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (context != null && context.Instance != null)
				{
					ArrayList list = new ArrayList();
					// Null is added first, so the default template is the first choice, ahead of
					// the control's own templates.
					list.Add(null);
					TileControlDesigner.TileControlActionList actionList = context.Instance as TileControlDesigner.TileControlActionList;
					if (actionList != null && actionList.TileControl != null)
					{
						list.AddRange(actionList.TileControl.Templates);
					}
					return new StandardValuesCollection(list);
				}
				return base.GetStandardValues(context);
			}
		}

		#endregion
	}

	#endregion
}
