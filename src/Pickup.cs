/*
 * Lets the player drag rigidbodies with the mouse through a spring joint, and swaps the cursor,
 * open-hand and closed-hand icons to match. When no drag is running, Update raycasts from the
 * mouse. On a click over a non-kinematic body, it moves a kinematic anchor object to the hit
 * point, connects the body and starts DragObject. DragObject follows the mouse until the button is
 * released, grabbing is cleared or the component is disabled. Sueltalo and SetCursorActive end a
 * drag from outside by clearing grabbing or disabling the component.
 */
using UnityEngine;
using System.Collections;

public class Pickup : MonoBehaviour 
{
	private bool attachToCenterOfMass;

	private SpringJoint springJoint;

	public GameObject cursor;
	public GameObject hand;
	public GameObject handGrab;

	private bool grabbing = false;

	public float maxDistance = 50;
	public float minDistance = 1.5f;
	public float spring = 50.0f;
	public float damper = 5.0f;
	public float drag = 10.0f;
	public float angularDrag = 5.0f;
	public float dragDistance = 0.2f;
	public float distanceChange = 6;

	public void Update () 
	{
		// While DragObject runs, the icons and the joint belong to the coroutine, so Update does
		// nothing.
		if (grabbing)
			return;

		RaycastHit hit;

		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, maxDistance) || !hit.rigidbody || hit.rigidbody.isKinematic)
		{
			cursor.SetActive(true);
			hand.SetActive(false);
			handGrab.SetActive(false);
			return;
		}

		if (!Input.GetMouseButtonDown (0))
		{
			cursor.SetActive (false);
			hand.SetActive(true);
			handGrab.SetActive(false);
			return;
		}
		else
		{
			cursor.SetActive (false);
			hand.SetActive(false);
			handGrab.SetActive(true);
		}

		// The anchor object is created once and reused for later drags. Its kinematic body keeps
		// it in place apart from the positions set here.
		if (!springJoint)
		{
			GameObject go = new GameObject("Rigidbody dragger");
			Rigidbody body = go.AddComponent<Rigidbody>();
			springJoint = go.AddComponent<SpringJoint>();
			body.isKinematic = true;
		}

		springJoint.transform.position = hit.point;

		if (attachToCenterOfMass)
		{
			Vector3 anchor = transform.TransformDirection(hit.rigidbody.centerOfMass) + hit.rigidbody.transform.position;
			anchor = springJoint.transform.InverseTransformPoint(anchor);
			springJoint.anchor = anchor;
		}
		else
		{
			springJoint.anchor = Vector3.zero;
		}

		springJoint.spring = spring;
		springJoint.damper = damper;
		springJoint.maxDistance = dragDistance;
		springJoint.connectedBody = hit.rigidbody;

		// hit.distance sets how far along the mouse ray the anchor is held. The scroll wheel
		// changes that distance later.
		StartCoroutine (DragObject (hit.distance));
	}

	IEnumerator DragObject (float distance)
	{
		// The body's own drag values are saved so they can be restored when the drag ends.
		float oldDrag = springJoint.connectedBody.drag;
		float oldAngularDrag = springJoint.connectedBody.angularDrag;
		springJoint.connectedBody.drag = drag;
		springJoint.connectedBody.angularDrag = angularDrag;
		grabbing = true;

		while (Input.GetMouseButton(0) && grabbing && enabled)
		{
			cursor.SetActive (false);
			hand.SetActive(false);
			handGrab.SetActive(true);

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			springJoint.transform.position = ray.GetPoint(distance);

			yield return 0;

			// With distanceChange 6, a scroll reading of 0.1 pushes the anchor 0.6 units further
			// away, clamped to 1.5..50 with the default fields.
			distance += Input.GetAxis("Mouse ScrollWheel") * distanceChange;
			if (distance > maxDistance)
				distance = maxDistance;
			if (distance < minDistance)
				distance = minDistance;
		}

		grabbing = false;

		if (springJoint.connectedBody) 
		{
			springJoint.connectedBody.drag = oldDrag;
			springJoint.connectedBody.angularDrag = oldAngularDrag;
			springJoint.connectedBody = null;
		}
	}

	public void Sueltalo()
	{
		cursor.SetActive(true);
		hand.SetActive(false);
		handGrab.SetActive(false);

		grabbing = false;
	}

	public void SetCursorActive(bool active){
		cursor.SetActive (active);
		hand.SetActive (false);
		handGrab.SetActive (false);
		enabled = active;
	}
}
