/*
 * Spins the object about its local Y axis while GamePlayScreen reports play, and nudges it and the
 * main camera in X and Z from the accelerometer. Button and key handlers set input flags that
 * FixedUpdate reads. FixedUpdate then reports the speed back through GamePlayScreen.SetSpeed. The
 * static instance is assigned in Start.
 */
using UnityEngine;

public class SpinManager : MonoBehaviour
{
	public static SpinManager instance => _instance;

	private static SpinManager _instance;
	public float speed = 10.0f;
	private float xPos, zPos, cxPos, czPos;

	private Vector3 direction = Vector3.up;
	private bool InputLeft, InputRight;
	/// <summary>
	/// The rectangle is built from the screen size at field initialisation and spans the full
	/// width, starting at 25% of the height.
	/// </summary>
	private Rect touchArea = new Rect(0, Screen.height * 0.25f, Screen.width, Screen.height * 0.725f);
	public float currentSpeed;

	private void FixedUpdate()
	{

		if (GamePlayScreen.instance != null && GamePlayScreen.instance.isPlaying)
		{
			// X eases toward the accelerometer and is clamped to ±0.1, Z is clamped to ±0.08, and
			// the camera copies both while keeping its own height.
			xPos = Mathf.Lerp(this.transform.localPosition.x, Input.acceleration.x + Time.deltaTime * 0.1f, Time.deltaTime * 2.0f)  ;
			xPos = Mathf.Clamp(xPos, -0.1f , 0.1f);

			zPos = Mathf.Lerp(this.transform.localPosition.z, Input.acceleration.y + Time.deltaTime*0.1f, Time.deltaTime * 2.0f );
			zPos = Mathf.Clamp(zPos, -0.08f, 0.08f);

			this.transform.localPosition = new Vector3(xPos, 0.0f, zPos);
			Camera.main.transform.position = new Vector3(xPos, Camera.main.transform.position.y, zPos);


			if (InputRight || Input.GetKey(KeyCode.A))
			{
				// Speed grows by `speed` every fixed step while input is held, so with the default
				// 10 and 50 steps per second it reaches 500 after one second, in degrees per step.
				currentSpeed += speed;
				direction = Vector3.up;
			}
			else if (InputLeft || Input.GetKey(KeyCode.D))
			{
				direction = Vector3.down;
				currentSpeed += speed;

			}
			else
			{
				// Without input the speed decays by Lerp, so a 0.02 s step keeps 98% of it each
				// step.
				currentSpeed = Mathf.Lerp(currentSpeed, 0.0f, Time.deltaTime);
			}


			// Speed stays non-negative, so the sign of the spin comes only from direction.
			currentSpeed = Mathf.Clamp(currentSpeed, 0.0f, 100000.0f);
			this.transform.Rotate(direction * currentSpeed);

			GamePlayScreen.instance.SetSpeed(Mathf.Abs(currentSpeed));
		}
	}

	private void Start()
	{
		_instance = this;
	}

	public void Spin()
	{
		// Spin toggles the held spin, and a second call zeroes the speed and stops Lines.
		if (!InputRight)
		{
			InputRight = true;
		}
		else
		{
			InputRight = false;
			currentSpeed = 0.0f;

			Lines.instance.Stop();
		}
	}
	public void Stop()
	{
		if (InputRight)
		{
			InputRight = false;
			currentSpeed = 0.0f;
		}
	}

	public void ChangeLine(int index)
	{

	}

	public void LeftUp()
	{
		InputLeft = false;
		currentSpeed = 0.0f;
	}

	/// <summary>
	/// Pressing left starts from rest, whereas RightDown keeps the current speed.
	/// </summary>
	public void LeftDown()
	{
		InputLeft = true;
		currentSpeed = 0.0f;
	}

	public void RightUp()
	{
		InputRight = false;
	}
	public void RightDown()
	{
		InputRight = true;
	}

	public void DetectSwipe()
	{

		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Moved)
		{
			if (touchArea.Contains(Input.touches[0].position))
			{
				// The fling speed in pixels per second along the dominant axis becomes the
				// rotation speed and may be negative.
				ProcessSwipe(Input.touches[0].deltaPosition / Input.touches[0].deltaTime);
			}
		}
		else if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Stationary)
		{
			if (touchArea.Contains(Input.touches[0].position))
			{
				currentSpeed = 0.0f;
			}
		}

		this.transform.Rotate(Vector3.up * currentSpeed);

		currentSpeed = Mathf.Lerp(currentSpeed, 0.0f, Time.deltaTime / 200);
	}

	private float ModAngle(float angle)
	{
		angle %= 360;
		if (angle > 180)
			return angle - 360;

		return angle;
	}

	private void ProcessSwipe(Vector2 flingSpeed)
	{
		float flingSpeedX = Mathf.Abs(flingSpeed.x);
		float flingSpeedY = Mathf.Abs(flingSpeed.y);


		if (flingSpeedX > flingSpeedY)
		{
			setSpeed(flingSpeed.x);
		}
		else
		{
			setSpeed(flingSpeed.y);
		}

	}

	private void setSpeed(float speed)
	{
		currentSpeed = speed;
	}
}
