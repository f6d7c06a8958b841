/*
 * Reads a list of instructions from an embedded resource and runs them once a theme has been
 * assigned. SInstList.ReadManifestInstList opens a manifest resource of the C1Theme assembly and
 * reads it with a private serializer whose type table registers CopyValue. It keeps every object
 * read that is an SInst. SInstList.AfterAssign then hands the source and target themes to each
 * instruction in list order. CopyValue copies a property found at its "Old" path in the source
 * onto the target property at its "New" path. It then links the target's "Old" property to that
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes.Utils
{
    /// <summary>
    /// Reset and AfterAssign must be overridden. ReadProp throws for any property name a subclass
    /// does not handle. Write throws because these instructions are only read.
    /// </summary>
    internal abstract class SInst : ISerializable
    {
        public abstract void Reset();
        public virtual void ReadProp(Serializer serializer, string name, Type type, string refpath)
        {
            throw new SerializerException(string.Format("Unknown property [{0}].", name), serializer.Reader);
        }
        public virtual void Write(Serializer serializer)
        {
            throw new EShouldNeverBeHere();
        }
        public abstract void AfterAssign(C1Theme src, C1Theme trg);
        public virtual void AfterDeserialization(Serializer serializer)
        {
        }
    }

    internal class CopyValue : SInst, ISerializable
    {
        /// <summary>
        /// Read from "Old". It is looked up twice: in the source theme to take the value, and in
        /// the target theme to find the property that gets linked.
        /// </summary>
        private string _truePath;
        private string _copyPath;

        private const string OldMember = "Old";
        private const string NewMember = "New";

        public override void Reset()
        {
            this._truePath = null;
            this._copyPath = null;
        }

        void ISerializable.Reset()
        {
            this.Reset();
        }

        /// <summary>
        /// Any property name other than "Old" or "New" goes to the base class, which throws
        /// SerializerException.
        /// </summary>
        public override void ReadProp(Serializer serializer, string name, Type type, string refpath)
        {
            switch (name)
            {
                case CopyValue.OldMember:
                    this._truePath = serializer.ReadString();
                    break;
                case CopyValue.NewMember:
                    this._copyPath = serializer.ReadString();
                    break;
                default:
                    base.ReadProp(serializer, name, type, refpath);
                    break;
            }
        }

        /// <summary>
        /// Each lookup or check that fails ends the method quietly, leaving the earlier steps in
        /// place. Example: Old="A.B", New="A.C": the value of source A.B is assigned to target A.C,
        /// then target A.B is emptied and its Ref set to target A.C.
        /// </summary>
        public override void AfterAssign(C1Theme src, C1Theme trg)
        {
            // Source
            ThemePropBase truePropSrc = src.Children.GetItemByPath(this._truePath) as ThemePropBase;
            if (truePropSrc == null) 
                return;
            // Destination
            ThemePropBase truePropTrg = trg.Children.GetItemByPath(this._copyPath) as ThemePropBase;
            if (truePropTrg == null) 
                return;

            // Prop types must be equal
            if (truePropSrc.GetType() != truePropTrg.GetType()) 
                return;

            // Copy the value
            truePropTrg.AssignValueFrom(truePropSrc);
            truePropTrg.RedirectReferences(trg);

            // Get the chained prop
            ThemePropBase chainedProp = trg.Children.GetItemByPath(this._truePath) as ThemePropBase;
            if (chainedProp == null) 
                return;
            // Check ref types
            if (!chainedProp.CanReference(truePropTrg))
                return;

            // The chained property is emptied before Ref is set.
            chainedProp.MakeEmpty();
            chainedProp.Ref = truePropTrg;
        }
    }

    internal class SInstList : List<SInst>, ISerializable
    {
        public void Reset()
        {
            this.Clear();
        }

        public void ReadProp(Serializer serializer, string name, Type type, string refpath)
        {
            // The name, type and refpath arguments are ignored. A null result, or an object that
            // is not an SInst, is dropped without error.
            SInst sInst = serializer.ReadObject() as SInst;
            if (sInst != null) this.Add(sInst);
        }

        public void Write(Serializer serializer)
        {
            throw new EShouldNeverBeHere();
        }

        public void AfterAssign(C1Theme src, C1Theme trg)
        {
            for (int i = 0; i < this.Count; i++)
                this[i].AfterAssign(src, trg);
        }

        public void AfterDeserialization(Serializer serializer)
        {
        }

        public static SInstList ReadManifestInstList(string resName)
        {
            // Returns null when no resource has that name. The stream is disposed in the finally
            // block even when Read throws, and the exception still propagates.
            Stream s = typeof(C1Theme).Assembly.GetManifestResourceStream(resName);
            if (s == null) 
                return null;

            try
            {
                DeSrl si = new DeSrl();
                SInstList sInstList = new SInstList();
                si.Read(sInstList, s);
                return sInstList;
            }
            finally
            {
                s.Dispose();
            }
        }

        private class DeSrl : Serializer
        {
            /// <summary>
            /// One table is shared by all DeSrl instances; the static constructor builds it once.
            /// </summary>
            private static readonly TypeInfoTable _typeTable;

            static DeSrl()
            {
                _typeTable = new TypeInfoTable();
                _typeTable.Register(typeof(CopyValue), "CopyValue", new CreateObjectDelegate(() => new CopyValue()));
            }

            /// <summary>
            /// References are never resolved in either direction: both lookups return null.
            /// </summary>
            protected override object GetReferenceValue(string refPath)
            {
                return null;
            }

            protected override string GetReferencePath(object value)
            {
                return null;
            }

            public override TypeInfoTable TypeInfoTable
            {
                get { return _typeTable; }
            }
        }
    }
}
