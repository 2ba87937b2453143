/*
 * Outgoing request kinds of ActorOutRequest; the code names none yet.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Messages.Out.Requests.Core
{
    public enum OutRequestType
    {
    }
}
