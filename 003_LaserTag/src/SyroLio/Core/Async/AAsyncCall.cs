/*
 * Base class for calls that notify listeners through internal hooks, with a result object on
 * success.
 */
namespace SyroLio.Core.Async
{
  public abstract class AAsyncCall : IAsyncCall
  {
    #region Public Methods and Operators

    internal abstract void FireFault();

    internal abstract void FireSuccess(object result);

    #endregion
  }
}
