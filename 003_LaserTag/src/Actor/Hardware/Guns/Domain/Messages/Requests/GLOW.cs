/*
 * LED glow request with color, rate, delay, level and loop mode at MessageParameter indexes 0 to
 * 4. The constructor does not enforce Level's Range(0, 10).
 */
using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public sealed class GLOW : Request
    {
        [MessageParameter(0)]
        public readonly LedColorType Color;
        [MessageParameter(1)]
        public readonly int Rate;
        [MessageParameter(2)]
        public readonly int Delay;
        [Range(0, 10)]
        [MessageParameter(3)]
        public readonly int Level;
        [MessageParameter(4)]
        public readonly BlinkLoopType Loop;

        public GLOW()
        {
        }

        public GLOW(LedColorType color, int rate, int delay, int level, BlinkLoopType loop)
        {
            Color = color;
            Rate = rate;
            Delay = delay;
            Level = level;
            Loop = loop;
        }
    }
}
