/*
 * Keeps a scene-wide registry of live enemies, reached through a static instance that Awake sets.
 * Each enemy subclass calls the Register overload for its own type from OnSpawn. That overload
 * creates the matching role handler, keys it by the enemy, and indexes the enemy by name and by
 * GameObject. Despawn calls UnRegister, which drops all three entries, while the enemy's OnDestroy
 * drops only the name and object entries. A repeated key is logged and replaced, so the newest
 * registration wins.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Units;

namespace TowerDefence
{
	public class EnemiesManager : MonoBehaviour
	{
		/// <summary>
		/// Null until an EnemiesManager runs Awake; with several in a scene, the last one to wake
		/// is the one returned.
		/// </summary>
		private static EnemiesManager instance = null;
		/// <summary>
		/// Entries are added only by Register and removed only by UnRegister, and IsActive reads
		/// only this map.
		/// </summary>
		Dictionary<Enemy, EnemyRoleHandlerBase> register = new Dictionary<Enemy, EnemyRoleHandlerBase> ();
		/// <summary>
		/// Keyed by enemy.name, so two enemies with the same name cannot both be held here; see
		/// OnEnemyCreated.
		/// </summary>
		Dictionary<string, Enemy> enemies = new Dictionary<string, Enemy> ();
		Dictionary<GameObject, Enemy> enemiesByObj = new Dictionary<GameObject, Enemy> ();
		
		public EnemiesManager ()
		{
		}
		
		public static EnemiesManager GetInstance ()
		{
			return instance;
		}
		
		public void Awake ()
		{
			instance = this;
		}
		
		// Use this for initialization
		public void Start ()
		{
			
		}
		
		public bool IsExist (string enemyName)
		{
			return enemies.ContainsKey(enemyName);
		}
		
		public bool IsExist (GameObject go)
		{
			return enemiesByObj.ContainsKey(go);
		}
		
		/// <summary>
		/// Returns null instead of throwing when the name is absent.
		/// </summary>
		public Enemy Existed (string enemyName)
		{
			if(!enemies.ContainsKey(enemyName))
				return null;
			
			return enemies[enemyName];
		}
		
		public Enemy Existed (GameObject go)
		{
			if(!enemiesByObj.ContainsKey(go))
				return null;
			
			return enemiesByObj[go];
		}
		
		/// <summary>
		/// Removes by key without checking the stored value, so if a later enemy took over the same
		/// name, its entry is dropped too. The handler map is left alone, so IsActive can stay true
		/// afterwards.
		/// </summary>
		public void OnEnemyDestoyed(Enemy enemy)
		{
			if(enemies.ContainsKey(enemy.name))
				enemies.Remove (enemy.name);
			
			if(enemiesByObj.ContainsKey (enemy.gameObject))
				enemiesByObj.Remove (enemy.gameObject);
		}
		
		public bool IsActive (Enemy enemy)
		{
			return register.ContainsKey (enemy);
		}
		
		/// <summary>
		/// On a duplicate key the old entry is removed and an error logged before adding, which
		/// keeps Dictionary.Add from throwing. For example, a second enemy named "Pygmy" replaces
		/// the first in the name map, while both remain in the object map.
		/// </summary>
		public void OnEnemyCreated (Enemy enemy)
		{
			if(enemies.ContainsKey(enemy.name))
			{
				enemies.Remove(enemy.name);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			enemies.Add (enemy.name, enemy);
			
			if(enemiesByObj.ContainsKey (enemy.gameObject))
			{
				enemiesByObj.Remove (enemy.gameObject);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			enemiesByObj.Add (enemy.gameObject, enemy);
		}
		
		/// <summary>
		/// Every overload follows one pattern: replace any handler already held for this enemy,
		/// build the handler type that matches the enemy type, store it, then index the enemy by
		/// name and object. C# picks the overload from the argument's static type, so each subclass
		/// reaches its own overload by passing this.
		/// </summary>
		public EnemyRoleHandlerBase Register (CaveBear caveBear)
		{
			if(register.ContainsKey (caveBear)) 
			{
				register.Remove (caveBear);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			CaveBearRoleHandler handler = new CaveBearRoleHandler (caveBear);
			register.Add (caveBear, handler);
			
			OnEnemyCreated (caveBear);
			
			return handler;
		}
		
		/// <summary>
		/// Unlike the other overloads, this one returns the concrete handler type.
		/// </summary>
		public PygmyRoleHandler Register (Pygmy pygmy)
		{
			if(register.ContainsKey (pygmy)) 
			{
				register.Remove (pygmy);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			PygmyRoleHandler handler = new PygmyRoleHandler (pygmy);
			register.Add (pygmy, handler);
			
			OnEnemyCreated (pygmy);
			
			return handler;
		}
		
		public EnemyRoleHandlerBase Register (Panther panther)
		{
			if(register.ContainsKey (panther)) 
			{
				register.Remove (panther);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			PantherRoleHandler handler = new PantherRoleHandler (panther);
			register.Add (panther, handler);
			
			OnEnemyCreated (panther);
			
			return handler;
		}
		
		public EnemyRoleHandlerBase Register (Strutiozavr strutiozavr)
		{
			if(register.ContainsKey (strutiozavr)) 
			{
				register.Remove (strutiozavr);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			StrutiozavrRoleHandler handler = new StrutiozavrRoleHandler (strutiozavr);
			register.Add (strutiozavr, handler);
			
			OnEnemyCreated (strutiozavr);
			
			return handler;
		}
		
		public EnemyRoleHandlerBase Register (ThickPygmy thickPygmy)
		{
			if(register.ContainsKey (thickPygmy)) 
			{
				register.Remove (thickPygmy);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			ThickPygmyRoleHandler handler = new ThickPygmyRoleHandler (thickPygmy);
			register.Add (thickPygmy, handler);
			
			OnEnemyCreated (thickPygmy);
			
			return handler;
		}
		
		public EnemyRoleHandlerBase Register (Tyrannosaur tyrannosaur)
		{
			if(register.ContainsKey (tyrannosaur)) 
			{
				register.Remove (tyrannosaur);
				Debug.LogError ("[EnemiesManager::Register] try to register twice");
			}
			TyrannosaurRoleHandler handler = new TyrannosaurRoleHandler (tyrannosaur);
			register.Add (tyrannosaur, handler);
			
			OnEnemyCreated (tyrannosaur);
			
			return handler;
		}
		
		/// <summary>
		/// Does nothing for an enemy that was never registered or is already unregistered, so a
		/// second call has no effect. The name and object entries are cleared here only when a
		/// handler was present.
		/// </summary>
		public void UnRegister(Enemy enemy)
		{
			if(!register.ContainsKey (enemy))
				return;
			
			register.Remove (enemy);
			OnEnemyDestoyed (enemy);
		}
	}
}
