/*
 * Turns a holder's value binding into the expression text its generated markup uses. That is a
 * lambda for C# or VB builders, or a tag-helper attribute value for ASP.NET Core.
 */
using C1.Web.Mvc.Services;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends IInputValueBindingHolder with methods that support ValueBinding in control.
    /// </summary>
    internal static class InputValueBindingExtensions
    {
        public static void SetupForProperties(this IInputValueBindingHolder holder)
        {
            var binding = holder.ValueBinding;
            // Nothing changes when binding is off or has no path. Otherwise ResetValue clears the
            // holder's value before the expression is set.
            if (!binding.Enabled || string.IsNullOrEmpty(binding.ValuePath))
            {
                return;
            }

            holder.ResetValue();

            // Prepare Mvc project's type.
            BlockCodeType codeType = BlockCodeType.HTMLNode;

            var settingUpdater = holder as ISupportUpdater;
            // The code type of the parsed setting takes priority. Without one, the project
            // decides: ASP.NET Core uses tag helpers, and other projects use C# or VB.
            if (settingUpdater != null && settingUpdater.ParsedSetting != null)
            {
                codeType = settingUpdater.ParsedSetting.CodeType;
            }
            else
            {
                var mvcProject = ServiceManager.Instance.GetService(typeof(Services.IMvcProject)) as Services.IMvcProject;
                if (mvcProject.IsAspNetCore)
                {
                    codeType = BlockCodeType.HTMLNode;
                }
                else
                {
                    codeType = mvcProject.IsCs ? BlockCodeType.CSharp : BlockCodeType.VB;
                }
            }

            // modelName.
            var modelName = binding.BindToModel ? "model" : string.IsNullOrEmpty(binding.BindingName) ? "Model" : binding.BindingName;
            // Example with an empty BindingName and ValuePath Name: C# gives model => Model.Name,
            // VB gives Function(model) Model.Name, and the tag helper gives @Model.Name. With
            // BindToModel, C# gives model => model.Name and the tag helper gives just Name.
            switch (codeType)
            {
                case BlockCodeType.CSharp:
                    // For c1, it is easy to match value's type for csharp.
                    holder.BuilderFor = string.Format("{0} => {1}.{2}", "model", modelName, binding.ValuePath);
                    break;
                case BlockCodeType.VB:
                    holder.BuilderFor = string.Format("Function({0}) {1}.{2}", "model", modelName, binding.ValuePath);
                    break;
                default:
                    holder.TagHelperFor = binding.BindToModel ? binding.ValuePath : string.Format("@{0}.{1}", modelName, binding.ValuePath);
                    break;
            }
        }
    }
}
