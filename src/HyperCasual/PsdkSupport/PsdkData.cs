/*
 * Game values that come with the SDK's setup; the wrapper makes one when the SDK is ready.
 */
namespace HyperCasual.PsdkSupport
{
    public class PsdkData
    {
        public int reviveMinScoreRequirement;
    }
}
