/*
 * Tool panel page that builds one input section for each visible parameter of the document source,
 * then validates the values and regenerates the document when asked to. SetViewer stores the
 * viewer and runs CreateParameters. CreateParameters picks a section type from each parameter's
 * multi-value flag, allowed values and data type, links the section to the parameter, the viewer
 * and this view, and places its container in paramsStack. UpdateParameters checks the sections and
 * then asks the source to validate, showing any messages on the matching sections. ApplyParameters
 * goes on only if that succeeds and the source is not busy; it then clears pages and regenerates.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer.Views
{
    #region ParametersView
    internal sealed partial class ParametersView : Page, IFlexViewerToolPanel
    {
        C1FlexViewer _fv;
        /// <summary>
        /// Sections in creation order; each section's Index equals its position in this list.
        /// </summary>
        List<BaseParamSection> _params;

        public ParametersView()
        {
            this.InitializeComponent();
        }

        internal List<BaseParamSection> ReportParameters
        {
            get
            {
                return _params;
            }
        }

        void IFlexViewerToolPanel.SetViewer(C1FlexViewer fv)
        {
            _fv = fv;
            _params = new List<BaseParamSection>();
            CreateParameters();
            setParamsButton.Click += (s,e) =>
            {
                ApplyParameters();
            };
        }

        private bool CreateParameters()
        {
            bool result = true;

            foreach (C1.Xaml.Document.Parameter p in _fv.Pane.DocumentSourceInternal.Parameters)
            {
                // Hidden parameters get no section, so they are neither shown nor checked here.
                if (p.Hidden)
                {
                    continue;
                }
                BaseParamSection section = null;
                // Order of choice: multi-value with allowed values gives CheckListParamSection,
                // and multi-value without them gives MultiValueParamSection. Single-value with
                // allowed values gives ComboParamSection, and only otherwise does the data type
                // decide.
                if (p.MultiValue)
                {
                    if (p.AllowedValues != null)
                    {
                        section = new CheckListParamSection();
                    }
                    else
                    {
                        section = new MultiValueParamSection();
                    }
                }
                else if (p.AllowedValues != null)
                {
                    section = new ComboParamSection();
                }
                else
                {
                    switch (p.DataType)
                    {
                        case C1.Xaml.Document.ParameterType.Boolean:
                            section = new BooleanParamSection();
                            break;
                        case C1.Xaml.Document.ParameterType.DateTime:
                            section = new DateTimeParamSection();
                            break;
                        case C1.Xaml.Document.ParameterType.Time:
                            section = new TimeParamSection();
                            break;
                        case C1.Xaml.Document.ParameterType.Float:
                            section = new FloatParamSection();
                            break;
                        case C1.Xaml.Document.ParameterType.Integer:
                            section = new IntegerParamSection();
                            break;
                        case C1.Xaml.Document.ParameterType.String:
                            section = new StringParamSection();
                            break;
                        // Any other data type leaves section null, so that parameter gets no
                        // section.
                        default:
                            break;
                    }
                }
                if (section != null)
                {
                    section.Parameter = p;
                    section.Viewer = _fv;
                    section.ParametersView = this;
                    // Index is set before Add, so it matches the list position; the third section
                    // created gets Index 2.
                    section.Index = _params.Count;
                    _params.Add(section);
                    // The container is created before the parameter's value is copied into the
                    // section.
                    section.CreateContainer();
                    section.CopyValueToSection();
                }
            }

            // Containers are placed in the stack only after every section has been built.
            foreach (BaseParamSection s in _params)
            {
                this.paramsStack.Children.Add(s.Container);
            }
            return result;
        }

        void IFlexViewerToolPanel.OnHiding()
        {
        }
        
        ViewHeader IFlexViewerToolPanel.GetViewHeader()
        {
            return viewHeader;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            _fv.HideToolPanel();
        }

        private void SetParamsButton_Click(object sender, RoutedEventArgs e)
        {
            ApplyParameters();
        }

        internal void ApplyParameters()
        {
            var pane = _fv.Pane;
            // UpdateParameters(null) runs a full check; if it fails, or the source is busy, the
            // panel stays open and nothing is regenerated.
            if (pane.DocumentSourceInternal.IsBusy || !UpdateParameters(null))
            {
                return;
            }

            pane.ParametersValidated = true;
            if (!_fv.IsExpandedContent)
            {
                pane.NeedReposition = true;
                _fv.HideToolPanel();
            }
            if (pane.HasPages)
            {
                pane.ScheduleResetPosition();
                pane.ClearPages();
            }
            pane.DoGenerate();
        }

        /// <summary>
        /// A null section means a full check of every section. Otherwise only the other sections
        /// are rechecked, and the given section's current IsError is taken as it stands. Returns
        /// true when no error was found. Any exception is swallowed, and the error state reached so
        /// far is returned.
        /// </summary>
        internal bool UpdateParameters(BaseParamSection section)
        {
            bool result = true;
            bool iserr = false;
            try
            {
                if (section != null)
                {
                    iserr = section.IsError;
                    foreach (BaseParamSection s in _params)
                    {
                        if (s != section)
                        {
                            s.CheckValue();
                        }
                    }
                }
                else
                {
                    // Every section is checked even after one fails, so all errors show; only the
                    // first section found in error receives focus.
                    foreach (BaseParamSection s in _params)
                    {
                        if (!s.CheckValue())
                        {
                            result = false;
                        }
                        if (s.IsError && !iserr)
                        {
                            iserr = true;
                            s.Focus();
                        }
                    }
                }

                // In a full check, source validation is skipped if any CheckValue returned false;
                // when a section is given, result stays true and validation always runs.
                if (result)
                {
                    var pd = _fv.Pane.DocumentSourceInternal.ValidateParameters();
                    if (pd != null && pd.Count > 0)
                    {
                        foreach (C1.Xaml.Document.ParameterValidationError ve in pd)
                        {
                            BaseParamSection bp = null;
                            foreach (BaseParamSection s in _params)
                            {
                                // Errors are matched to sections by parameter reference; an error
                                // for a hidden parameter finds no section and is skipped.
                                if (s.Parameter == ve.Parameter)
                                {
                                    bp = s;
                                    break;
                                }
                            }
                            if (bp != null)
                            {
                                // In a full check each error goes to its section unless that
                                // section already shows one; the second argument is true only
                                // while no earlier error has been found.
                                if (section == null)
                                {
                                    if (!bp.IsError)
                                    {
                                        bp.ShowErrText(ve.ErrorMessage, !iserr);
                                    }
                                    iserr = true;
                                }
                                else if (bp.Index == section.Index)
                                {
                                    // For a single changed section, only that section's own error
                                    // is shown, and the error loop stops there.
                                    if (!bp.IsError)
                                    {
                                        bp.ShowErrText(ve.ErrorMessage, false);
                                    }
                                    break;
                                }
                            }
                        }
                        // Any error reported by the source makes the result false, even one that
                        // belongs to a different section.
                        iserr = true;
                    }
                    // After validation, every section is refreshed from its parameter, whether or
                    // not errors were reported.
                    foreach (BaseParamSection s in _params)
                    {
                        s.CopyValueToSection();
                    }
                }
            }
            catch
            {
            }
            return !iserr;
        }
    }
    #endregion
}
