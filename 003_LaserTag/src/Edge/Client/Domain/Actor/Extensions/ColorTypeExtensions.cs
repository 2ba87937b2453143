/*
 * Maps game team types to the color values sent in edge client messages, using a fixed lookup
 * table that one extension method reads.
 */
using System.Collections.Generic;
using LaserTag.Actor.Domain;
using LaserTag.Edge.Client.Domain.Actor.Data;

namespace LaserTag.Edge.Client.Domain.Actor.Extensions
{
    public static class ColorTypeExtensions
    {
        private static readonly Dictionary<TeamType, ColorTypeTO> ColorsMap = new Dictionary<TeamType, ColorTypeTO>
        {
            {TeamType.Red,      ColorTypeTO.Red},
            {TeamType.Blue,     ColorTypeTO.Blue},
            {TeamType.Yellow,   ColorTypeTO.Yellow},
            {TeamType.Green,    ColorTypeTO.Green},
            {TeamType.Purple,   ColorTypeTO.Purple},
            {TeamType.Cyan,     ColorTypeTO.Cyan},
            {TeamType.All,      ColorTypeTO.All}
        };

        public static ColorTypeTO GetTO(this TeamType teamType)
        {
            ColorTypeTO result;
            // Any TeamType value missing from the table comes back as Red instead of throwing, so
            // an unmapped team reaches the receiver as red.
            return ColorsMap.TryGetValue(teamType, out result) ? result : ColorTypeTO.Red;
        }
    }
}
