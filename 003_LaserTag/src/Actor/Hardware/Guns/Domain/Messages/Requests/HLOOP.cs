/*
 * Request carrying an LED effect type and a pulse rate, at MessageParameter indexes 0 and 1.
 */
using System;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    [Serializable]
    public sealed class HLOOP : Request
    {
        [MessageParameter(0)]
        public readonly LedEffectType LedEffectType;
        [MessageParameter(1)]
        public readonly int RateOfPulses;

        public HLOOP()
        {
        }

        public HLOOP(LedEffectType ledEffectType, int rateOfPulses)
        {
            LedEffectType = ledEffectType;
            RateOfPulses = rateOfPulses;
        }
    }
}
