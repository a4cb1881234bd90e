using System;
using System.Collections.Generic;

namespace TowerDefence.Core {

    /// <summary>
    /// Amounts by resource type. It keeps its own copies of what it is given, and every real change
    /// sends the changed entry, with its new total, to the delegates.
    /// </summary>
    [Serializable]
    public class GameResourceStorage {
        public List<GameResource> resources = new List<GameResource>();

        private List<IGameResourceChangeDelegate> delegates = new List<IGameResourceChangeDelegate>();

        /// <summary>
        /// A new delegate is sent the current totals at once.
        /// </summary>
        public void AddResourceDelegate(IGameResourceChangeDelegate aDelegate) {
            delegates.Add(aDelegate);
            foreach (GameResource resource in resources) {
                aDelegate.OnResourceChanged(resource);
            }
        }

        public bool IfResourcesEnough(List<GameResource> prices) {
            foreach (GameResource price in prices) {
                if (ResourceValue(price.Type) < price.Amount) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With apply false it only tests whether the stock covers the amount and changes nothing.
        /// </summary>
        public bool RemoveResourceValue(GameResource resource, bool apply) {
            if (ResourceValue(resource.Type) < resource.Amount) {
                return false;
            }
            GameResource stored = GetGameResource(resource.Type);
            if (apply && stored != null) {
                stored.Amount -= resource.Amount;
                dispatch(stored);
            }
            return true;
        }

        public void AddResourceValue(GameResource resource) {
            GameResource stored = GetGameResource(resource.Type);
            if (stored == null) {
                stored = new GameResource(resource.Type);
                resources.Add(stored);
            }
            stored.Amount += resource.Amount;
            dispatch(stored);
        }

        public void AddResources(List<GameResource> aResources) {
            foreach (GameResource resource in aResources) {
                AddResourceValue(resource);
            }
        }

        public void ReplaceResources(List<GameResource> aResources) {
            resources = new List<GameResource>();
            AddResources(aResources);
        }

        /// <summary>
        /// The stored entry of that type, or null when there is none.
        /// </summary>
        public GameResource GetGameResource(GameResourceType type) {
            return resources.Find(s => s.Type == type);
        }

        public float ResourceValue(GameResourceType type) {
            GameResource stored = GetGameResource(type);
            return stored != null ? stored.Amount : 0;
        }

        public bool IsEmpty(GameResourceType type) {
            return ResourceValue(type) <= 0;
        }

        private void dispatch(GameResource resource) {
            foreach (IGameResourceChangeDelegate aDelegate in delegates) {
                aDelegate.OnResourceChanged(resource);
            }
        }
    }
}
