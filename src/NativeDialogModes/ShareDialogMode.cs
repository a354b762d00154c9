/*
 * Enumerates four share dialog modes; AUTOMATIC, listed first, is the default value zero.
 */
namespace NativeDialogModes
{
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED,
    }
}
