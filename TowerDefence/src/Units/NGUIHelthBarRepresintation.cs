using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// A unit's health shown on the NGUI slider among its children; a unit without one shows none.
	/// </summary>
	public class NGUIHelthBarRepresintation : IHelthBarRepresintation
	{
		private GameUnit unit;
		private UISlider bar;

		public NGUIHelthBarRepresintation(GameUnit aUnit)
		{
			unit = aUnit;
			bar = unit.GetComponentInChildren<UISlider>();
			UpdateGameUnitFrame();
		}

		public void UpdateGameUnitFrame()
		{
			if (bar != null)
				bar.sliderValue = (float)unit.Health / unit.MaxHealth;
		}

		/// <summary>
		/// The bar turns as the camera does, so it always faces it.
		/// </summary>
		public void UpdateRotationForCamera(Camera camera)
		{
			if (bar != null)
				bar.transform.rotation = camera.transform.rotation;
		}
	}
}
