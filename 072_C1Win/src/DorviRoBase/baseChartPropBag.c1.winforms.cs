/*
 * Round-trips a property bag through a Serializer as an XML string. Derived bags override
 * adjustSerializer to configure the serializer before each Save or Load. Load deserializes a new
 * instance of the bag's runtime type, hands it to initChart and then always calls endLoad, so
 * state is applied from that copy, not from this instance.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace C1.Win.DorviRoBase
{
    [Browsable(false)]
    internal class baseChartPropBag
    {
        /// <summary>
        /// Write-only through Data; the parameterless Load reads it.
        /// </summary>
        private string m_data = string.Empty;
        public string Data
        {
            set { m_data = value; }
        }
        public baseChartPropBag()
        {
        }

        public virtual void adjustSerializer(Serializer sz)
        {
        }

        /// <summary>
        /// With withFormat true, the output is indented two spaces per level; adjustSerializer runs
        /// after that, so an override can change it.
        /// </summary>
        public virtual string Save(bool withFormat)
        {
            MemoryStream mstream = new MemoryStream();
            Serializer serializer = new Serializer();
            if (withFormat)
            {
                serializer.Formatting = Formatting.Indented;
                serializer.Indentation = 2;
            }
            adjustSerializer(serializer);
            XmlTextWriter xw = null;
            string result = "";
            serializer.Serialize(mstream, this, null,
                out xw);
            // Rewinding is required, otherwise ReadToEnd starts at the end of the stream and
            // returns an empty string.
            mstream.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(mstream);
            result = sr.ReadToEnd();
            sr.Close();
            xw.Close();
            return result;
        }

        public virtual string Save()
        {
            return Save(false);
        }

        public virtual void Load(string s)
        {
            // Null or empty input returns before the try, so endLoad does not run. For any other
            // input, endLoad runs even when deserialization throws, and the exception still
            // propagates.
            if (s == null || s.Length == 0)
                return;
            try
            {
                MemoryStream mstream = new MemoryStream();
                // Flush before seeking, or the stream would still be empty when the deserializer
                // reads it.
                StreamWriter sw = new StreamWriter(mstream);
                sw.Write(s);
                sw.Flush();
                mstream.Seek(0, SeekOrigin.Begin);
                Serializer deserializer = new Serializer();
                adjustSerializer(deserializer);
                // Using GetType() deserializes the derived bag type; the cast throws if the result
                // is not a baseChartPropBag.
                baseChartPropBag bag = (baseChartPropBag)deserializer.Deserialize(mstream, GetType());
                sw.Close();
                mstream.Close();
                initChart(bag);
            }
            finally
            {
                endLoad();
            }
        }

        public virtual void Load()
        {
            Load(m_data);
        }

        protected virtual void initChart(baseChartPropBag bag)
        {
        }

        protected virtual void endLoad()
        {
        }

        public virtual void LoadFromFile(string filename)
        {
            // File.OpenText reads the file as UTF-8, and the reader is closed before Load runs.
            StreamReader sr = File.OpenText(filename);
            string s = sr.ReadToEnd();
            sr.Close();
            Load(s);
        }

        public virtual void SaveToFile(string filename)
        {
            // File.CreateText overwrites an existing file and writes the indented form.
            StreamWriter sw = File.CreateText(filename);
            sw.Write(Save(true));
            sw.Close();
        }
    }
}
