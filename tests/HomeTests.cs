using Xunit;

public class HomeTests
{
	[Fact]
	public void FirstRunPlayGoesStraightToLevelOne()
	{
		Game.Start();
		Assert.Contains("scene: Home", Game.Do("show"));
		Assert.Contains("hero: x=2.50", Game.Do("tap Play", "wait 3", "show"));
	}
}
