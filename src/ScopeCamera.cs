/*
 * Toggles a zoomed scope view. A touch that begins inside this object's box collider, or a mouse
 * click in the Windows editor, calls Execute. Execute fires an animator trigger on the camera and
 * turns FlightCamera2D off while zoomed and back on afterwards. The collider is fetched in Awake,
 * and the animator and flight camera in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class ScopeCamera : MonoBehaviour
{
	public Animator cameraAnimator;

	public Camera _camera;

	public bool zoom;

	private FlightCamera2D flightCamera;

	public BoxCollider collid;

	public virtual void Start()
	{
		// Replaces any inspector-assigned animator with the one on _camera.
		cameraAnimator = (Animator)_camera.GetComponent(typeof(Animator));
		flightCamera = (FlightCamera2D)UnityEngine.Object.FindObjectOfType(typeof(FlightCamera2D));
	}

	public virtual void Awake()
	{
		collid = (BoxCollider)GetComponent(typeof(BoxCollider));
	}

	public virtual void Update()
	{
		int i = 0;
		Touch[] touches = Input.touches;
		
		for (int length = touches.Length; i < length; i++)
		{
			Touch touch = touches[i];
			if (touch.phase == TouchPhase.Began)
			{
				Camera guiCamera = PlanesManager.GetGUICam();
				// The touch is projected through the GUI camera at depth 3 so it can be tested
				// against the collider's world bounds.
				Vector3 point = guiCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 3f));
				
				if (collid.bounds.Contains(point))
				{
					Execute();
					// Stops after the first hit, so several touches on the button toggle only once
					// per frame.
					break;
				}
			}
		}
	}

	public virtual void OnMouseDown()
	{
		// Clicks count only in the Windows editor; elsewhere the touch handling in Update drives
		// Execute.
		if (Application.platform == RuntimePlatform.WindowsEditor)
			Execute();
	}

	public virtual void Execute()
	{
		// zoom records which trigger fired last: "Start" zooms in and "Back" returns.
		if (zoom)
		{
			cameraAnimator.SetTrigger("Back");
			zoom = false;
			flightCamera.enabled = true;
		}
		else
		{
			cameraAnimator.SetTrigger("Start");
			zoom = true;
			flightCamera.enabled = false;
		}
	}
}
