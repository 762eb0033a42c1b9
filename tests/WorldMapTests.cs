/*
 * Checks the world map scene and the daily mission system through the TestGame harness and its
 * Player data. Map starts a game, sets whether the map tutorial shows, and loads WorldMap. Player
 * fields changed after that only appear once the UI reads them again, as with the second Europe
 * click. The mission tests call DailyMissionManager directly. The last one answers the manager's
 * time query with a one-shot UDP server on loopback, and passes its port through the NTP_SERVER
 * environment variable.
 */
using System;
using System.Buffers.Binary;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class WorldMapTests
{
	static void Map(bool tutorial = false)
	{
		TestGame.Start();
		// Set before the load so the map sees the flag when it opens.
		Player.showTutorial = tutorial;
		TestGame.Do("load WorldMap", "wait 0.1");
	}

	[Fact]
	public void TutorialPanelRunsForwardBackAndByEscapeThenStaysAway()
	{
		Map(true);
		TutorialPanel panel = TestGame.Find("TutorialPanel").GetComponent<TutorialPanel>();
		// Next, Next, Previous is a net single step forward, which leaves the panel on dialog 30.
		TestGame.Do("click TutorialNext", "click TutorialNext", "click TutorialPrevious");
		Assert.Equal(Text("tutorialDialog30"), panel.dialog.text);
		Assert.False(panel.infinitePointer.activeSelf);
		// Each Escape moves one page forward, so six of them go from dialog 30 to dialog 36;
		// reaching that page already clears showTutorial before the closing click.
		for (int i = 0; i < 6; i++) TestGame.Do("key Escape");
		Assert.Equal(Text("tutorialDialog36"), panel.dialog.text);
		Assert.False(Player.showTutorial);
		TestGame.Do("click TutorialNext");
		Assert.False(panel.gameObject.activeSelf);
		TestGame.Do("load WorldMap", "wait 0.1");
		Assert.False(TestGame.Find("TutorialPanel").activeSelf);
	}

	[Fact]
	public void MapShowsContinentsCityListsAndPlaysCities()
	{
		Map();
		CreateScrollList list = TestGame.Find("ContinentList").GetComponent<CreateScrollList>();
		Assert.False(list.ContinentList[0].lockIcon.activeSelf);
		Assert.True(list.ContinentList[1].lockIcon.activeSelf);
		TestGame.Do("click Europe");
		Assert.True(TestGame.Find("LockedContinentPanel").activeSelf);
		Assert.Equal(Text("Toronto") + ", " + Text("North America"), TestGame.Find("LockedContinentText").GetComponent<Text>().text);

		// Unlocking Paris and clicking Europe again rebuilds the list with a single SampleButton,
		// whose weather sprite, building text and perfect icon come from these fields.
		PlayerCityData paris = Player.myCities["Paris"];
		paris.locked = false;
		paris.weather = "sunny";
		paris.perfect = true;
		TestGame.Do("click Europe");
		SampleButton city = UnityEngine.Object.FindObjectsOfType<SampleButton>().Single();
		Assert.Equal(Text("Paris") + ", " + Text(GameManager.Instance._gameData.cities["Paris"].country), city.cityName.text);
		Assert.Equal(list.sunny, city.weather.overrideSprite);
		// The building text stacks the counts: 3 unlocked of 10 reads "3\n  /\n    10".
		Assert.Equal(paris.unlockedBuildings + "\n  /\n    " + paris.totalBuildings, city.buildingUnlocked.text);
		Assert.True(city.perfectIcon.activeSelf);
		TestGame.Do("click North America");
		SampleButton[] cities = UnityEngine.Object.FindObjectsOfType<SampleButton>();
		// North America lists two cities; only the first is playable, and it shows the rainy
		// sprite.
		Assert.Equal(new[] { true, false }, cities.Select(c => c.button.interactable));
		Assert.Equal(list.rainy, cities[0].weather.overrideSprite);
		TestGame.Do("click CloseList");
		Assert.True(list.menuAnimator.GetBool("isHidden"));

		// Clicking the city by its shown name loads Level1 once the wait has passed, and GetLevel
		// returns the city key NewYork.
		TestGame.Do("click " + cities[0].cityName.text, "wait 1.1");
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		Assert.Equal("NewYork", GameManager.Instance.GetLevel());
		TestGame.Do("load WorldMap", "wait 0.1", "click Infinite", "wait 0.1");
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		Assert.Equal("Infinite", GameManager.Instance.GetLevel());
	}

	[Fact]
	public void MissionsAreHandedOutClaimedForGoldAndRefilled()
	{
		Map();
		var active = Player.myMissions.Where(m => m.Value.active).Select(m => m.Key).ToList();
		Assert.Equal(3, active.Count);
		Assert.True(TestGame.Find("MissionBadge").activeSelf);
		MissionData goal = GameManager.Instance._gameData.missions[active[1]];
		// Raising the second active mission's count to its goal makes that mission the only
		// claimable one; opening the panel hides the badge.
		Player.myMissions[active[1]].count = goal.count;
		TestGame.Do("open Missions");
		Assert.False(TestGame.Find("MissionBadge").activeSelf);
		SampleMission[] shown = UnityEngine.Object.FindObjectsOfType<SampleMission>();
		Assert.Equal(goal.count + " / " + goal.count, shown[1].missionProgress.text);
		// Adding 1 turns the zero-based index into the #n suffix that the send command uses to
		// address the matching SampleMission clone.
		int done = Array.FindIndex(shown, s => s.button.interactable) + 1;
		Assert.Single(shown, s => s.button.interactable);

		// With nextIssueTime in the past, the claim is followed by a new mission, so three stay
		// active after the payout of goldAmount.
		Player.nextIssueTime = DateTime.UtcNow.AddMinutes(-1);
		foreach (string animationEvent in new[] { "AnimationFinished", "PlaySFXRip", "ClaimDone" })
			TestGame.Do("send SampleMission(Clone)#" + done + " " + animationEvent);
		Assert.Contains("[sound] MissionClaimRip", TestGame.Output);
		Assert.Equal(goal.goldAmount, Player.myPrizes["GoldSlime"].amount);
		Assert.Equal(goal.goldAmount.ToString(), TestGame.Find("goldText").GetComponent<Text>().text);
		Assert.Equal(3, Player.myMissions.Values.Count(m => m.active));
	}

	[Fact]
	public void BringToFrontThankYouCloseAndBlimpSounds()
	{
		Map();
		TestGame.Do("open ThankYouPanel", "send ThankYouPanel ClosePanel", "open FrontPanel", "send Blimp PlayBlimpSound", "send Blimp PlayContinentClear");
		Assert.False(TestGame.Find("ThankYouPanel").activeSelf);
		Transform front = TestGame.Find("FrontPanel").transform;
		// FrontPanel must be the last child of its parent, the position Unity UI draws on top.
		Assert.Equal(front, front.parent.GetChild(front.parent.childCount - 1));
		Assert.Contains("[sound] BlimpSound", TestGame.Output);
		Assert.Contains("[sound] ContinentCleared", TestGame.Output);
	}

	[Fact]
	public void MissionsCountOnlyWhileActive()
	{
		TestGame.Start();
		// Only Combos and Streaks are active, so the calls on Cities, Buildings and CloseSaves
		// leave those counts at 0.
		Player.myMissions["Combos"].active = Player.myMissions["Streaks"].active = true;
		DailyMissionManager missions = DailyMissionManager.Instance;
		// Combos gets 1 from the increment plus 4 from the addition, making 5; Streaks keeps the
		// higher of 5 and 3, which is 5.
		missions.IncrementMission("Combos");
		missions.AdditionMission("Combos", 4);
		missions.HighMission("Streaks", 5);
		missions.HighMission("Streaks", 3);
		missions.IncrementMission("Cities");
		missions.AdditionMission("Buildings", 7);
		missions.HighMission("CloseSaves", 9);
		Assert.Equal(new[] { 0, 5, 5, 0, 0 }, new[] { "CloseSaves", "Combos", "Streaks", "Buildings", "Cities" }.Select(id => Player.myMissions[id].count));
	}

	[Fact]
	public void NewMissionsAreDueByTheTimeServerThenADayOnUpToThree()
	{
		TestGame.Start();
		DailyMissionManager missions = DailyMissionManager.Instance;
		Player.myMissions["Cities"].active = true;
		// With the next issue time an hour ahead, no mission is due and the check returns 0.
		Player.nextIssueTime = DateTime.UtcNow.AddHours(1);
		Assert.Equal(0, missions.CheckForNewMissions());

		DateTime serverTime = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
		{
			// Binding to port 0 lets the OS choose a free port; NTP_SERVER points the manager's
			// time query at it.
			Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port);
			// If no query arrives, the timeout ends Receive with a SocketException, so the thread
			// finishes and Join cannot hang.
			server.Client.ReceiveTimeout = 2000;
			Thread answer = new Thread(() =>
			{
				try
				{
					IPEndPoint client = null;
					server.Receive(ref client);
					byte[] reply = new byte[48];
					// An NTP reply is 48 bytes, with the transmit timestamp's whole seconds stored
					// big-endian at offset 40 and counted from the NTP epoch; every other field
					// stays zero.
					BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(40), (uint)(serverTime - new DateTime(1900, 1, 1)).TotalSeconds);
					server.Send(reply, reply.Length, client);
				}
				catch (SocketException) { }
			}) { IsBackground = true };
			answer.Start();
			try
			{
				// Cities is already active, so issuing two new missions brings the active count to
				// three.
				Assert.Equal(2, missions.CheckForNewMissions());
			}
			finally
			{
				// Cleared in finally so the local server address does not carry over into other
				// tests.
				Environment.SetEnvironmentVariable("NTP_SERVER", null);
				answer.Join();
			}
		}
		// The next issue time comes from the server's clock plus one day, not from the local
		// clock.
		Assert.Equal(serverTime.AddDays(1), Player.nextIssueTime);
	}
}
