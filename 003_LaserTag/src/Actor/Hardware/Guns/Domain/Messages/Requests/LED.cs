/*
 * Request setting the LED color plus a green-LED flag, at MessageParameter indexes 0 and 1.
 */
using System;


namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    [Serializable]
    public sealed class LED : Request
    {
        [MessageParameter(0)]
        public readonly LedColorType Color;
        [MessageParameter(1)]
        public readonly bool IsUsedGreenLed;

        public LED()
        {
        }

        public LED(LedColorType color, bool isUsedGreenLed)
        {
            Color = color;
            IsUsedGreenLed = isUsedGreenLed;
        }
    }
}
