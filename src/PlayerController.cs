/*
 * Tracks one left-button mouse drag. A press gives this controller focus and records where the
 * drag starts. While the button is held, the controller keeps updating the last position as long
 * as it still has focus. Release clears focus and resets the drag record. Focus lives in a static
 * field shared by all instances, so only the last instance to handle a press in a frame records
 * the drag.
 */
using UnityEngine;

public class InputEvent
{
		/// <summary>
		/// Static, so one value is shared by every PlayerController; each Update compares it by
		/// reference with this.
		/// </summary>
		public static MonoBehaviour FocusMono;
		public Vector3 DragBegin = Vector3.zero;
		public Vector3 DragEnded = Vector3.zero;
		public Vector3 DragLast = Vector3.zero;
		public float DragStamp;
		public enum MovingAxis
		{
				None,
				Horizental,
				Verticle,
		}

		public bool Moved;
		public MovingAxis MainAxis;
		public void Reset ()
		{
				DragBegin = Vector3.zero;
				DragEnded = Vector3.zero;
				DragLast = Vector3.zero;
				DragStamp = 0;
				Moved = false;
				MainAxis = InputEvent.MovingAxis.None;
		}
}

public class PlayerController : MonoBehaviourEx
{
		private InputEvent mInput = new InputEvent ();

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (Input.GetMouseButtonDown (0)) {
						OnTouchStart ();
				}
				if (Input.GetMouseButton (0) && InputEvent.FocusMono == this) {
						Vector3 pos2d = Input.mousePosition;
						mInput.DragLast = pos2d;
				}
				if (Input.GetMouseButtonUp (0) && InputEvent.FocusMono == this) {
						OnTouchEnd ();
				}
		}

		void OnTouchStart ()
		{
				InputEvent.FocusMono = this;
				mInput.DragBegin = Input.mousePosition;
				mInput.DragLast = mInput.DragBegin;
		}

		void OnTouchEnd ()
		{
				InputEvent.FocusMono = null;
				// Reset zeroes the positions, stamp, Moved and axis, so the next press starts from
				// a clean record.
				mInput.Reset ();
		}
}
