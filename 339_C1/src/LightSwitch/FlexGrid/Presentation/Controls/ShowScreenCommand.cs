/*
 * Opens a LightSwitch screen for an entity when the command runs. It looks in the application
 * model for the screen named in the settings, reads that setting's parameter mappings, and takes
 * the mapped value either from the entity's own property or from a property of an entity it
 * navigates to. With a match, that screen opens with the value as its only argument; otherwise the
 * entity's default screen opens. Either call is queued on the application dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Framework.Client;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Model.Storage;
using Microsoft.LightSwitch.Threading;
using Details = Microsoft.LightSwitch.Details;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    public class ShowScreenCommand : ICommand
    {
        /// <summary>
        /// The entity and the settings are fixed at construction. Null settings always lead to the
        /// default screen.
        /// </summary>
        IEntityObject _entity;
        ShowAsLinkSettings _settings;

        public ShowScreenCommand(IEntityObject entity, ShowAsLinkSettings settings)
        {
            _entity = entity;
            _settings = settings;
        }
        /// <summary>
        /// Always true, so the command is never disabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Fills both refs and returns true at the first match, searching screens in model order,
        /// then mappings, then entity properties. With no match, both refs are set to null.
        /// </summary>
        private bool GetScreenParameter(ref IScreenDefinition s, ref object p)
        {
            IClientApplication app = ClientApplicationProvider.Current;
            if (_settings != null)
            {
                IApplicationDefinition model = app.Details.GetModel();
                foreach (IScreenDefinition screen in model.GlobalItems.OfType<IScreenDefinition>())
                {
                    if (screen.Name == _settings.Value)
                    {
                        foreach (IAttribute attr in ((ModelItem)_settings).Attributes)
                        {
                            if (attr is ScreenParameterMapping)
                            {
                                ScreenParameterMapping mapping = (ScreenParameterMapping)attr;
                                foreach (Details.IEntityProperty property in _entity.Details.Properties.All())
                                {
                                    IEntityPropertyDefinition entityProperty = property.GetModel();
                                    // A direct property matches when its model Id ends with the
                                    // mapping's KeyProperty, and its own value becomes the
                                    // parameter.
                                    if (entityProperty.Id.EndsWith(mapping.KeyProperty))
                                    {
                                        s = screen;
                                        p = property.Value;
                                        return true;
                                    }
                                    // For a navigation property whose target type Id starts
                                    // KeyProperty, the key names a property on the related entity.
                                    // That entity's properties are then searched for an exact Id
                                    // match.
                                    if (entityProperty is INavigationPropertyDefinition && mapping.KeyProperty.StartsWith(entityProperty.PropertyType.Id))
                                    {
                                        // Skips the property when no related entity is set; a set
                                        // value is assumed to carry entity details.
                                        IObjectWithDetails details = (IObjectWithDetails)property.Value;
                                        if (details == null)
                                            continue;
                                        IEntityDetails entityDetails = (IEntityDetails)details.Details;
                                        foreach (IEntityProperty ep in entityDetails.Properties.All())
                                        {
                                            if (mapping.KeyProperty == ep.GetModel().Id)
                                            {
                                                s = screen;
                                                p = ep.Value;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            p = null;
            s = null;
            return false;
        }

        public void Execute(object parameter)
        {
            IClientApplication app = ClientApplicationProvider.Current;
            IScreenDefinition screen = null;
            object param = null;
            if (GetScreenParameter(ref screen, ref param))
            {
                object[] args = new object[] { param };
                // BeginInvoke only queues the call, so Execute returns before the screen opens.
                app.Details.Dispatcher.BeginInvoke(() => app.ShowScreen(screen, args));
            }
            else
            {
                app.Details.Dispatcher.BeginInvoke(() => app.ShowDefaultScreen(_entity));
            }
        }
    }
}
