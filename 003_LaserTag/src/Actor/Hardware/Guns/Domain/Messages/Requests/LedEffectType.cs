/*
 * LED effect modes; Disable is 0 and so is the default for an unset field.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public enum LedEffectType
    {
        Disable     = 0,
        Enable      = 1,
        Heartbeat   = 2
    }
}
