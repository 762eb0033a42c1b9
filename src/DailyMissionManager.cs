/*
 * Keeps the player's daily missions topped back up to three active ones and moves their counts
 * forward. CheckForNewMissions asks a time server for the current time and returns how many
 * missions are due; AssignMissions then activates that many random inactive missions, saves, and
 * may raise the map's notice. Progress goes through AdditionMission, which adds, or HighMission,
 * which keeps the best value, and only active missions change. All state lives in GameManager's
 * player data; this object only survives scene loads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class DailyMissionManager : MonoBehaviour
{
	private static DailyMissionManager _instance;

	public static DailyMissionManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("DailyMissionManager").AddComponent<DailyMissionManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void IncrementMission(string id)
	{
		AdditionMission(id, 1);
	}

	public void AdditionMission(string id, int amount)
	{
		// An id missing from myMissions makes the dictionary lookup throw.
		PlayerMissionData mission = GameManager.Instance._playerData.myMissions[id];
		if (mission.active)
		{
			mission.count += amount;
		}
	}

	public void HighMission(string id, int value)
	{
		PlayerMissionData mission = GameManager.Instance._playerData.myMissions[id];
		// Keeps the highest value reported, so reporting 7 and then 5 leaves the count at 7.
		if (mission.active && value > mission.count)
		{
			mission.count = value;
		}
	}

	/// <summary>
	/// How many missions to hand out: none before nextIssueTime, then enough for three active ones.
	/// </summary>
	public int CheckForNewMissions()
	{
		DateTime now = NtpTime();
		// Before the stored time, no missions are due.
		if (now < GameManager.Instance._playerData.nextIssueTime)
		{
			return 0;
		}
		// The next time is set before counting, so a second call on the same day returns 0 even if
		// nothing was assigned.
		GameManager.Instance._playerData.nextIssueTime = now.AddDays(1);
		int active = 0;
		foreach (PlayerMissionData mission in GameManager.Instance._playerData.myMissions.Values)
		{
			if (mission.active)
			{
				active++;
			}
		}
		// With 1 active mission this gives 2; with 3 or more it gives 0, because Max stops it from
		// going negative.
		return Mathf.Max(0, 3 - active);
	}

	public void AssignMissions(int amount)
	{
		if (amount == 0)
		{
			return;
		}
		List<PlayerMissionData> inactive = new List<PlayerMissionData>();
		foreach (PlayerMissionData mission in GameManager.Instance._playerData.myMissions.Values)
		{
			if (!mission.active)
			{
				inactive.Add(mission);
			}
		}
		DateTime now = NtpTime();
		// Stops early when fewer inactive missions exist than were asked for.
		for (int i = 0; i < amount && inactive.Count > 0; i++)
		{
			PlayerMissionData mission = inactive[UnityEngine.Random.Range(0, inactive.Count)];
			// Removing the pick from the list keeps one call from choosing the same mission twice.
			inactive.Remove(mission);
			mission.active = true;
			mission.count = 0;
			mission.lastAssigned = now;
		}
		// Saves before the notice so the new missions are on disk even if the map is not loaded.
		MainManager.Instance.Save();
		if (GameManager.Instance._playerData.showNotifications)
		{
			SetNotification();
		}
	}

	public void SetNotification()
	{
		WorldMapManager map = FindObjectOfType<WorldMapManager>();
		if (map)
		{
			map.missionList.MissionNotification();
		}
	}

	/// <summary>
	/// UTC time from the SNTP server that NTP_SERVER names as host or host:port (this machine, port 123,
	/// by default), else the clock.
	/// </summary>
	public DateTime NtpTime()
	{
		try
		{
			byte[] data = new byte[48];
			data[0] = 0x1B;
			using (UdpClient client = new UdpClient())
			{
				// The timeout is in milliseconds; a server that does not answer within half a
				// second throws, and the catch falls back to the local clock.
				client.Client.ReceiveTimeout = 500;
				// "host:port" splits into two parts; a port that does not parse throws and also
				// ends in the fallback.
				string[] host = (Environment.GetEnvironmentVariable("NTP_SERVER") ?? "127.0.0.1").Split(':');
				client.Connect(host[0], host.Length > 1 ? int.Parse(host[1]) : 123);
				client.Send(data, data.Length);
				IPEndPoint server = null;
				data = client.Receive(ref server);
			}
			// Reads bytes 40 to 43 of the SNTP reply as a big-endian count of whole seconds since
			// 1900; the fraction bytes after them are ignored.
			uint seconds = (uint)(data[40] << 24 | data[41] << 16 | data[42] << 8 | data[43]);
			return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
		}
		catch (Exception)
		{
			// Any failure, including a timeout, a refused connection or a bad port, gives the
			// device's UTC time instead.
			return DateTime.UtcNow;
		}
	}
}
