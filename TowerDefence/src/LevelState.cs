/*
 * Marks a level Unavailable or Available; Unavailable is 0, the default.
 */
namespace TowerDefence
{
    public enum LevelState
    {
        Unavailable = 0,
        Available = 1
    }
}
