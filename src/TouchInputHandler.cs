/*
 * Each call reads only the first touch, raycasts its world position against touchInputMask, and
 * forwards the touched object with a START, END, MOVE or CANCEL state to the current receiver,
 * also notifying the popup manager except on cancel. The world position is kept in a static field
 * readable from anywhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInputHandler : MonoBehaviour {
	
	private List<GameObject> touchList = new List<GameObject>();
	private GameObject[] touchesOld;
	private RaycastHit2D hit;
	public LayerMask touchInputMask;
	
	private IGameInputControl inputReceiver;
	
	public static Vector2 LastestTouchPosition;
	
	public void UpdateUserInput() {
		
		// Nothing is processed until SetInputReceiver has supplied a receiver.
		if (inputReceiver == null)
			return;
		
		if (Input.touchCount > 0) {

			touchesOld = new GameObject[touchList.Count];
			touchList.CopyTo (touchesOld);
			touchList.Clear ();
			
			Touch  touch = Input.touches[0]; 

			Vector2 wp = Camera.main.ScreenToWorldPoint(touch.position);
			
			//raycast only detects the colliding with layer: touchInputMask
			hit = Physics2D.Raycast(wp, Vector2.zero, Mathf.Infinity, touchInputMask);
			
			// This updates even when nothing is hit.
			LastestTouchPosition = wp;
			
			//something was hit
			if (hit.collider != null) {
				
				//the object is the believed object
				GameObject touchedObject = hit.transform.gameObject;
				touchList.Add (touchedObject);
				
				if (touch.phase == TouchPhase.Began) {
					inputReceiver.UpdateInput (wp, touchedObject, GameEnum.InputState.START);
					GamePopupManager.Instance.SendMessageToPopup("touchbegin", string.Empty);
				}
				if (touch.phase == TouchPhase.Ended) {
					inputReceiver.UpdateInput (wp, touchedObject, GameEnum.InputState.END);
					GamePopupManager.Instance.SendMessageToPopup("touchend", string.Empty);
				}
				// Stationary is reported as MOVE, so a held finger sends MOVE on every call.
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					inputReceiver.UpdateInput (wp, touchedObject, GameEnum.InputState.MOVE);
					GamePopupManager.Instance.SendMessageToPopup("touchmove", string.Empty);
				}
				if (touch.phase == TouchPhase.Canceled) {
					inputReceiver.UpdateInput (wp, touchedObject, GameEnum.InputState.CANCEL);
				}
			}
		
		}
		
	} // END UpdateUserInput
	
	
	public void SetInputReceiver(IGameInputControl receiver) {
		// The previous receiver is disposed before replacement, even if the same receiver is
		// passed again.
		if (inputReceiver != null)
			inputReceiver.DisposeInput ();
		
		inputReceiver = receiver;
	}
	
	
	public static Vector2 GetLatestTouchPosition() {
		return LastestTouchPosition;
	}
	
} // END TouchInputHandler
