/*
 * Fills the daily and weekly leaderboard tables and runs a countdown to each board's reset. The
 * Create methods rebuild a table and wire each row's click to the caller with the leader's access
 * id. They then seed the remaining seconds through the Set timer methods, which also switch the
 * countdown on. From then on, Update subtracts frame time from both counters and calls the Refresh
 * methods, which split the whole seconds into display parts. OnApplicationPause takes away the
 * wall-clock time spent paused, because no frames run then.
 */
using System;
using UnityEngine;

public class UIPopupLeaderboards : MonoBehaviour
{
	#region public variables.
	public GameObject objBtnClose;
	public GameObject tableDaily;
	public GameObject tableWeekly;
	public ItemCommonTab objTabDaily;
	public ItemCommonTab objTabWeekly;
	public UILabel labelDailyTimer;
	public UILabel labelWeeklyTimer1;
	public UILabel labelWeeklyTimer2;
	#endregion

	private int dailyLeaderboardTotalSecond;
	private int dailyLeaderboardHour;	
	private int dailyLeaderboardMinute;
	private int dailyLeaderboardSecond;
	private int weeklyLeaderboardTotalSecond;
	private int weeklyLeaderboardDay;	
	private int weeklyLeaderboardHour;
	private int weeklyLeaderboardMinute;
	private int weeklyLeaderboardSecond;
	
	/// <summary>
	/// Set by either Set timer method and never cleared, so once on, both counters keep running.
	/// </summary>
	private bool isTimerOn;
	/// <summary>
	/// Remaining seconds as floats, so frame-sized fractions add up.
	/// </summary>
	private float dailyTime;
	private float weeklyTime;
	/// <summary>
	/// Wall-clock time taken when the app pauses and used when it resumes.
	/// </summary>
	private DateTime pauseTime;

	void Update ()
	{
		if (isTimerOn)
		{  
			dailyTime -= Time.deltaTime;
			weeklyTime -= Time.deltaTime;

			// Casting to int drops the fraction, so 59.7 seconds shows as 59.
			dailyLeaderboardTotalSecond = (int)TimeSpan.FromSeconds(dailyTime).TotalSeconds;
			RefreshDailyLeaderboardTimer(); 

			weeklyLeaderboardTotalSecond = (int)TimeSpan.FromSeconds(weeklyTime).TotalSeconds;
			RefreshWeeklyLeaderboardTimer();
		}
	}
	public void SetTabPointer (int idx) 
	{
		switch (idx) 
		{
			case 0:
				objTabDaily.SetPopupTab(true);
				objTabWeekly.SetPopupTab(false);
				break;
			case 1:
				objTabWeekly.SetPopupTab(true);
				objTabDaily.SetPopupTab(false);
				break;
		}
	}

