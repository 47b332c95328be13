/*
 * Declares the possible outcomes of a mail operation, nested as MailStatusMessage inside the
 * MailStatusEnum holder class.
 */
namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    //************************************* MAIL STATUS **********************************
    public class MailStatusEnum
    {
        public enum MailStatusMessage
        {
            None,
            Success,
            Failed,
            InitializationFailed,
            MailBoxOpenFailed,
            MessageCreateFailed,
            LoginFailed
        }
    }
}
