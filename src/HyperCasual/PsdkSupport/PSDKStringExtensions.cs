/*
 * Tells whether a placement location string equals the name of the sessionStart location value.
 */
namespace HyperCasual.PsdkSupport
{
    public static class PSDKStringExtensions
    {
        public static bool IsSessionStart(this string location)
        {
            return location == PSDKWrapper.PSDKLocation.sessionStart.ToString();
        }
    }
}
