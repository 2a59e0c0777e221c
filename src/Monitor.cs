/*
 * Keeps one persistent controller that shows and hides the HUD, alert and menu objects every
 * frame, driven by two static codes, alertStatus and gameStatus, which any code can set. Awake
 * keeps the first instance across scene loads and destroys later copies. It also fills the
 * gem-pack tables and publishes the survivor through delegateObject. Start hides the menus,
 * records the alert scale that Update later restores, and slides the two door frames open with
 * iTween; closeDoor slides them back to the screen centre.
 */
using UnityEngine;

public class Monitor : MonoBehaviour {

	public Transform loadingBg;
	public Transform blackBg;

	public Transform responseAlert;
	public Transform responseAlert222;
	public Transform responseAlert333;

	public Transform gameplayInterface;
	public Transform pauseMenu;
	public Transform gameWinMenu;
	public Transform gameLooseMenu;
	public Transform mobileButtons;

	public bool isFrameHorizontal=true;
	public Transform leftFrame;
	public Transform rightFrame;

	private Vector3 alertNewScale;
	public GUITexture throttleTexture;
	public GUITexture brakeTexture;
	public GUITexture leftTexture;
	public GUITexture rightTexture;

	public bool forMobile;
	public bool is2D;
	public bool usingAccelerometer;

	public static bool isCreated;
	public static int alertStatus;
	public static int gameStatus;

	public static string responseHeading;
	public static string responseDescription;
	public static string controllString;
	public static string enemiesLabel;
	public static string finalLabel;

	public static int prevTimeTaken;
	public static int timeTaken;
	public static int lapCount;
	public static int requiredKeys;
	public static int availableKeys;
	public static int score;
	public static bool backCam;

	public static Monitor delegateObject;

	public static int[] inAppGemsGiven;
	public static float[] inAppGemsPrice;

	void Awake () {

		// GetInt returns 0 both for a missing key and for a stored 0, so either case becomes mode
		// 1.
		if(PlayerPrefs.GetInt("mode")==0)
		PlayerPrefs.SetInt("mode",1);

		// This runs before the duplicate check, so even an instance that is about to be destroyed
		// still toggles its own mobile buttons.
		if(forMobile)
		{
			mobileButtons.gameObject.SetActive(true);
			throttleTexture.gameObject.SetActive(true);
			brakeTexture.gameObject.SetActive(true);
			if(usingAccelerometer)
			{
				leftTexture.gameObject.SetActive(false);
				rightTexture.gameObject.SetActive(false);
			}
			else
			{
				leftTexture.gameObject.SetActive(true);
				rightTexture.gameObject.SetActive(true);
			}
		}
		else
		{
			mobileButtons.gameObject.SetActive(false);
		}

		// isCreated is static and is never reset here, so only the first instance to wake survives
		// later scene loads.
		if(isCreated)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
		}
		
		isCreated=true;//isCreated is static bool

		Application.targetFrameRate=60;
	
		// Only indices 1 to 5 are filled; index 0 and 6 to 9 stay 0. The two arrays pair by index,
		// so pack 3 gives 12 gems for 2.99.
		inAppGemsGiven = new int[10];
		inAppGemsGiven[1]=6;
		inAppGemsGiven[2]=8;
		inAppGemsGiven[3]=12;
		inAppGemsGiven[4]=18;
		inAppGemsGiven[5]=25;
	
		inAppGemsPrice = new float[10];
		inAppGemsPrice[1]=0.99f;
		inAppGemsPrice[2]=1.99f;
		inAppGemsPrice[3]=2.99f;
		inAppGemsPrice[4]=3.99f;
		inAppGemsPrice[5]=9.99f;



		// With no default given, this is 0 when the key has never been saved.
		availableKeys = PlayerPrefs.GetInt("remainingLives");

