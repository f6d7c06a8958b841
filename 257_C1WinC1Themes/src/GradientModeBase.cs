/*
 * Defines the abstract base for the shape part of a gradient background, the counterpart of the
 * colors part. Its explicit ISerializable members only forward to protected abstract methods, so
 * subclasses handle reset, reading and writing without exposing them publicly;
 * AfterDeserialization does nothing. Subclasses also answer reference queries, state comparison,
 * conversion to another gradient type and validity.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    public abstract class GradientModeBase : ISerializable, IThemeItemRefOwner
    {
        #region" ISerializable implementation"
        void ISerializable.Reset()
        {
            SerializeReset();
        }

        void ISerializable.ReadProp(Serializer serializer,
                                    string     propName,
                                    Type       type,
                                    string     objectName)
        {
            SerializeReadProp(serializer, propName, type, objectName);
        }

        void ISerializable.Write(Serializer serializer)
        {
            SerializeWrite(serializer);
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }
        #endregion

        protected abstract void SerializeReset();
        protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);
        protected abstract void SerializeWrite(Serializer serializer);

        public abstract bool IsStateEqual(object obj);
        public abstract bool ContainsReference(ThemeItem r);
        public abstract void GetReferences(List<ThemeItem> references);
        public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

        /// <summary>
        /// Returns a gradient mode that newType allows, which may be this same instance.
        /// </summary>
        public abstract GradientModeBase Convert(ThemeBackgroundType newType);

        public abstract bool Valid {get;}
        public abstract ThemeBackgroundType GradientType { get; }
    }
}
