/*
 * Request carrying a single flag, IsIndoor, at MessageParameter index 0.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public sealed class INDOOR : Request
    {
        [MessageParameter(0)]
        public readonly bool IsIndoor;

        public INDOOR()
        {
        }

        public INDOOR(bool isIndoor)
        {
            IsIndoor = isIndoor;
        }
    }
}
