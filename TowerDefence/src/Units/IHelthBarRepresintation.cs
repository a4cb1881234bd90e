/*
 * Shows a unit's health, refreshed from its current value and turned to face the camera.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public interface IHelthBarRepresintation
	{
		void UpdateGameUnitFrame();
		void UpdateRotationForCamera(Camera camera);
	}
}
