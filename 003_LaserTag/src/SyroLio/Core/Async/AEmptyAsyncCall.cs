/*
 * Base class for calls with no result, which notify listeners through internal success and fault
 * hooks.
 */
namespace SyroLio.Core.Async
{
  public abstract class AEmptyAsyncCall : IAsyncCall
  {
    #region Public Methods and Operators

    internal abstract void FireFault();

    internal abstract void FireSuccess();

    #endregion
  }
}
