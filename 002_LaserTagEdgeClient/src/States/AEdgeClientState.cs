/*
 * Base for edge client states; adds nothing to AEdgeClientCommand itself.
 */
using LaserTag.Edge.Client.Commands;

namespace LaserTag.Edge.Client.States
{
    internal abstract class AEdgeClientState : AEdgeClientCommand
    {
        protected AEdgeClientState() 
            : base() 
        {
        }
    }
}
