/*
 * Registry of themes keyed by name. At run time it holds weak references, so themes that are no
 * longer used can be garbage collected, and CleanUp drops the dead entries before most reads and
 * writes. In design mode it keeps strong references in a separate dictionary and skips cleanup.
 * All locking uses the SyncRoot of whichever dictionary matches the mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.MisaVia.UI
{
    internal class ThemesCollection
    {
        /// <summary>
        /// Guards CleanUp against reentry; the flag itself is set and read outside the lock.
        /// </summary>
        private bool _isCleaning;
        private object _syncRoot;
        private bool _designMode;

        private Dictionary<string, WeakReference> _themes = new Dictionary<string, WeakReference>();
        private Dictionary<string, BaseTheme> _designTimeThemes = new Dictionary<string, BaseTheme>();

        internal ThemesCollection()
        {
            _designMode = C1.Win.Design.DesignUtil.IsInDesignMode();
            // The mode is fixed at construction, so only one dictionary is ever used and locked.
            _syncRoot = _designMode ? ((ICollection)_designTimeThemes).SyncRoot : ((ICollection)_themes).SyncRoot;
        }

        /// <summary>
        /// At run time, dead entries are pruned first and only live targets are returned.
        /// </summary>
        public List<Framework.Theme> ToList()
        {
            var lst = new List<Framework.Theme>();
            if (_designMode)
            {
                lst.AddRange(_designTimeThemes.Values);
            }
            else
            {
                CleanUp();
                lock (_syncRoot)
                {
                    foreach (var kvp in _themes)
                        if (kvp.Value.IsAlive)
                            lst.Add(kvp.Value.Target as BaseTheme);
                }
            }
            return lst;
        }
        public bool Contains(string name)
        {
            CleanUp();
            return _designMode ? _designTimeThemes.ContainsKey(name) : _themes.ContainsKey(name);
        }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate name. At run time CleanUp runs
        /// first, so a collected theme's name can be reused.
        /// </summary>
        public void Add(BaseTheme theme)
        {
            if (_designMode)
            {
                lock (_syncRoot)
                    _designTimeThemes.Add(theme.Name, theme);
            }
            else
            {
                CleanUp();
                lock (_syncRoot)
                    _themes.Add(theme.Name, new WeakReference(theme));
            }
        }
        public void Remove(BaseTheme theme)
        {
            Remove(theme.Name);
        }
        /// <summary>
        /// At run time the entry is removed, then any other collected entries are pruned.
        /// </summary>
        public void Remove(string name)
        {
            if (_designMode)
            {
                lock (_syncRoot)
                    _designTimeThemes.Remove(name);
            }
            else
            {
                lock (_syncRoot)
                {
                    if (_themes.ContainsKey(name))
                        _themes.Remove(name);
                }
                CleanUp();
            }
        }
        public BaseTheme this[string key]
        {
            // Returns null for an unknown key or a collected theme.
            get
            {
                if (_designMode)
                {
                    lock (_syncRoot)
                    {
                        if (_designTimeThemes.ContainsKey(key))
                            return _designTimeThemes[key];
                    }
                }
                else
                {
                    CleanUp();
                    lock (_syncRoot)
                    {
                        if (_themes.ContainsKey(key))
                            return _themes[key].Target as BaseTheme;
                    }
                }
                return null;
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _themes.Clear();
                _designTimeThemes.Clear();
            }
        }

        /// <summary>
        /// Dead keys are gathered first and removed afterwards, because changing a Dictionary while
        /// enumerating it throws InvalidOperationException.
        /// </summary>
        private void CleanUp()
        {
            if (_designMode || _isCleaning)
                return;

            _isCleaning = true;

            var keysToFree = new List<string>();

            lock (_syncRoot)
            {
                foreach (var kvp in _themes)
                    if (!kvp.Value.IsAlive)
                        keysToFree.Add(kvp.Key);

                foreach (var key in keysToFree)
                    _themes.Remove(key);
            }

            _isCleaning = false;
        }

    }
}
