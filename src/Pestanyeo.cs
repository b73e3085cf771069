using UnityEngine;

public class Pestanyeo : MonoBehaviour 
{
	private float timer;

	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		// After two seconds, the blink plays with a 3% chance each frame, so the wait is random.
		if(timer > 2.0f)
		{
			if(Random.value > 0.97)
			{
				GetComponent<Animation>().Play();

				timer = 0;
			}				
		}
	}
}
