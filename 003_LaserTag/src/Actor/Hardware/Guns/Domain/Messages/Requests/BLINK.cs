/*
 * LED blink request with color, on rate, off rate, level and loop mode at MessageParameter indexes
 * 0 to 4.
 */
using System;
using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    [Serializable]
    public sealed class BLINK : Request
    {
        [MessageParameter(0)]
        public readonly LedColorType Color;
        [MessageParameter(1)]
        public readonly int RateBlinkOn;
        [MessageParameter(2)]
        public readonly int RateBlinkOff;
        /// <summary>
        /// Range(0, 10) is an inspector hint; the constructor stores any value without checking it.
        /// </summary>
        [MessageParameter(3)]
        [Range(0, 10)]
        public readonly int BlinkLevel;
        [MessageParameter(4)]
        public readonly BlinkLoopType Loop;

        public BLINK()
        {
        }

        public BLINK(LedColorType color, int rateBlinkOn, int rateBlinkOff, int blinkLevel, BlinkLoopType loop)
        {
            Color = color;
            RateBlinkOn = rateBlinkOn;
            RateBlinkOff = rateBlinkOff;
            BlinkLevel = blinkLevel;
            Loop = loop;
        }
    }
}
