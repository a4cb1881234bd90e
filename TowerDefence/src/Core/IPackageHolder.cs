/*
 * Anything that can report whether it holds nothing.
 */
namespace TowerDefence.Core {
    public interface IPackageHolder {
        bool IsEmpty();
    }
}
