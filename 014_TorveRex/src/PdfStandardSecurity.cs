/*
 * PdfObject holds one PDF indirect object that is parsed lazily from its document's stream:
 * reading Value calls EnsureLoaded, which either takes the value from the document's compressed
 * store (negative FileOffset) or seeks to FileOffset, parses the "number generation obj" header,
 * the value and any stream bytes, and then restores the stream position. The typed getters read
 * entries of the loaded dictionary, following references to other PdfObjects one level deep.
 * GetDecodedBytes decrypts the stream bytes with the object and generation numbers and then runs
 * the /Filter chain in order. MissingValueException is thrown by the non-nullable getters when a
 * key is absent.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using C1.Zip;

/// <summary>
/// Thrown by GetDouble and GetInt when the key is absent or its value is null, so callers that can
/// tolerate a missing entry should use the Try or OrNull variants.
/// </summary>
internal class MissingValueException : AppException
{
    public MissingValueException(string key) : base(String.Format("[{0}] values does not exist.", key)) { }
}

internal class PdfObject
{
    /// <summary>
    /// objectNumber and fileOffsetBase are set only by the (int, long) constructor; the loading
    /// path reads the ObjectNumber and FileOffset properties, which are separate fields.
    /// </summary>
    internal int objectNumber;
    internal long fileOffsetBase;
    PdfDocument _pdfDoc;
    object _value;
    internal byte[] streamData;
    internal bool isEncrypted;
    int _objectNumber;
    int _generationNumber;
    int _fileOffset;
    bool _isRawStream;
    /// <summary>
    /// FindResource climbs to this object when the dictionary has no /Parent entry.
    /// </summary>
    public PdfObject fallbackParent;
    /// <param name="number">the object's serial number</param>
    /// <param name="offset">the objects' position in the source file</param>
    internal PdfObject(int number, long offset)
    {
        this.fileOffsetBase = offset;
        this.objectNumber = number;
    }

    public PdfObject() { }
    
    public PdfObject(PdfDocument doc, int number, int generation)
    {
        _pdfDoc = doc;
        this._objectNumber = number;
        this._generationNumber = generation;
        // A negative offset means the object is not located in the file, so LoadFromReader reads
        // it from its object stream, or nothing, until FileOffset is set.
        this._fileOffset = -1;
    }

    public int ObjectNumber 
    {
        get{ return this._objectNumber; }
        set { _objectNumber = value; } 
    }
    public int GenerationNumber
    {
        get { return this._generationNumber; }
        set { _generationNumber = value; }
    }
    public int FileOffset
    {
        get { return this._fileOffset; }
        set { _fileOffset = value; }
    }
    internal bool IsRawStream 
    {
        get { return this._isRawStream; }
        set { this._isRawStream = value; }
    }

    /// <summary>
    /// Reading loads the object on first use. Setting a non-null value also stops any later load,
    /// because LoadFromReader returns at once when the value is already set.
    /// </summary>
    public object Value
    {
        get 
        {
            this.EnsureLoaded();
            return this._value;
        }
        set 
        {
            this._value = value;
        }
    }

    public Dictionary<string, object> Entries 
    {
        get 
        {
            return this.Value as Dictionary<string, object>;
        }
    }

    /// <summary>
    /// Returns null when the value is not a dictionary or the key is missing. With needUnwrap, an
    /// entry that is a reference to another PdfObject is replaced by that object's loaded value;
    /// only one level of reference is followed.
    /// </summary>
    object GetValue(string key, bool needUnwrap)
    {
        Dictionary<string, object> dict = this.Entries;
        if (dict == null) 
        {
            return null;
        }
        object value;
        if(!dict.TryGetValue(key, out value))
        {
            return null;
        }
        if (!needUnwrap) 
        {
            return value;
        }
        PdfObject valueDict = value as PdfObject;
        if (valueDict == null) 
        {
            return value;
        }
        return valueDict.Value;
    }

    #region Value API

    /// <summary>
    /// Gets the decoded stream of the object stored under the key.
    /// </summary>
    public byte[] GetBytes(string key)
    {
        
        // The raw entry is cast without unwrapping, so it must be a PdfObject reference or null;
        // any other entry type makes the cast throw InvalidCastException.
        PdfObject dlg = (PdfObject)GetValue(key, false);
        if (dlg == null)
            return null;
        return dlg.GetDecodedBytes();
    }

    public bool TryGetDouble(string key, out double value) 
    {
        object obj = this.GetValue(key, true);
        if (obj == null) 
        {
            value = 0.0;
            return false;
        }
        value = ObjectConverter.AsDouble(obj);
        return true;
    }

    public double? GetDoubleOrNull(string key) 
    {
        double value;
        if (this.TryGetDouble(key, out value))
            return value;
        return null;
    }

    public double GetDouble(string key) 
    {
        double value;
        if (this.TryGetDouble(key, out value))
            return value;
        throw new MissingValueException(key);
    }

    public bool TryGetRect(string key, out C1.Win.Interop.Rect value) 
    {
        // A present entry that is not a list makes this cast throw. A list with fewer than four
        // items returns false with EmptyRect.
        List<object> obj = (List<object>)this.GetValue(key, true);
        if (obj == null || obj.Count < 4) 
        {
            value = ObjectConverter.EmptyRect;
            return false;
        }
        double left, top, right, bottom;
        if (!ObjectConverter.AsDouble(obj[0], out left) || !ObjectConverter.AsDouble(obj[1], out top) ||
            !ObjectConverter.AsDouble(obj[2], out right) || !ObjectConverter.AsDouble(obj[3], out bottom))
        {
            value = ObjectConverter.EmptyRect;
            return false;
        }

        // Corners may come in any order, so they are normalized. For example, [100 200 50 80]
        // gives X=50 and Width=50 from 100-50, and Y=80 and Height=120 from 200-80.
        value = new C1.Win.Interop.Rect();
        if (left < right)
        {
            value.X = left;
            value.Width = right - left;
        }
        else
        {
            value.X = right;
            value.Width = left - right;
        }
        if (top < bottom)
        {
            value.Y = top;
            value.Height = bottom - top;
        }
        else
        {
            value.Y = bottom;
            value.Height = top - bottom;
        }
        return true;
    }

    public C1.Win.Interop.Rect? GetRectOrNull(string key)
    {
        C1.Win.Interop.Rect value;
        if(TryGetRect(key, out value))
            return value;
        return null;
    }

    public bool TryGetInt(string key, out int value)
    {
        object obj = this.GetValue(key, true);
        if (obj == null)
        {
            value = 0;
            return false;
        }
        value = ObjectConverter.AsInt(obj);
        return true;
    }

    public int? GetIntOrNull(string key)
    {
        int value;
        if (this.TryGetInt(key, out value))
            return value;
        return null;
    }

    public int GetInt(string key)
    {
        int value;
        if (this.TryGetInt(key, out value))
            return value;
        throw new MissingValueException(key);
    }

    /// <summary>
    /// Returns the entry as stored, without unwrapping, so the result may be a PdfObject reference.
    /// </summary>
    public object GetObject(string key)
    {
        object obj = null;
        Dictionary<string, object> dict = this.Entries;
        if (dict != null)
        {
            dict.TryGetValue(key, out obj);
        }
        return obj;
    }

    public PdfObject GetObjectReference(string key)
    {
        return this.GetObject(key) as PdfObject;
    }

    public Dictionary<string, object> GetDictionary(string key)
    {
        return AsDictionary(this.GetObject(key));
    }

    /// <summary>
    /// Searches this object's /Resources dictionary for the key, then each ancestor's, climbing
    /// through /Parent or else fallbackParent. The visited set ends the walk on a cycle, because
    /// Add returns false for an object seen before, and the method then returns null.
    /// </summary>
    public Dictionary<string, object> FindResource(string key)
    {
       
        PdfObject value = this;
        HashSet<PdfObject> visited = new HashSet<PdfObject>();
        while(visited.Add(value))
        {
            Dictionary<string, object> resourceDict = value.GetDictionary("/Resources");
            object retVal;
            if (resourceDict != null && resourceDict.TryGetValue(key, out retVal))
            {
                return AsDictionary(retVal);
            }
            PdfObject parentDict = value.GetObjectReference("/Parent");
            if (parentDict == null)
            {
                parentDict = value.fallbackParent;
            }
            if (parentDict == null)
            {
                break;
            }
            value = parentDict; 
        }
        return null;
    }

    public List<object> GetList(string key)
    {
        return AsList(GetObject(key));
    }

    public static List<object> AsList(object v) 
    {
        return Unwrap(v) as List<object>;
    }

    /// <summary>
    /// Loads a referenced object and returns its value. Values that are not references are returned
    /// unchanged, and only one level of reference is followed.
    /// </summary>
    public static object Unwrap(object v) 
    {
        PdfObject pdfDict = v as PdfObject;
        if (pdfDict == null) 
        {
            return v;
        }
        return pdfDict.Value;
    }

    public static Dictionary<string, object> AsDictionary(object v) 
    {
        return Unwrap(v) as Dictionary<string, object>;
    }
    /// <summary>
    /// Expects a list of six numbers in a b c d e f order, each parsed from its string form. A list
    /// of fewer than six items throws ArgumentOutOfRangeException.
    /// </summary>
    public static C1.Win.Interop.Matrix GetMatrix(object v) 
    {
        List<object> list = AsList(v);
        return new C1.Win.Interop.Matrix(ObjectConverter.ToDouble(list[0].ToString()), ObjectConverter.ToDouble(list[1].ToString()), ObjectConverter.ToDouble(list[2].ToString()), ObjectConverter.ToDouble(list[3].ToString()), ObjectConverter.ToDouble(list[4].ToString()), ObjectConverter.ToDouble(list[5].ToString()));
    }
    public string GetName(string key)
    {
        object value = Unwrap(this.GetObject(key));
        // A name may be stored as a byte array, which is converted to text with
        // PdfDocument.TextString before AsString.
        string str = value is byte[] ? PdfDocument.TextString((byte[])value) : value as string;
        return PdfDocument.AsString(str);
    }
    #endregion

   
    #region Load
    /// <summary>
    /// Loads the value if needed and returns the object's stream, decrypted and decoded by its filters.
    /// </summary>
    public byte[] GetDecodedBytes()
    {
        // Loads the object first, because streamData is only filled while the object is parsed
        // from the file.
        this.EnsureLoaded();
        byte[] value = streamData;
        if(value == null || value.Length == 0)
        {
            // A missing or empty stream yields a new empty array rather than null, so callers need
            // no null check.
            return new byte[0];
        }
        // Raw streams are returned as stored, skipping both decryption and filters.
        if(IsRawStream)
        {
            return value;
        }
        // Decryption must come before the filters, since the filters work on the plain bytes. /DP
        // is taken as the short form of /DecodeParms.
        value = _pdfDoc.DecryptStringOrStreamByKey(value, ObjectNumber, GenerationNumber, isEncrypted);
        object decodeParmsValue = this.GetObject("/DecodeParms") ?? this.GetObject("/DP");
        string filter = this.GetName("/Filter");
        if(filter != null)
        {
            value = StreamDecoder.DecodeStream(this, filter, Unwrap(decodeParmsValue) as Dictionary<string, object>, value, null);
        }
        else
        {
            // When /Filter does not yield a single name, it is read as an array, given either
            // directly or through a reference, and each filter is applied in array order.
            object filterObject = this.GetObject("/Filter");
            List<object> filterList = null;
            if (filterObject is PdfObject)
            {
                if ((filterObject as PdfObject).Value is List<object>)
                {
                    filterList = (filterObject as PdfObject).Value as List<object>;
                }
            }
            else 
            {
                filterList = filterObject as List<object>;
            }
            if(filterList != null)
            {
                List<object> decodeParmsList = AsList(decodeParmsValue);
                if (decodeParmsList == null)
                {
                    for (int i = 0; i < filterList.Count; ++i)
                    {
                        value = StreamDecoder.DecodeStream(this, filterList[i] as string, null, value, null);
                    }
                }
                else
                {
                    for (int i = 0; i < filterList.Count; ++i)
                    {
                        // Decode parameters are paired with filters by index. If there are two
                        // filters and one parameter entry, the second filter receives null
                        // parameters.
                        object decodeParms = i < decodeParmsList.Count ? decodeParmsList[i] : null;
                        value = StreamDecoder.DecodeStream(this, filterList[i] as string, Unwrap(decodeParms) as Dictionary<string, object>, value, null);
                    }
                }
            }
        }
        
        return value;
    }

    /// <summary>
    /// Clears the parsed value and stream bytes. When a document is attached, the next Value or
    /// GetDecodedBytes call parses the object again from the file.
    /// </summary>
    public void Release()
    {
        streamData = null;
        _value = null;
    }

    public PdfDocument Reader
    {
        get { return _pdfDoc; }
    }

    /// <summary>
    /// A non-null argument overrides isEncrypted before loading. Without a document nothing is
    /// loaded, so a value set through the Value setter stays as it is. A new BinaryReader is
    /// created on each call, but LoadFromReader returns at once once the value is present.
    /// </summary>
    internal void EnsureLoaded(bool? valueL = null)
    {
        if(valueL != null)
        {
            this.isEncrypted = (bool)valueL;
        }
        if (_pdfDoc == null)
            return;
        BinaryReader reader = new BinaryReader(_pdfDoc.Stream);
        LoadFromReader(reader, true);
    }

    internal void LoadFromReader(BinaryReader reader, bool shouldParseToken)
    {
        if (_value != null)
            return;
        if (FileOffset < 0) 
        {
            // With no file position, the value comes from the document's compressed store by
            // object number, and streamData is not set on this path.
            _value = _pdfDoc.GetCompressedValue(ObjectNumber);
            return;
        }
        
        Stream stream = reader.BaseStream;
        // The shared document stream's position is saved here and restored after parsing, so a
        // caller that is in the middle of reading is not disturbed.
        long lastPos = stream.Position;
        stream.Seek(FileOffset, SeekOrigin.Begin);
        try
        {
            if(shouldParseToken)
            {
                int objNumber = -1;
                int parsedNumber;
                // Header layout is "number generation obj". If the first token is not an integer,
                // ObjectNumber is kept and one more token is consumed after the keyword.
                if(int.TryParse(_pdfDoc.ReadToken(reader), out parsedNumber))
                {
                    objNumber = parsedNumber;
                }

                // A generation token that is not an integer throws FormatException. The empty
                // catch swallows it, so the value stays unloaded.
                int generation = int.Parse(_pdfDoc.ReadToken(reader));

                _pdfDoc.ReadToken(reader);
                if (objNumber > -1)
                {
                    ObjectNumber = objNumber;
                }
                else
                {
                    _pdfDoc.ReadToken(reader);
                }

                GenerationNumber = generation;
            }

            _value = _pdfDoc.ParseValue(reader);
            string tok = _pdfDoc.ReadToken(reader);
            // The "stream" keyword after the value means raw bytes follow. ReadStreamData receives
            // the just-parsed dictionary, and the next token is read afterwards for the endobj
            // check.
            if (tok == "stream")
            {
                Dictionary<string, object> dict = Entries;
                streamData = _pdfDoc.ReadStreamData(reader, dict);
                tok = _pdfDoc.ReadToken(reader);
            }
            // A missing endobj only raises a warning; the parsed value and stream bytes are kept.
            if(shouldParseToken && tok != "endobj")
            {
                PdfDocument.XShowWarning("missing 'endobj' token");
            }
        }
        catch
        {
        }
        // Runs whether or not parsing failed. After a failure, whatever was assigned before the
        // exception is kept.
        stream.Seek(lastPos, SeekOrigin.Begin);

    }
    #endregion
}
