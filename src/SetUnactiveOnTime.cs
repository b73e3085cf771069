using UnityEngine;

public class SetUnactiveOnTime : MonoBehaviour 
{
	[SerializeField]
	private float duration;

	private float counter;

	// Use this for initialization
	void Start () 
	{
		counter = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		counter += Time.deltaTime;

		// Turns the object off duration seconds after it starts; the counter restarts for the next
		// activation.
		if(counter >= duration)
		{
			counter = 0;

			gameObject.SetActive(false);
		}
	}
}
