using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Save;
using System.Collections;
using TowerDefence.Core;

namespace TowerDefence.Units {

	/************************************************************************/	
	/* Класс, описывающий юнита.
	 * 
	/************************************************************************/	
	public class GameUnit : MonoBehaviour, IDatabaseItem, IGameUnit {
		/// Индивидуальный id юнита
		public string Id_ = System.Guid.NewGuid().ToString();
		/// Показывает, мертв юнит или нет.
		protected bool isKilled = false;
		/// Шкала жизней.
		protected IHelthBarRepresintation healthBar;
		/// Делегаты юнита, которые работают с событиями - relative
		protected List<IGameUnitDelegate> gameUnitDelegates = new List<IGameUnitDelegate>();
		///команды
		protected List<IGameUnitCommand> commands = new List<IGameUnitCommand>();
		
		/// <summary>
		/// This is a static registry of every live unit that has run Awake. Destroyed units are
		/// dropped when the next unit wakes.
		/// </summary>
		private static List<GameUnit> units = new List<GameUnit>();

		/// <summary>
		/// Находит юнита по идентификатору.
		/// </summary>
		public static GameUnit FindGameUnit(string id) {
			// An empty id matches no unit, so the list is not scanned for it.
			if (id == string.Empty) {
				return null;
			}

			// This is a linear search, and the first live unit with the matching id wins; a unit
			// of a scene loaded earlier is destroyed and skipped.
			foreach (GameUnit gameUnit in units) {
				if (gameUnit != null && gameUnit.Id_ == id) {
					return gameUnit;
				}
			}
			
			return null;
		}


        public int DefaultHealth_ = 1;      // сколько юнит должен иметь изначально жизней

		/// Колличество жизней.
		private int health;
		/// Максимальный элементов жизни, которых может определить unit's properties.
		private int maxhealth;
        private bool isStarted = false;

		public virtual void Awake() {
			// MaxHealth is set before Health so that the unit starts at full health, for example 1
			// of 1 with DefaultHealth_ = 1.
			MaxHealth = getDefaultMaxHealth();
			Health = MaxHealth;
			// A clone carries its prefab's id, so every clone after the first takes one of its own.
			if (FindGameUnit(Id_) != null) {
				Id_ = System.Guid.NewGuid().ToString();
			}
			units.RemoveAll(unit => unit == null);
			units.Add(this);
		}

        public virtual void Start() {
            // restore waits for this flag, so a restore never runs before Start.
            isStarted = true;
        }
	
		public virtual void Update() {
			RunCommands();
		}

		public virtual void LateUpdate() {
			if (healthBar != null) {
				// Turns the health bar toward the main camera after movement, in LateUpdate, so it
				// faces the camera in that frame.
				healthBar.UpdateRotationForCamera(Camera.main);
			}
		}
		#region Public methods
		
		/// <summary>
		/// Добавляем команду рассмотрения юнита
		/// </summary>
		public virtual void DoCommand(IGameUnitCommand cmd) {
			// Commands are only run by RunCommands from Update, so a command added now waits until
			// the next Update.
			commands.Add(cmd);
		}
		
		/// <summary>
		/// Вызывается при создании юнита, инициализация зависимасти от состояний.
		/// </summary>
		public virtual void Create() {
			
		}
		
		/// <summary>
		/// Вызывается при уничтожении юнита.
		/// </summary>
		public virtual void Destroy() {
			
		}

		#endregion


		#region Public properties
		/// <summary>
		/// Жизнь юнита.
		/// </summary>
		/// <value>Health.</value>
		virtual public int Health {
			get { return health; }
			
			set {
				health = value;
				// Обновляем isKilled;
				isKilled = health <= 0;
				
				// Обновляем health bar, если она есть.
				if (healthBar != null) {
					healthBar.UpdateGameUnitFrame();
				}
			}
		}
		
		/// <summary>
		/// Максимальныое количество жизней юнита.
		/// </summary>
		/// <value>The max health.</value>
		virtual public int MaxHealth {
			get { return maxhealth; }
			set  {
				maxhealth = value;
				// Обновляем health bar, если она есть.
				if (healthBar != null) {
					healthBar.UpdateGameUnitFrame();
				}
			}
		}

		
		/// <summary>
		/// Убит юнит или нет.
		/// </summary>
		/// <value><c>true</c> if killed; otherwise, <c>false</c>.</value>
		public bool IsKilled {
			get { return isKilled; }
		}
		
		/// <summary>
		/// Актуальный объект юнита.
		/// </summary>
		/// <value>The game object.</value>
		virtual public GameObject GameObject {
			get { return gameObject ; }
		}
		
