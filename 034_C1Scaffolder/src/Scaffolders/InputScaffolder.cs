/*
 * Lists what the Input scaffolder generates. There is one controller, named from the options and
 * built from the InputController template. There are also five views, Index, Create, Details,
 * Delete and Edit, placed under the view path.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNet.Scaffolding;
using Microsoft.AspNet.Scaffolding.CodeAnalysis;
using Microsoft.AspNet.Scaffolding.EntityFramework;
using C1.Scaffolder.Models.Controls;
using C1.Scaffolder.VSInteraction;
using Res = C1.Scaffolder.Localization.Resources;

using C1.Scaffolder.Models.Input;

namespace C1.Scaffolder.Scaffolders
{
    internal class InputScaffolder : DataBoundScaffolder
    {
        private const string CONTROLLER_NAME = "InputController";
        private const string VIEW_NAME = "InputView";

        private InputOptionsModel _inputOptionsModel;
        public InputScaffolder(InputOptionsModel optionsModel)
            : base(optionsModel)
        {
            _inputOptionsModel = optionsModel;
        }

        public override string[] ControllerNames
        {
            get { return new[] { OptionsModel.ControllerName }; }
        }

        public override string[] ControllerTemplateNames
        {
            get { return new[] { CONTROLLER_NAME }; }
        }

        public override string[] ViewNames
        {
            // View paths and template names come from the same sub-view list in the same order, so
            // the nth view pairs with the nth template; e.g. Edit uses InputView_Edit.
            get { return _subViews.Select(item => Path.Combine(GetViewPath(), item)).ToArray(); }
        }

        public override string[] ViewTemplateNames
        {
            get { return _subViews.Select(item => VIEW_NAME + "_" + item).ToArray(); }
        }

        static string[] _subViews = new[] { "Index", "Create", "Details", "Delete", "Edit" };
    }
}
