/*
 * Runs a villager carrying resources from the cave. Each finished take action pulls a pack from
 * the cave for the villager and spawns a carried package parented to it. Each finished put action,
 * or a pause, pushes the carried pack into the default resource holder and destroys the package.
 * Moving from fighting to building stores any carried package and stops the role.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;


namespace TowerDefence.Units
{
    internal class DruggingResourcesVillagerRoleHandler : ProfessinVillagerRoleHandler, ICaveDelegate, IGameStateDelegate
    {
        private DruggingResourcesVillagerRole theRole;
        private Building building;

        /// <summary>
        /// The package the villager carries now, or null; at most one is tracked, and it is set a
        /// frame after a take ends.
        /// </summary>
        protected StolenPackage pack = null;

        public DruggingResourcesVillagerRoleHandler(DruggingResourcesVillagerRole role)
        {
            theRole = role;
            // The handler joins the cave's delegates at construction and leaves them only on the
            // fight-to-build change.
            Cave.GetInstance().AddDelegate(this);
            init(theRole.Actor, (theRole.Actor as Villager).SimpleVillagerProfession);
        }

        public override void OnRolePlayed(IEntityRole entityRole)
        {
            base.OnRolePlayed(entityRole);
            GameHandler.GetInstance().AddGameStateDelegates(this);
            theRole.HandleAction();
        }

        public override void OnRolePaused(IEntityRole entityRole)
        {
            // Pausing hands a carried pack to the default holder, just as a put action would.
            if (pack != null)
            {
                ResouceHolderFactory.GetInstance().GetDefaultResourceHolder().Push(pack.Pack);
                pack.Destroy();
                pack = null;
            }
            base.OnRolePaused(entityRole);
        }

        public override void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
        {
            if (endedAction.ActionType == EntityActionType.TakeFood)
            {
                ResourcePack aPack = Cave.GetInstance().GetResources(theRole.Villager);
                // When the cave gives no pack, only a log line is written and the base end
                // handling is skipped.
                if (aPack == null)
                {
                    UnityEngine.Debug.Log("[DruggingResourcesVillagerRoleHandler::OnRoleActionEnded] pack == null");
                    return;
                }
                // The package is spawned by a coroutine on the villager, so the pack field fills
                // after this method returns.
                theRole.Villager.StartCoroutine(setResourcePack(aPack));
            }
            else
            if (endedAction.ActionType == EntityActionType.PutFood)
            {
                if (pack != null)
                {
                    ResouceHolderFactory.GetInstance().GetDefaultResourceHolder().Push(pack.Pack);
                    pack.Destroy();
                    pack = null;
                }

            }
            base.OnRoleActionEnded(entityRole, endedAction);
        }

        private IEnumerator setResourcePack(ResourcePack aPack)
        {
            GameObject packGo = PoolManager.GetInstance().Pools["Resources"].Spawn(GameResourceManger.GetInstance().ResourcePrefab, theRole.Villager.CarryResourcePoint.position, Quaternion.identity);
            // The package component is read one frame after spawning; until then pack stays null,
            // so a pause or put in that frame delivers nothing.
            yield return new WaitForEndOfFrame();
            pack = packGo.GetComponent<StolenPackage>();
            pack.Pack = aPack;
            pack.transform.parent = theRole.Villager.gameObject.transform;
        }

        public override void OnRoleBreaked(IEntityRole entityRole)
        {
            base.OnRoleBreaked(entityRole);
            theRole.Stop();
        }

        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
        }

        #region IGameStateDelegate

        public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
        {
            if (newGameState == GameState.Building &&
                oldGameState == GameState.Fighting)
            {
                if (pack != null)
                {
                    // A carried package is stored, rather than pushed to the default holder, when
                    // the fight ends.
                    pack.Store();
                    pack = null;
                }
                if (theRole != null)
                {
                    Cave.GetInstance().RemoveDelegate(this);
                    // Stopping the role does not call this handler back, so the profession is
                    // given back here first.
                    OnActorRemoved(theRole.Actor);
                    theRole.Stop();
                }
                theRole = null;
            }
        }
        public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
        {
        }
        #endregion
        #region ICaveDelegate

        public void OnResourceAdded()
        {
        }
        public void OnResourceRemoved()
        {
        }
        public void OnResourceEnded()
        {
        }
        #endregion
    }
}
