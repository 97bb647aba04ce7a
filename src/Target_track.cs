/*
 * Places a screen indicator over a tracked world target each frame. When the target is off screen
 * or behind the camera, the indicator is clamped to a screen edge and rotated to point toward it.
 * On screen it shrinks to scale03 and is lifted by offset_y, and a whole-metre distance label
 * shows if a distance origin is set. Off screen it uses scale07 and the label is hidden.
 * Set_track_target swaps the target and origin and shows or hides the image and label to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class Target_track : MonoBehaviour {

	public float offset_y;
	public Transform target;
	public Transform indicator_target;
	public Image image_target;
	public Transform father_distance;
	public Text text_distance;
	bool isVisible;
	Vector3 scale03 = new Vector3(0.3f, 0.3f, 0.3f);
	Vector3 scale07 = new Vector3(0.7f, 0.7f, 0.7f);

	void Start()
	{
		if (!target)
		{
			image_target.gameObject.SetActive(false);
			text_distance.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (target)
		{
			
			// Screen position drives the edge clamp, and camera-local z shows whether the target
			// is behind the camera, where projected screen coordinates come out mirrored.
			Vector3 screenPosition = Camera.main.WorldToScreenPoint(target.position);
			Debug.Log("screenPosition = " + screenPosition);
			Vector3 LocalPos = Camera.main.transform.InverseTransformPoint(target.position);

			Vector3 scale_target = scale07;
			Vector2 pos_target = Vector2.zero;

			float rotate_target = 0;

			isVisible = true;
			// The y tests run first, so the x tests can override the rotation: a target past both
			// the top and the right edge ends with 90.
			if (screenPosition.y > Screen.height)
			{
				pos_target.y = Screen.height;
				isVisible = false;
				rotate_target = 180;
			}
			else if (screenPosition.y < 0)
			{
				pos_target.y = 0;
				isVisible = false;
			}
			else
			{
				pos_target.y = screenPosition.y;
			}

			if (screenPosition.x > Screen.width)
			{
				pos_target.x = Screen.width;
				isVisible = false;
				rotate_target = 90;
			}
			else if (screenPosition.x < 0)
			{
				pos_target.x = 0;
				isVisible = false;
				rotate_target = -90;
			}
			else
			{
				pos_target.x = screenPosition.x;
			}

			// Behind the camera, the indicator is pinned to the bottom edge and x is mirrored.
			// With a width of 1000 and screen x 300 it sits at 700; past the right edge it goes to
			// the left edge, and the other way round.
			if (LocalPos.z < 0)
			{
				pos_target.y = 0;
				rotate_target = 0;
				isVisible = false;
				if (screenPosition.x > Screen.width)
				{
					pos_target.x = 0;
				}
				else if (screenPosition.x < 0)
				{
					pos_target.x = Screen.width;
				}
				else
					pos_target.x = Screen.width - screenPosition.x;
			}

			if (isVisible)
			{
				pos_target.y += offset_y;
				scale_target = scale03;
			}

			indicator_target.localScale = scale_target;
			indicator_target.transform.rotation = Quaternion.Euler(0, 0, rotate_target);
			indicator_target.transform.position = pos_target;

			if (father_distance)
			{
				if (isVisible)
				{
					if (!text_distance.gameObject.activeSelf)
					{
						text_distance.gameObject.SetActive(true);
					}
					// The cast truncates the distance: 12.9 shows as "12 m".
					text_distance.text = (int)Vector3.Distance(father_distance.position, target.position) + " m";
				}
				else
				{
					if (text_distance.gameObject.activeSelf)
					{
						text_distance.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if (text_distance.gameObject.activeSelf)
				{
					text_distance.gameObject.SetActive(false);
				}
			}
		}
	}

	public void Set_track_target(Transform _target, Transform _father_distance)
	{
		target = _target;

		if (_target)
		{
			image_target.gameObject.SetActive(true);
		}
		else
		{
			image_target.gameObject.SetActive(false);
		}
		father_distance = _father_distance;

		if (_father_distance)
		{
			text_distance.gameObject.SetActive(true);
		}
		else
		{
			text_distance.gameObject.SetActive(false);
		}
	}
}
