/*
 * Contract for a web command post whose result is read back as an untyped object through
 * GetResult.
 */
namespace LaserTag.GlobalServer.Core {
    public interface IWebCommandPost
    {
        object GetResult();
    }
}
