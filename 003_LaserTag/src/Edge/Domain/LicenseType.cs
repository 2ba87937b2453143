/*
 * License kinds numbered from 1, so no member is 0 and an unset field matches neither.
 */
namespace LaserTag.Edge.Domain
{
    public enum LicenseType
    {
        Edge = 1,
        EnemyApp = 2
    }
}
