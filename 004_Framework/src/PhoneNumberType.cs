using System;
using System.Windows.Controls;
using Galdevia.UCA.Logger;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.CoreBusiness;
using System.Windows.Threading;

namespace Framework
{
    using WindowsApp = System.Windows.Application;
    using Galdevia.UCA.Controls;
    using Galdevia.UCA.CoreBusiness.App;

    public class PhoneNumberType
    {
        private string label;

        private static Dictionary<string, PhoneNumberType> types = new Dictionary<string, PhoneNumberType>();

        public static PhoneNumberType GetType(string label)
        {
            // Use the upper case string as a key in our :Dictionary of names 
            // to PhoneNumberType objects.
            string uppercaseLabel = label.ToUpper();

            PhoneNumberType phoneTypeObject = null;
            if (types.TryGetValue(uppercaseLabel, out phoneTypeObject))
            {
                // ... yes, return the existing object
                return phoneTypeObject;
            }

            // ... no, create a new PhoneNumberType object and use the label value to create and save 
            //     the new object
            phoneTypeObject = new PhoneNumberType(uppercaseLabel);
            types.Add(uppercaseLabel, phoneTypeObject);
            return phoneTypeObject;
        }

        private PhoneNumberType(string label)
        {
            this.label = label;
        }

        public override string ToString()
        {
            return label;
        }
    }
}
