/*
 * Abstract base for incoming responses; adds nothing beyond InMessage's Id.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class InResponse : InMessage
    {
    }
}
