/*
 * Lists the kinds of client sent in the RTYPE reply and used to register and tag message types.
 * Invalid is 0, the default for an unset field.
 */
using LaserTag.Edge.Client.Domain.General.Messages.In.Requests;
using LaserTag.Edge.Client.Domain.General.Messages.Out.Responses;

namespace LaserTag.Edge.Client.Domain
{
	public enum EdgeClientType
	{
        Invalid = 0,

        CallSign = 1,
        Paintball = 2,
        Actor = 11,

		EdgeCustomer = 31,
        
        EdgeCaptiveTabletApp = 51,

        ASGTrainingDevKit = 100,
        ASGEnvironment = 101,

        JalvorioControl = 200,

        Invalid2 = 999
	}
}
