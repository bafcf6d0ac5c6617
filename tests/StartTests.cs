using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void MenuShowsAndClickReachesGameMode()
	{
		Play play = new Play();
		Assert.Contains("[ButtonPlay] Play", play.Screen());
		play.Do("click ButtonPlay");
		Assert.Contains("== CanvasGameMode ==", play.Screen());
		Assert.DoesNotContain("CanvasMainMenu", play.Screen());
		Assert.False(play.Console.Execute("quit"));
	}

	class Thrower : MonoBehaviour
	{
		public int updates;
		void Update() { updates++; throw new System.InvalidOperationException("boom"); }
	}

	[Fact]
	public void ExceptionInACallbackIsPrintedAndFramesGoOn()
	{
		Play play = new Play();
		Thrower thrower = new GameObject("Thrower").AddComponent<Thrower>();
		play.Do("frames 3");
		Assert.Equal(3, thrower.updates);
		Assert.Contains("[exception] InvalidOperationException: boom", play.Output);
	}
}
