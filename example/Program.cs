// Does Unity's part: loads the scene, then runs its frames on commands typed one a line and
// prints what is on screen after each.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

var monitor = Engine.Load<Monitor>();
// Set between Load and the first Frame so that Monitor's Awake and Start already see it, because
// Load only queues the component and those calls come in Engine.Frame.
monitor.forMobile=true;
// At the screen centre the opened doors clear the screen.
monitor.transform.position=new Vector3(Screen.width/2f, Screen.height/2f, 0);
Engine.Load<JCBridge>();
Engine.Load<MoveSample>();
Engine.Load<RotateSample>();
Engine.Load<SampleInfo>();
// One frame gives every loaded component its Awake and then its Start, before the figures below
// are read.
Engine.Frame();
// Skip(1) passes over entry 0, which the tests show holds 0 in the gems table, so the offers at
// indexes 1 to 5 are printed.
Console.WriteLine($"mode {PlayerPrefs.GetInt("mode")}, gems {string.Join(" ", Monitor.inAppGemsGiven.Skip(1).Take(5))}, prices {string.Join(" ", Monitor.inAppGemsPrice.Skip(1).Take(5))}, keys {Monitor.availableKeys}, frame rate {Application.targetFrameRate}, laps {Monitor.lapCount}");
show();

string line;
while ((line=Console.ReadLine())!=null) {
	// Splits at the first space only: "say hello big world" gives the command say and rest "hello
	// big world", and a bare command leaves rest empty.
	var words = line.Trim().Split(' ', 2);
	string rest = words.Length>1 ? words[1] : "";
	int count = 1;
	try {
		switch (words[0]) {
			case "alert": Monitor.alertStatus=int.Parse(rest); break;
			case "game": Monitor.gameStatus=int.Parse(rest); break;
			case "loading":
				Monitor.alertStatus=1;
				Monitor.delegateObject.activateLoading();
				break;
			case "controls": monitor.changeTouchOrTilt(int.Parse(rest)); break;
			case "close": monitor.closeDoor(); break;
			case "open": monitor.openDoor(); break;
			case "say":
				GoogleTextToSpeech.words=rest;
				new GameObject("speech").AddComponent<GoogleTextToSpeech>();
				break;
			// Button returns true only for this label, and Frame resets click to null after OnGUI,
			// so a click counts for one frame.
			case "click": GUILayout.click=rest; break;
			case "score":
				var score = rest.Split(' ');
				JCBridge.SubmitScore(int.Parse(score[0]), int.Parse(score[1]));
				break;
			case "leaderboards": JCBridge.LaunchLeaderboards(); break;
			case "achievements": JCBridge.LaunchAchievements(); break;
			case "interstitial": JCBridge.LaunchAdInterstitial(); break;
			case "frames": count=int.Parse(rest); break;
			// An unknown or empty command takes the same path as a parse error below: nothing runs
			// and no frame passes.
			default: throw new FormatException();
		}
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		Console.WriteLine("unknown command: " + line);
		continue;
	}
	// Frames are paced at 60 a second, so that a download has time to arrive.
	for (int i=0; i<count; i++) {
		Engine.Frame();
		Thread.Sleep(TimeSpan.FromSeconds(Time.deltaTime));
	}
	show();
}

void show () {
	// Destroyed objects are already gone from Engine.objects; hidden ones are skipped here.
	foreach (var o in Engine.objects.Where(o => o.activeSelf))
		Console.WriteLine($"{o.name} {o.transform.position} rotation {o.transform.eulerAngles}{string.Concat(o.components.OfType<GUITexture>().Select(t => " inset " + t.pixelInset))}");
	Console.Write(GUILayout.text);
	Console.WriteLine($"alertStatus {Monitor.alertStatus}, gameStatus {Monitor.gameStatus}, {Monitor.controllString ?? "no controls set"}, tilt {monitor.usingAccelerometer}");
	Console.WriteLine($"JCBridge leaderboard {JCBridge.lbNumber} score {JCBridge.lbScore}, leaderboards {JCBridge.lbLaunch}, achievements {JCBridge.achLaunch}, interstitial {JCBridge.interstitialLaunch}");
	Console.WriteLine();
}
