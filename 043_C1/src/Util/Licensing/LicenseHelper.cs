/*
 * Decides per detector type whether output must carry an evaluation notice, caching each type's
 * license result, and draws that notice onto images. A detector is created once per type and its
 * constructor performs validation; later calls reuse the stored result but still re-check it, so
 * an unusable license raises an exception on every call. It also resolves services from the
 * ambient service locator, which validation uses to find the application name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Extensions.PlatformAbstractions;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
    [DoNotObfuscate]
    internal static class LicenseHelper
    {
        private static readonly Color EvalInfoColor = Color.LightGray;
        private static readonly object _lockObj = new object();
        private static readonly IDictionary<Type, LicenseInfo> LicenseInfos = new Dictionary<Type, LicenseInfo>();

        /// <summary>
        /// Writes the localized evaluation message over the whole image, centered both ways in
        /// light gray anti-aliased text; the image is changed in place.
        /// </summary>
        [DoNotObfuscate]
        public static void DrawEvalInfo(Image image)
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                using (Font font = CreateEvalInfoFont())
                {
                    using (StringFormat stringFormat = CreateEvalInfoStringFormat())
                    {
                        using (SolidBrush brush = new SolidBrush(EvalInfoColor))
                        {
                            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            graphics.DrawString(C1.Web.Api.Localization.Resources.EvaluationMessage, font, brush,
                                new RectangleF(0, 0, image.Width, image.Height), stringFormat);
                        }
                    }
                }
            }
        }

        private static Font CreateEvalInfoFont()
        {
            return new Font("Arial", 20, FontStyle.Underline | FontStyle.Italic);
        }

        private static StringFormat CreateEvalInfoStringFormat()
        {
            StringFormat format = StringFormat.GenericDefault.Clone() as StringFormat;
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            return format;
        }

        #region detect license

        // internal provider instance
        internal static bool NeedRenderEvalInfo(Type type)
        {
            LicenseInfo licenseInfo;
            // The lookup runs first without the lock and again inside it, so only the first caller
            // for a type creates a detector; if that constructor throws, nothing is stored and the
            // next call tries again.
            if (!LicenseInfos.TryGetValue(type, out licenseInfo))
            {
                lock (_lockObj)
                {
                    if (!LicenseInfos.TryGetValue(type, out licenseInfo))
                    {
                        // A license failure in the detector's constructor reaches the caller
                        // wrapped in a TargetInvocationException, as Activator does for any
                        // constructor exception.
                        BaseLicenseDetector provider = Activator.CreateInstance(type) as BaseLicenseDetector;
                        licenseInfo = provider.LicenseInfo;
                        LicenseInfos.Add(type, licenseInfo);
                    }
                }
            }
            // True for an evaluation license, false for a full one; IsValid throws for every other
            // status.
            return !licenseInfo.IsValid;
        }

        // generic version
        internal static bool NeedRenderEvalInfo<T>() where T : BaseLicenseDetector, new()
        {
            return NeedRenderEvalInfo(typeof(T));
        }

        #endregion

        /// <summary>
        /// Gets some service instance from call context.
        /// In Web Api, we can retrieve the service from Dependency Injection, e.g IApplicationEnvironment
        /// </summary>
        /// <typeparam name="T">Interface data type of the service.</typeparam>
        /// <returns>Service instance or null if resolve fail.</returns>
        internal static T GetService<T>() where T : class
        {
            return CallContextServiceLocator.Locator.ServiceProvider.GetService(typeof(T)) as T;
        }
    }
}
