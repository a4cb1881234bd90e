using UnityEngine;
using TowerDefence.Save;
using TowerDefence.Units;



namespace TowerDefence
{
	/// <summary>
	/// This singleton implementation helps to identify the initialization state of the whole application.
	/// Other classes may find it as the root of all objects.
	/// </summary>
	public class ApplicationManager : MonoBehaviour
	{
		/// <summary>
		/// Unity calls Awake on every instance, so the last one to wake becomes the instance.
		/// GetInstance returns null until then.
		/// </summary>
		private bool firstRun = true;
		
		private bool initialized;
		
		private static ApplicationManager instance;
		
		///<summary>Marks if the game data should be auto saved after every game session.</summary>
		public bool AutoSaveEnabled;
		
		///<summary>Property to check if game has been initialized.</summary>
		public bool Initialized { get { return initialized; } }
		
		/// <summary>
		/// Makes this instance as root object accessable.
		/// </summary>
		public void Awake()
		{
			// Initialized turns true only in Start, after Unity has run the Awake calls of objects
			// loaded with this one. Code that runs from Awake should not rely on it.
			instance = this;
		}
		
		/// <summary>
		/// Sets a flag to signalize full initialization of game.
		/// </summary>
		public void Start()
		{
			// IsTheFirstRun stays true until SetFirstRun stores the flag. The result is the
			// negated existence check.
			this.initialized = true;
			
		}
		
		/// <summary>
		/// Gets the singleton game manager object.
		/// </summary>
		public static ApplicationManager GetInstance()
		{
			return instance;
		}
		
		/// <summary>
		/// Checks if This is the first time the user runs the application.
		/// <returns>true if The first time the user runs the application otherwise false.</returns>
		/// </summary>
		public bool IsTheFirstRun()
		{
            // The same default database manager also holds the first home flag.
            return !DatabaseManagerFactory.GetDefaultDatabaseManager().IsFirstRunFlagExist();
		}
		
		/// <summary>
		/// Checks if user has already satisfied the condition for starting the game.
		/// <returns>true if user has already satisfied the condition for starting the game otherwise false.</returns>
		/// </summary>
		public bool IsTheFirstHomeCreated()
		{
            return DatabaseManagerFactory.GetDefaultDatabaseManager().IsFirstHomeCreated();
		}
		
		/// <summary>
		/// This method creates a flag to signalize that the first home creation condition has been satisifed. In other words it creates the first home
		/// </summary>
		public void SetFirstHouseCreated()
		{
            DatabaseManagerFactory.GetDefaultDatabaseManager().SetFirstHomeCreated();
		}
		
		public void SetFirstRun(){
            DatabaseManagerFactory.GetDefaultDatabaseManager().SetFirstRunFlag();
        }
		
		public void SaveGame(){
			
			
		}
		
		public void RestoreGame(){
			
		}
	}
}
