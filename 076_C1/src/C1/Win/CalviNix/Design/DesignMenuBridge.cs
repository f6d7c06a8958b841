/*
 * While a bar component (any IBarHost, CalviNixLink or CalviNix) is the primary selection in a
 * designer, replaces the designer's eight arrow-key move and nudge commands with its own, so those
 * keys walk and expand menu links instead of moving components. Selection events drive
 * InstallCommands and RestoreCommands. The originals are captured once with FindCommand and
 * re-added on restore, and _commandsInstalled makes repeated calls harmless. The instance
 * registers itself as a designer-host service. When no bar component remains in the container, the
 * registered instance restores the commands, releases its subscriptions and is removed from the
 * host.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
    /// <summary>
    /// Stays active as long as it is registered and subscribed; Release makes it inert by unhooking
    /// every event and dropping both command lists.
    /// </summary>
    internal class DesignMenuBridge
    {
        /// <summary>
        /// True between an InstallCommands and the next RestoreCommands. Both methods check it, so
        /// repeated selection events neither add nor remove the same commands twice.
        /// </summary>
        private bool _commandsInstalled;
        private IDesignerHost _designerHost;
        private IMenuCommandService _menuCommandService;
        /// <summary>
        /// The eight replacement commands, all routed to OnKeyCommand. They are built on the first
        /// install and reused afterwards.
        /// </summary>
        private ArrayList _keyCommands;
        /// <summary>
        /// The designer's original commands, in the same order as _keyCommands. An entry is null
        /// where the service had no command for that ID.
        /// </summary>
        private ArrayList _savedCommands;
        private IServiceProvider _serviceProvider;
        private ISelectionService _selectionService;
        private IComponentChangeService _componentChangeService;

        public DesignMenuBridge(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _selectionService = (ISelectionService)serviceProvider.GetService(typeof(ISelectionService));
            _designerHost = (IDesignerHost)_serviceProvider.GetService(typeof(IDesignerHost));
            if (_selectionService != null)
            {
                // Either event can restore the originals, but only SelectionChanged installs the
                // replacements.
                _selectionService.SelectionChanging += new EventHandler(OnSelectionChanging);
                _selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
            }
            if (_designerHost != null)
                ((IServiceContainer)_designerHost).AddService(typeof(DesignMenuBridge), this);

            _componentChangeService = (IComponentChangeService)_designerHost.GetService(typeof(IComponentChangeService));
            if (_componentChangeService != null)
                _componentChangeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
        }

        private IMenuCommandService MenuCommandService
        {
            get
            {
                // A null result is not cached, so the lookup is retried on each access until a
                // service appears.
                if (_menuCommandService == null)
                    _menuCommandService = (IMenuCommandService)_serviceProvider.GetService(typeof(IMenuCommandService));
                return _menuCommandService;
            }
        }

        private static bool IsBarComponent(object component)
        {
            return component is IBarHost || component is CalviNixLink || component is CalviNix;
        }

        private void OnSelectionChanging(object sender, EventArgs e)
        {
            // Restores when the primary selection at this moment is not a bar component. If it is
            // one, the commands stay as they are until SelectionChanged decides.
            Component selected = _selectionService.PrimarySelection as Component;
            if (!IsBarComponent(selected))
                RestoreCommands();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            Component selected = _selectionService.PrimarySelection as Component;
            if (IsBarComponent(selected))
            {
                InstallCommands();
                return;
            }
            RestoreCommands();
        }

        private void OnComponentRemoved(object sender, ComponentEventArgs e)
        {
            bool hasBarComponents = false;
            // Scans the whole container after every removal; a single remaining bar component is
            // enough to keep the commands in place.
            foreach (IComponent component in _designerHost.Container.Components)
            {
                if (IsBarComponent(component))
                {
                    hasBarComponents = true;
                    break;
                }
            }

            if (!hasBarComponents)
            {
                // Fetches the registered bridge rather than using this instance. Release then
                // unhooks its events and clears its lists, and the service entry is removed, so it
                // stops reacting to selection changes.
                DesignMenuBridge bridge = (DesignMenuBridge)_serviceProvider.GetService(typeof(DesignMenuBridge));
                if (bridge != null)
                {
                    bridge.RestoreCommands();
                    bridge.Release();
                    ((IServiceContainer)_designerHost).RemoveService(typeof(DesignMenuBridge));
                }
            }
        }

        private void InstallCommands()
        {
            IMenuCommandService service = MenuCommandService;
            if (service == null || _commandsInstalled)
                return;

            // The originals are captured only on the first install, before anything is removed, so
            // every later install removes the same saved objects.
            if (_savedCommands == null)
                SaveOriginalCommands();

            // The originals are removed first because the service rejects a second command for an
            // ID it already holds.
            foreach (MenuCommand command in _savedCommands)
            {
                if (command != null)
                    service.RemoveCommand(command);
            }

            if (_keyCommands == null)
                CreateKeyCommands();

            // Any exception from AddCommand is swallowed and the flag is still set, so
            // RestoreCommands will later undo the install as usual.
            try
            {
                foreach (MenuCommand command in _keyCommands)
                {
                    if (command != null)
                        service.AddCommand(command);
                }
            }
            catch
            {
            }
            _commandsInstalled = true;
        }

        private void RestoreCommands()
        {
            IMenuCommandService service = MenuCommandService;
            if (service == null || !_commandsInstalled)
                return;

            // Reverses InstallCommands: the bridge's commands leave before the originals return,
            // so one command at a time holds each ID. Null saved entries are skipped.
            if (_keyCommands != null)
            {
                foreach (MenuCommand command in _keyCommands)
                    service.RemoveCommand(command);
            }

            if (_savedCommands != null)
            {
                foreach (MenuCommand command in _savedCommands)
                {
                    if (command != null)
                        service.AddCommand(command);
                }
            }
            _commandsInstalled = false;
        }

        private void Release()
        {
            IMenuCommandService service = MenuCommandService;
            // Commands are taken out of the service only while installed; otherwise the originals
            // are already in place.
            if (service != null && _commandsInstalled && _keyCommands != null)
            {
                foreach (MenuCommand command in _keyCommands)
                    service.RemoveCommand(command);
            }

            if (_keyCommands != null)
            {
                _keyCommands.Clear();
                _keyCommands = null;
            }

            if (_savedCommands != null)
            {
                _savedCommands.Clear();
                _savedCommands = null;
            }

            // Removing handlers built from the same methods works because delegates with the same
            // target and method compare equal.
            if (_selectionService != null)
            {
                _selectionService.SelectionChanging -= new EventHandler(OnSelectionChanging);
                _selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
                _selectionService = null;
            }

            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
                _componentChangeService = null;
            }

            _serviceProvider = null;
            _menuCommandService = null;
        }

        private void CreateKeyCommands()
        {
            if (_keyCommands == null)
                _keyCommands = new ArrayList();

            // The Move and Nudge variants of each direction share one handler; OnKeyCommand tells
            // them apart by CommandID.
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyMoveUp));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyMoveDown));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyMoveLeft));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyMoveRight));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyNudgeUp));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyNudgeDown));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyNudgeLeft));
            _keyCommands.Add(new MenuCommand(new EventHandler(OnKeyCommand), MenuCommands.KeyNudgeRight));
        }

        private void SaveOriginalCommands()
        {
            if (_savedCommands == null)
                _savedCommands = new ArrayList();

            IMenuCommandService service = MenuCommandService;
            // If the service is unavailable the list stays empty but non-null, so the capture is
            // never attempted again.
            if (service != null)
            {
                // The order matches CreateKeyCommands. FindCommand yields null for an ID the
                // designer does not define.
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyMoveUp));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyMoveDown));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyMoveLeft));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyMoveRight));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyNudgeUp));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyNudgeDown));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyNudgeLeft));
                _savedCommands.Add(service.FindCommand(MenuCommands.KeyNudgeRight));
            }
        }

        /// <summary>
        /// Returns the selected link directly. If a CalviNix is selected instead, it returns the
        /// first link in its LinkStack that the link's owner bar controller holds as SelectedLink.
        /// Returns null when neither applies.
        /// </summary>
        private CalviNixLink GetSelectedLink()
        {
            CalviNixLink link = _selectionService.PrimarySelection as CalviNixLink;
            if (link == null)
            {
                CalviNix command = _selectionService.PrimarySelection as CalviNix;
                if (command != null)
                {
                    foreach (CalviNixLink candidate in command.LinkStack)
                    {
                        // The object casts force a reference comparison between the controller's
                        // selected link and the candidate.
                        if (candidate.OwnerBar != null && (object)candidate.OwnerBar.BarAddIn.SelectedLink == (object)candidate)
                        {
                            link = candidate;
                            break;
                        }
                    }
                }
            }
            return link;
        }

        private void OnKeyCommand(object sender, EventArgs e)
        {
            // Does nothing unless the designed root is a Control and the primary selection is not
            // a Control.
            if (_selectionService == null || _designerHost == null || !(_designerHost.RootComponent is Control))
                return;

            Control selectedControl = _selectionService.PrimarySelection as Control;
            if (selectedControl != null)
                return;

            CalviNixLink link = GetSelectedLink();
            // Service links and links without an owner bar are left untouched.
            if (link == null || link.IsServiceLink || link.OwnerBar == null)
                return;

            CalviNixLink target = link;
            MenuCommand command = (MenuCommand)sender;
            // Move and Nudge keys of one direction behave alike. Right calls ExpandPrevious, Left
            // calls CollapsePrevious, Down calls ExpandNext and Up calls CollapseOrBack, each on
            // the owning bar's controller. For example, Down on a selected link selects whatever
            // ExpandNext returns.
            if (command.CommandID.Equals(MenuCommands.KeyMoveRight) || command.CommandID.Equals(MenuCommands.KeyNudgeRight))
                target = link.OwnerBar.BarAddIn.ExpandPrevious();
            else if (command.CommandID.Equals(MenuCommands.KeyMoveLeft) || command.CommandID.Equals(MenuCommands.KeyNudgeLeft))
                target = link.OwnerBar.BarAddIn.CollapsePrevious();
            else if (command.CommandID.Equals(MenuCommands.KeyMoveDown) || command.CommandID.Equals(MenuCommands.KeyNudgeDown))
                target = link.OwnerBar.BarAddIn.ExpandNext();
            else if (command.CommandID.Equals(MenuCommands.KeyMoveUp) || command.CommandID.Equals(MenuCommands.KeyNudgeUp))
                target = link.OwnerBar.BarAddIn.CollapseOrBack();

            // If no ID matched, target is still the original link and it is simply re-selected.
            SelectLink(target);
        }

        private void SelectLink(object link)
        {
            if (_selectionService != null)
            {
                // Anything that is not a CalviNixLink, including a null from the controller,
                // clears the selection instead.
                if (link is CalviNixLink)
                {
                    _selectionService.SetSelectedComponents(new object[] { link }, SelectionTypes.Replace);
                    return;
                }
                _selectionService.SetSelectedComponents(null, SelectionTypes.Replace);
            }
        }
    }
}
