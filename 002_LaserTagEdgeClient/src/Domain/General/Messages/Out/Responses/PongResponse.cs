/*
 * PONG reply, built with the Id of the PING it answers.
 */
namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    sealed class PongResponse : GeneralOutResponse
    {
        public PongResponse(string id) : base(OutResponseType.PONG, id) {}
    }
}
