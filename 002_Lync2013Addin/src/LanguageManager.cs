using System.Linq;
using System.Resources;
using System.Reflection;

namespace Lync2013Addin
{
    public class LanguageManager : LyncAddin.LanguageManager
    {
        public LanguageManager()
            : base()
        {
        }

        /// <summary>
        /// Returns the ResourceManager that is going to obtain the strings from the
        /// language resources.
        /// </summary>
        /// <returns></returns>
        protected override System.Resources.ResourceManager createResourceManager()
        {
            return new System.Resources.ResourceManager("Lync2013Addin.Strings", System.Reflection.Assembly.GetExecutingAssembly()); //Returns the default resource manager - that is to load our C# Resource files (Found in directory Strings)
        }

        public override string GetSynchronizedErrorString()
        {
            return this.GetDisplayText("String_ExitSignIn");
        }
    }

}
