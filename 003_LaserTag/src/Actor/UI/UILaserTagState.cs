/*
 * Base for UI states tied to a scene controller of type T, found on the same object.
 */
using SyroLio.Core;

namespace LaserTag.Actor.UI
{
    public abstract class UILaserTagState<T> : StateCommand where T : UILaserTagSceneController
    {
        private T _controller;

        protected UILaserTagState() {
        }

        public T Controller
        {
            get {
                // The controller is looked up on first access and then cached. A null result is
                // not cached, so the next access looks it up again.
                if (null == _controller)
                {
                    _controller = GetComponent<T>();
                }
                return _controller;
            }
        }
    }
}
