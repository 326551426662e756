/*
 * Holds one push notification's schedule settings and expands them into concrete send times.
 * GetDateList collects times from four sources: offsets from install, offsets from today, parsed
 * fixed dates, and the next 30 days filtered by weekday and day-of-month flags. Each time is
 * placed at sendingHour. Awake adds the component to PushManager.pushList, skipping it if it is
 * already there.
 */
using UnityEngine;
using System.Linq;
using SubjectNerd.Utilities;
using System.Collections.Generic;
using BitBenderGames;
using System;
using PriveLio;


public class PushHandler : MonoBehaviour {
	[SerializeField] public string key;
	[SerializeField] public string title;
	[SerializeField] public List<string> messageList;

	/// <summary>
	/// Day offsets counted from the calendar date of PriveLio.Profile.InstallTime, so the install's
	/// time of day is ignored.
	/// </summary>
	[SerializeField] public List<int> dayListAfterInstall;
	/// <summary>
	/// Day offsets counted from today's midnight (DateTime.Now.Date) at the moment GetDateList
	/// runs.
	/// </summary>
	[SerializeField] public List<int> dayListAfterLastPlay;
	[SerializeField] public List<string> specificDates;
	/// <summary>
	/// Added as hours to each date's midnight; a value of 24 or more rolls into a later day.
	/// </summary>
	[SerializeField] public int sendingHour;
	[SerializeField] public bool isShouldCancledToday;


	/// <summary>
	/// Not serialized, so these start false on every load and only code that sets them at runtime
	/// enables weekday sends.
	/// </summary>
	[System.NonSerialized] public bool monday=false;
	[System.NonSerialized] public bool tuesday=false;
	[System.NonSerialized] public bool wednesday=false;
	[System.NonSerialized] public bool thursday=false;
	[System.NonSerialized] public bool friday=false;
	[System.NonSerialized] public bool saturday=false;
	[System.NonSerialized] public bool sunday=false;


	/// <summary>
	/// Only days 1 to 28 can be flagged, so the 29th to 31st of a month are never chosen here.
	/// </summary>
	[System.NonSerialized] public bool date1=false;
	[System.NonSerialized] public bool date2=false;
	[System.NonSerialized] public bool date3=false;
	[System.NonSerialized] public bool date4=false;
	[System.NonSerialized] public bool date5=false;
	[System.NonSerialized] public bool date6=false;
	[System.NonSerialized] public bool date7=false;
	[System.NonSerialized] public bool date8=false;
	[System.NonSerialized] public bool date9=false;
	[System.NonSerialized] public bool date10=false;
	[System.NonSerialized] public bool date11=false;
	[System.NonSerialized] public bool date12=false;
	[System.NonSerialized] public bool date13=false;
	[System.NonSerialized] public bool date14=false;
	[System.NonSerialized] public bool date15=false;
	[System.NonSerialized] public bool date16=false;
	[System.NonSerialized] public bool date17=false;
	[System.NonSerialized] public bool date18=false;
	[System.NonSerialized] public bool date19=false;
	[System.NonSerialized] public bool date20=false;
	[System.NonSerialized] public bool date21=false;
	[System.NonSerialized] public bool date22=false;
	[System.NonSerialized] public bool date23=false;
	[System.NonSerialized] public bool date24=false;
	[System.NonSerialized] public bool date25=false;
	[System.NonSerialized] public bool date26=false;
	[System.NonSerialized] public bool date27=false;
	[System.NonSerialized] public bool date28=false;


	/// <summary>
	/// The list is unsorted, can hold duplicates and can hold times already past; nothing here
	/// filters them.
	/// </summary>
	public List<DateTime> GetDateList()
	{
		var dateList = new List<DateTime> ();

		dayListAfterInstall.ForEach(day=> {
			// Example: a sendingHour of 20 and an offset of 3 give midnight of the install date
			// plus 3 days plus 20 hours.
			dateList.Add(PriveLio.Profile.InstallTime.Date.AddDays(day).AddHours(sendingHour));
		});

		dayListAfterLastPlay.ForEach(day=>{
			dateList.Add(DateTime.Now.Date.AddDays(day).AddHours(sendingHour));
		});
			
		specificDates.ForEach(dateStr=>{
			// Parse throws on an unreadable string, which aborts the whole call; a string with a
			// time part gets sendingHour added on top of it.
			dateList.Add(DateTime.Parse(dateStr).AddHours(sendingHour));
		});

		// Day 0 is today, so today's slot is included even if sendingHour has passed.
		for(var day=0; day < 30; ++day)
		{
			var date =  DateTime.Now.Date.AddDays(day);
			var weekday = date.DayOfWeek;
			if(monday && weekday == DayOfWeek.Monday ||
				tuesday && weekday == DayOfWeek.Tuesday ||
				wednesday && weekday == DayOfWeek.Wednesday ||
				thursday && weekday == DayOfWeek.Thursday ||
				friday && weekday == DayOfWeek.Friday ||
				saturday && weekday == DayOfWeek.Saturday || 
				sunday && weekday == DayOfWeek.Sunday)
			{
				// Weekday and day-of-month matches fall at sendingHour too; a day matching both lists
				// is added twice.
				dateList.Add(date.AddHours(sendingHour));
			}

			// The 30-day window can cross a short month, so a flagged day number may match twice,
			// for example the 2nd of February and the 2nd of March.
			if( date1 && date.Day == 1 || 
				date2 && date.Day == 2 || 
				date3 && date.Day == 3 || 
				date4 && date.Day == 4 ||
				date5 && date.Day == 5 ||
				date6 && date.Day == 6 ||
				date7 && date.Day == 7 ||
				date8 && date.Day == 8 ||
				date9 && date.Day == 9 ||
				date10 && date.Day == 10 ||
				date11 && date.Day == 11 ||
				date12 && date.Day == 12 ||
				date13 && date.Day == 13 ||
				date14 && date.Day == 14||
				date15 && date.Day == 15 ||
				date16 && date.Day == 16 ||
				date17 && date.Day == 17 ||
				date18 && date.Day == 18 ||
				date19 && date.Day == 19 ||
				date20 && date.Day == 20 ||
				date21 && date.Day == 21 ||
				date22 && date.Day == 22 ||
				date23 && date.Day == 23 ||
				date24 && date.Day == 24 ||
				date25 && date.Day == 25 ||
				date26 && date.Day == 26 ||
				date27 && date.Day == 27 ||
				date28 && date.Day == 28)
			{
				dateList.Add(date.AddHours(sendingHour));
			}
				
		}
		return dateList;
	}

	// Use this for initialization
	void Awake () {
		if(!PushManager.pushList.Contains(this)){
			PushManager.pushList.Add (this);
		}
	}
}
