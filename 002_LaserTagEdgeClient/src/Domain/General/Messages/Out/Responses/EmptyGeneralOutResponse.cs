/*
 * Response holding only a type and the answered request's Id, used to acknowledge CONNECTED and
 * INCOMPATIBLE_VERSION.
 */
namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    sealed class EmptyGeneralOutResponse : GeneralOutResponse
    {
        public EmptyGeneralOutResponse(OutResponseType type, string id) : base(type, id) {}
    }
}
