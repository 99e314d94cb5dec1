using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    /// <summary>
    /// Turns the XML of an event into its object: the class is found by the XML element name (its XmlRoot name,
    /// else its class name) among the classes of this library.
    /// </summary>
    public class Deserilizer
    {
        private static readonly Dictionary<string, Type> typesByElementName = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        static Deserilizer()
        {
            foreach (Type type in typeof(Deserilizer).Assembly.GetTypes())
            {
                XmlRootAttribute root = (XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
                if (root == null && !(type.IsPublic && type.IsClass && !type.IsAbstract))
                    continue;
                string name = root != null && !string.IsNullOrEmpty(root.ElementName) ? root.ElementName : type.Name;
                if (!typesByElementName.ContainsKey(name) || root != null)
                    typesByElementName[name] = type;
            }
        }

        /// <summary>Returns the object for the XML of element <paramref name="name"/>, or null if there is no such class or the XML is not one.</summary>
        public Object Deserlize(String name, String xml)
        {
            Type type;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(xml) || !typesByElementName.TryGetValue(name, out type))
                return null;
            try
            {
                XmlSerializer serializer;
                lock (serializers)
                {
                    if (!serializers.TryGetValue(type, out serializer))
                        serializers[type] = serializer = new XmlSerializer(type);
                }
                using (StringReader reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
