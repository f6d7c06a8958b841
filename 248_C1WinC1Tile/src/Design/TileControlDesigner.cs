/*
 * Runs a C1TileControl on the Windows Forms design surface. It tracks which of the control's tiles
 * and groups are selected and marks them. While a tile or group is selected, it swaps six of the
 * host's standard menu commands for hidden, disabled placeholders. It offers a smart-tag action
 * list whose items depend on whether exactly one tile, exactly one group, or neither is active. It
 * also opens collection editors for templates, groups and tiles, acting itself as the service
 * provider, type descriptor context and editor service those editors call back into. Initialize
 * gathers services and registers with the control, SelectionService_SelectionChanged keeps
 * _selection, _activeTile and _activeGroup current, and Dispose puts the commands back and
 * unhooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile.Design
{
	/// <summary>
	/// Parent-control designer that also serves as the ITypeDescriptorContext, IServiceProvider and
	/// IWindowsFormsEditorService handed to collection editors; the ITileControlDesigner members
	/// are what the control uses once SetDesigner(this) has run.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TileControlDesigner : ParentControlDesigner, ITileControlDesigner, System.IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		/// <summary>
		/// The control being designed, assigned in Initialize; nearly every member assumes it is
		/// non-null.
		/// </summary>
		private C1TileControl _tc;
		/// <summary>
		/// Set only when the selection holds exactly one component and it is a tile of this
		/// control; drives the action list, CanShowSmartTag and the tile-related actions.
		/// </summary>
		private Tile _activeTile;
		/// <summary>
		/// Set only when the selection holds exactly one component and it is a group of this
		/// control; a tile and a group are never active together, because both require a single
		/// selected component.
		/// </summary>
		private Group _activeGroup;
		/// <summary>
		/// The object whose collection the last edit action opened; reported as
		/// ITypeDescriptorContext.Instance so change notifications from the editor name the right
		/// component.
		/// </summary>
		private object _instance;
		/// <summary>
		/// Descriptor of the collection property the last edit action opened, reported back to the
		/// editor and to the change service alongside _instance.
		/// </summary>
		private PropertyDescriptor _pd;
		/// <summary>
		/// Non-null only after Initialize found the change, smart-tag and menu services as well, so
		/// other members test it as the sign that the designer is fully hooked up.
		/// </summary>
		private ISelectionService _ss;
		private IComponentChangeService _ccs;
		private IMenuCommandService _menuService;
		private DesignerActionUIService _actionUIService;
		private IDesignerHost _dh;
		/// <summary>
		/// Placeholder commands, created together on the first RevokeStdCommands call; a non-null
		/// _newDeleteCommand is used as the sign that all six exist.
		/// </summary>
		private MenuCommand _newPasteCommand;
		private MenuCommand _newDeleteCommand;
		private MenuCommand _newCopyCommand;
		private MenuCommand _newCutCommand;
		private MenuCommand _newBringToFrontCommand;
		private MenuCommand _newSendToBackCommand;

		#region standard commands

		/// <summary>
		/// Property-bag keys: OwnerRef tags a command as a placeholder made by this designer type,
		/// and StdRef holds the host command that a placeholder displaced.
		/// </summary>
		private const string OwnerRef = "c1owner";
		private const string StdRef = "vsstd";

		/// <summary>
		/// Handler for the placeholders; it does nothing.
		/// </summary>
		private void DummyMenuCommand(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Builds a hidden, disabled command for the given ID and tags it with OwnerRef so a later
		/// swap can recognise it as a placeholder rather than a real host command.
		/// </summary>
		private MenuCommand CreateDummyCommand(CommandID id)
		{
			var cmd = new MenuCommand(new EventHandler(DummyMenuCommand), id) { Enabled = false, Visible = false };
			cmd.Properties[OwnerRef] = this;
			return cmd;
		}

		/// <summary>
		/// For each of Paste, Delete, Copy, Cut, BringToFront and SendToBack, replaces whatever the
		/// host has registered with this designer's placeholder and remembers the displaced command
		/// under StdRef. Calling it again is harmless: an ID that already holds our placeholder is
		/// skipped. An ID with nothing registered is left empty and never gets a placeholder.
		/// </summary>
		private void RevokeStdCommands()
		{
			// Lazy one-time creation; the same six placeholder objects are reused for the
			// designer's whole lifetime.
			if (_newDeleteCommand == null)
			{
				_newPasteCommand = CreateDummyCommand(StandardCommands.Paste);
				_newDeleteCommand = CreateDummyCommand(StandardCommands.Delete);
				_newCopyCommand = CreateDummyCommand(StandardCommands.Copy);
				_newCutCommand = CreateDummyCommand(StandardCommands.Cut);
				_newBringToFrontCommand = CreateDummyCommand(StandardCommands.BringToFront);
				_newSendToBackCommand = CreateDummyCommand(StandardCommands.SendToBack);
			}

			// _menuService is non-null here because this runs only from the selection handler,
			// which Initialize hooks up only after finding the menu service.
			var ms = _menuService;
			var stdcmd = ms.FindCommand(StandardCommands.Paste);
			if (stdcmd != _newPasteCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				// If the current command is itself a placeholder (it carries OwnerRef, for
				// instance from another tile control's designer), its StdRef is copied instead, so
				// StdRef always points at the real host command and placeholders never chain; e.g.
				// designer B displacing A's Paste placeholder stores A's saved Paste, not A's
				// placeholder.
				_newPasteCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newPasteCommand);
			}
			stdcmd = ms.FindCommand(StandardCommands.Delete);
			if (stdcmd != _newDeleteCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				_newDeleteCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newDeleteCommand);
			}
			stdcmd = ms.FindCommand(StandardCommands.Copy);
			if (stdcmd != _newCopyCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				_newCopyCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newCopyCommand);
			}
			stdcmd = ms.FindCommand(StandardCommands.Cut);
			if (stdcmd != _newCutCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				_newCutCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newCutCommand);
			}
			stdcmd = ms.FindCommand(StandardCommands.BringToFront);
			if (stdcmd != _newBringToFrontCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				_newBringToFrontCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newBringToFrontCommand);
			}
			stdcmd = ms.FindCommand(StandardCommands.SendToBack);
			if (stdcmd != _newSendToBackCommand && stdcmd != null)
			{
				ms.RemoveCommand(stdcmd);
				_newSendToBackCommand.Properties[StdRef] = stdcmd.Properties.Contains(OwnerRef) ? (MenuCommand)stdcmd.Properties[StdRef] : stdcmd;
				ms.AddCommand(_newSendToBackCommand);
			}
		}

		/// <summary>
		/// Undoes RevokeStdCommands: for each ID that currently holds this designer's own
		/// placeholder, removes it and re-adds the command saved under StdRef. IDs that hold
		/// something else, such as another designer's placeholder, are left alone.
		/// </summary>
		private void AddStdCommands()
		{
			var ms = _menuService;
			var dummycmd = ms.FindCommand(StandardCommands.Paste);
			if (dummycmd == _newPasteCommand)
			{
				ms.RemoveCommand(dummycmd);
				// StdRef was set at the moment this placeholder was added, so the stored command
				// exists whenever this branch runs.
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
			dummycmd = ms.FindCommand(StandardCommands.Delete);
			if (dummycmd == _newDeleteCommand)
			{
				ms.RemoveCommand(dummycmd);
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
			dummycmd = ms.FindCommand(StandardCommands.Copy);
			if (dummycmd == _newCopyCommand)
			{
				ms.RemoveCommand(dummycmd);
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
			dummycmd = ms.FindCommand(StandardCommands.Cut);
			if (dummycmd == _newCutCommand)
			{
				ms.RemoveCommand(dummycmd);
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
			dummycmd = ms.FindCommand(StandardCommands.BringToFront);
			if (dummycmd == _newBringToFrontCommand)
			{
				ms.RemoveCommand(dummycmd);
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
			dummycmd = ms.FindCommand(StandardCommands.SendToBack);
			if (dummycmd == _newSendToBackCommand)
			{
				ms.RemoveCommand(dummycmd);
				ms.AddCommand((MenuCommand)dummycmd.Properties[StdRef]);
			}
		}

		#endregion

		/// <summary>
		/// _tc is assigned before base.Initialize so it is available from the start. Services are
		/// gathered only for controls that are not inherited read-only. The selection hook and
		/// SetDesigner run only when the change, smart-tag, menu and selection services are all
		/// found; otherwise _ss stays null and tile/group selection tracking stays off.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_tc = (C1TileControl)component;
			base.Initialize(component);

			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				ISite s = _tc.Site;
				if (s != null)
				{
					// Services come from the designer host, except the menu service, which is
					// requested from the site.
					_dh = (IDesignerHost)s.GetService(typeof(IDesignerHost));
					if (_dh != null)
					{
						_ccs = (IComponentChangeService)_dh.GetService(typeof(IComponentChangeService));
						_actionUIService = (DesignerActionUIService)_dh.GetService(typeof(DesignerActionUIService));
						_menuService = (IMenuCommandService)s.GetService(typeof(IMenuCommandService));
						if (_ccs != null && _actionUIService != null && _menuService != null)
						{
							_ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
							if (_ss != null)
							{
								_ss.SelectionChanged += SelectionService_SelectionChanged;

								// init tilecontrol
								_tc.SetDesigner(this);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs when a new control is placed on a form. It enables checking and gives
		/// DefaultTemplate a bottom-left panel with 10-pixel side margins and 6-pixel top and
		/// bottom margins, holding an image element followed by a text element. It then adds one
		/// group with three coloured tiles, whose texts come from the localised design strings.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			_tc.AllowChecking = true;

			// adding default elements in DefaultTemplate
			Template temp = _tc.DefaultTemplate;
			// Each element and tile is added to its collection before the rest of its properties
			// are set, so the settings are made on items the control already owns.
			PanelElement cnt = new PanelElement();
			temp.Elements.Add(cnt);
			cnt.Alignment = ContentAlignment.BottomLeft;
			cnt.Margin = new Padding(10, 6, 10, 6);
			ImageElement image = new ImageElement();
			TextElement text = new TextElement();
			cnt.Children.Add(image);
			cnt.Children.Add(text);

			// adding groups & tiles
			Group grp = new Group();
			_tc.Groups.Add(grp);
			grp.Text = DesignStrings.Group1;
			Tile tile = new Tile();
			tile.BackColor = Color.LightCoral;
			tile.Text = DesignStrings.Tile1;
			grp.Tiles.Add(tile);
			tile = new Tile();
			tile.BackColor = Color.Teal;
			tile.Text = DesignStrings.Tile2;
			grp.Tiles.Add(tile);
			tile = new Tile();
			tile.BackColor = Color.SteelBlue;
			tile.Text = DesignStrings.Tile3;
			grp.Tiles.Add(tile);
		}

		/// <summary>
		/// Cleanup runs only if Initialize completed the hook-up (_ss set). The host commands are
		/// restored only if placeholders were ever created. The selection list is emptied, the
		/// event is unhooked, and the control is detached from this designer before the base class
		/// disposes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ss != null)
				{
					if (_newDeleteCommand != null)
					{
						AddStdCommands();
					}
					_selection.Clear();
					_ss.SelectionChanged -= SelectionService_SelectionChanged;
					_tc.SetDesigner(null);
				}
			}
			base.Dispose(disposing);
		}

		#region selection service

		/// <summary>
		/// Works in two passes: it unmarks every tile and group recorded in _selection, then marks
		/// what the selection service now reports, keeping only items of this control. invalidate
		/// collects whether any SetDesignerSelected call reported a change, so the control repaints
		/// once at the end, or not at all.
		/// </summary>
		private void SelectionService_SelectionChanged(object sender, System.EventArgs e)
		{
			// The smart tag is hidden first; actions that want it shown again call ShowUI after
			// changing the selection.
			_actionUIService.HideUI(_tc);
			bool invalidate = false;

			// working with selected Tiles reset
			foreach (IComponent item in _selection)
			{
				// revoke selection
				if (item is Tile)
				{
					Tile tile = (Tile)item;
					invalidate |= tile.SetDesignerSelected(false, false);
				}
				else
				{
					// Only tiles and groups are ever put into _selection, so anything that is not
					// a Tile is a Group.
					Group group = (Group)item;
					invalidate |= group.SetDesignerSelected(false);
				}
			}
			_activeTile = null;
			_activeGroup = null;
			_selection.Clear();

			// working with actual selection
			ICollection comps = _ss.GetSelectedComponents();
			// Becomes true as soon as any selected component is a tile or a group, before the
			// ownership check below, so tiles or groups of another control also cause the host
			// commands to be revoked.
			bool notClear = false;
			foreach (IComponent item in comps)
			{
				Tile tile = null;
				Group group = null;
				if (item is Tile)
				{
					notClear = true;
					tile = (Tile)item;
					group = tile.Group;
				}
				else if (item is Group)
				{
					notClear = true;
					group = (Group)item;
				}

				// Skips tiles and groups that belong to another tile control, and tiles with no
				// group.
				if (group != null && group.TileControl == _tc)
				{
					if (tile != null)
					{
						// manage Tile selection
						_selection.Add(tile);
						// comps.Count counts every selected component, not just tiles; a tile
						// selected together with a button gives 2, so it is marked with a false
						// second flag and no tile becomes active.
						if (comps.Count > 1)
						{
							invalidate |= tile.SetDesignerSelected(true, false);
						}
						else
						{
							// With exactly one component selected, the second flag is the inverse
							// of AutomaticLayout, and this tile becomes the one the smart tag
							// describes.
							invalidate |= tile.SetDesignerSelected(true, !_tc.AutomaticLayout);
							_activeTile = tile; // single tile is selected
						}
					}
					else
					{
						// manage Group selection
						_selection.Add(group);
						invalidate |= group.SetDesignerSelected(true);
						// A group is marked whether or not others are selected, but it becomes
						// active only when it is the sole selected component.
						if (comps.Count == 1)
						{
							_activeGroup = group; // single group is selected
						}
					}
				}
			}

			// Placeholders replace the clipboard and z-order commands while a tile or group is
			// selected. For any other selection the host commands are restored, but only if the
			// placeholders were ever created.
			if (notClear)
			{
				RevokeStdCommands();
			}
			else
			{
				if (_newDeleteCommand != null)
				{
					AddStdCommands();
				}
			}

			if (invalidate)
				_tc.Invalidate();
		}

		#endregion

		#region public properties

		/// <summary>
		/// Lists the sited image list, templates, groups, and tiles of sited groups, which the
		/// framework treats as belonging with the control in operations such as copy and delete. A
		/// sited tile inside an unsited group is not listed.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList comps = new ArrayList();
				ImageList il = _tc.ImageList;
				if (il != null && il.Site != null)
				{
					comps.Add(il);
				}
				foreach (Template temp in _tc.Templates)
				{
					if (temp.Site != null)
					{
						comps.Add(temp);
					}
				}
				foreach (Group group in _tc.Groups)
				{
					if (group.Site != null)
					{
						comps.Add(group);
						foreach (Tile tile in group.Tiles)
						{
							if (tile.Site != null)
							{
								comps.Add(tile);
							}
						}
					}
				}
				return comps;
			}
		}

		/// <summary>
		/// Adds a design-only, non-serialised AutoPopupSmartTag property described on the designer
		/// type. It is added only when the designer is fully hooked up (_ss set), because that flag
		/// has no effect otherwise.
		/// </summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);
			if (_ss != null)
			{
				// property is used to control on/off showing the smart tag popup menu
				props["AutoPopupSmartTag"] = TypeDescriptor.CreateProperty(this.GetType(), "AutoPopupSmartTag", typeof(bool),
					CategoryAttribute.Design,
					DesignOnlyAttribute.Yes,
					new DefaultValueAttribute(true),
					new DescriptionAttribute(DesignStrings.AutoPopupSmartTag),
					new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
					);
			}
		}

		/// <summary>
		/// Defaults to true; read by CanShowSmartTag to decide whether the control may pop the
		/// smart tag up on its own.
		/// </summary>
		private bool _autoPopupSmartTag = true;
		public bool AutoPopupSmartTag
		{
			get { return _autoPopupSmartTag; }
			set { _autoPopupSmartTag = value; }
		}

		#endregion

		/// <summary>
		/// Returns true whenever a control is attached, so clicks anywhere on it go to the control
		/// itself, which lets it handle tile and group clicks at design time.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			return _tc != null || base.GetHitTest(point);
		}

		public override bool CanParent(Control control)
		{
			// no controls should be dragged onto C1TileControl
			return false;
		}

		/// <summary>
		/// Instead of creating the dropped toolbox item inside the tile control, it asks the
		/// parent's designer to create it there and returns null. If the parent has no
		/// ParentControlDesigner, nothing is created.
		/// </summary>
		protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			// do not allow to drop control into C1TileControl but allow to drop into parent
			Control parent = _tc.Parent;
			if (parent != null && _dh != null)
			{
				ParentControlDesigner pcd = _dh.GetDesigner(parent) as ParentControlDesigner;
				if (pcd != null)
				{
					ParentControlDesigner.InvokeCreateTool(pcd, tool);
				}
			}
			return null;
		}

		#region ActionLists

		/// <summary>
		/// The tiles and groups currently marked as designer-selected, all belonging to this
		/// control; the selection handler unmarks them and rebuilds the list on each change.
		/// </summary>
		private List<IComponent> _selection = new List<IComponent>();

		/// <summary>
		/// Smart-tag list for the control. Each GetSortedActionItems call captures the designer's
		/// active tile and group, and the properties and methods below act on those captured
		/// values. The item names must match member names here, because the action service binds
		/// them by name. Most setters go through PropertyDescriptor.SetValue, which raises
		/// component change notifications for the sited object; TileGroup, TileIndex and GroupIndex
		/// assign directly.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
		internal class TileControlActionList : DesignerActionList
		{
			private TileControlDesigner _designer;
			private C1TileControl _tc;
			private Tile _activeTile;
			private Group _activeGroup;

			/// <summary>
			/// The control is passed as the list's component, so the action service shows these
			/// items on the control's smart tag.
			/// </summary>
			internal TileControlActionList(TileControlDesigner designer) : base(designer._tc) 
			{
				_designer = designer;
				_tc = designer._tc;
			}

			internal C1TileControl TileControl
			{
				get { return _tc; }
			}

			/// <summary>
			/// Builds one of three item sets: tile properties and actions when a tile is active,
			/// group ones when a group is active, and control-wide ones otherwise. In the control
			/// set, Dock None offers docking and Dock Fill offers undocking; any other Dock value,
			/// such as Top, offers neither.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				_activeTile = _designer.ActiveTile;
				_activeGroup = _designer.ActiveGroup;
				if (_activeTile != null)
				{
					// Tile Header
					items.Add(new DesignerActionHeaderItem(
						string.Format("{0}:", _activeTile.Name),
						"Header"));
					items.Add(new DesignerActionPropertyItem("Text",
						DesignStrings.Actions.TileText, "View"));
					items.Add(new DesignerActionPropertyItem("ToolTipText",
						DesignStrings.Actions.ToolTipText, "View"));
					items.Add(new DesignerActionPropertyItem("TileGroup",
						DesignStrings.Actions.TileGroup, "View"));
					items.Add(new DesignerActionPropertyItem("TileIndex",
						DesignStrings.Actions.TileIndex, "View"));
					items.Add(new DesignerActionPropertyItem("HorizontalSize",
						DesignStrings.Actions.HorizontalSize, "View"));
					items.Add(new DesignerActionPropertyItem("VerticalSize",
						DesignStrings.Actions.VerticalSize, "View"));
					items.Add(new DesignerActionPropertyItem("Template",
						DesignStrings.Actions.Template, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTemplateElements",
						DesignStrings.Actions.EditTemplateElements, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditSlides",
						DesignStrings.Actions.EditSlides, "View"));
					items.Add(new DesignerActionPropertyItem("ShowSlides",
						DesignStrings.Actions.ShowSlides, "View"));
					items.Add(new DesignerActionMethodItem(this, "SelectGroup",
						DesignStrings.Actions.SelectGroup, "Design"));
					items.Add(new DesignerActionMethodItem(this, "SelectControl",
						DesignStrings.Actions.SelectC1TileControl, "Design"));
				}
				else if (_activeGroup != null)
				{
					// Group Header
					items.Add(new DesignerActionHeaderItem(
						string.Format("{0}:", _activeGroup.Name),
						"Header"));
					items.Add(new DesignerActionPropertyItem("Text",
						DesignStrings.Actions.GroupText, "View"));
					items.Add(new DesignerActionPropertyItem("GroupIndex",
						DesignStrings.Actions.GroupIndex, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTiles",
						DesignStrings.Actions.EditTiles, "View", true));
					items.Add(new DesignerActionMethodItem(this, "SelectControl",
						DesignStrings.Actions.SelectC1TileControl, "Design"));
				}
				else
				{
					items.Add(new DesignerActionPropertyItem("Text",
						DesignStrings.Actions.Text, "View"));
					items.Add(new DesignerActionMethodItem(this, "EditTemplates",
						DesignStrings.Actions.EditTemplates, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateElements",
						DesignStrings.Actions.EditDefaultTemplateElements, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditDefaultTemplateSlides",
						DesignStrings.Actions.EditDefaultTemplateSlides, "View", true));
					items.Add(new DesignerActionMethodItem(this, "EditGroups",
						DesignStrings.Actions.EditGroups, "View", true));
					items.Add(new DesignerActionPropertyItem("AllowChecking",
						DesignStrings.Actions.AllowChecking, "View"));
					items.Add(new DesignerActionPropertyItem("AllowRearranging",
						DesignStrings.Actions.AllowRearranging, "View"));
					items.Add(new DesignerActionPropertyItem("AutomaticLayout",
						DesignStrings.Actions.AutomaticLayout, "View"));
					items.Add(new DesignerActionPropertyItem("PassthroughNavigation",
						DesignStrings.Actions.PassthroughNavigation, "View"));
					items.Add(new DesignerActionPropertyItem("VerticalOrientation",
						DesignStrings.Actions.VerticalOrientation, "View"));
					items.Add(new DesignerActionMethodItem(this, "LoadXml",
						DesignStrings.Actions.LoadFromXMLFile, "XML", true));
					items.Add(new DesignerActionMethodItem(this, "SaveXml",
						DesignStrings.Actions.SaveAsXMLFile, "XML", true));
					if (_tc.Dock == System.Windows.Forms.DockStyle.None)
						items.Add(new DesignerActionMethodItem(this, "DockInParent",
							DesignStrings.Actions.DockInParentContainer, "Design"));
					else if (_tc.Dock == DockStyle.Fill)
						items.Add(new DesignerActionMethodItem(this, "UndockInParent",
							DesignStrings.Actions.UndockInParentContainer, "Design"));
					items.Add(new DesignerActionMethodItem(this, "ShowAboutBox",
						DesignStrings.Actions.AboutC1TileControl, "Design", true));
					items.Add(new DesignerActionPropertyItem("AutoPopupSmartTag",
						DesignStrings.Actions.AutoPopupSmartTag, "Design"));
				}
				return items;
			}

			#region properties

			/// <summary>
			/// Follows the same priority as GetSortedActionItems: the active tile first, then the
			/// active group, then the control.
			/// </summary>
			public string Text
			{
				set
				{
					object oInstance;
					if (_activeTile != null)
						oInstance = _activeTile;
					else if (_activeGroup != null)
						oInstance = _activeGroup;
					else
						oInstance = _tc;

					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("Text", false);
					if (pd != null)
						pd.SetValue(oInstance, value);
				}
				get
				{
					if (_activeTile != null)
						return _activeTile.Text;
					else if (_activeGroup != null)
						return _activeGroup.Text;
					return _tc.Text;
				}
			}

			/// <summary>
			/// Only meaningful with an active tile; the getter gives an empty string and the setter
			/// does nothing otherwise.
			/// </summary>
			public string ToolTipText
			{
				set
				{
					if (_activeTile != null)
					{
						object oInstance = _activeTile;
						PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("ToolTipText", false);
						if (pd != null)
							pd.SetValue(oInstance, value);
					}
				}
				get
				{
					if (_activeTile != null)
						return _activeTile.ToolTipText;
					return String.Empty;
				}
			}

			/// <summary>
			/// GroupRefConverter fills the drop-down with the control's groups; assigning one moves
			/// the active tile into that group.
			/// </summary>
			[TypeConverterAttribute(typeof(TileControlDesigner.GroupRefConverter))]
			public Group TileGroup
			{
				get 
				{
					if (_activeTile != null)
						return _activeTile.Group;
					return null;
				}
				set
				{
					if (_activeTile != null)
						_activeTile.Group = value;
				}
			}

			/// <summary>
			/// Reads 0 when no tile is active; the value is passed straight to the tile's Index.
			/// </summary>
			public int TileIndex
			{
				get
				{
					if (_activeTile != null)
						return _activeTile.Index;
					return 0;
				}
				set
				{
					if (_activeTile != null)
						_activeTile.Index = value;
				}
			}

			/// <summary>
			/// After a successful set, ScrollToTile is called with the resized tile; nothing
			/// happens if the descriptor is not found.
			/// </summary>
			public int HorizontalSize
			{
				get
				{
					if (_activeTile != null)
						return _activeTile.HorizontalSize;
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						object oInstance = _activeTile;
						PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("HorizontalSize", false);
						if (pd != null)
						{
							pd.SetValue(oInstance, value);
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
						return _activeTile.VerticalSize;
					return 0;
				}
				set
				{
					if (_activeTile != null)
					{
						object oInstance = _activeTile;
						PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("VerticalSize", false);
						if (pd != null)
						{
							pd.SetValue(oInstance, value);
							_tc.ScrollToTile(_activeTile, false);
						}
					}
				}
			}

			/// <summary>
			/// TemplateRefConverter shows a null template as the default-item text and lists null
			/// before the control's templates.
			/// </summary>
			[TypeConverterAttribute(typeof(TileControlDesigner.TemplateRefConverter))]
			public Template Template
			{
				get
				{
					if (_activeTile != null)
						return _activeTile.Template;
					return null;
				}
				set
				{
					if (_activeTile != null)
					{
						object oInstance = _activeTile;
						PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("Template", false);
						if (pd != null)
							pd.SetValue(oInstance, value);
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
			
			/// <summary>
			/// Reads false when no tile is active.
			/// </summary>
			public bool ShowSlides
			{
				get
				{
					return (_activeTile != null && _activeTile.ShowSlides);
				}
				set
				{
					if (_activeTile != null)
					{
						object oInstance = _activeTile;
						PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("ShowSlides", false);
						if (pd != null)
							pd.SetValue(oInstance, value);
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

			/// <summary>
			/// Reads 0 when no group is active; the value is passed straight to the group's Index.
			/// </summary>
			public int GroupIndex
			{
				get
				{
					if (_activeGroup != null)
						return _activeGroup.Index;
					return 0;
				}
				set
				{
					if (_activeGroup != null)
						_activeGroup.Index = value;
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

			/// <summary>
			/// AllowChecking, AllowRearranging, AutomaticLayout and PassthroughNavigation set the
			/// control's property of the same name through its descriptor and read it directly.
			/// </summary>
			public bool AllowChecking
			{
				set
				{
					object oInstance = _tc;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("AllowChecking", false);
					if (pd != null)
						pd.SetValue(oInstance, value);
				}
				get { return _tc.AllowChecking; }
			}

			public bool AllowRearranging
			{
				set
				{
					object oInstance = _tc;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("AllowRearranging", false);
					if (pd != null)
						pd.SetValue(oInstance, value);
				}
				get { return _tc.AllowRearranging; }
			}

			public bool AutomaticLayout
			{
				set
				{
					object oInstance = _tc;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("AutomaticLayout", false);
					if (pd != null)
						pd.SetValue(oInstance, value);
				}
				get { return _tc.AutomaticLayout; }
			}

			public bool PassthroughNavigation
			{
				set
				{
					object oInstance = _tc;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("PassthroughNavigation", false);
					if (pd != null)
						pd.SetValue(oInstance, value);
				}
				get { return _tc.PassthroughNavigation; }
			}

			/// <summary>
			/// Exposes the Orientation enum as a check box: true writes Vertical and false writes
			/// Horizontal, and the getter is true only for Vertical.
			/// </summary>
			public bool VerticalOrientation
			{
				set
				{
					object oInstance = _tc;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("Orientation", false);
					if (pd != null)
						pd.SetValue(oInstance, value ? LayoutOrientation.Vertical : LayoutOrientation.Horizontal);
				}
				get
				{
					return _tc.Orientation == LayoutOrientation.Vertical;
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
			/// Stored on the designer rather than the control, so no change notification is raised
			/// and nothing is serialised.
			/// </summary>
			public bool AutoPopupSmartTag
			{
				set
				{
					_designer.AutoPopupSmartTag = value;
				}
				get { return _designer.AutoPopupSmartTag; }
			}

			/// <summary>
			/// Sets Dock to Fill through the descriptor; UndockInParent below sets it back to None.
			/// </summary>
			public void DockInParent()
			{
				object oInstance = _tc;
				PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("Dock", false);
				if (pd != null)
					pd.SetValue(oInstance, DockStyle.Fill);
			}

			public void UndockInParent()
			{
				object oInstance = _tc;
				PropertyDescriptor pd = TypeDescriptor.GetProperties(oInstance).Find("Dock", false);
				if (pd != null)
					pd.SetValue(oInstance, DockStyle.None);
			}

			public void ShowAboutBox()
			{
				_designer.ShowAboutBox();
			}

			#endregion
		}

		/// <summary>
		/// Lets the TileGroup item show a drop-down of groups. With a context instance that is the
		/// action list, the values are every group of that control; with any other non-null
		/// instance the list is empty. Without a context, the base reference lookup is used.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
		internal class GroupRefConverter : ReferenceConverter
		{
			public GroupRefConverter() : base(typeof(Group))
			{
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Reporting properties as supported lets the selected group be expanded to show its
			/// own properties.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}

			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (context != null && context.Instance != null)
				{
					ArrayList comps = new ArrayList();
					TileControlActionList list = context.Instance as TileControlActionList;
					if (list != null && list.TileControl != null)
					{
						// all kinds of Groups may be retrieved
						comps.AddRange(list.TileControl.Groups);
					}
					return new TypeConverter.StandardValuesCollection(comps);
				}
				return base.GetStandardValues(context);
			}
		}

		/// <summary>
		/// Same as GroupRefConverter for templates, but it also maps null, meaning the tile uses
		/// DefaultTemplate, to and from the default-item display text.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
		internal class TemplateRefConverter : ReferenceConverter
		{
			private static readonly string DefaultTemplateText = DesignStrings.DefaultItem;

			public TemplateRefConverter() : base(typeof(Template))
			{
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				// Input is trimmed before comparison, so the default-item text with surrounding
				// spaces still yields null.
				if (value is string && ((string)value).Trim() == DefaultTemplateText)
					return null;
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (value == null && destinationType == typeof(string))
					return DefaultTemplateText;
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

			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (context != null && context.Instance != null)
				{
					ArrayList comps = new ArrayList();
					// Null goes first, so the default entry heads the drop-down ahead of the
					// control's own templates.
					comps.Add(null);
					TileControlActionList list = context.Instance as TileControlActionList;
					if (list != null && list.TileControl != null)
					{
						// all kinds of Templates may be retrieved
						comps.AddRange(list.TileControl.Templates);
					}
					return new TypeConverter.StandardValuesCollection(comps);
				}
				return base.GetStandardValues(context);
			}
		}

		/// <summary>
		/// A new action list is built on each call, with the tile-control list ahead of the base
		/// lists.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection coll = new DesignerActionListCollection();
				coll.Add(new TileControlActionList(this));
				coll.AddRange(base.ActionLists);
				return coll;
			}
		}

		#endregion

		#region ITileControlDesigner

		public Tile ActiveTile
		{
			get
			{
				return _activeTile;
			}
		}

		public Group ActiveGroup
		{
			get
			{
				return _activeGroup;
			}
		}

		/// <summary>
		/// True only when a single tile or group is active, auto pop-up is on, and the smart-tag
		/// service was found.
		/// </summary>
		bool ITileControlDesigner.CanShowSmartTag
		{
			get
			{
				return (
					(_activeTile != null || _activeGroup != null)
					&& _autoPopupSmartTag && _actionUIService != null
					);
			}
		}

		/// <summary>
		/// Uses _actionUIService without a null check; CanShowSmartTag is the member that checks
		/// it.
		/// </summary>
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

		// selects group/control
		void ITileControlDesigner.SelectComponent(Component item)
		{
			// SelectionTypes.Auto lets the selection service combine the new selection with the
			// old one according to the modifier keys, unlike the Replace used by the actions
			// below.
			_ss.SetSelectedComponents(new IComponent[] { item }, SelectionTypes.Auto);
		}

		void ITileControlDesigner.ShowContextMenu()
		{
			Point p = Control.MousePosition;
			// The control itself becomes the selection, so the selection handler clears the active
			// tile and group and restores the host commands before the menu appears at the mouse
			// position.
			_ss.SetSelectedComponents(new IComponent[] { _tc }, SelectionTypes.Replace);
			_menuService.ShowContextMenu(MenuCommands.SelectionMenu, p.X, p.Y);
		}

		void ITileControlDesigner.DoDefaultAction(Tile tile)
		{
			// Hides the smart tag, then delegates to the tile's own designer; this requires the
			// host to have a designer for the tile.
			_actionUIService.HideUI(_tc);
			_dh.GetDesigner(tile).DoDefaultAction();
		}

		#endregion

		#region actions

		/// <summary>
		/// Replaces the selection with the active tile's group. The selection handler then makes
		/// that group active and hides the smart tag, so ShowUI is called afterwards to reopen it
		/// with the group items, and the control scrolls to the group.
		/// </summary>
		private void SelectGroup()
		{
			if (_ss != null && _activeTile != null)
			{
				Group group = _activeTile.Group;

				// unite this action with selection changed behavior
				_ss.SetSelectedComponents(new IComponent[] { group }, SelectionTypes.Replace);
				_actionUIService.ShowUI(_tc);

				// scroll to the tile group
				_tc.ScrollToGroup(group, false);
			}
		}

		/// <summary>
		/// Selecting the control clears the active tile and group, so the reopened smart tag shows
		/// the control-wide items.
		/// </summary>
		private void SelectControl()
		{
			if (_ss != null)
			{
				// unite this action with selection changed behavior
				_ss.SetSelectedComponents(new IComponent[] { _tc }, SelectionTypes.Replace);
				_actionUIService.ShowUI(_tc);
			}
		}

		/// <summary>
		/// All edit actions follow the same steps: find the collection property's descriptor, store
		/// it in _pd and its owner in _instance, hide the smart tag, then open the descriptor's
		/// CollectionEditor with this designer as both context and service provider. _pd and
		/// _instance must be set before EditValue, because the editor reads them back through
		/// ITypeDescriptorContext during the edit.
		/// </summary>
		private void EditTemplateElements()
		{
			if (_activeTile != null)
			{
				// retrieve template for tile (or DefaultTemplate)
				Template temp = _activeTile.Template;
				// A tile without its own template is rendered with DefaultTemplate, so that is the
				// one edited.
				if (temp == null)
					temp = _tc.DefaultTemplate;

				// algorithm to invoke collection designer
				_pd = TypeDescriptor.GetProperties(temp).Find("Elements", false);
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = temp;
					ce.EditValue(this, this, temp.Elements);
				}
			}
		}

		private void EditSlides()
		{
			if (_activeTile != null)
			{
				// retrieve template for tile (or DefaultTemplate)
				Template temp = _activeTile.Template;
				if (temp == null)
					temp = _tc.DefaultTemplate;

				// algorithm to invoke collection designer
				_pd = TypeDescriptor.GetProperties(temp).Find("Slides", false);
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = temp;
					ce.EditValue(this, this, temp.Slides);
				}
			}
		}

		/// <summary>
		/// Edits the control's Templates collection, with the control as the instance whose change
		/// is reported.
		/// </summary>
		private void EditTemplates()
		{
			_pd = TypeDescriptor.GetProperties(_tc).Find("Templates", false);
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = _tc;
				ce.EditValue(this, this, _tc.Templates);
			}
		}

		private void EditDefaultTemplateElements()
		{
			Template temp = _tc.DefaultTemplate;
			_pd = TypeDescriptor.GetProperties(temp).Find("Elements", false);
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = temp;
				ce.EditValue(this, this, temp.Elements);
			}
		}

		private void EditDefaultTemplateSlides()
		{
			Template temp = _tc.DefaultTemplate;
			_pd = TypeDescriptor.GetProperties(temp).Find("Slides", false);
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = temp;
				ce.EditValue(this, this, temp.Slides);
			}
		}

		/// <summary>
		/// Edits the control's Groups collection, with the control as the instance whose change is
		/// reported.
		/// </summary>
		private void EditGroups()
		{
			_pd = TypeDescriptor.GetProperties(_tc).Find("Groups", false);
			if (_pd != null)
			{
				if (_actionUIService != null)
				{
					_actionUIService.HideUI(_tc);
				}
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				_instance = _tc;
				ce.EditValue(this, this, _tc.Groups);
			}
		}

		/// <summary>
		/// Edits the active group's tiles, with the group as the instance whose change is reported;
		/// nothing happens without an active group.
		/// </summary>
		private void EditTiles()
		{
			Group group = _activeGroup;
			if (group != null)
			{
				_pd = TypeDescriptor.GetProperties(group).Find("Tiles", false);
				if (_pd != null)
				{
					if (_actionUIService != null)
					{
						_actionUIService.HideUI(_tc);
					}
					CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					_instance = group;
					ce.EditValue(this, this, group.Tiles);
				}
			}
		}

		/// <summary>
		/// Any exception from loading is shown in a message box titled like the dialog, so a bad
		/// file does not escape into the designer.
		/// </summary>
		private void LoadXml()
		{
			if (_actionUIService != null)
				_actionUIService.HideUI(_tc);

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = DesignStrings.FileNamePattern;
				dlg.Title = DesignStrings.Actions.LoadFromXMLFile;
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

		/// <summary>
		/// Offers "tilecontrol.xml" as the default file name; the chosen path goes straight to the
		/// control's SaveXml.
		/// </summary>
		private void SaveXml()
		{
			if (_actionUIService != null)
				_actionUIService.HideUI(_tc);

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.FileName = "tilecontrol";
				dlg.Filter = DesignStrings.FileNamePattern;
				dlg.Title = DesignStrings.Actions.SaveAsXMLFile;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_tc.SaveXml(dlg.FileName);
				}
			}
		}

		private void ShowAboutBox()
		{
			if (_actionUIService != null)
				_actionUIService.HideUI(_tc);

			_tc.ShowAboutBox();
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Answers IWindowsFormsEditorService with this designer, so the collection editor shows
		/// its dialog through ShowDialog below. Other services come from the control's site, and
		/// null is returned when the control is unsited.
		/// </summary>
		object System.IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}

			ISite s = _tc.Site;
			if (s != null)
			{
				return s.GetService(serviceType);
			}
			return null;
		}

		#endregion

		#region ITypeDescriptorContext

		/// <summary>
		/// Null when the control has no site; otherwise the site's container.
		/// </summary>
		IContainer System.ComponentModel.ITypeDescriptorContext.Container
		{
			get
			{
				ISite s = _tc.Site;
				if (s == null)
				{
					return null;
				}
				return s.Container;
			}
		}

		/// <summary>
		/// Null until an edit action has run; afterwards it is the owner of the last edited
		/// collection.
		/// </summary>
		object ITypeDescriptorContext.Instance
		{
			get
			{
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

		/// <summary>
		/// Returns true only if the change service exists and accepts the change. An
		/// InvalidOperationException from it is shown through DisplayError and yields false, which
		/// tells the editor the change may not go ahead. The service is requested through the
		/// designer's own GetService.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService icc = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			bool flag = false;
			if (icc != null)
			{
				try
				{
					icc.OnComponentChanging(_instance, _pd);
					flag = true;
				}
				catch (InvalidOperationException ex)
				{
					base.DisplayError(ex);
				}
			}
			return flag;
		}
		
		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService icc = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if (icc != null)
			{
				// Old and new values are passed as null; only the component and the property are
				// reported.
				icc.OnComponentChanged(_instance, _pd, null, null);
			}
		}
		
		#endregion

		#region IWindowsFormsEditorService

		/// <summary>
		/// Drop-down requests have no effect here; the collection editors opened by this designer
		/// use ShowDialog instead.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		/// <summary>
		/// Shows the editor's dialog modally with no owner window and returns its result to the
		/// editor.
		/// </summary>
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion
	}
}
