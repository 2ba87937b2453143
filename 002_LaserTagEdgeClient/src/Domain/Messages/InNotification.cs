/*
 * Abstract base for incoming notifications; adds nothing beyond InMessage's Id.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class InNotification : InMessage
    {
    }
}
