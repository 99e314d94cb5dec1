using System;
using System.Collections.Generic;

namespace Framework
{
    public class ProviderType
    {
        private string label;

        private static Dictionary<string, ProviderType> types = new Dictionary<string, ProviderType>();

        public static ProviderType GetProviderType(string label)
        {
            // Use the upper case string as a key in our :Dictionary of names 
            // to ProviderType objects.
            string uppercaseLabel = label.ToUpper();

            ProviderType providerTypeObject = null;
            if (types.TryGetValue(uppercaseLabel, out providerTypeObject))
            {
                // ... yes, return the existing object
                return providerTypeObject;
            }

            // ... no, create a new ProviderType object and use the label value to create and save 
            //     the new object
            providerTypeObject = new ProviderType(uppercaseLabel);
            types.Add(uppercaseLabel, providerTypeObject);
            return providerTypeObject;
        }

        private ProviderType(string label)
        {
            this.label = label;
        }

        public override string ToString()
        {
            return label;
        }
    }
}
