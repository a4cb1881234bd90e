using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TowerDefence.Core;

namespace TowerDefence.Units {
	/************************************************************************/	
	/* Entity - представляет из себя подвижную единицу, атакующую/защищающую
	 * игру. Может выполнять различные действия, также определенные игрой - роли.
	/************************************************************************/	
	public class Entity : GameUnit, IEntity {
		public float WalkingSpeed = StaticVariables.DefaultEntitySpeed;
        public float RunningSpeed = StaticVariables.DefaultEntityRunningSpeed;
        public Transform CarryResourcePoint;            // точка для перетаскивания еды

		/// Роли, которые играет юнит. 
		protected Stack<IEntityRole> roles = new Stack<IEntityRole>();
		/// Clips для различных состоянй юнита. 
		protected Dictionary<EntityActionType, AnimationClip> clips = new Dictionary<EntityActionType, AnimationClip>();
		/// Компонента агимации. 
		[HideInInspector]
		public Animation anim;
		/// Ходить
		public AnimationClip WalkingAnimation;
		/// Тип юнита.
		protected EntityType entityType = EntityType.Unknown;
		/// Демонстрировать анимацию? 
		protected bool play = false;
		/// The number of the latest animation coroutine; an older one ends at its next frame.
		private int playIndex = 0;

		/// <summary>
		/// Awake runs before any Start, so the animation component and the walking clip are in
		/// place before a role can ask for a clip.
		/// </summary>
		public override void Awake() {
			base.Awake();
            anim = gameObject.GetComponentInChildren<Animation>();
			clips.Add(EntityActionType.Walking, WalkingAnimation);
		}

		public override void Start() {
			base.Start();
			// The health bar is only created in Start, so health changes made in Awake do not
			// refresh any bar.
			healthBar = new NGUIHelthBarRepresintation(this);
		}

        /// <summary>
        /// Юнит занят выполняемой ролью в настоящий момент?
        /// </summary>
		public bool IsBusy {
            get {
                // если нет ролей, то наверняка нет и выполняемой роли
                if (roles.Count == 0) {
                    return false;
                }
                // проверяем выполняемую роль
                // если ее можно не выполнять до конца, то ее можно убрать из роли
                IEntityRole role = roles.Peek();
                // Busy only when the top role refuses to be stopped; a null top counts as free.
                return role != null ? !role.CanBeStopped : false;
            }
		}

        /// <summary>
        /// Определяем состояние юнита.
        /// </summary>
		virtual public EntityState EntityState { get; set; }

        /// <summary>
        /// Типа юнита
        /// </summary>
		virtual public EntityType EntityType {
			get { return entityType; }
		}

		/// <summary>
		/// Анимация, по типу действия - движение в указанную цель.
		/// </summary>
		/// <param name="action">действие</param>
		/// <returns>animation of action</returns>
		virtual public AnimationClip GetAnimation(EntityAction action) {
            // An action type with no registered clip gives null, which PlayAnimationCoroutine
            // treats as an instant, successful completion.
            if (clips.ContainsKey(action.ActionType)) {
				return clips[action.ActionType];
			}

			return null;
		}

		virtual public IGameUnit GameUnit {
			get {
				return this;
			}
		}

		public override GameUnitType Type {
			get {
				return GameUnitType.Entity;
			}
		}

		/// <summary>
		/// Роль, которая выполняется в текущий момент.
		/// </summary>
		/// <value>The role.</value>
		public IEntityRole Role {
			get {
                return roles.Count > 0 ? roles.Peek() : null;
            }
		}

        /// <summary>
        /// Останавливает роль. После остановки юнит пытается возобновить предыдущую роль.
        /// Необходимо для корректного освобождения ролью юнита.
        /// </summary>
        public void StopRole(IEntityRole role) {
            stopRole(role, true);
        }
        /// <summary>
        /// Останавливает роль. После остановки юнит НЕ ПЫТАЕТСЯ возобновить предыдущую роль.
        /// Необходимо для корректного освобождения ролью юнита.
        /// </summary>
        public void StopRoleWhitoutResumingPrevious(IEntityRole role) {
            stopRole(role, false);
        }

        // останавливает роль
        private void stopRole(IEntityRole role, bool resumeTopRole) {
            // если роли нету в стеке, то нет смысла её сохранять
            if (!roles.Contains(role)) {
                role.Free();
                // роли нет в стеке
                if (resumeTopRole && IsRolesPaused()) {
                    ResumeTopRole();
                }
                return;
            }

            // This must be read before popping, because afterwards the stack no longer tells
            // whether the removed role was on top.
            bool isActiveRole = role == roles.Peek();
            
            List<IEntityRole> rolesList = new List<IEntityRole>();
            // The roles above the target are popped into a list, with the top one first.
            while (role != roles.Peek()) {
                rolesList.Add(roles.Pop());
            }
            // удаляем последню роль
            roles.Pop();
            // возвращаме назад все роли в обратном порядке
            if (rolesList.Count > 0) {
                // Pushing back in reverse keeps the original order. For example, with the stack
                // A,B,C (C on top), stopping B pops C, pops B, then pushes C back, which leaves
                // A,C.
                for (int i = rolesList.Count - 1; i >= 0; i--) {
                    roles.Push(rolesList[i]);
                }
            }
            // освобождаем роль 
            role.Free();
            // возобновляем выполнение верхней роли
            if (resumeTopRole && isActiveRole) {
                ResumeTopRole();
            }
            return;
        }

