/*
 * Building whose construct and upgrade checks are answered by an injected condition. The highlight
 * flag is recomputed when the condition reports a change, and also after the building is built,
 * upgraded or restored. The grid cell highlight is applied at end of frame, re-shown on entering
 * Building and hidden on entering Fighting. State listeners hear about builds and upgrades before
 * the flag is recomputed.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence;

namespace TowerDefence.Units
{
	public class ConditionBasedBuilding : Building, IGameStateDelegate, Conditions.IConditionStateListener
	{
		/// <summary>
		/// SetCondition must run before CanBeConstructed, CanBeUpgraded or OnConditionStateChanged,
		/// since they call into it without a null check.
		/// </summary>
		protected Conditions.ICondition condition;

		/// <summary>
		/// Last computed result, reapplied when the game returns to Building.
		/// </summary>
		protected bool isHighlighting;

		protected System.Collections.Generic.List<IBuildingStateListener> stateListeners = new System.Collections.Generic.List<IBuildingStateListener>();

		public override void Start ()
		{
			base.Start ();
			TowerDefence.Core.GameHandler.GetInstance().AddGameStateDelegates (this);
		}

		public void AddStateListener(IBuildingStateListener aStateListener)
		{
			// No duplicate check: a listener added twice is notified twice.
			stateListeners.Add (aStateListener);
		}

		public void SetCondition(Conditions.ICondition theCondition)
		{
			condition = theCondition;
			condition.AddListener(this);
		}

		public override bool CanBeConstructed ()
		{
			return condition.CanBeConstructed ();
		}

		public override bool CanBeUpgraded ()
		{
			return condition.CanBeUpgraded(CurrentBuildingUpgradeLevel);
		}

		public override void WasBuilt(bool resotre)
		{
			base.WasBuilt (resotre);

			foreach (IBuildingStateListener aListener in stateListeners) {
				aListener.OnWasBuilt(this);
			}

			// Recomputing after the build moves the highlight from the construct check to the
			// upgrade check.
			OnConditionStateChanged();
		}

		public override void DestroyByVillager()
		{
			base.DestroyByVillager ();
		}

		public override void Upgrade ()
		{
			base.Upgrade ();

			foreach (IBuildingStateListener aListener in stateListeners) {
				aListener.OnWasUpgaded(this);
			}

			OnConditionStateChanged();
		}

		public virtual void OnConditionStateChanged()
		{
			// An unbuilt but constructible building, or a built but upgradable one, is
			// highlighted; every other case clears the flag.
			if (!IsBuilt && CanBeConstructed() ) {
				isHighlighting = true;
			} else if (IsBuilt && CanBeUpgraded ()) {
				isHighlighting = true;
			} else {
				isHighlighting = false;
			}

			StartCoroutine (highlight (isHighlighting));
		}

		public virtual void OnGameStateChanged (GameState oldGameState, GameState newGameState)
		{
			// Inactive objects are skipped, since StartCoroutine cannot run on them.
			if (!gameObject.activeInHierarchy) {
				return;
			}

			if (newGameState == GameState.Building) {
				StartCoroutine(highlight(isHighlighting));
			} else if (newGameState == GameState.Fighting) {
				StartCoroutine(highlight(false));
			}
		}

		public virtual void OnGameTechnicalLevelChanged (GameTechnicalLevel techLevel)
		{
			// do nothing
		}
		
		protected virtual IEnumerator highlight(bool show)
		{
			// The grid cell is toggled only after the current frame finishes rendering.
			yield return new WaitForEndOfFrame ();

			if (show) {
				GridCell.Show();
			} else {
				GridCell.Hide();
			}
		}

		protected override void restoreComplite ()
		{
			// A restore only recomputes the highlight; it neither calls the base method nor
			// notifies listeners.
			OnConditionStateChanged ();
		}
	}
}
