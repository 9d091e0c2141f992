/*
 * Launches a ghost from the boss's local position each time the object is enabled and sends it
 * across the origin in a straight line. The path is picked at random between a diagonal through
 * the origin and a pass along the larger axis. OnEnable fixes the start, direction label and
 * slope; FixedUpdate advances the position from them.
 */
using UnityEngine;

public class GhostFollow : MonoBehaviour
{
    private Vector3 boss;
    private Vector3 currentPos;
    private float distance;
    private float yDistance;
    private float xDistance;
    private float newX;
    private float newY;
    private float theta;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float slope;
    private int random;
    private string direction;

    private void OnEnable()
    {
        boss = GameObject.FindGameObjectWithTag("Boss").transform.localPosition;
        transform.localPosition = boss;
        if (boss.x > 0)
        {
            transform.localScale = new Vector3(-1, 1, 0);
        }

        random = Random.Range(0, 2);
        startPosition = boss;
        if (random == 0)
            {
            // Mirroring through the origin keeps the line passing through (0,0), which FixedUpdate
            // relies on by computing y as slope times x.
            endPosition = -startPosition;
            if (startPosition.x < endPosition.x)
            {
                direction = "DIAGPOSITIVE";
            }
            else
            {
                direction = "DIAGNEGATIVE";
            }
            // For a mirrored end this reduces to start.y/start.x; start (4,2) gives 0.5 and, since
            // x must fall, DIAGNEGATIVE at 3 units per second.
            slope = (endPosition.y - startPosition.y) / (endPosition.x - startPosition.x);
        }
        else
        {
            // Crosses along whichever axis the ghost is farther out on; slope here is a per-second
            // speed covering the distance in 4 seconds, e.g. start (6,2) moves at -3 units per
            // second toward (-6,2).
            if (Mathf.Abs(startPosition.x) >= Mathf.Abs(startPosition.y))
            {
                endPosition = new Vector3(-startPosition.x, startPosition.y, 0);
                direction = "STRAIGHTX";
                slope = (endPosition.x - startPosition.x) / 4;
            }
            else
            {
                endPosition = new Vector3(startPosition.x, -startPosition.y, 0);
                direction = "STRAIGHTY";
                slope = (endPosition.y - startPosition.y) / 4;
            }
        }
    }

    private void FixedUpdate()
    {
        currentPos = transform.localPosition;
        if (direction == "DIAGPOSITIVE")
        {
            newX = currentPos.x + 3*Time.deltaTime;
            newY = slope * newX;
        }
        else if (direction == "DIAGNEGATIVE")
        {
            newX = currentPos.x - 3 * Time.deltaTime;
            newY = slope * newX;
        }
        else if (direction == "STRAIGHTX")
        {
            newX = currentPos.x + slope * Time.deltaTime;
            newY = startPosition.y;
        }
        else
        {
            newX = startPosition.x;
            newY = currentPos.y + slope * Time.deltaTime;
        }
        transform.localPosition = new Vector3 (newX, newY, 0);
    }
}