	/// <summary>
	/// Each leader row sends its accessId to onClickLeader when clicked. The daily countdown restarts from
	/// dailyRemainedTime.
	/// </summary>
	public void CreateDailyList (Action<string> onClickLeader, JsonClass.LeadersList leadersList)
	{
		Utils.ClearChildrenList(tableDaily);
		for (int i = 0; i < leadersList.dailyLeaders.Length; i ++)
		{
			string accessId = leadersList.dailyLeaders[i].accessId;
			GameObject item = NGUITools.AddChild(tableDaily, Resources.Load<GameObject>("Prefabs/Items/ItemLeaders"));
			item.GetComponent<ItemLeaders>().SetItem(leadersList.dailyLeaders[i]);
			item.GetComponent<ItemLeaders>().GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemLeaders>().GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
			{
				onClickLeader(accessId);
			}));
		}
		tableDaily.GetComponent<UITable>().Reposition();
		// The timer is seeded only after the rows are built, from the same response that supplied
		// them.
		SetDailyLeaderboardTimer (leadersList.dailyRemainedTime);
	}

	public void CreateWeeklyList (Action<string> onClickLeader, JsonClass.LeadersList leadersList)
	{
		Utils.ClearChildrenList(tableWeekly);
		for (int i = 0; i < leadersList.weeklyLeaders.Length; i ++)
		{
			string accessId = leadersList.weeklyLeaders[i].accessId;
			GameObject item = NGUITools.AddChild(tableWeekly, Resources.Load<GameObject>("Prefabs/Items/ItemLeaders"));
			item.GetComponent<ItemLeaders>().SetItem(leadersList.weeklyLeaders[i]);
			item.GetComponent<ItemLeaders>().GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemLeaders>().GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
			{
				onClickLeader(accessId);
			}));
		}
		tableWeekly.GetComponent<UITable>().Reposition();
		SetWeeklyLeaderboardTimer (leadersList.weeklyRemainedTime);
	}

	public void SetDailyLeaderboardTimer (int remainTime)
	{
		// Both counters share isTimerOn, so the weekly counter also ticks down from its current
		// value.
		dailyTime = remainTime;
		isTimerOn = true;
	}

	public void RefreshDailyLeaderboardTimer () 
	{
		// Once the count reaches zero or below, the label keeps its last text.
		if (dailyLeaderboardTotalSecond > 0) 
		{
			// For 3725 seconds: hour 3725/3600 = 1, minute (3725-3600)/60 = 2, second 125-120 = 5.
			dailyLeaderboardHour    	= (dailyLeaderboardTotalSecond / 3600); 
			dailyLeaderboardMinute		= (dailyLeaderboardTotalSecond - dailyLeaderboardHour * 3600) / 60; 
			dailyLeaderboardSecond		= dailyLeaderboardTotalSecond - dailyLeaderboardHour * 3600 - dailyLeaderboardMinute * 60; 

			labelDailyTimer.text = Utils.GetTwoPositionInteger(dailyLeaderboardHour) + ":" + 
										    Utils.GetTwoPositionInteger(dailyLeaderboardMinute) + ":" +
									        Utils.GetTwoPositionInteger(dailyLeaderboardSecond);
		}

		Utils.SetLabelBold(labelDailyTimer);
	}

	public void SetWeeklyLeaderboardTimer (int remainTime)
	{
		weeklyTime = remainTime;
		isTimerOn = true;
	}

	public void RefreshWeeklyLeaderboardTimer () 
	{
		if (weeklyLeaderboardTotalSecond > 0) 
		{
			// For 90061 seconds: day 1, hour (90061-86400)/3600 = 1, minute (3661-3600)/60 = 1,
			// second 1. The day count goes to the first label and the rest to the second.
			weeklyLeaderboardDay		= (weeklyLeaderboardTotalSecond / 86400);		
			weeklyLeaderboardHour    	= (weeklyLeaderboardTotalSecond - weeklyLeaderboardDay * 86400) / 3600; 
			weeklyLeaderboardMinute		= (weeklyLeaderboardTotalSecond - weeklyLeaderboardDay * 86400 - weeklyLeaderboardHour * 3600) / 60; 
			weeklyLeaderboardSecond		= weeklyLeaderboardTotalSecond - weeklyLeaderboardDay * 86400 - weeklyLeaderboardHour * 3600 - weeklyLeaderboardMinute * 60; 

			labelWeeklyTimer1.text = ""+weeklyLeaderboardDay+" "+Localization.Get("Text_Day");
			labelWeeklyTimer2.text = Utils.GetTwoPositionInteger(weeklyLeaderboardHour) + ":" + 
									 Utils.GetTwoPositionInteger(weeklyLeaderboardMinute) + ":" +
									 Utils.GetTwoPositionInteger(weeklyLeaderboardSecond);
		}
		Utils.SetLabelBold(labelWeeklyTimer1);
		Utils.SetLabelBold(labelWeeklyTimer2);
	}

	/// <summary>
	/// Update does not run while paused, so the paused span is subtracted from both counters when
	/// the app resumes. This keeps them in step with real time.
	/// </summary>
	void OnApplicationPause (bool isPause)
	{
		if (isPause)
		{
			pauseTime = DateTime.Now;
		}
		else
		{
			// DateTime.Now is the local clock, so a clock change during the pause moves both
			// counters by the same amount.
			dailyTime -= (float)(DateTime.Now - pauseTime).TotalSeconds;
			weeklyTime -= (float)(DateTime.Now - pauseTime).TotalSeconds;
		}
	}
}
