/*
 * Base for incoming general requests. The public Type field is what the commands switch on, and
 * the public parameterless constructor allows instances to be created without a type.
 */
using LaserTag.Edge.Client.Domain.Messages;

namespace LaserTag.Edge.Client.Domain.General.Messages.In.Requests
{
    abstract class GeneralInRequest : InRequest
    {
	    #region Fields
	    public InRequestType Type;
	    #endregion

        public GeneralInRequest()
        {
        }

	    protected GeneralInRequest(InRequestType type)

		{
			Type = type;
		}
	}
}
