/*
 * User control for security settings. InitializeComponent loads the XAML first; then the supplied
 * view model becomes the data context that its bindings resolve against.
 */
using System.Windows.Controls;
using Galdevia.UCA.CoreBusiness;
using Galdevia.UCA.Controls;

using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Galdevia.UCA.Controls.Notifications;

namespace Framework
{
    public partial class SecuritySetting : UserControl
    {
        private const string LOGTAG = "SecuritySetting: ";

        /// <summary>
        /// Constructor for the security setting control
        /// </summary>
        public SecuritySetting(SecuritySettingViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
