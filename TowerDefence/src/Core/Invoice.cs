using System.Collections.Generic;

namespace TowerDefence.Core {

    /// <summary>
    /// A bill of prices charged against GameResourceManger's storage. Reserving takes the prices out
    /// at once, paying keeps them taken, and unreserving gives a reservation back.
    /// </summary>
    public class Invoice {
        private List<GameResource> prices;

        public Invoice(List<GameResource> prices) {
            this.prices = prices;
        }

        public static bool CanBeInvoiced(List<GameResource> prices) {
            return GameResourceManger.GetInstance().IfResourcesEnough(prices);
        }

        public List<GameResource> GetPrices() {
            return prices;
        }

        public bool Reserve() {
            return GameResourceManger.GetInstance().TryReserve(this);
        }

        /// <summary>
        /// BuildingCreator's finalizer calls this, also after the manager is gone.
        /// </summary>
        public bool UnReserve() {
            GameResourceManger manager = GameResourceManger.GetInstance();
            return manager == null || manager.TryUnReserve(this);
        }

        /// <summary>
        /// An invoice that was not reserved is reserved first, so a short stock pays nothing.
        /// </summary>
        public bool Pay() {
            GameResourceManger manager = GameResourceManger.GetInstance();
            return manager.TryReserve(this) && manager.Pay(this);
        }
    }
}
