/*
 * Spawns short-lived visual effects under one parent object and removes them again. Most effects
 * are instantiated, placed at a world position with a fixed z so they draw in front of the board,
 * and destroyed after a set time. Lines and arrows are instead animated by coroutines, which
 * destroy them when the animation ends. The last instance to run Awake is the one reached through
 * the static field; the parent and the prefabs come from the inspector.
 */
using System.Collections;
using UnityEngine;

public class EffectSpawner : MonoBehaviour {
	
	public static EffectSpawner effect;
	
	public GameObject parent;
	
	public GameObject FenPrefab;
	
	public GameObject lockBreakPrefab;

	public Animator hammerAndExplode;

    public GameObject boomPrefab;
    
    public GameObject fireworksLinePrefab;
    public GameObject fireLineArrowPrefab;
    public GameObject fireArrowTailPrefab;

    public GameObject buyBoomEffect;
    public GameObject buyHammerEffect;
    public GameObject buyLifeEffect;
	
	void Awake()
	{
		effect = this;
	}

	public void playEffect(GameObject prefab, Vector3 pos, float time)
	{
		GameObject obj = Instantiate(prefab);
		// With worldPositionStays false the prefab keeps its local transform; the world position
		// set next decides where it appears.
		obj.transform.SetParent(parent.transform, false);
		pos.z = -1;
		obj.transform.position = pos;
		Destroy(obj, time);
	}

	public void lockBreak(Vector3 pos)
	{
		GameObject obj = Instantiate(lockBreakPrefab);
		obj.transform.SetParent(parent.transform, false);
		pos.z = -1;
		obj.transform.position = pos;

		Destroy(obj, LockBreakTime);
	}

	private static float FenTipTime = 1f;
	private static float LockBreakTime = 0.5f;
	public void fenTip(Vector3 pos, int fen)
	{
		GameObject obj = Instantiate(FenPrefab);
		obj.transform.SetParent(parent.transform, false);
		// The caller's z is kept here, unlike the other effects.
		obj.transform.position = pos;
		
		Transform objText = obj.transform.Find("TextTip");
		// The score text is only set when the prefab has a child named TextTip.
		if (objText != null)
		{
			TextMesh tm = objText.GetComponent<TextMesh>();
			tm.text = fen.ToString();
		}
		
		Destroy(obj, FenTipTime);
	}
	
	public void hammerExplode(Vector3 pos)
	{
		pos.z = -1;
		// The one animator in the scene is moved and replayed rather than instantiated, so a new
		// call restarts it at the new spot.
		hammerAndExplode.transform.position = pos;
		hammerAndExplode.Play("swingHammer");
	}

    public void boom(Vector3 pos)
    {
        GameObject obj = Instantiate(boomPrefab);
        obj.transform.SetParent(parent.transform, false);
        pos.z = -1;
        obj.transform.position = pos;

        Destroy(obj, 0.84f);
    }

    public void moveToAndDestroy(GameObject obj, Vector3 pos, float timeLength)
    {
        // Constant velocity, so obj covers the distance in timeLength seconds. With timeLength 0
        // the loop below never runs and obj is destroyed at once.
        Vector3 speedv3 = (pos - obj.transform.position) / timeLength;
        StartCoroutine(moveAndDestroy(obj, speedv3, timeLength));
    }

    private IEnumerator moveAndDestroy(GameObject obj, Vector3 vSpeed, float timeLen)
    {
        float timeCount = 0;
        while (timeCount < timeLen)
        {
            // Translate moves along the object's own local axes.
            obj.transform.Translate(vSpeed * Time.deltaTime);
            timeCount += Time.deltaTime;
            yield return null;
        }
        Destroy(obj);
    }

