/*
 * One callback telling a listener that a condition may have changed.
 */
namespace TowerDefence.Conditions
{
    public interface IConditionStateListener
    {
        void OnConditionStateChanged();
    }
}
