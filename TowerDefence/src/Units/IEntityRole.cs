/*
 * A role an actor plays one action at a time, which can be played, paused, stopped and taken by a
 * handler.
 */
namespace TowerDefence.Units
{
	public interface IEntityRole
	{
		IEntity Actor { get; }
		EntityAction CurrentAction { get; }
		bool IsTaken { get; }
		bool IsPaused { get; }
		bool IsEnded { get; }
		bool CanBeStopped { get; }

		void Play();
		void Pause();
		void Stop();
		void Free();
		void HandleAction();
		void Take(IRoleHandler aHandler);
	}
}
