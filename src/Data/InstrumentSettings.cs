using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Brimerel.GCMS.Data
{
    /// <summary>
    /// Settings of an instrument that are stored as XML.
    /// </summary>
    public abstract class InstrumentSettings<T> where T : InstrumentSettings<T>
    {
        /// <summary>
        /// Reads the settings from a stream; null when the stream does not hold them.
        /// </summary>
        public static T Read(Stream stream)
        {
            try
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the settings from XML text; null when the text does not hold them.
        /// </summary>
        public static T ReadXML(string xml)
        {
            try
            {
                using (var reader = new StringReader(xml))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the settings to a stream; false when they cannot be written.
        /// </summary>
        public bool Write(Stream stream)
        {
            try
            {
                new XmlSerializer(typeof(T)).Serialize(stream, this);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public abstract class InstrumentMethod<T> : InstrumentSettings<T> where T : InstrumentMethod<T>
    {
        public abstract void AppendMethodText(IList<string> list);
    }

    public abstract class InstrumentConfig<T> : InstrumentSettings<T> where T : InstrumentConfig<T>
    {
    }
}
