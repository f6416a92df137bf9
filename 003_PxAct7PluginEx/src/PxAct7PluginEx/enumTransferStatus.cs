/*
 * Lists transfer outcomes: zero is a plain failure; other values pair successes with failures.
 */
namespace PxAct7PluginEx
{
    public enum enumTransferStatus
    {
        eFailure = 0,
        eGetDataSuccess = 1,
        eOpenNativeActWndSuccess = 2,
        eRefreshActSuccess = 3,
        eGetDataFailure = 4,
        eOpenNativeActWndFailure = 5,
        eRefreshActFailure = 6
    }

}
