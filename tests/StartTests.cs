using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FromTheFirstSceneTheSplashLeadsToTheMainMenu()
	{
		Play.Fresh();
		Engine.LoadScene(Scenes.First);
		Engine.Run(8f);
		Assert.Contains("Loaded scene SplashScreen", Engine.Log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("", Play.Exceptions());
	}
}
