/*
 * Offers a drop-down list of theme names for the Theme property of a MisaVia or a C1Calendar,
 * reached either directly or through their action lists. EditValue gets the editor service, finds
 * the target control from the context instance, refills the shared ListBox through
 * FillScheduleThemes or FillCalendarThemes, and shows it. Picking an item closes the drop-down
 * through _ctl_SelectedIndexChanged. Any entry except the last returns a new theme built from that
 * theme's XML definition. The last entry, Customize, runs a modal theme form between
 * OnComponentChanging and OnComponentChanged, then returns the control's current theme.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.MisaVia;
using SmartAssembly.Attributes;
using System.ComponentModel.Design.Serialization;
using C1.Win.MisaVia.UI;
using System.Resources;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
    #region ThemeEditor

    /// <summary>
    /// Drop-down theme picker shared by MisaVia, C1Calendar and their action lists; the last
    /// list entry opens a theme customizer.
    /// </summary>
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class  BaseThemeEditor : UITypeEditor
    {
        /// <summary>
        /// Static, so every instance shares one editor service. EditValue overwrites it on each
        /// call, and _ctl_SelectedIndexChanged reads it to close the drop-down.
        /// </summary>
        static IWindowsFormsEditorService _edSvc;
        /// <summary>
        /// One list box per editor instance, reused for every edit and cleared before each fill.
        /// </summary>
        ListBox _ctl;

        internal BaseThemeEditor()
        {
            _ctl = new ListBox();
            _ctl.BorderStyle = BorderStyle.None;
            _ctl.Dock = DockStyle.Fill;
            _ctl.Size = new Size(120, 140); //NOTE: this affects prefered size of the dropdown window, that looks more like Form
        }

        /// <summary>
        /// Lets the user resize the drop-down host when the theme list is longer than the list
        /// box's preferred 140-pixel height.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Falls back to the base style, which shows no UI, when the context, its instance or its
        /// property descriptor is null. EditValue dereferences both context.PropertyDescriptor and
        /// context.Instance.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((null == context)//design time we have context
                || (null == context.Instance)
                || (null == context.PropertyDescriptor))
            {
                return base.GetEditStyle(context);
            }
            else
            {
                return UITypeEditorEditStyle.DropDown;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If the provider has no editor service, the method returns null instead of the
            // incoming value.
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_edSvc != null)
            {
                // The branch is chosen by the property's declaring type, not by the instance. An
                // instance that matches neither type allowed in that branch yields null.
                var componentType = context.PropertyDescriptor.ComponentType;
                if (componentType == typeof(MisaVia) || componentType == typeof(MisaViaActionList))
                {
                    //get a ref to schedule component to be modified and extract the actual theme collection.
                    MisaVia sch;
                    if (context.Instance is MisaViaActionList)
                    {
                        sch = ((MisaViaActionList)context.Instance).Scheduler;//designer's called - it has the reference of Schedule
                    }
                    else if (context.Instance is MisaVia)
                    {
                        sch = (MisaVia)context.Instance; //user's called - it should have the reference of Schedule
                    }
                    else
                    {
                        return null;
                    }

                    //Complete the list of available themes
                    _ctl.Items.Clear();
                    // FillScheduleThemes clears the list again itself, so the list is always
                    // rebuilt from scratch.
                    FillScheduleThemes(sch);

                    // The handler is attached only while the list is shown. Selection changes made
                    // by the fill methods, or by later edits, therefore never close a drop-down.
                    _ctl.SelectedIndexChanged += new EventHandler(_ctl_SelectedIndexChanged);
                    // Blocks until the drop-down closes, either through the handler or when the
                    // user clicks away.
                    _edSvc.DropDownControl(_ctl); // show the control
                    _ctl.SelectedIndexChanged -= new EventHandler(_ctl_SelectedIndexChanged);  // if user leaves control without selecting another theme 

                    // A null selection means nothing was picked, and the control's current theme
                    // is returned unchanged.
                    if (_ctl.SelectedItem != null)
                    {
                        // Customize is always added last by the fill method. For example, if the
                        // fill adds six theme names, the list holds seven items and index 6 opens
                        // the customizer.
                        if (_ctl.SelectedIndex == _ctl.Items.Count - 1)
                        {
                            // The customizer opens only if a change service exists and
                            // OnComponentChanging does not throw. Otherwise the theme is left as
                            // it is.
                            IComponentChangeService ics = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                            if (ics == null)
                                return sch.Theme;

                            try
                            {
                                ics.OnComponentChanging(sch, null);
                            }
                            catch
                            { 
                                return sch.Theme;
                            }

                            // This switch happens after OnComponentChanging, so the designer
                            // records it as part of the same change as the customizer's edits.
                            if (sch.VisualStyle != UI.VisualStyle.System)
                            {
                                sch.VisualStyle = UI.VisualStyle.System;                                
                            }                                                       

                            var f = new ScheduleThemeForm(sch);
                            f.InitCaption();
                            f.StartPosition = FormStartPosition.WindowsDefaultLocation;
                            f.ShowDialog();
                            // Raised after the modal form closes, whatever the user did in it. The
                            // method then returns the theme as the form left it.
                            ics.OnComponentChanged(sch, null, null, null);
                        }
                        else 
                        {
                            // Creating a theme from the XML definition returns a new object rather
                            // than the instance that GetTheme returns.
                            return new C1.Win.MisaVia.UI.ScheduleTheme(C1.Win.MisaVia.UI.ScheduleTheme.GetTheme(_ctl.SelectedItem.ToString()).XmlDefinition);
                        }
                    } // _ctl.SelectedItem != null

                    return sch.Theme;
                }
                else if (componentType == typeof(C1Calendar) || componentType == typeof(C1CalendarActionList))
                {
                    // Mirrors the schedule branch, using C1Calendar, its action list,
                    // CalendarThemeForm and CalendarTheme.
                    C1Calendar cal;
                    if (context.Instance is C1CalendarActionList)
                    {
                        cal = ((C1CalendarActionList)context.Instance).Calendar; //designer's called - it has the reference of Calendar
                    }
                    else if (context.Instance is C1Calendar)
                    {
                        cal = (C1Calendar)context.Instance; //user's called - it should have the reference of Calendar
                    }
                    else
                    {
                        return null;
                    }

                    //Complete the list of available themes
                    _ctl.Items.Clear();
                    FillCalendarThemes(cal);

                    _ctl.SelectedIndexChanged += new EventHandler(_ctl_SelectedIndexChanged);
                    _edSvc.DropDownControl(_ctl); // show the control
                    _ctl.SelectedIndexChanged -= new EventHandler(_ctl_SelectedIndexChanged);  // if user leaves control without selecting another theme 

                    if (_ctl.SelectedItem != null)
                    {
                        if (_ctl.SelectedIndex == _ctl.Items.Count - 1)
                        {
                            IComponentChangeService ics = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                            if (ics == null)
                                return cal.Theme;

                            try
                            {
                                ics.OnComponentChanging(cal, null);
                            }
                            catch
                            {
                                return cal.Theme;
                            }

                            if (cal.VisualStyle != UI.VisualStyle.System)
                            {
                                cal.VisualStyle = UI.VisualStyle.System;                                
                            }
               
                            var f = new CalendarThemeForm(cal);
                            f.InitCaption();
                            f.StartPosition = FormStartPosition.WindowsDefaultLocation;
                            f.ShowDialog();
                            ics.OnComponentChanged(cal, null, null, null);
                        }
                        else
                        {
                            return new C1.Win.MisaVia.UI.CalendarTheme(C1.Win.MisaVia.UI.CalendarTheme.GetTheme(_ctl.SelectedItem.ToString()).XmlDefinition);
                        }
                    } // _ctl.SelectedItem != null

                    return cal.Theme;
                }

                // Reached when the property belongs to some other component type.
                return null;
            } //if (_edSvc != null)

            return null;
        }

        /// <summary>
        /// Builds the list in three parts. First come the built-in theme names for each VisualStyle
        /// except System. Next come the registered themes whose VisualStyle is System. Last comes
        /// the Customize entry. Customize must stay last because EditValue treats the last index as
        /// Customize.
        /// </summary>
        void FillScheduleThemes(MisaVia sch)
        {
            _ctl.Items.Clear();
            //fill out en-US themes
            Array enumArray = Enum.GetValues(typeof(VisualStyle));
            foreach (VisualStyle vs in enumArray)
            {
                if (vs != VisualStyle.System)
                {
                    C1.Win.MisaVia.UI.ScheduleTheme theme = C1.Win.MisaVia.UI.ScheduleTheme.GetTheme(vs);
                    _ctl.Items.Add(theme.Name);
                }
            }

            // Complete the list of available themes
            foreach (var theme in UI.ScheduleTheme.Themes.ToList())
            {
                if (((UI.ScheduleTheme)theme).VisualStyle == UI.VisualStyle.System) //We don't need to insert customized theme as well
                {
                    _ctl.Items.Add(theme.Name);
                }
            }

            if (_ctl.FindStringExact(sch.Theme.Name) == -1)
            {
                _ctl.SelectedItem = _ctl.FindStringExact(UI.VisualStyle.System.ToString());
            }
            //Customizing...
            _ctl.Items.Add(Strings.DesignStrings.Customize);
        }

        /// <summary>
        /// Same three-part layout as FillScheduleThemes, built from CalendarTheme. Customize must
        /// again be the final item.
        /// </summary>
        void FillCalendarThemes(C1Calendar cal)
        {
            _ctl.Items.Clear();
            //fill out en-US themes
            Array enumArray = Enum.GetValues(typeof(VisualStyle));
            foreach (VisualStyle vs in enumArray)
            {
                if (vs != VisualStyle.System)
                {
                    C1.Win.MisaVia.UI.CalendarTheme theme = C1.Win.MisaVia.UI.CalendarTheme.GetTheme(vs);
                    _ctl.Items.Add(theme.Name);
                }
            }

            // Complete the list of available themes
            foreach (var theme in UI.CalendarTheme.Themes.ToList())
            {
                if (((UI.CalendarTheme)theme).VisualStyle == UI.VisualStyle.System) //We don't need to insert customized theme as well
                {
                    _ctl.Items.Add(theme.Name);
                }
            }

            if (_ctl.FindStringExact(cal.Theme.Name) == -1)
            {
                _ctl.SelectedItem = _ctl.FindStringExact(UI.VisualStyle.System.ToString());
            }
            //Customizing...
            _ctl.Items.Add(Strings.DesignStrings.Customize);
        }

        /// <summary>
        /// Closes the drop-down on any selection change while the list is shown, which ends the
        /// DropDownControl call in EditValue.
        /// </summary>
        void _ctl_SelectedIndexChanged(object sender, EventArgs e)
        {
            _edSvc.CloseDropDown();
        }
    }
    #endregion
}
