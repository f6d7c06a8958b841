/*
 * Loads templates by path and transforms them; omitting the parameters argument passes null.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Services
{
    public interface ITemplateProvider
    {
        string Get(string path);

        string TransformTemplate(string templatePath, Dictionary<string, object> parameters = null);
    }
}
