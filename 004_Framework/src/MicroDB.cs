/*
 * Reads and writes XML documents in a db folder beside the running assembly, through one eagerly
 * created shared instance.
 */
using System.Xml.Linq;
using System.Reflection;

namespace Framework
{
    public class MicroDB
    {
        static MicroDB _instance = new MicroDB();
        private MicroDB()
        {
            // The folder ends in a backslash, so Open and Save expect a relative path without a
            // leading separator.
            localDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\db\";
        }

        public static MicroDB Instance { get { return _instance; } }

        private string localDirectory;

        public XElement Open(string path)
        {
            string searchPath = localDirectory + path;
            return XElement.Load(searchPath);
        }

        public void Save(string path, XElement data)
        {
            string searchPath = localDirectory + path;
            data.Save(searchPath);
        }
    }
}
