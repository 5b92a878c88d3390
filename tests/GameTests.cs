/*
 * Checks the game scripts end to end by driving the example's Scene with the same text commands
 * the console takes. Each test then asserts on active panels, shown models, transforms, saved
 * files and the intent calls that AndroidJavaObject records. Every test gets a fresh Scene, a new
 * temporary data folder and cleared prefs and input, since that state lives in statics. Touch and
 * mouse input last one frame, so each input line is followed by a frames command or by a direct
 * call of the method that reads it.
 */
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the scripts in the example's scene, joined as the game joins them.
/// </summary>
public class GameTests
{
	private readonly Scene scene;

	public GameTests()
	{
		// A new folder per test keeps other tests' files out of the single-file asserts below.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		// PlayerPrefs keeps its values in a static dictionary loaded only once, so the new folder
		// alone would not clear them; DeleteAll empties that dictionary.
		PlayerPrefs.DeleteAll();
		// Frames clears touches itself, but tilt and held key would otherwise carry over from the
		// last test.
		Input.touches = new Touch[0];
		Input.acceleration = new Vector3(0f, 0f);
		Input.heldKey = KeyCode.None;
		scene = new Scene();
	}

	/// <summary>
	/// Each returns the first script of its type that the scene added, and the scene adds only one
	/// of each.
	/// </summary>
	private SpinnerScreen Picker => scene.Script<SpinnerScreen>();
	private SpinManager Spinner => scene.Script<SpinManager>();
	private OverScreen Over => scene.Script<OverScreen>();

