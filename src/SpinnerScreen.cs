/*
 * Drives the spinner selection screen. On enable it restores the shadow preference, default on,
 * into the toggle and the directional light. It also shows the SpinnerObj child at the saved
 * SELECTED_SPINNER index. Each frame, a completed left or right touch swipe steps Index with
 * wraparound, and Next and Prev do the same for buttons. GoToPlay and GoToHome write Index back
 * before switching panels. swipeDirection is static, so it is shared across instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerScreen : MonoBehaviour
{

	public GameObject HomePanel;
	public GameObject SpinnesPanel;
	public GameObject GamePanel;
	public GameObject SpinnerObj;
	public Toggle shadowToggle;
	public Light d_Light;
	private int Index;



	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	public static Swipe swipeDirection;
	public float minSwipeLength = 200f;
	private float tweakFactor = 0.5f;


	void Start()
    {
		
	}

	void OnEnable()
	{

		if (PlayerPrefs.GetInt("SHADOW", 1) == 1)
		{
			shadowToggle.isOn = true;
		}
		else
		{
			shadowToggle.isOn = false;
		}
		SetShadow();

		SpinnerObj.SetActive(true);
		// The stored index is used without a range check, so it must be below the child count of
		// SpinnerObj.
		Index = PlayerPrefs.GetInt("SELECTED_SPINNER", 0);
		showSpinner();

        AdsManager.Instance.ShowBanner();
		AdsManager.Instance.ShowInterstitial();

	}

	void OnDisable()
	{
		// Unity's null check is also true for a destroyed object, so deactivation is skipped when
		// SpinnerObj is already gone.
		if (SpinnerObj != null)
		{
			SpinnerObj.SetActive(false);
		}
	}

	void Update()
    {
		DetectSwipe();
	}

	public void OnTogelShadow(bool isON)
	{
		if(isON)
		{
			PlayerPrefs.SetInt("SHADOW", 1);
		}
        else
        {
			PlayerPrefs.SetInt("SHADOW", 0);
		}

		PlayerPrefs.Save();
		SetShadow();
	}

	void SetShadow()
    {
		if(PlayerPrefs.GetInt("SHADOW",1)==1)
        {
			d_Light.shadows = LightShadows.Hard; 
        }
        else
        {
			d_Light.shadows = LightShadows.None;
		}
    }

	public void DetectSwipe()
	{

		// Only the first touch is tracked: Began records the start point and Ended compares it
		// with the release point.
		if (Input.touches.Length > 0)
		{
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began)
			{
				firstPressPos = new Vector2(t.position.x, t.position.y);
			}
			if (t.phase == TouchPhase.Ended)
			{
				secondPressPos = new Vector2(t.position.x, t.position.y);
				currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

				// A swipe shorter than minSwipeLength, 200 px by default, counts as None and
				// leaves the selection unchanged.
				if (currentSwipe.magnitude < minSwipeLength)
				{
					swipeDirection = Swipe.None;
					return;
				}

				// After normalising, for example (300,100) becomes (0.95,0.32), which is Right.
				// Diagonal results need both components at least 0.5, roughly 30° to 60° off an
				// axis.
				currentSwipe.Normalize();

				//swipe up
				if (currentSwipe.y > 0f && currentSwipe.x > -tweakFactor && currentSwipe.x < tweakFactor)
				{
					swipeDirection = Swipe.Up;
				}
				//swipe down
				else if (currentSwipe.y < 0f && currentSwipe.x > -tweakFactor && currentSwipe.x < tweakFactor)
				{
					swipeDirection = Swipe.Down;
				}
				//swipe left
				else if (currentSwipe.x < 0f && currentSwipe.y > -tweakFactor && currentSwipe.y < tweakFactor)
				{
					swipeDirection = Swipe.Left;
					// Left steps back and wraps from 0 to the last child, while Right wraps from
					// the last child to 0.
					Index--;
					if (Index < 0)
					{
						Index = SpinnerObj.transform.childCount-1;
					}
					showSpinner();
				}
				//swipe right
				else if (currentSwipe.x > 0f && currentSwipe.y > -tweakFactor && currentSwipe.y < tweakFactor)
				{
					swipeDirection = Swipe.Right;

                    Index++;
                    if (Index >= SpinnerObj.transform.childCount)
                    {
						Index = 0;

					}
					showSpinner();
				}
				//swipe up left
				else if (currentSwipe.y > 0f && currentSwipe.x < 0f)
				{
					swipeDirection = Swipe.UpLeft;
				}
				//swipe up right
				else if (currentSwipe.y > 0f && currentSwipe.x > 0f)
				{
					swipeDirection = Swipe.UpRight;
				}
				//swipe down left
				else if (currentSwipe.y < 0f && currentSwipe.x < 0f)
				{
					swipeDirection = Swipe.DownLeft;
				}
				//swipe down right
				else if (currentSwipe.y < 0f && currentSwipe.x > 0f)
				{
					swipeDirection = Swipe.DownRight;
				}


			}
		}
		else
		{
			// With no touch the direction resets to None, so a direction lasts only while a touch
			// is present.
			swipeDirection = Swipe.None;
		}
	}

	/// <summary>
	/// This is the mouse version of the swipe check. Its final else sets None on every frame
	/// without a press or release, so a result lasts only for the release frame.
	/// </summary>
	public void DetectSwipeM()
	{

		if (Input.GetMouseButtonDown(0))
		{
			//save began touch 2d point
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			//save ended touch 2d point
			secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

			//create vector from the two points
			currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

			if (currentSwipe.magnitude < minSwipeLength)
			{
				swipeDirection = Swipe.None;
				return;
			}

			currentSwipe.Normalize();





			//swipe up
			if (currentSwipe.y > 0f && currentSwipe.x > -tweakFactor && currentSwipe.x < tweakFactor)
			{
				swipeDirection = Swipe.Up;
			}
			//swipe down
			else if (currentSwipe.y < 0f && currentSwipe.x > -tweakFactor && currentSwipe.x < tweakFactor)
			{
				swipeDirection = Swipe.Down;
			}
			//swipe left
			else if (currentSwipe.x < 0f && currentSwipe.y > -tweakFactor && currentSwipe.y < tweakFactor)
			{
				swipeDirection = Swipe.Left;
				Index--;
				if (Index < 0)
				{
					Index = SpinnerObj.transform.childCount - 1;
				}
				showSpinner();
			}
			//swipe right
			else if (currentSwipe.x > 0f && currentSwipe.y > -tweakFactor && currentSwipe.y < tweakFactor)
			{
				swipeDirection = Swipe.Right;
				Index++;
				if (Index >= SpinnerObj.transform.childCount)
				{
					Index = 0;
				}
				showSpinner();
			}
			//swipe up left
			else if (currentSwipe.y > 0f && currentSwipe.x < 0f)
			{
				swipeDirection = Swipe.UpLeft;
			}
			//swipe up right
			else if (currentSwipe.y > 0f && currentSwipe.x > 0f)
			{
				swipeDirection = Swipe.UpRight;
			}
			//swipe down left
			else if (currentSwipe.y < 0f && currentSwipe.x < 0f)
			{
				swipeDirection = Swipe.DownLeft;
			}
			//swipe down right
			else if (currentSwipe.y < 0f && currentSwipe.x > 0f)
			{
				swipeDirection = Swipe.DownRight;
			}
		}
		else
		{
			swipeDirection = Swipe.None;
		}
	}

	/// <summary>
	/// The loop hides every child; the selected child is then shown.
	/// </summary>
	void showSpinner()
	{
		for(int i = 0; i < SpinnerObj.transform.childCount; i++)
        {
			SpinnerObj.transform.GetChild(i).gameObject.SetActive(false);
		}

		// GetChild requires Index to be within 0 and childCount - 1.
		SpinnerObj.transform.GetChild(Index).gameObject.SetActive(true);
	}

	/// <summary>
	/// Next and Prev cycle through all children; for example with 5 children, index 4 wraps to 0.
	/// </summary>
	public void Next()
	{
		Index++;
		if (Index >= SpinnerObj.transform.childCount)
		{
			Index = 0;
		}
		showSpinner();
	}

	public void Prev()
	{
		Index--;
		if (Index < 0)
		{
			Index = SpinnerObj.transform.childCount-1;

		}
		showSpinner();
	}


	public enum Swipe
	{
		Up,     //0
		Down,   //1
		Left,   //2 
		Right,  //3
		None,   //4
		UpLeft, //5
		UpRight,//6
		DownLeft,//7
		DownRight//8

	}


	public void GoToPlay()
    {
		// The choice is persisted before the panels switch, so the next OnEnable reads it back.
		PlayerPrefs.SetInt("SELECTED_SPINNER", Index);
		PlayerPrefs.Save();
		GamePanel.SetActive(true);
		SpinnesPanel.SetActive(false);
	}
	public void GoToHome()
	{
		PlayerPrefs.SetInt("SELECTED_SPINNER", Index);
		PlayerPrefs.Save();
		HomePanel.SetActive(true);
		SpinnesPanel.SetActive(false);
	}
}
