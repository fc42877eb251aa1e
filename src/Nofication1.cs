using System;
using UnityEngine;

public class Nofication1 : MonoBehaviour {

	/// <summary>
	/// Builds a time from today's midnight plus the given hours, minutes and seconds; an hour of 24
	/// or more falls on a later day.
	/// </summary>
	public static void NotificationMessage(string message, int hour, int min, int sec, bool isRepeatDay, string title) {
		DateTime newDate = DateTime.Today.AddSeconds(hour * 3600 + min * 60 + sec);
		NotificationMessage(message, newDate, isRepeatDay, title);
	}

	public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay, string title) {
	}


	void Awake() {
		// Kept across scene loads so pause and resume are always caught.
		DontDestroyOnLoad(gameObject);
		CleanNotification();
	}

	void OnApplicationPause(bool paused) {
		if (paused) {
			Nofication1.NotificationMessage("您的农场收益颇丰，快来领取奖励吧！", 11, 55, 0, true, "");
			Nofication1.NotificationMessage("老板，歇够了吧。是不是该来农场看看了？", 19, 55, 0, true, "");
			if(UserDataMgr.getInstance().orderClaimTargetTime> Tools.GetCurTime()) {
				string message = string.Format("{0}已完成，快来领取奖励吧", ConfigDataMgr.getInstance().orderDatas[UserDataMgr.getInstance().curOrderIndex].title);
				int count = UserDataMgr.getInstance().orderClaimTargetTime - Tools.GetCurDayTime();
				// Count is seconds from the current day time to the target, split into hour,
				// minute and second; a value of 86400 or more falls on the next day.
				Nofication1.NotificationMessage(message, count / 3600, count % 3600 / 60, count % 60, true, "订单");
			}
			if(NormalSingleton<DailyMgr>.Instance.timeStamp_nextExpress>=Tools.GetCurTime()) {
				string message = string.Format("老板，您的快递已经准备就绪了！", ConfigDataMgr.getInstance().orderDatas[UserDataMgr.getInstance().curOrderIndex].title);
				int count = NormalSingleton<DailyMgr>.Instance.timeStamp_nextExpress - Tools.GetCurDayTime();
				Nofication1.NotificationMessage(message, count / 3600, count % 3600 / 60, count % 60, true, "快递");
			}
		}
		else {
			// Resuming clears pending reminders so they are only scheduled while paused.
			CleanNotification();
		}
	}

	public static void CleanNotification() {
	}
}
