/*
 * LED chase request with color, rate, level and loop mode at MessageParameter indexes 0 to 3. The
 * constructor does not enforce Level's Range(0, 10).
 */
using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    public sealed class CHASE : Request
    {
        [MessageParameter(0)]
        public readonly LedColorType Color;
        [MessageParameter(1)]
        public readonly int Rate;
        [Range(0, 10)]
        [MessageParameter(2)]
        public readonly int Level;
        [MessageParameter(3)]
        public readonly BlinkLoopType Loop;

        public CHASE()
        {
        }

        public CHASE(LedColorType color, int rate, int level, BlinkLoopType loop)
        {
            Color = color;
            Rate = rate;
            Level = level;
            Loop = loop;
        }
    }
}
