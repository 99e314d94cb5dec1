// Stand-in for the engine API's XMLMessageFactory (Galdevia.UCA.SparkManager): turns SparkXML messages into XML and
// back; the root element names the message class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Galdevia.UCA.SparkManager
{
    public class XMLMessageFactory
    {
        private static readonly Dictionary<string, Type> messageTypes = typeof(BaseMessage).Assembly.GetTypes()
            .Where(t => typeof(BaseMessage).IsAssignableFrom(t) && !t.IsAbstract).ToDictionary(t => t.Name);
        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public string ToXml(BaseMessage message)
        {
            using (StringWriter writer = new StringWriter())
            {
                GetSerializer(message.GetType()).Serialize(writer, message);
                return writer.ToString();
            }
        }

        public BaseMessage FromXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();
                Type type;
                if (!messageTypes.TryGetValue(reader.LocalName, out type))
                {
                    throw new ArgumentException("Unknown SparkXML message: " + reader.LocalName);
                }
                return (BaseMessage)GetSerializer(type).Deserialize(reader);
            }
        }

        private static XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers[type] = serializer;
                }
                return serializer;
            }
        }
    }
}
