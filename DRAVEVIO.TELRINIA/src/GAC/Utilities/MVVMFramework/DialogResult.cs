namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework
{
    /// <summary>
    /// Defines the alternative from the DesktopAutomationEditor DialogResult
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// None: canceled, or undefined
        /// </summary>
        None, Ok, Cancel, Yes, No
    }

    /// <summary>
    /// Handlers receive only the event args; unlike EventHandler there is no sender parameter.
    /// </summary>
    public delegate void ShowMessageBoxEventHandler(MessageBoxEventArgs eventArgs);
}
