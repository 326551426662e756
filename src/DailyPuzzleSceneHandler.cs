using System;
using UnityEngine;

/// <summary>
/// "DailyPuzzleScene": the month calendar, the chosen day, the monthly gauge and the play button.
/// The param is the scene it came from; back from PlayScene it keeps the chosen day.
/// </summary>
public class DailyPuzzleSceneHandler : MonoBehaviour, IGameScene
{
	[SerializeField]
	DailyPuzzleCalendar calendar;
	[SerializeField]
	DailyPuzzleGauge gauge;
	[SerializeField]
	DailyPuzzlePlayButton playBtn;

	public void DoDataExchange() { }

	public void OnEnterScene(object param)
	{
		if (!"PlayScene".Equals(param as string))
		{
			DailyPuzzle.year = DateTime.Now.Year;
			DailyPuzzle.month = DateTime.Now.Month;
			DailyPuzzle.day = DateTime.Now.Day;
		}
		calendar.Display();
		ChooseDay(DailyPuzzle.TheDate);
		gauge.Refresh();
	}

	public void OnLeaveScene() { }

	public void ChooseDay(DateTime date)
	{
		DailyPuzzle.year = date.Year;
		DailyPuzzle.month = date.Month;
		DailyPuzzle.day = date.Day;
		DailyPuzzle.RefreshPack();
		calendar.dayList.ForEach(d => d.Choose(d.day == date.Day));
		playBtn.Refresh();
	}

	void OnEscape()
	{
		BMSoundHelper.Play("button_back", false, 1f);
		Scene.ChangeTo("MainScene");
	}
}
