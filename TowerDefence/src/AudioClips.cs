/*
 * A serializable group of audio clips paired with a pool name.
 */
using UnityEngine;


namespace TowerDefence
{
[System.Serializable]
public class AudioClips 
{
	public AudioClip[] clips;
	public string poolName = string.Empty;
}
}
