/*
 * Backs the WPF wizard dialog. It exposes the theme list, the selected theme and the ribbon
 * option, and each setter writes the matching entries into the shared replacement dictionary at
 * once. Changing the theme rewrites the reference entries, forces the ribbon option off and raises
 * the dependent property notifications. The framework check runs once in the constructor, and the
 * ribbon checkbox's enabled state depends on it.
 */
using System.Collections.Generic;
using System.Windows;

namespace C1Wizard
{
    internal class WPFDialogContentViewModel : WizardContentViewModelBase
    {
        private bool isGreaterThan462;
        private bool isApplyToWindow;
        private C1.WPF.Wizard.Theme selectedTheme;

        public WPFDialogContentViewModel(Dictionary<string,string> src) : base(src)
        {
            // This line must run before the theme list is built, because GetC1Themes and
            // IsApplyToMainWindowEnable both read the flag. It throws if
            // "$targetframeworkversion$" is missing from the dictionary.
            isGreaterThan462 = C1.WPF.Wizard.TemplateParameterHelper.IsGreaterThanOrEqualToVersion(ReplacementDictionary["$targetframeworkversion$"], "4.6.2");
            isApplyToWindow = false;
            List<C1.WPF.Wizard.Theme> themes = C1.WPF.Wizard.ThemeHelper.GetC1Themes(isGreaterThan462);
            Themes = themes;
            // Because selectedTheme starts out null, this assignment always goes through the
            // setter. The dictionary therefore holds C1Blue's reference entries and "$isribbon$" =
            // "false" before the dialog is shown.
            SelectedTheme = themes[1];
        }

        public bool IsApplyToMainWindow
        {
            get { return isApplyToWindow; }
            set
            {
                isApplyToWindow = value;
                // refresh replace dict
                C1.WPF.Wizard.TemplateParameterHelper.UpdataRibbonReferenceState(ReplacementDictionary, isApplyToWindow, selectedTheme);

                RaisePropertyChanged("IsApplyToMainWindow");
                RaisePropertyChanged("RibbonDescriptionVisibility");
            }
        }

        public bool IsApplyToMainWindowEnable
        {
            get { return isGreaterThan462 && selectedTheme.HasRibbon; }
        }

        public Visibility RibbonDescriptionVisibility
        {
            get { return !(isApplyToWindow )? Visibility.Collapsed : Visibility.Visible; }
        }

        public string ThemeDescription
        {
            get
            {
                return string.Format(C1.WPF.Wizard.Localization.Resources.WPF_Description_Theme, selectedTheme.Name);
            }
        }

        public List<C1.WPF.Wizard.Theme> Themes { get; private set; }
        public C1.WPF.Wizard.Theme SelectedTheme
        {
            get { return selectedTheme; }
            set
            {
                if(selectedTheme != value)
                {
                    selectedTheme = value;
                    // refresh replace dict
                    C1.WPF.Wizard.TemplateParameterHelper.UpdateReferencesTheme(ReplacementDictionary, selectedTheme);
                    
                    // Setting the option through the property rather than the field rewrites the
                    // ribbon entries and raises their notifications. A ribbon choice made for the
                    // previous theme therefore never carries over to a theme that may lack a
                    // ribbon.
                    IsApplyToMainWindow = false;
                    
                    RaisePropertyChanged("SelectedTheme");
                    RaisePropertyChanged("IsApplyToMainWindowEnable");
                    RaisePropertyChanged("ThemeDescription");
                }
            }
        }
    }
}