	private void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			scene.Run(line);
		}
	}

	/// <summary>
	/// A swipe at y 900 spread over two frames: the touch begins, then ends one frame later, since
	/// a touch is cleared after the frame that sees it.
	/// </summary>
	private void TouchSwipe(int fromX, int toX)
	{
		Run($"touch began {fromX} 900", "frames 1", $"touch ended {toX} 900", "frames 1");
	}

	[Fact]
	public void SpinnerScreen_Enable_RestoresShadowSettingAndSavedModel()
	{
		// With empty prefs the picker defaults to shadows on and Model0.
		Run("SpinnesPanel SetActive true");
		Assert.True(Picker.shadowToggle.isOn);
		Assert.Equal(LightShadows.Hard, Picker.d_Light.shadows);
		Assert.Equal("Model0", scene.Shown("SpinnerObj"));

		Run("SpinnesPanel SetActive false");
		Assert.False(scene.Find("SpinnerObj").activeSelf);
		// Values set without Save are still read, since PlayerPrefs serves them from its in-memory
		// dictionary, and re-enabling the panel applies them.
		PlayerPrefs.SetInt("SHADOW", 0);
		PlayerPrefs.SetInt("SELECTED_SPINNER", 2);
		Run("SpinnesPanel SetActive true");
		Assert.True(scene.Find("SpinnerObj").activeSelf);
		Assert.False(Picker.shadowToggle.isOn);
		Assert.Equal(LightShadows.None, Picker.d_Light.shadows);
		Assert.Equal("Model2", scene.Shown("SpinnerObj"));
	}

	[Fact]
	public void SpinnerScreen_OnTogelShadow_SavesSettingAndSetsLight()
	{
		// The file check shows that OnTogelShadow saves to disk, not only in memory.
		Run("SpinnesPanel SetActive true", "SpinnerScreen OnTogelShadow false");
		Assert.Equal(0, PlayerPrefs.GetInt("SHADOW", 1));
		Assert.Equal(LightShadows.None, Picker.d_Light.shadows);
		Assert.Contains("SHADOW=0", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.txt")));

		Run("SpinnerScreen OnTogelShadow true");
		Assert.Equal(LightShadows.Hard, Picker.d_Light.shadows);
	}

	[Fact]
	public void SpinnerScreen_TouchSwipes_WrapAndShowOneModelAndShortOnesDoNothing()
	{
		Run("SpinnesPanel SetActive true");
		// A 300-pixel swipe to the right moves to the next model, while a 150-pixel one leaves the
		// choice as it was.
		TouchSwipe(100, 400);
		Assert.Equal("Model1", scene.Shown("SpinnerObj"));
		TouchSwipe(100, 250);
		Assert.Equal("Model1", scene.Shown("SpinnerObj"));
		// Two left swipes go from 1 to 0 to 3, wrapping below zero, and the right swipe after them
		// wraps from 3 to 0.
		TouchSwipe(400, 100);
		TouchSwipe(400, 100);
		Assert.Equal("Model3", scene.Shown("SpinnerObj"));
		TouchSwipe(100, 400);
		Assert.Equal("Model0", scene.Shown("SpinnerObj"));
	}

	[Fact]
	public void SpinnerScreen_DetectSwipeM_SwipesWithTheMouse()
	{
		// No frames run, so the mouse flags set by each line are still there when DetectSwipeM
		// reads them.
		Run("SpinnesPanel SetActive true", "mouse down 100 900", "SpinnerScreen DetectSwipeM", "mouse up 400 900", "SpinnerScreen DetectSwipeM");
		Assert.Equal(SpinnerScreen.Swipe.Right, SpinnerScreen.swipeDirection);
		Assert.Equal("Model1", scene.Shown("SpinnerObj"));
	}

	[Fact]
	public void SpinnerScreen_NextAndPrev_WrapOverAllModels()
	{
		// Prev from 0 wraps to Model3, and Next from 3 wraps back to Model0.
		Run("SpinnesPanel SetActive true", "SpinnerScreen Prev");
		Assert.Equal("Model3", scene.Shown("SpinnerObj"));
		Run("SpinnerScreen Next");
		Assert.Equal("Model0", scene.Shown("SpinnerObj"));
	}

	[Fact]
	public void SpinnerScreen_GoToPlayAndGoToHome_SaveTheModelAndSwitchPanels()
	{
		// GoToPlay saves the picked index 1, and enabling the game panel shows Model1 on the game
		// spinner through GamePlayScreen.OnEnable.
		Run("HomePanel SetActive false", "SpinnesPanel SetActive true", "SpinnerScreen Next", "SpinnerScreen GoToPlay");
		Assert.Equal(1, PlayerPrefs.GetInt("SELECTED_SPINNER", 0));
		Assert.False(scene.Find("SpinnesPanel").activeSelf);
		Assert.True(scene.Find("GamePanel").activeSelf);
		Assert.Equal("Model1", scene.Shown("Spinner"));

		Run("SpinnesPanel SetActive true", "SpinnerScreen GoToHome");
		Assert.False(scene.Find("SpinnesPanel").activeSelf);
		Assert.True(scene.Find("HomePanel").activeSelf);
	}

	[Fact]
	public void SpinManager_WhilePlaying_RightButtonTurnsAndTiltIsClamped()
	{
		// Two frames at deltaTime 0.02 give a yaw of 30 and a speed text of 20. A tilt of 5 and -5
		// ends at only 0.1 and -0.08, so it is clamped, and the main camera follows the x.
		Run("GamePanel SetActive true", "tilt 5 -5", "SpinManager RightDown", "frames 2");
		Assert.Equal(30f, Spinner.transform.eulerAngles.y, 3);
		Assert.Equal("20", scene.Script<Text>().text);
		Assert.Equal(0.1f, Spinner.transform.localPosition.x, 5);
		Assert.Equal(-0.08f, Spinner.transform.localPosition.z, 5);
		Assert.Equal(0.1f, Camera.main.transform.position.x, 5);
	}

	[Fact]
	public void SpinManager_WhenNotPlaying_NothingMoves()
	{
		// One frame runs Start. Disabling the panel then sets isPlaying false, after which three
		// frames with tilt and the right button change neither yaw nor position.
		Run("GamePanel SetActive true", "frames 1", "GamePanel SetActive false");
		Vector3 position = Spinner.transform.localPosition;
		Run("tilt 5 5", "SpinManager RightDown", "frames 3");
		Assert.Equal(0f, Spinner.transform.eulerAngles.y);
		Assert.Equal(position, Spinner.transform.localPosition);
	}

	[Fact]
	public void SpinManager_LeftButton_TurnsAboutDownUntilReleased()
	{
		// The left button turns the other way: -30 degrees reads as 330 because eulerAngles wraps
		// into 0..360. Releasing it stops the spinner at once and keeps the yaw.
		Run("GamePanel SetActive true", "SpinManager LeftDown", "frames 2");
		Assert.Equal(330f, Spinner.transform.eulerAngles.y, 3);
		Run("SpinManager LeftUp", "frames 1");
		Assert.Equal(0f, Spinner.currentSpeed);
		Assert.Equal(330f, Spinner.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void SpinManager_SpinTwice_StopsTheSpinnerAndTrailsUntilTheNextSpin()
	{
		TrailRenderer[] trails = scene.Script<Lines>().trails;
		// Spin, three frames, a second Spin and two frames leave the yaw at 60, the speed at 0 and
		// the trails off. Lines.Update turns the trails back on once a later Spin gives a positive
		// speed.
		Run("GamePanel SetActive true", "SpinManager Spin", "frames 3", "SpinManager Spin", "frames 2");
		float stopped = Spinner.transform.eulerAngles.y;
		Assert.Equal(60f, stopped, 3);
		Assert.Equal(0f, Spinner.currentSpeed);
		Assert.All(trails, trail => Assert.False(trail.emitting));

		Run("SpinManager Spin", "frames 1");
		Assert.All(trails, trail => Assert.True(trail.emitting));
	}

	[Fact]
	public void SpinManager_DetectSwipe_FlingInTheTouchAreaTurnsTheSpinner()
	{
		// DetectSwipe is called with no frames and no game panel, so the yaw comes from the swipes
		// alone; the first fling gives 300.
		Run("touch moved 500 900 5 30 0.1", "SpinManager DetectSwipe");
		Assert.Equal(300f, Spinner.transform.eulerAngles.y, 3);

		// A stationary touch, then a fling at y 100, leave the speed at 0 and the yaw at 300.
		Run("touch stationary 500 900", "SpinManager DetectSwipe", "touch moved 500 100 20 -5 0.1", "SpinManager DetectSwipe");
		Assert.Equal(0f, Spinner.currentSpeed);
		Assert.Equal(300f, Spinner.transform.eulerAngles.y, 3);

		// A fling the other way at y 900 then moves the yaw from 300 to 100.
		Run("touch moved 500 900 -20 5 0.1", "SpinManager DetectSwipe");
		Assert.Equal(100f, Spinner.transform.eulerAngles.y, 3);
	}

	/// <summary>
	/// Both cases end 180 degrees on from the start: 30 becomes 210, and -30, read as 330, becomes
	/// 150.
	/// </summary>
	[Theory]
	[InlineData(30f, 210f)]
	[InlineData(-30f, 150f)]
	public void RotateNFlip_Flip_TurnsHalfWayTowardZeroAndLifts(float from, float to)
	{
		RotateNFlip flip = scene.Script<RotateNFlip>();
		// The first frame sends Start before the rotation is set.
		Run("frames 1");
		flip.SetRotation(from);
		// Seventy frames at deltaTime 0.02 make 1.4 seconds. The height is compared with 150 /
		// (180 / 3.38), about 2.8167, to four places.
		Run("RotateNFlip flip", "frames 70");
		Assert.Equal(to, flip.transform.eulerAngles.x, 3);
		Assert.Equal(150f / (180f / 3.38f), flip.transform.position.y, 4);
	}

	[Fact]
	public void OverScreen_Enable_CapturesTheDrawingWithExactBlackAsBackground()
	{
		// Enabling the panel captures a 1024 by 1024 drawing. With the camera background at exact
		// black, every pixel comes out as bgColor, white, and the camera is left disabled.
		Run("OverPanel SetActive true");
		Texture2D drawing = Over.drawing.sprite.texture;
		Assert.Equal(1024, drawing.width);
		Assert.Equal(1024, drawing.height);
		Assert.All(drawing.GetPixels(), pixel => Assert.Equal(Over.bgColor, pixel));
		Assert.True(Over.drawing.gameObject.activeSelf);
		Assert.False(Over.camera.enabled);

		// A background just off black, 0.01 red, is kept as it is, so only exact black is swapped.
		// The panel is turned off and on again because the capture happens on enable.
		Color nearBlack = new Color(0.01f, 0f, 0f);
		Over.camera.backgroundColor = nearBlack;
		Run("OverPanel SetActive false", "OverPanel SetActive true");
		Assert.All(Over.drawing.sprite.texture.GetPixels(), pixel => Assert.Equal(nearBlack, pixel));
	}

	[Fact]
	public void OverScreen_OnClick_ContinueAndHomeSwitchPanels()
	{
		// OnClick compares its word with case: "continue" leaves the over panel up, while
		// "CONTINUE" goes to the game panel.
		Run("HomePanel SetActive false", "OverPanel SetActive true", "OverScreen OnClick continue");
		Assert.True(scene.Find("OverPanel").activeSelf);
		Run("OverScreen OnClick CONTINUE");
		Assert.False(scene.Find("OverPanel").activeSelf);
		Assert.True(scene.Find("GamePanel").activeSelf);

		Run("OverPanel SetActive true", "OverScreen OnClick HOME");
		Assert.False(scene.Find("OverPanel").activeSelf);
		Assert.True(scene.Find("HomePanel").activeSelf);
	}

	[Fact]
	public void OverScreen_Save_WritesThePngAndSharesIt()
	{
		// SAVE writes exactly one dr_*.png in the data folder, decoded here to check its 1024 by
		// 1024 size. It then shares the file, and the recorded intent calls carry the PNG type and
		// the file's URI.
		Run("OverPanel SetActive true", "OverScreen OnClick SAVE");
		string file = Directory.GetFiles(Application.persistentDataPath, "dr_*.png").Single();
		ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file));
		Assert.Equal(1024, image.Width);
		Assert.Equal(1024, image.Height);
		Assert.Contains("setType(image/png)", AndroidJavaObject.startedActivity.calls);
		Assert.Contains("putExtra(EXTRA_STREAM, parse(file://" + file + "))", AndroidJavaObject.startedActivity.calls);
	}

	[Fact]
	public void OverScreen_Share_SharesTheStoreLinkAsText()
	{
		// The shared text is built from Application.identifier, set here so the expected string is
		// known.
		Application.identifier = "com.example.test";
		Run("OverPanel SetActive true", "OverScreen OnClick SHARE");
		Assert.Contains("setType(text/plain)", AndroidJavaObject.startedActivity.calls);
		Assert.Contains("putExtra(EXTRA_TEXT, market://details?id=com.example.test)", AndroidJavaObject.startedActivity.calls);
	}

	[Fact]
	public void OverScreen_ShareScreenshot_WritesAPngOfTheScreen()
	{
		// ShareScreenshot works with no panel enabled: it writes one PNG as wide as Screen.width,
		// 1080, and shares it as an image.
		Run("OverScreen ShareScreenshot");
		string file = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
		Assert.Equal(Screen.width, ImageResult.FromMemory(File.ReadAllBytes(file)).Width);
		Assert.Contains("setType(image/png)", AndroidJavaObject.startedActivity.calls);
	}
}
