/*
 * Base for outgoing general responses. The request Id goes to OutResponse, and the reply kind is
 * kept as a read-only Type.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Domain.General.Messages.Out.Responses
{
    public abstract class GeneralOutResponse : OutResponse
    {
	    #region Fields
	    public readonly OutResponseType Type;
	    #endregion

	    protected GeneralOutResponse(OutResponseType type, string id) : base(id)
		{
			Type = type;
		}
	}
}