		/// <summary>
		/// Тип юнита игры.
		/// </summary>
		/// <value>The type.</value>
		virtual public GameUnitType Type {
			get { return GameUnitType.Unknown; }
		}
		#endregion

		#region Делегаты юнита

		/// <summary>
		/// Добавляем делегат юнита.
		/// </summary>
		/// <param name="gameUnitDelegate">Game unit delegate.</param>
		virtual public void AddGameUnitDelegate(IGameUnitDelegate gameUnitDelegate) {
			// Duplicates are not filtered, so a delegate added twice receives every event twice.
			gameUnitDelegates.Add(gameUnitDelegate);
		}

		virtual public void RemoveGameUnitDelegate(IGameUnitDelegate gameUnitDelegate) {
			if (gameUnitDelegates.Contains(gameUnitDelegate)) {
				gameUnitDelegates.Remove(gameUnitDelegate);
			}
		}
		#endregion

        virtual public ISaveData Store(int index) {
            GameUnitSaveData data = new GameUnitSaveData(index);
            store(data);
            return data;
        }

        /// <summary>
        /// Восстановить
        /// </summary>
        /// <param name="saveData"></param>
        public virtual void Restore(ISaveData saveData) {
            // Restore is deferred to a coroutine, so it has to be called while the object is
            // active.
            StartCoroutine(restore(saveData));
        }

        protected IEnumerator restore(ISaveData saveData) {
            while (!isStarted) {
                // ждем пока юнит инициализируется
                yield return new WaitForEndOfFrame();
            }
            // актуальные данные
            GameUnitSaveData actualData = (GameUnitSaveData)saveData;
        }

        protected void storeInHierarchy(GameUnitSaveData saveData) {
            store(saveData);
        }

        /// <summary>
        /// Выполнить все команды у GameUnit.
        /// Вызывается ТОЛЬКО из наследуемого юнита, т.е. вручную!
        /// </summary>
        protected void RunCommands() {
            // Every command that can execute is run once per call, in the order it was added.
            foreach (var command in commands) {
                
                if( command.CanExecute(this) ) {
                    command.Execute(this);
                }
                
            }
            // Commands whose RepeatAgain is false are dropped only after the pass, so the list is
            // not changed during the foreach.
            commands.RemoveAll(command => !command.RepeatAgain(this));
        }

		#region Private method
		/// <summary>
		/// Генерирует событие при нажатии на таргет.
		/// </summary>
		protected virtual void DispatchMouseClick() {
			foreach (IGameUnitDelegate gameUnitDelegate in gameUnitDelegates) {
				gameUnitDelegate.OnMouseClick(this);
			}
		}

		/// <summary>
		/// Генерирует событие мыши над юнитом.
		/// </summary>
		protected virtual void DispatchMouseEnter() {
			foreach (IGameUnitDelegate gameUnitDelegate in gameUnitDelegates) {
				gameUnitDelegate.OnMouseEnter(this);
			}
		}

		/// <summary>
		/// Генерирует событие события увода курсора мыши от юнита.
		/// </summary>
		protected virtual void DispatchMouseLeave() {
			foreach (IGameUnitDelegate gameUnitDelegate in gameUnitDelegates) {
				gameUnitDelegate.OnMouseLeave(this);
			}
		}

		protected virtual void OnMouseEnter() {
            // если действие считать можно, то делаем это
            // иначе считать его не надо
			if (CanRaiseMouseEvent()) {
				DispatchMouseEnter();
			}
		}
		
		protected virtual void OnMouseExit() {
			if (CanRaiseMouseEvent()) {
				DispatchMouseLeave();
			}
		}
		
		protected virtual void OnMouseDown() {
			
		}
		
		protected virtual void OnMouseUp() {
            // генерируем событие при простом нажатии  
			if (CanRaiseMouseEvent()) {
				DispatchMouseClick();
			}
		}

        /// <summary>
        /// Указывает, разрешено ли сейчас генерировать события мыши для юнита
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanRaiseMouseEvent() {
            return GlobalGameContext.GetInstance().IsRaiseMouseEventForGameUnitAllowed();
        }
        #endregion

        protected virtual int getDefaultMaxHealth() {
			return DefaultHealth_;
		}

        protected virtual void restoreComplite() {
        }
        

        #region Private methods
        
        private void store(GameUnitSaveData saveData) { 
            saveData.Transform = gameObject.transform;
            saveData.Id = Id_;
            // The prefab name is taken from the object name, so renaming the object changes what
            // gets stored.
            saveData.PrefabName = gameObject.name;
        }
        #endregion

	}
}
