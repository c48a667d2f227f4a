/*
 * Slides the sprite sideways by a fixed step every frame until it leaves the main camera's view,
 * widened by half the sprite's width on each side. It then waits hideTime seconds, puts the sprite
 * back just inside the right edge and starts moving again.
 */
using UnityEngine;

public class YunMove : MonoBehaviour {
	public float xSpeed;
	public float hideTime;

	private bool moving;
	private Vector3 speed;
	private float ht;
	private float fix;
	private float left;
	private float right;
	private float top;
	private float bottom;

	void Start () {
		moving = true;
		ht = 0f;
		SpriteRenderer _sprite = gameObject.GetComponent<SpriteRenderer>();
		fix = _sprite.bounds.size.x /2 ;

		// The bounds are computed once. For example, camera x 0 with its right view edge at 5 and
		// half-width 1 gives left -6 and right 6.
		Vector3 v = Camera.main.ViewportToWorldPoint(new Vector3(1,1, Mathf.Abs(Camera.main.transform.position.z)));
		left = Camera.main.transform.position.x - (v.x - Camera.main.transform.position.x) - fix;
		right = v.x + fix;
		top = v.y;
		bottom = Camera.main.transform.position.y - (v.y - Camera.main.transform.position.y);
	
		speed = new Vector3(xSpeed,0,0);

	}

	void Update () {
		if(moving)
		{
			// The step is per frame and not scaled by deltaTime, so the speed follows the frame
			// rate.
			transform.Translate(speed);
			if(transform.position.x < left || transform.position.x > right || transform.position.y > top || transform.position.y < bottom)
			{
				moving = false;
			}
		}
		else
		{
			ht += Time.deltaTime;
			if(ht > hideTime)
			{
				ht = 0;
				// The two-argument constructor sets z to 0.
				transform.position = new Vector3(right-0.01f, transform.position.y);
				moving = true;
			}
		}
	}
}
