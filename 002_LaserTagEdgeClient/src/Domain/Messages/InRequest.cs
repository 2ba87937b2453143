/*
 * Abstract base for incoming requests; adds nothing beyond InMessage's Id.
 */
namespace LaserTag.Edge.Client.Domain.Messages
{
    public abstract class InRequest : InMessage
    {
    }
}
