// Stand-in for the maker's ELLEDEX.Managers.IOS.IOSLocalNotifManager: local reminders, recorded and logged.
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX.Managers.IOS
{
	// Local reminders: addNotif queues one, createNotifs schedules the queued ones in place of the previous set.
	public class IOSLocalNotifManager
	{
		public static IOSLocalNotifManager Instance { get; private set; } = new IOSLocalNotifManager();
		public readonly List<(int seconds, string text)> queued = new List<(int, string)>(), scheduled = new List<(int, string)>();

		public void addNotif(int seconds, string text) { queued.Add((seconds, text)); Debug.Log("IOSLocalNotifManager: addNotif|" + seconds + "|" + text); }

		public void createNotifs()
		{
			scheduled.Clear();
			scheduled.AddRange(queued);
			queued.Clear();
			Debug.Log("IOSLocalNotifManager: createNotifs|" + scheduled.Count);
		}

		internal static void EngineReset() => Instance = new IOSLocalNotifManager();
	}
}
