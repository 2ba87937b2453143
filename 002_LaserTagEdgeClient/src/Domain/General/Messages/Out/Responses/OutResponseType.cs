/*
 * Lists the reply kinds. The numbers differ from InRequestType: RTYPE is 1 there but 0 here.
 */
namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    public enum OutResponseType
    {
        RTYPE = 0,
        CONNECTED = 1,
        INCOMPATIBLE_VERSION = 2,

        PONG = 100
    }
}
