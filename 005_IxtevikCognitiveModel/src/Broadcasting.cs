/*
 * Enumerates the broadcast kinds passed to the IPixCognitive service lookups.
 */
namespace Ixtevik.CognitiveModel
{
    public enum Broadcasting
    {
        none,
        tr,
        bs,
        cs,
        adtv
    }
}
