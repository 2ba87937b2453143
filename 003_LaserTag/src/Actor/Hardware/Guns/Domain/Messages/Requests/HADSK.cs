/*
 * Parameterless request, registered in RequestTypes as RequestType.HADSK.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public sealed class HADSK : Request
    {
        public HADSK()
        {
        }
    }
}
