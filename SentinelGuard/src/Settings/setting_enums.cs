/*
 * Enumerations of settings choices: save mode, output delimiter and SMTP authentication.
 */
namespace SentinelGuard.Settings
{
    public enum ESaveBehavior { MANUALLY, AUTOMATIC, STOPPED }
    public enum ESaveDelimitter { CSV, TAB}
    public enum ESmtpAuthenticationType { Basic, OAuth}
}
