using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for PhoneSettingView.xaml, the view of the PhoneSetting page
    /// </summary>
    public partial class PhoneSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the PhoneSetting view. A PasswordBox can't be bound, so the password is copied by hand.
        /// </summary>
        public PhoneSettingView(PhoneSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            PasswordBoxPassword.Password = viewModel.Password;
            PasswordBoxPassword.PasswordChanged += (sender, e) => viewModel.Password = PasswordBoxPassword.Password;
            viewModel.PropertyChanged += (sender, e) =>
            {
                if ((string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Password") && PasswordBoxPassword.Password != viewModel.Password)
                {
                    PasswordBoxPassword.Password = viewModel.Password;
                }
            };
        }
    }
}
