/*
 * Holds resource packs: accepts pushes, reports an amount, registers delegates.
 */
namespace TowerDefence.Core {
    public interface IResourceHolder {
        void AddResourceHolderDelegate(IResourceHolderDelegate aDelegate);
        void Push(ResourcePack res);
        int Amount();
    }
}
