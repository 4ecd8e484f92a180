/*
 * Encryption choices, None or DES; None is the default value.
 */
namespace FrogExtractorLibrary.Settings
{
    public enum EncryptionType
    {
        None,
        DES
    }
}