		delegateObject = this;
	}
	
	void Start () {
		alertStatus = 0;
		gameStatus = 0;
		gameplayInterface.gameObject.SetActive(false);
		pauseMenu.gameObject.SetActive(false);
		gameWinMenu.gameObject.SetActive(false);
		gameLooseMenu.gameObject.SetActive(false);
		// All three alerts are reset to this captured scale each time one of them is opened.
		alertNewScale = responseAlert.localScale;
		lapCount = PlayerPrefs.GetInt("lapCount", 1);
		openDoor();
	}
	
	/// <summary>
	/// Both status codes are read every frame, and a code that matches no branch leaves the objects
	/// as they were.
	/// </summary>
	void Update () {
		if(alertStatus==0)
		{
			blackBg.gameObject.SetActive(false);
			responseAlert.gameObject.SetActive(false);
			responseAlert222.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(false);
			loadingBg.gameObject.SetActive(false);
		}
		if(alertStatus==1)
		{
			blackBg.gameObject.SetActive(false);
			responseAlert.gameObject.SetActive(false);
			responseAlert222.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(false);
			loadingBg.gameObject.SetActive(true);
		}
		// Codes 2, 4 and 6 are one-shot requests. Each shows its alert, restores the scale and
		// moves to the odd code after it, so later frames match no alert branch and the alert
		// keeps whatever scale it has from then on.
		if(alertStatus==2)
		{
			loadingBg.gameObject.SetActive(false);
			blackBg.gameObject.SetActive(true);
			responseAlert.gameObject.SetActive(true);
			responseAlert222.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(false);
			responseAlert.localScale = alertNewScale;
			alertStatus=3;
		}
		if(alertStatus==4)
		{
			loadingBg.gameObject.SetActive(false);
			blackBg.gameObject.SetActive(true);
			responseAlert.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(false);
			responseAlert222.gameObject.SetActive(true);
			responseAlert222.localScale = alertNewScale;
			alertStatus=5;
		}
		if(alertStatus==6)
		{
			loadingBg.gameObject.SetActive(false);
			blackBg.gameObject.SetActive(true);
			responseAlert.gameObject.SetActive(false);
			responseAlert222.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(true);
			responseAlert333.localScale = alertNewScale;
			alertStatus=7;
		}



		if(gameStatus==0)
		{
			gameplayInterface.gameObject.SetActive(false);
			pauseMenu.gameObject.SetActive(false);
			gameWinMenu.gameObject.SetActive(false);
			gameLooseMenu.gameObject.SetActive(false);
		}
		// Codes 1 to 3 all share the gameplay HUD. Only 0, 10, 21 and 23 show other states; any
		// other value, such as 22, changes nothing.
		if(gameStatus>=1 && gameStatus<=3)
		{
			gameplayInterface.gameObject.SetActive(true);
			pauseMenu.gameObject.SetActive(false);
			gameWinMenu.gameObject.SetActive(false);
			gameLooseMenu.gameObject.SetActive(false);
		}
		if(gameStatus==10)
		{
			gameplayInterface.gameObject.SetActive(false);
			pauseMenu.gameObject.SetActive(true);
			gameWinMenu.gameObject.SetActive(false);
			gameLooseMenu.gameObject.SetActive(false);
		}
		if(gameStatus==21)
		{
			gameplayInterface.gameObject.SetActive(false);
			pauseMenu.gameObject.SetActive(false);
			gameWinMenu.gameObject.SetActive(true);
			gameLooseMenu.gameObject.SetActive(false);
		}
		if(gameStatus==23)
		{
			gameplayInterface.gameObject.SetActive(false);
			pauseMenu.gameObject.SetActive(false);
			gameWinMenu.gameObject.SetActive(false);
			gameLooseMenu.gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Does the same as Update's code-1 branch, but at once rather than on the next frame, and only
	/// when alertStatus is already 1.
	/// </summary>
	public void activateLoading()
	{
		if(alertStatus==1)
		{
			blackBg.gameObject.SetActive(false);
			responseAlert.gameObject.SetActive(false);
			responseAlert222.gameObject.SetActive(false);
			responseAlert333.gameObject.SetActive(false);
			loadingBg.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Insets are scaled from a 480 by 320 layout using integer division. On a 960 by 640 screen,
	/// the tilt brake becomes (10, 10, 360, 360). Values other than 1 or 2 do nothing.
	/// </summary>
	public void changeTouchOrTilt(int value)
	{
		if(value==1)
		{
			controllString="TILT CONTROLS";
			usingAccelerometer=true;
			brakeTexture.pixelInset=new Rect(5*Screen.width/480,5*Screen.height/320, 180*Screen.width/480, 180*Screen.height/320);
			throttleTexture.pixelInset=new Rect(275*Screen.width/480,5*Screen.height/320, 200*Screen.width/480, 150*Screen.height/320);
			leftTexture.gameObject.SetActive(false);
			rightTexture.gameObject.SetActive(false);
		}
		else if(value==2)
		{
			controllString="TOUCH CONTROLS";
			usingAccelerometer=false;
			// Touch mode moves the buttons but keeps their current width and height, so after tilt
			// mode they keep the tilt sizes.
			brakeTexture.pixelInset=new Rect(5*Screen.width/480,90*Screen.height/320, brakeTexture.pixelInset.width, brakeTexture.pixelInset.height);
			throttleTexture.pixelInset=new Rect(5*Screen.width/480,5*Screen.height/320, throttleTexture.pixelInset.width, throttleTexture.pixelInset.height);
			leftTexture.gameObject.SetActive(true);
			rightTexture.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Target of the right frame's oncomplete callback in closeDoor; its body is empty.
	/// </summary>
	public void afterClose()
	{
	}

	public void closeDoor()
	{
		print("close...");
		// Stopping first lets a new move replace one still running, such as an open interrupted by
		// a close.
		iTween.Stop(leftFrame.gameObject);
		iTween.MoveTo(leftFrame.gameObject, iTween.Hash("position", new Vector3(Screen.width/2f,Screen.height/2f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInSine));

		iTween.Stop(rightFrame.gameObject);
		// The callback is on the right frame only, so it fires once, when that frame's 0.5 s move
		// ends.
		iTween.MoveTo(rightFrame.gameObject, iTween.Hash("position", new Vector3(Screen.width/2f,Screen.height/2f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "afterClose", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Targets are offsets from this object's position, one screen width or height away, whereas
	/// closeDoor moves to absolute screen centre.
	/// </summary>
	public void openDoor()
	{
		print("open...");
		// Horizontal frames part left and right; otherwise the left frame goes up and the right
		// frame goes down.
		if(isFrameHorizontal)
		{
			iTween.Stop(leftFrame.gameObject);
			iTween.MoveTo(leftFrame.gameObject, iTween.Hash("position", new Vector3(transform.position.x-Screen.width,transform.position.y,transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeInSine));

			iTween.Stop(rightFrame.gameObject);
			iTween.MoveTo(rightFrame.gameObject, iTween.Hash("position", new Vector3(transform.position.x+Screen.width,transform.position.y,transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		}
		else
		{
			iTween.Stop(leftFrame.gameObject);
			iTween.MoveTo(leftFrame.gameObject, iTween.Hash("position", new Vector3(transform.position.x,transform.position.y+Screen.height,transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeInSine));

			iTween.Stop(rightFrame.gameObject);
			iTween.MoveTo(rightFrame.gameObject, iTween.Hash("position", new Vector3(transform.position.x,transform.position.y-Screen.height,transform.position.z), "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
		}
	}
}
