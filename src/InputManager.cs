/*
 * Turns touch or mouse input into button events each frame by ray-casting from mainCamera against
 * ButtonLayers, and turns arrow and Escape keys into key events. Mobile reads only the first
 * touch, and other platforms use the mouse and Fire1.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private string clickedObject;
	private string hoverObject;
	private bool touchClicked;
	private bool touchPressed;
	private bool touchStarted;
	private GameObject clickedGameObject;
	public GameObject mainCamera;
	private RaycastHit hit;
	private Ray ray;
	private Touch touch;
	public LayerMask ButtonLayers;

	public void SetCamera(GameObject _camera)
	{
		this.mainCamera = _camera;
	}

	private void Update()
	{
		// The per-frame state is cleared first, so it only describes the current frame.
		this.clickedGameObject = null;
		this.clickedObject = null;
		this.hoverObject = null;
		this.touchStarted = false;
		this.touchPressed = false;
		this.touchClicked = false;
		if (GeneralFunctions.IsMobile())
		{
			if (UnityEngine.Input.touchCount > 0)
			{
				this.touch = UnityEngine.Input.GetTouch(0);
				if (this.touch.phase == TouchPhase.Began)
				{
					// Raised on every new touch, whether or not it lands on a button.
					ButtonEvents.TriggerScreenTouchEvent(this.touch.position);
				}
				this.ray = this.mainCamera.GetComponent<Camera>().ScreenPointToRay(UnityEngine.Input.GetTouch(0).position);
				if (Physics.Raycast(this.ray, out this.hit, float.PositiveInfinity, this.ButtonLayers))
				{
					// A touch raises its click event as it begins; when it ends, only the clicked
					// fields are set and no second click event is raised.
					if (this.touch.phase == TouchPhase.Began)
					{
						ButtonEvents.TriggerClickEvent(this.hit.collider.name);
						this.touchStarted = true;
					}
					if (this.touch.phase == TouchPhase.Ended)
					{
						this.clickedGameObject = this.hit.collider.gameObject;
						this.clickedObject = this.hit.collider.name;
						this.touchClicked = true;
					}
					ButtonEvents.TriggerHoverEvent(this.hit.collider.name);
					this.touchStarted = true;
				}
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
			{
				KeyEvents.TriggerKeyPressedEvent(KeyCode.Escape);
			}
		}
		else
		{
			// mainCamera must be set, by SetCamera or in the inspector, and must carry a Camera
			// component before the first frame.
			this.ray = this.mainCamera.GetComponent<Camera>().ScreenPointToRay(UnityEngine.Input.mousePosition);
			if (Physics.Raycast(this.ray, out this.hit, float.PositiveInfinity, this.ButtonLayers))
			{
				if (UnityEngine.Input.GetButton("Fire1"))
				{
					this.touchStarted = true;
				}
				if (UnityEngine.Input.GetButtonDown("Fire1"))
				{
					this.clickedGameObject = this.hit.collider.gameObject;
					this.clickedObject = this.hit.collider.name;
					ButtonEvents.TriggerClickEvent(this.hit.collider.name);
					this.touchClicked = true;
				}
				ButtonEvents.TriggerHoverEvent(this.hit.collider.name);
				this.touchPressed = true;
			}
			// The up arrow raises a hold event on every frame it is down, while the other keys
			// fire once per press.
			if (UnityEngine.Input.GetKey(KeyCode.UpArrow))
			{
				KeyEvents.TriggerKeyHoldEvent(KeyCode.UpArrow);
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))
			{
				KeyEvents.TriggerKeyPressedEvent(KeyCode.LeftArrow);
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow))
			{
				KeyEvents.TriggerKeyPressedEvent(KeyCode.RightArrow);
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
			{
				KeyEvents.TriggerKeyPressedEvent(KeyCode.Escape);
			}
		}
	}
}
