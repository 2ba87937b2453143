/*
 * Lists the kinds of client sent in the RTYPE reply and used to register and tag message types.
 * Invalid is 0, the default for an unset field.
 */
using LaserTag.Edge.Client.Attributes;
using LaserTag.Edge.Client.Domain.General.Messages.In.Requests;

namespace LaserTag.Edge.Client.Domain
{
	public enum EdgeClientType
	{
        Invalid = 0,

        [ClientDescriptor(typeof(InRequestType))]
        CallSign = 1,
        Paintball = 2,
        [ClientDescriptor(typeof(InRequestType))]
        Actor = 11,

        [ClientDescriptor(typeof(InRequestType))]
		EdgeCustomer = 31,
        
        EdgeCaptiveTabletApp = 51,

        ASGTrainingDevKit = 100,
        ASGEnvironment = 101,

        JalvorioControl = 200,

        Invalid2 = 999
	}
}
