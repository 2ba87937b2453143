using LaserTag.Edge.Client.Attributes;
using LaserTag.Edge.Client.Domain.General.Messages.In.Requests;

namespace LaserTag.Edge.Client.Domain
{
    public enum EdgeClientType
    {
        [ClientDescriptor(typeof(InRequestType))] 
        EdgeCustomer = 1,

        [ClientDescriptor(typeof(InRequestType))]
        CallSign = 2,

        [ClientDescriptor(typeof(InRequestType))]
        Actor = 3
    }
}
