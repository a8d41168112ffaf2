/*
 * Numbers three hash algorithms, 0 to 2, for the update utilities.
 */
namespace selridex.update.utilities
{
    internal enum HashType
    {
        MD5 = 0,
        SHA1 = 1,
        SHA512 = 2,
    }
}
