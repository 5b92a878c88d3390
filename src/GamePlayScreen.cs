using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game panel: the game plays while the panel is enabled, with the spinner picked in SpinnerScreen,
/// and the speed is shown as a whole number.
/// </summary>
public class GamePlayScreen : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is null before the first frame.
	/// </summary>
	public static GamePlayScreen instance => _instance;

	private static GamePlayScreen _instance;
	public GameObject SpinnerObj;
	public Text speedText;
	public bool isPlaying;

	private void Start()
	{
		_instance = this;
	}

	void OnEnable()
	{
		isPlaying = true;

		// SpinnerScreen saves the selection under SELECTED_SPINNER; only that model is shown.
		int index = PlayerPrefs.GetInt("SELECTED_SPINNER", 0);
		for (int i = 0; i < SpinnerObj.transform.childCount; i++)
		{
			SpinnerObj.transform.GetChild(i).gameObject.SetActive(i == index);
		}
	}

	void OnDisable()
	{
		isPlaying = false;
	}

	public void SetSpeed(float speed)
	{
		speedText.text = speed.ToString("0");
	}
}
