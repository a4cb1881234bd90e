using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// A tower's health shown on an NGUI slider placed at the given point.
	/// </summary>
	public class TowerNGUIHelthBarRepresintation : IHelthBarRepresintation
	{
		private GameUnit unit;
		private UISlider bar;

		public TowerNGUIHelthBarRepresintation(GameUnit aUnit, UISlider aBar, Vector3 position)
		{
			unit = aUnit;
			bar = aBar;
			bar.transform.position = position;
			UpdateGameUnitFrame();
		}

		public void UpdateGameUnitFrame()
		{
			bar.sliderValue = (float)unit.Health / unit.MaxHealth;
		}

		/// <summary>
		/// The bar turns as the camera does, so it always faces it.
		/// </summary>
		public void UpdateRotationForCamera(Camera camera)
		{
			bar.transform.rotation = camera.transform.rotation;
		}
	}
}
