/*
 * Outgoing notification base; its implicit constructor calls OutMessage's counter constructor, so
 * each gets a fresh Id.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class OutNotification : OutMessage
    {
    }
}
