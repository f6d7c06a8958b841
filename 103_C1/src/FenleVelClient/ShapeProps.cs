/*
 * Serves as the abstract base for shape property sets. It defines the native serialization entry
 * points and has no properties of its own: deserialization calls ReadProp until it returns false
 * and passes each property to NS_DeserializeProp for subclasses to handle. CheckCoord rejects a
 * coordinate unless its type is in a given list. AssignFrom copies nothing at this level.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    [C1ClassSerialization( true )]
    abstract class ShapeProps : IC1NativeSerializable {
        /// <summary>
        /// Property ids start at 1 for subclasses to build on.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal const int c_pidFirst = 1;

        public ShapeProps() {
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal virtual void NS_Serialize( C1WriterBase writer ) {
        }

        internal virtual void NS_Deserialize( C1ReaderBase reader ) {
            // The loop ends when ReadProp reports no more properties. Subclass overrides of
            // NS_DeserializeProp see each id in turn.
            while ( reader.ReadProp() ) {
                NS_DeserializeProp( reader );
            }
        }

        internal virtual void NS_DeserializeProp( C1ReaderBase reader ) {
        }
        //---------------------------------------------------------
        /// <internalonly/>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected void CheckCoord( LengthBase coord, Type[] possibleTypes ) {
            // The coordinate passes as soon as it matches one of the listed types. An empty list
            // always throws, and so does a null coordinate, because IsInstanceOfType(null) returns
            // false.
            foreach ( Type type in possibleTypes ) {
                if ( type.IsInstanceOfType( coord ) ) {
                    return;
                }
            }

            throw new Exception( "The coordinate of specified type is not supported." );
        }

        /// <summary>
        /// Nothing is stored at this level, so there is nothing to copy.
        /// </summary>
        public virtual void AssignFrom( ShapeProps source ) {
        }
        //---------------------------------------------------------
        // IC1NativeSerializable
        void IC1NativeSerializable.Serialize( C1WriterBase writer ) {
            this.NS_Serialize( writer );
        }

        void IC1NativeSerializable.Deserialize( C1ReaderBase reader ) {
            this.NS_Deserialize( reader );
        }
    } // end of ShapeProps.
} // end of namespace C1.FenleVelClient.
