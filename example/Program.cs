using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: loads World_1_Level_1, runs the player loop and taps as a player would,
/// printing a line at each step. The game's own log goes to standard error.
/// </summary>
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Load("World_1_Level_1");
		PopUpManager popUps = PopUpManager.Instance;

		SceneBuilder.RunUntil(() => popUps.popUpMission.gameObject.activeSelf);
		PrintMissionPopUp(popUps);
		popUps.CancelMissionAnimation();

		SceneBuilder.RunUntil(() => popUps.popUpMission.count.text.StartsWith("MISSION"));
		PrintMissionPopUp(popUps);
		popUps.CancelMissionAnimation();

		MissionManager.Instance.currentMission.targets[0].SetFull(true);
		SceneBuilder.RunUntil(() => popUps.popUpSuccess.gameObject.activeSelf);
		int starsShown = 0;
		foreach (RectTransform star in popUps.popUpSuccess.stars)
		{
			starsShown += star.gameObject.activeSelf ? 1 : 0;
		}
		GameManager game = GameManager.Instance();
		Console.WriteLine("Success popup: " + popUps.popUpSuccess.level.text + ", " + popUps.popUpSuccess.world.text + ", " + starsShown + " stars; saved stars: " + game.GetStars(1, 0));

		popUps.NextLevel();
		SceneBuilder.RunUntil(() => SceneManager.GetActiveScene().name != "World_1_Level_1" && PopUpManager.Instance.popUpMission.gameObject.activeSelf);
		Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);
	}

	static void PrintMissionPopUp(PopUpManager pPopUps)
	{
		Console.WriteLine("Mission popup: " + pPopUps.popUpMission.count.text + " - " + pPopUps.popUpMission.text.text);
	}
}