    private void scaleLine(GameObject prefab, Vector3 p1, Vector3 p2)
    {
        p1.z = -1.1f;
        p2.z = -1.1f;
        GameObject line = Instantiate(prefab);
        line.transform.SetParent(parent.transform, false);

        // The line is centred between the two points in parent space.
        line.transform.localPosition = (p2 + p1) / 2;

        SpriteRenderer sr = line.GetComponent<SpriteRenderer>();
        float xsize = sr.bounds.size.x;
        // The line must span the points plus 1.84 units, and ratio is that length over the
        // sprite's current width. For example, points 3 apart with width 2 give 4.84 / 2 = 2.42. A
        // ratio of 1 or less is replaced by 2.
        float distance = Vector3.Distance(p1, p2) + 1.84f;
        float ratio = distance / xsize;
        ratio = ratio > 1 ? ratio : 2;
        
        Vector3 direction = p2 - p1;
        // Turns the sprite's x axis to point from p1 to p2, so stretching x stretches the line
        // along that path.
        line.transform.rotation = Quaternion.FromToRotation(Vector3.right, direction);

        StartCoroutine(scaleXTo(line, ratio));
    }

    public void fireworksLine(Vector3 p1, Vector3 p2)
    {
        scaleLine(fireworksLinePrefab, p1, p2);
    }

    private IEnumerator scaleXTo(GameObject go, float ratio)
    {
        float time = 0.4f;

        float s1 = go.transform.localScale.x;
        // Speed is measured from the starting scale, so the stretch takes about 0.4 seconds.
        float speed = (ratio - s1) / time;

        // Growth stops within 0.02 of the target. If the scale already starts that close, the
        // object is destroyed at once.
        while (ratio - go.transform.localScale.x > 0.02)
        {
            Vector3 newScale = go.transform.localScale;
            newScale.x += speed * Time.deltaTime;
            go.transform.localScale = newScale;
            yield return 0;
        }
        Destroy(go);
    }

    private IEnumerator moveTo(GameObject go, Vector3 targetPos, float time)
    {
        Vector3 speed = (targetPos - go.transform.position) / time;

        // A step that passes the target ends the move too.
        while (Vector3.Distance(go.transform.position, targetPos) > 0.02 && Vector3.Dot(targetPos - go.transform.position, speed) > 0)
        {
            go.transform.position += speed * Time.deltaTime;
            yield return 0;
        }
        Destroy(go);
    }

    public void fireArrow(Vector3 p1, Vector3 p2)
    {
        p1.z = -1.1f;
        p2.z = -1.1f;
        GameObject arrow1 = Instantiate(fireLineArrowPrefab);
        arrow1.transform.SetParent(parent.transform, false);
        arrow1.transform.localPosition = (p2 + p1) / 2;

        GameObject arrow2 = Instantiate(fireLineArrowPrefab);
        arrow2.transform.SetParent(parent.transform, false);
        arrow2.transform.localPosition = (p2 + p1) / 2;

        Vector3 direction = p2 - p1;
        arrow1.transform.rotation = Quaternion.FromToRotation(Vector3.right, direction);
        // arrow2 faces the opposite way to arrow1.
        arrow2.transform.rotation = Quaternion.FromToRotation(Vector3.left, direction);

        scaleLine(fireArrowTailPrefab, p1, p2);

        // Both arrows start at the midpoint and travel outward, one to each end, in 0.4 seconds
        // while the tail line stretches.
        StartCoroutine(moveTo(arrow1, p1, 0.4f));
        StartCoroutine(moveTo(arrow2, p2, 0.4f));
    }

    public void showBoomAddEffect(Vector3 pos)
    {
        GameObject obj = Instantiate(buyBoomEffect);
        obj.transform.SetParent(parent.transform, false);
        // The purchase effects sit at z -6, in front of the board effects at -1.
        pos.z = -6;
        obj.transform.position = pos;

        Destroy(obj, 1.2f);
    }
    public void showHammerAddEffect(Vector3 pos)
    {
        GameObject obj = Instantiate(buyHammerEffect);
        obj.transform.SetParent(parent.transform, false);
        pos.z = -6;
        obj.transform.position = pos;

        Destroy(obj, 1.2f);
    }
    public void showLifeAddEffect(Vector3 pos)
    {
        GameObject obj = Instantiate(buyLifeEffect);
        obj.transform.SetParent(parent.transform, false);
        pos.z = -6;
        obj.transform.position = pos;

        Destroy(obj, 1.2f);
    }
}
