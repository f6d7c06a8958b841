/*
 * Keeps, per HTTP request, the components whose scripts are held back so they can be written
 * together later. Get finds the instance stored in the context items under Key or creates one, and
 * the constructor stores itself there. Components join through Register; Flush renders them and
 * then removes the item, so a later Get starts a fresh manager. Whether any of this happens
 * depends on a per-request switch that falls back to the process-wide Global value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace C1.Web.Mvc
{
    internal class DeferredScriptsManager
    {
        public const string GlobalKey = "C1:EnableDeferredScripts";
        private const string Key = "C1:DeferredScriptsManager";

        private readonly HttpContext _context;
        private static readonly object _globalLocker = new object();
        private static bool? _global;

        private readonly IList<Type> _scriptOwnerTypes = new List<Type>();
        private readonly List<Component> _components = new List<Component>();

        public DeferredScriptsManager(HttpContext context)
        {
            _context = context;
            context.SetContextItem(Key, this);
        }

        public IList<Type> ScriptOwnerTypes
        {
            get
            {
                return _scriptOwnerTypes;
            }
        }

        /// <summary>
        /// Owner types are appended on every registration, duplicates included, and Unregister does
        /// not remove them.
        /// </summary>
        public void Register(Component component)
        {
            ScriptOwnerTypes.Add(component.GetType());
            _components.Add(component);
        }

        public void Unregister(Component component)
        {
            _components.Remove(component);
        }

        public void Flush(TextWriter output)
        {
            // The loop ends only when the list is empty; only the branch for components that don't
            // support deferral removes a component here.
            while (_components.Any())
            {
                var component = _components.First();
                if (!component.SupportDeferredScripts)
                {
                    Unregister(component);
                    continue;
                }
                component.RenderScripts(output, false);
            }
            _context.RemoveContextItem(Key);
        }

        public static DeferredScriptsManager Get(HttpContext context)
        {
            // use the global switch of asp.net when creating resources manager first time
            if (!context.GetEnableDeferredScripts())
            {
                return null;
            }

            DeferredScriptsManager mgr = null;
            if (context.ContainsContextItem(Key))
            {
                mgr = context.GetContextItem(Key) as DeferredScriptsManager;
            }

            if (mgr == null)
            {
                mgr = new DeferredScriptsManager(context);
            }
            return mgr;
        }

        /// <summary>
        /// Double-checked lock so the default of false is assigned once; the setter of Global
        /// writes without taking the lock.
        /// </summary>
        private static void EnsureGlobal()
        {
            if (!_global.HasValue)
            {
                lock (_globalLocker)
                {
                    if (!_global.HasValue)
                    {
                        _global = false;
                    }
                }
            }
        }

        public static bool Global
        {
            get
            {
                EnsureGlobal();
                return _global.Value;
            }
            set { _global = value; }
        }
    }
}
