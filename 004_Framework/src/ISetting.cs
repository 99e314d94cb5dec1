using System.ComponentModel;

namespace Framework
{

    /// <summary>
    /// ISetting Interface
    /// SettingViewModels will implement this interface
    /// </summary>
    public interface ISetting : INotifyPropertyChanged
    {
        /// <summary>
        /// SettingName, derived classes will override this properties to specify their own name
        /// </summary>
        string SettingName { get; }

        /// <summary>
        /// ValidateChanges, derived classes will implement this method to validate specific changes
        /// </summary>
        /// <returns></returns>
        bool ValidateChanges(SettingsWindow window);

        /// <summary>
        /// SaveChanges, derived class will implement this method to save their specific changes
        /// </summary>
        bool SaveChanges();

        /// <summary>
        /// UndoChanges, The VM is responsible for undoing any changes that weren't saved.
        /// </summary>
        void UndoChanges();

        //notify ISetting if advanced settings are enabled or disabled
        void EnableAdvancedSettings(bool advancedSettingsEnabled);

        //notify ISetting to act accordingly after view is displayed.
        void PerformPostDisplayOperations();

        //Get the underlying view. For derived classes that dont have a view, will return ViewObject = null (eg. DialPatternViewModel)
        object ViewObject { get; }
    }
}
