/*
 * Slides a platform back and forth along x within width of its starting position, reversing at
 * each bound.
 */
using UnityEngine;

public class MovingGround : MonoBehaviour
{
    public float width = 5f;
    private bool moveLeft = true;
    public float groundSpeed = 5f;
    Vector3 groundPositionInit;
    Vector3 nextPos;

    private void Start()
    {
        groundPositionInit = transform.position;
        // Objects whose name begins with R start moving right instead of left.
        if (this.name[0] == 'R')
        {
            moveLeft = !moveLeft;
        }
    }

    void Update()
    {
        if (moveLeft)
        {
            nextPos = transform.position - new Vector3(1, 0, 0) * groundSpeed * Time.deltaTime;
            // An overshoot is clamped to the bound before reversing, so with start x 10 and width
            // 5 the platform stays between 5 and 15.
            if (nextPos.x < (groundPositionInit.x - width))
            {
                // Also restores the starting y and z at each bound.
                transform.position = new Vector3(groundPositionInit.x - width, groundPositionInit.y, groundPositionInit.z);
                moveLeft = !moveLeft;
            }
            else
            {
                transform.position = nextPos;
            }
        }
        else
        {
            nextPos = transform.position + new Vector3(1, 0, 0) * groundSpeed * Time.deltaTime;
            if (nextPos.x > (groundPositionInit.x + width))
            {
                transform.position = new Vector3(groundPositionInit.x + width, groundPositionInit.y, groundPositionInit.z);
                moveLeft = !moveLeft;
            }
            else
            {
                transform.position = nextPos;
            }
        }
    }
}
