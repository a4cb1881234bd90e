using TowerDefence.Player;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	public class IntroTests
	{
		[Fact]
		public void PlayButtonLoadsTheSceneItNames()
		{
			Engine.Reset();
			Engine.Echo = false;
			Scenes.Register();
			Engine.LoadScene("Intro");
			Engine.Frame();
			Assert.Contains("button PlayButton \"Play\"", Host.Screen());

			Host.Execute("click PlayButton");

			Assert.Equal("Main", Application.loadedLevelName);
		}
	}
}
