/*
 * Serves a dialog template as HTML in answer to a client callback. The template is an .ascx file
 * embedded in this assembly and chosen by the TemplateName argument. Before loading, its id, label
 * for and input name attributes are prefixed with the control's ClientID, and {MisaViaID} is
 * replaced, so that the elements of several schedules on one page get distinct ids. The two static
 * helpers rewrite assembly names in Register directives and {Localize:key} placeholders.
 */
using System.Reflection;
using System.IO;
using System.Collections;
using C1.Web.UI.Utils;
using C1.Web.UI.Utils.Json;
using System;
using System.Text.RegularExpressions;

namespace C1.Web.UI.Controls.MisaVia.Commands
{
    internal class LoadDialogTemplateCommand : CommandBase
    {
        private readonly string _commandName;
        private readonly string _templateName;

        public LoadDialogTemplateCommand(string commandName, object arguments, MisaVia control)
            :base(control)
        {
            Hashtable argumentsTable = JsonHelper.StringToObject(arguments.ToString());
            // If TemplateName is missing or not a string, this is null and Execute returns "".
            this._templateName = argumentsTable["TemplateName"] as string;
            _commandName = commandName;
        }

        public override string Execute()
        {
            string content = this.GetEditorDialogsContent(this._templateName);

            return content;
        }

        private string GetEditorDialogsContent(string templateName)
        {
            string value = this.GetResourceTextContent(templateName, Assembly.GetExecutingAssembly());
            
            return value;
        }

        private string GetResourceTextContent(string name, Assembly assembly)
        {
            string value = "";
            if (!string.IsNullOrEmpty(name))
            {
                string content = "";
                if (!string.IsNullOrEmpty(name))
                {
                    string resName = "C1.Web.UI.Controls.MisaVia.Resources.DialogTemplates.NET2." + name + @".ascx";
                    resName = "C1.Web.UI.Controls.MisaVia.Resources.DialogTemplates.NET3." + name + @".ascx";
                    // If no resource has this name, content stays "" and the rewriting steps below
                    // run on empty text.
                    Stream stream = assembly.GetManifestResourceStream(resName);
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            content = reader.ReadToEnd();
                        }
                    }
                }

                {
                    // The lookbehind requires a "<" earlier on the same line, because "." does not
                    // cross newlines here. With ClientID "Schedule1", `<input id="Subject"`
                    // becomes `<input id="Schedule1_Subject"`.
                    Regex rx = new Regex(@"(?<=<.+\s*)id=""", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
                    content = rx.Replace(content, "id=\"" + Control.ClientID + @"_");

                    // A for attribute is prefixed only when "<label" appears before it on the same
                    // line, and a name attribute only when "<input" does, so the labels and posted
                    // field names follow the renamed ids.
                    rx = new Regex(@"(?<=<label\s+.*)for=""", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
                    content = rx.Replace(content, "for=\"" + Control.ClientID + @"_");
                    rx = new Regex(@"(?<=<input\s+.*)name=""", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
                    content = rx.Replace(content, "name=\"" + Control.ClientID + @"_");
                    
                    content = content.Replace("{MisaViaID}", Control.ClientID);
                    // The rewritten markup is loaded with the page and the control's visual style
                    // settings, and the result is the command's response.
                    value = Utils.Common.LoadUserControl(content, "", true, null, Control.Page, Control.VisualStyle, Control.UseEmbeddedVisualStyles, Control.VisualStylePath);
                }
            }
            return value;
        }

        // Written from the designer's smart tag (C1.Web.UI.Design.MisaViaActionList.GetDialogResourceContent), which
        // copies a template into the site: its Register directives name this assembly by its full name.
        internal static string ResolveAssemblyNames(string text)
        {
            AssemblyName name = typeof(MisaVia).Assembly.GetName();
            // Only the exact text Assembly="short name" is replaced, by the full name with
            // version, culture and public key token; any other spelling is left as it is.
            return text.Replace("Assembly=\"" + name.Name + "\"", "Assembly=\"" + name.FullName + "\"");
        }

        // Written from the same caller: each {Localize:key} of the template becomes the string of that key in the
        // schedule's culture.
        internal static string ResolveLocalizationStrings(string text, MisaVia control)
        {
            // The key must be non-empty and contain no "}", so "{Localize:}" is left unchanged.
            // Each key is looked up in the control's UsedCulture.
            return Regex.Replace(text, @"\{Localize:([^}]+)\}",
                m => C1.Web.UI.Localization.C1Localizer.GetString(m.Groups[1].Value, control.UsedCulture));
        }
    }
}
