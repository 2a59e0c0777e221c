using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class JobTests {

	/// <summary>
	/// Put on the monitor's object, it counts afterClose calls; SendMessage reaches every component
	/// there by method name, private ones included.
	/// </summary>
	class Probe : MonoBehaviour {
		public int closed;
		void afterClose () { closed++; }
	}

	public JobTests () {
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		// isCreated is static and would otherwise carry over from an earlier test's Monitor.
		Monitor.isCreated=false;
	}

	static void frames (int n) {
		for (int i=0; i<n; i++)
			Engine.Frame();
	}

	/// <summary>
	/// forMobile is set before the frame so that Awake and Start, which run in that frame, see it.
	/// </summary>
	static Monitor monitor () {
		var m = Engine.Load<Monitor>();
		m.forMobile=true;
		Engine.Frame();
		return m;
	}

	/// <summary>
	/// One character per part, "1" when its object is active: "11100" means the first three are
	/// shown.
	/// </summary>
	static string shown (params Component[] parts) => string.Concat(parts.Select(p => p.gameObject.activeSelf ? "1" : "0"));

	[Fact]
	public void MonitorStartUp () {
		PlayerPrefs.SetInt("remainingLives", 3);
		var m = Engine.Load<Monitor>();
		m.forMobile=true;
		m.usingAccelerometer=true;
		var copy = Engine.Load<Monitor>();
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("mode"));
		Assert.Equal("11100", shown(m.mobileButtons, m.throttleTexture, m.brakeTexture, m.leftTexture, m.rightTexture));
		Assert.Equal(new[] {0, 6, 8, 12, 18, 25}, Monitor.inAppGemsGiven.Take(6));
		Assert.Equal(new[] {0.99f, 1.99f, 2.99f, 3.99f, 9.99f}, Monitor.inAppGemsPrice.Skip(1).Take(5));
		Assert.Equal(3, Monitor.availableKeys);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("0000", shown(m.gameplayInterface, m.pauseMenu, m.gameWinMenu, m.gameLooseMenu));
		Assert.Equal(1, Monitor.lapCount);
		// The copy hides its own buttons, then destroys itself before its Start can run.
		Assert.Equal("01", shown(copy.mobileButtons, copy.gameplayInterface));
		Assert.DoesNotContain(copy.gameObject, Engine.objects);
		Assert.Same(m, Monitor.delegateObject);
		frames(30);
		Assert.Equal(new Vector3(-960, 0, 0), m.leftFrame.position);
		Assert.Equal(new Vector3(960, 0, 0), m.rightFrame.position);
	}

	[Fact]
	public void MonitorAlertsAndLoading () {
		var m = monitor();
		Transform[] panels = {m.loadingBg, m.blackBg, m.responseAlert, m.responseAlert222, m.responseAlert333};
		Assert.Equal("00000", shown(panels));
		Monitor.alertStatus=1;
		Engine.Frame();
		Assert.Equal("10000", shown(panels));
		foreach (var (status, expected) in new[] {(2, "01100"), (4, "01010"), (6, "01001")}) {
			// status/2+1 picks the alert for that status: 2 gives index 2, responseAlert, and 6
			// gives index 4, responseAlert333. Its scale of 3 checks that showing it resets the
			// scale to 1.
			var alert = panels[status/2+1];
			alert.localScale=new Vector3(3, 3, 3);
			Monitor.alertStatus=status;
			Engine.Frame();
			Assert.Equal(expected, shown(panels));
			Assert.Equal(status+1, Monitor.alertStatus);
			Assert.Equal(new Vector3(1, 1, 1), alert.localScale);
		}
		// The loop leaves alertStatus at 7, so the first activateLoading call changes nothing;
		// once alertStatus is 1, only the loading panel stays shown.
		m.loadingBg.gameObject.SetActive(true);
		Engine.Frame();
		Assert.Equal("11001", shown(panels));
		Monitor.delegateObject.activateLoading();
		Assert.Equal("11001", shown(panels));
		Monitor.alertStatus=1;
		Monitor.delegateObject.activateLoading();
		Assert.Equal("10000", shown(panels));
	}

	[Fact]
	public void MonitorMenus () {
		var m = monitor();
		foreach (var (status, expected) in new[] {(3, "1000"), (10, "0100"), (21, "0010"), (23, "0001"), (5, "0001"), (0, "0000")}) {
			Monitor.gameStatus=status;
			Engine.Frame();
			Assert.Equal(expected, shown(m.gameplayInterface, m.pauseMenu, m.gameWinMenu, m.gameLooseMenu));
		}
	}

	[Fact]
	public void MonitorControls () {
		var m = monitor();
		Assert.Equal("11", shown(m.leftTexture, m.rightTexture));
		// Mode 3 selects tilt; the throttle's x of 550 puts its 400-pixel width 10 pixels from the
		// right edge of the 960-pixel screen.
		m.changeTouchOrTilt(1);
		m.changeTouchOrTilt(3);
		Assert.Equal("TILT CONTROLS", Monitor.controllString);
		Assert.True(m.usingAccelerometer);
		Assert.Equal(new Rect(10, 10, 360, 360), m.brakeTexture.pixelInset);
		Assert.Equal(new Rect(550, 10, 400, 300), m.throttleTexture.pixelInset);
		Assert.Equal("00", shown(m.leftTexture, m.rightTexture));
		m.changeTouchOrTilt(2);
		Assert.Equal("TOUCH CONTROLS", Monitor.controllString);
		Assert.False(m.usingAccelerometer);
		Assert.Equal(new Rect(10, 180, 360, 360), m.brakeTexture.pixelInset);
		Assert.Equal(new Rect(10, 10, 400, 300), m.throttleTexture.pixelInset);
		Assert.Equal("11", shown(m.leftTexture, m.rightTexture));
	}

	[Fact]
	public void MonitorDoors () {
		var m = monitor();
		var probe = m.gameObject.AddComponent<Probe>();
		var centre = new Vector3(480, 320, 0);
		// The first 30 frames finish opening the doors; the close then ends on its 30th frame,
		// moving both frames to the centre and calling afterClose.
		frames(30);
		m.closeDoor();
		frames(29);
		Assert.NotEqual(centre, m.leftFrame.position);
		Assert.Equal(0, probe.closed);
		frames(1);
		Assert.Equal(centre, m.leftFrame.position);
		Assert.Equal(centre, m.rightFrame.position);
		Assert.Equal(1, probe.closed);
		// The close interrupted after 10 frames never completes, so closed stays 1, and the open
		// still ends at ±960.
		m.closeDoor();
		frames(10);
		m.openDoor();
		frames(30);
		Assert.Equal(new Vector3(-960, 0, 0), m.leftFrame.position);
		Assert.Equal(new Vector3(960, 0, 0), m.rightFrame.position);
		Assert.Equal(1, probe.closed);
		// With vertical frames the doors leave along y, to ±640, the screen height.
		m.isFrameHorizontal=false;
		m.openDoor();
		frames(30);
		Assert.Equal(new Vector3(0, 640, 0), m.leftFrame.position);
		Assert.Equal(new Vector3(0, -640, 0), m.rightFrame.position);
	}

	[Fact]
	public void JCBridgeRequests () {
		JCBridge.SubmitScore(2, 1500);
		JCBridge.LaunchLeaderboards();
		JCBridge.LaunchAchievements();
		JCBridge.LaunchAdInterstitial();
		Assert.Equal((2, 1500, true, true, true), (JCBridge.lbNumber, JCBridge.lbScore, JCBridge.lbLaunch, JCBridge.achLaunch, JCBridge.interstitialLaunch));
		// Set before JCBridge loads, to show that its start-up clears every request field and flag
		// checked below.
		JCBridge.inAppRequest=1;
		JCBridge.inAppResponse=1;
		Engine.Load<JCBridge>();
		Engine.Frame();
		Assert.Equal((0, 0, 0, 0, false, false, false), (JCBridge.inAppRequest, JCBridge.inAppResponse, JCBridge.lbNumber, JCBridge.lbScore, JCBridge.lbLaunch, JCBridge.achLaunch, JCBridge.interstitialLaunch));
	}

	[Fact]
	public void GoogleTextToSpeechFetchesTheWords () {
		// Port 0 takes a free port; as DefaultProxy, the listener receives WWW's request, whose
		// request line then holds the full address.
		var proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		HttpClient.DefaultProxy=new WebProxy("http://" + proxy.LocalEndpoint);
		var output = new StringWriter();
		Console.SetOut(output);
		// The runs of spaces come out as single %20 in the address below.
		GoogleTextToSpeech.words="hello big   world";
		Engine.Load<GoogleTextToSpeech>();
		Engine.Frame();
		const string url = "http://translate.google.com/translate_tts?tl=en&q=hello%20big%20world";
		using (var client = proxy.AcceptTcpClient()) {
			Assert.Equal("GET " + url + " HTTP/1.1", new StreamReader(client.GetStream()).ReadLine());
			client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\n\r\nRIFF"));
		}
		// WWW prints from a task continuation on another thread, so the test waits up to 5 seconds
		// for the output.
		SpinWait.SpinUntil(() => output.ToString()!="", 5000);
		Assert.Equal("WWW " + url + ": 4 bytes\n", output.ToString());
	}

	[Fact]
	public void MoveSampleSlidesBackAndForth () {
		var t = Engine.Load<MoveSample>().transform;
		// Positions are read after 7, 37, 67 and 127 frames: still 0 at first, then 1 and 2, then
		// back to 0.
		frames(7);
		Assert.Equal(0, t.position.x, 0.01);
		frames(30);
		Assert.Equal(1, t.position.x, 0.01);
		frames(30);
		Assert.Equal(2, t.position.x, 0.01);
		frames(60);
		Assert.Equal(0, t.position.x, 0.01);
	}

	[Fact]
	public void RotateSampleTurnsBackAndForth () {
		var t = Engine.Load<RotateSample>().transform;
		frames(25);
		Assert.Equal(0, t.eulerAngles.x, 0.01);
		// After 40 frames the angle has gone below its start; it reaches 90 at frame 85.
		frames(15);
		Assert.True(t.eulerAngles.x<0);
		frames(45);
		Assert.Equal(new Vector3(90, 0, 0), t.eulerAngles);
		frames(60);
		Assert.Equal(0, t.eulerAngles.x, 0.01);
	}

	[Fact]
	public void SampleInfoOpensThePageOncePerClick () {
		var output = new StringWriter();
		Console.SetOut(output);
		Engine.Load<SampleInfo>();
		Engine.Frame();
		Assert.StartsWith("iTween can spin", GUILayout.text.ToString());
		Assert.EndsWith("visit: [http://itween.pixelplacement.com]\n", GUILayout.text.ToString());
		GUILayout.click="http://itween.pixelplacement.com";
		// Two frames with one click print OpenURL once, since Frame resets click after the first
		// frame's OnGUI.
		frames(2);
		Assert.Equal("OpenURL http://itween.pixelplacement.com\n", output.ToString());
	}
}
