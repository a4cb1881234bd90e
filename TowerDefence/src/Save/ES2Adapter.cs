namespace TowerDefence.Save {
	/// <summary>
	/// The game's one door to Easy Save 2. Identifiers have the form "file?tag=name".
	/// </summary>
	public class ES2Adapter {
		public static bool Exists(string identifier) {
			return ES2.Exists(identifier);
		}

		public static void Save<T>(T param, string identifier) {
			ES2.Save(param, identifier);
		}

		public static T Load<T>(string identifier) {
			return ES2.Load<T>(identifier);
		}

		public static void Delete(string identifier) {
			ES2.Delete(identifier);
		}
	}
}