        /// <summary>
        /// Текущая роль освобождает юнита, после чего возобновляет предыдущую
        /// </summary>
        public void StopCurrentRole() {
            stopCurrentRole(true);
        }
        /// <summary>
        /// Текущая роль освобождает юнита, после чего НЕ ВОЗОБНОВЛЯЕТ предыдущую роль
        /// </summary>
        public void StopCurrentRoleWhitoutResumingPrevious() {
            stopCurrentRole(false);
        }

        // текущая роль освобождает юнита 
        private void stopCurrentRole(bool resumeTopRole) {
            if (roles.Count == 0) {
                return;
            }

            // Unlike stopRole, this pops whatever is on top without a CanBeStopped check.
            IEntityRole role = roles.Pop();
            role.Free();
            // возобозновляем работу верхней роной, в стеке
            if (resumeTopRole) {
                ResumeTopRole();
            }
        }

        /// <summary>
        /// Если текущая роль разрешает отобрать роль у юнита (CanBeStopped), то приостанавливаем работу текущей роли и запускаем новую.
        /// </summary>
        /// <param name="newRole"></param>
        public void StartNewRole(IEntityRole newRole) {
            // если нет больше роли или текущую роль можно отобрать
            if (Role == null || Role.CanBeStopped || (!Role.CanBeStopped && Role.IsPaused)) {
                PauseCurrentRole();
                roles.Push(newRole);
                newRole.Play();
            } else {
                // When the top role cannot be stopped, the new role is slipped underneath it,
                // already paused. It starts once the top role is stopped and ResumeTopRole runs.
                IEntityRole theLastRole = roles.Pop();
                newRole.Pause();
                roles.Push(newRole);
                roles.Push(theLastRole);
            }
        }

		/// <summary>
		/// Приостановить текущую роль.
		/// </summary>
		public void PauseCurrentRole ()
		{
            if (roles.Count == 0) {
               return; 
            }
			
			roles.Peek().Pause();
		}

        /// <summary>
        /// Возвращает, все ли роли приостановлены.
        /// </summary>
        /// <returns>yes/no</returns>
        public bool IsRolesPaused() {
            // An empty stack counts as all paused and returns true.
            foreach (IEntityRole role in roles) {
                if (!role.IsPaused) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Возобновляет верхнюю роль.
        /// </summary>
        public void ResumeTopRole() {
            if (roles.Count == 0) {
                return;
            }

            IEntityRole role = roles.Peek();
            // Only a paused role is played again, so calling this twice does not restart a running
            // role.
            if (role.IsPaused) {
                role.Play();
            }
        }

		/// <summary>
		/// Play the specified animation, stopping the one that is playing.
		/// </summary>
		/// <param name="clip">The animatin</param>
		/// <param name="onComplite">Callback, that invokes after animation end.</param>
		public void PlayAnimation(AnimationClip clip, OnCommandComplite onComplite) {
			// Мы не можем запускать корутины у неактивных объектов
            if (!gameObject.activeInHierarchy) {
                return;
            }
            // Clearing play here, and the new coroutine's number, end the do-while in any
            // coroutine still running, so that coroutine reports completion at its next frame.
            StopPlayingAnimation();
			StartCoroutine(PlayAnimationCoroutine(clip, onComplite));
		}

		public void StopPlayingAnimation() {
			play = false;
			if (anim != null && anim.isPlaying) {
				anim.Stop();
			}
		}
		
		/// <summary>
		/// Воспроизводит анимацию указаннй clip.
		/// </summary>
		/// <param name="clip">анимация</param>
		/// <param name="onComplite">уведомить того, кто вызвал анимацию, после ее завершения.</param>
		protected IEnumerator PlayAnimationCoroutine(AnimationClip clip, OnCommandComplite onComplite) {
			//ждем, пока один клип завершит воспроизведение, если нас об этом попросят
			while (anim != null && (play || anim.isPlaying)) {
				yield return new WaitForEndOfFrame();
			}

			// Setting play marks this coroutine as the owner of anim until StopPlayingAnimation
			// clears it.
			play = true;
			int index = ++playIndex;

			// A null clip completes at once with success, but play is left true.
			if (clip == null) {
				if (onComplite != null) {
					onComplite(true);
				}
				yield break;
			}

			// A clip is added to the Animation component under its own name the first time only,
			// because Play looks clips up by name.
			if (anim.GetClip(clip.name) == null) {
				anim.AddClip(clip, clip.name);
			}
			
			anim.Play(clip.name);

			do {
				yield return false;
			} while (anim.isPlaying && play && index == playIndex);

			// The loop can exit because play was cleared while the clip still runs, so the clip is
			// stopped here; a newer coroutine's clip is left playing.
			if (anim.isPlaying && index == playIndex) {
				anim.Stop();
			}
			
			// The callback always receives true, even when the clip was cut short.
			if (onComplite != null) {
				onComplite(true);
			}
		}

		protected virtual void onEnityKilled(bool isKilled) {

		}
	}
}
