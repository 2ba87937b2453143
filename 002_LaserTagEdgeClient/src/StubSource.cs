using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client
{
    /** Interface provides support for singleton isolation
     * 
     */
    public interface StubSource
    {
        InResponse GetResponse(OutRequest message);
    }
}
