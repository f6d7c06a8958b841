/*
 * Holds the settings that map a list of values to a field: a source model type, the display and
 * value property paths, and a remote binding flag. The owning field passes binding info through
 * SetBindingInfo, which wraps the shared info so that the selected model type is this map's own
 * source rather than the owner's. Choosing a source resets the cached property list and entity set
 * name so that converters and generated names pick up the new source. The view bag name and read
 * action URL are built from the entity set name and both paths.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.Scaffolder.Converters;

namespace C1.Scaffolder.Models
{
    /// <summary>
    /// Used for setting up data mapping within a <see cref="FlexGrid"/> or <see cref="Input"/> control. Specify data to use for mapping
    /// and options in populating pre-defined list.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataMap : IBindingInfoHolder
    {
        /// <summary>
        /// Created by SetBindingInfo; while it is null, SourceName assignments are ignored and
        /// Source changes reset no cache.
        /// </summary>
        private DataMapBindingInfo _bindingInfo;

        private ModelType _source;

        [TypeConverter(typeof(ModelTypeConverter))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("(none)")]
        [C1Description("DataMap_SourceName")]
        [DisplayName("Source")]
        public string SourceName
        {
            get
            {
                // '(none)' matches the first choice that ModelTypeConverter offers.
                return Source != null ? Source.DisplayName : "(none)";
            }
            set
            {
                // Before SetBindingInfo there are no model types to search, so the picked name is
                // dropped.
                if (_bindingInfo == null)
                {
                    return;
                }

                var sourceElementEqual = ModelType.Find(_bindingInfo.ModelTypes, value);

                // Assigning through Source rather than the field makes the cached property list
                // and entity set name reset.
                Source = sourceElementEqual;
            }
        }

        [DefaultValue("")]
        [C1Description("DataMap_DisplayMemberPath")]
        [TypeConverter(typeof(BindingConverter))]
        public string DisplayMemberPath { get; set; }

        [C1Description("DataMap_SelectedValuePath")]
        [DefaultValue("")]
        [TypeConverter(typeof(BindingConverter))]
        public string SelectedValuePath { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsValid
        {
            get
            {
                // Either a source or remote binding is needed, plus both paths non-empty; e.g.
                // UseRemoteBinding true, Source null, DisplayMemberPath 'Name' and
                // SelectedValuePath 'Id' counts as valid.
                return (Source != null || UseRemoteBinding) && !string.IsNullOrEmpty(DisplayMemberPath) &&
                       !string.IsNullOrEmpty(SelectedValuePath);
            }
        }

        [C1Description("DataMap_UseRemoteBinding")]
        [DefaultValue(false)]
        public bool UseRemoteBinding{ get; set; }

        [Browsable(false)]
        public ModelType Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // The reset makes the next read of SelectedModelProperties or EntitySetName use
                // the new source.
                if (_bindingInfo != null)
                {
                    _bindingInfo.ResetSelectedModelProperties();
                }
            }
        }

        /// <summary>
        /// The converters reach this map's wrapped info through this interface, not through a
        /// public property.
        /// </summary>
        IBindingInfo IBindingInfoHolder.BindingInfo
        {
            get { return _bindingInfo; }
        }

        internal void SetBindingInfo(IBindingInfo value)
        {
            // Each call builds a new wrapper with empty caches; the given info still supplies the
            // db context and model type lists.
            _bindingInfo = new DataMapBindingInfo(this, value);
        }

        [Browsable(false)]
        public string ViewBagName
        {
            get
            {                
                // E.g. entity set 'Products' with paths 'Name' and 'Id' gives
                // 'DataMap_Products_Name_Id'; with no source and no remote binding the entity set
                // part is empty, giving 'DataMap__Name_Id'.
                return "DataMap_" + EntitySetName + "_" + DisplayMemberPath + "_" + SelectedValuePath;
            }
        }

        [Browsable(false)]
        public string EntitySetName
        {
            get
            {
                // An invalid map or one without binding info yields an empty string, so it adds no
                // entity set to the generated names.
                return IsValid && _bindingInfo != null ? _bindingInfo.EntitySetName : string.Empty;
            }
        }

        [Browsable(false)]
        public string ReadActionUrl
        {
            get
            {
                // Built like ViewBagName with '_Read' appended, e.g.
                // 'DataMap_Products_Name_Id_Read'.
                return "DataMap_" + EntitySetName + "_" + DisplayMemberPath + "_" + SelectedValuePath + "_Read";
            }
        }

        /// <summary>
        /// Presents the shared binding info with this map's Source as the selected model type. The
        /// model type lists and db context pass through to the wrapped info, while the property
        /// list and entity set name are cached per map.
        /// </summary>
        private class DataMapBindingInfo : IBindingInfo
        {
            private const string UNKOWN_ENTITY_SET_NAME = "EntitySet";

            private readonly DataMap _dataMap;
            private IList<PropertyDescription> _selectedModelProperties;
            private readonly IBindingInfo _bindingInfo;
            private string _entitySetName;

            public DataMapBindingInfo(DataMap dataMap, IBindingInfo bindingInfo)
            {
                _dataMap = dataMap;
                _bindingInfo = bindingInfo;
            }

            public IEnumerable<ModelType> DbContextTypes
            {
                get { return _bindingInfo.DbContextTypes; }
            }

            public ModelType SelectedDbContextType
            {
                get { return _bindingInfo.SelectedDbContextType; }
            }

            public IEnumerable<ModelType> ModelTypes
            {
                get { return _bindingInfo.ModelTypes; }
            }

            public ModelType SelectedModelType
            {
                get { return _dataMap.Source; }
            }

            public IList<PropertyDescription> SelectedModelProperties
            {
                // Loaded from the current source on first read and kept until
                // ResetSelectedModelProperties clears it.
                get { return _selectedModelProperties ?? (_selectedModelProperties = ModelType.GetModelProperties(SelectedModelType)); }
            }

            public void ResetSelectedModelProperties()
            {
                _selectedModelProperties = null;
                _entitySetName = null; // cause update entity set name
            }

            public string EntitySetName
            {
                get
                {
                    // The test is for empty rather than only null, so an empty lookup result is
                    // computed again on the next read.
                    if (string.IsNullOrEmpty(_entitySetName))
                    {
                        // Without a source the placeholder 'EntitySet' is used; otherwise the name
                        // comes from the selected db context and this map's source.
                        _entitySetName = (SelectedModelType == null
                            ? UNKOWN_ENTITY_SET_NAME
                            : ModelType.GetEntitySetName(this.SelectedDbContextType, SelectedModelType));
                    }

                    return _entitySetName;
                }
            }

            public IList<string> ModelTypeDisplayNames
            {
                get { return _bindingInfo.ModelTypeDisplayNames; }
            }
        }
    }
}
