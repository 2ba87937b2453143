/*
 * Incoming response kinds; RIDENTITY at 0 is the only member and also the default.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Messages.In.Responses.Core
{
    public enum InResponseType
	{
        RIDENTITY 					= 0,
	}
}
