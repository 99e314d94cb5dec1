using Microsoft.Win32;

namespace Framework
{
    /// <summary>
    /// One dial-in number of a conference bridge
    /// </summary>
    public class AccessNumber
    {
        public string Number { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Reads the number from its registry key (values Number and Description)
        /// </summary>
        public void LoadFromRegistry(RegistryKey key)
        {
            Number = key.GetValue("Number") as string;
            Description = key.GetValue("Description") as string;
        }
    }
}
