/*
 * An empty marker interface; implementing types gain no members.
 */
namespace SyroLio.Core.Async
{
  public interface IAsyncCall
  {
  }
}
