/*
 * Converts objects to and from DataContractSerializer output, either as compact binary XML bytes
 * or as XML text. Each public method takes a per-type serializer from a shared cache and holds a
 * lock on it while writing or reading. Calls for the same type therefore run one at a time, while
 * calls for different types can overlap. Bytes from Serialize must be read back with Deserialize,
 * and text from SerializeString with DeserializeString, because the two formats differ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Brimerel.GCMS
{
    /// <summary>
    /// Binary and XML serialization/deserialization using DataContractSerializer.
    /// </summary>
    public static class DataContractUtil
    {
        public static byte[] Serialize<T>(T obj)
        {
            DataContractSerializer serializer = GetSerializer(typeof(T));
            lock (serializer)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The binary writer is disposed before ToArray so that its buffered output
                    // reaches the stream first.
                    using (XmlDictionaryWriter bw = XmlDictionaryWriter.CreateBinaryWriter(ms))
                        serializer.WriteObject(bw, obj);
                    return ms.ToArray();
                }
            }
        }

        public static string SerializeString<T>(T obj)
        {
            DataContractSerializer serializer = GetSerializer(typeof(T));
            lock (serializer)
            {
                StringBuilder builder = new StringBuilder();
                // Disposing the writer flushes the XML into the builder before ToString reads it.
                using (XmlWriter w = XmlWriter.Create(builder))
                    serializer.WriteObject(w, obj);
                return builder.ToString();
            }
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            DataContractSerializer serializer = GetSerializer(typeof(T));
            lock (serializer)
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    XmlDictionaryReaderQuotas q = new XmlDictionaryReaderQuotas();
                    // Only this limit is raised from the default quotas, so any string longer than
                    // 32768 characters makes ReadObject throw.
                    q.MaxStringContentLength = 32768;
                    using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(ms, q))
                        return (T)serializer.ReadObject(reader);
                }
            }
        }

        public static T DeserializeString<T>(string xml)
        {
            DataContractSerializer serializer = GetSerializer(typeof(T));
            lock (serializer)
            {
                using (StringReader sr = new StringReader(xml))
                using (XmlReader r = XmlReader.Create(sr))
                    return (T)serializer.ReadObject(r);
            }
        }
        
        /// <summary>
        /// Shared by all threads and never pruned, so it keeps one entry for each type ever used.
        /// </summary>
        private static Dictionary<Type, DataContractSerializer> m_serializers
            = new Dictionary<Type, DataContractSerializer>();

        private static DataContractSerializer GetSerializer(Type type)
        {
            // The lookup and the insert share one lock, so two threads asking for the same new
            // type cannot both reach Add, which would throw on a duplicate key.
            lock (m_serializers)
            {
                if (m_serializers.ContainsKey(type))
                    return m_serializers[type];
                DataContractSerializer serializer = new DataContractSerializer(type);
                m_serializers.Add(type, serializer);
                return serializer;
            }
        }
    }
}
