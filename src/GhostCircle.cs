/*
 * Orbits the object around its parent's origin at radius 30, turning faster when boss health is
 * high and slower as it falls, and tints it from white toward red as health drops.
 */
using UnityEngine;

public class GhostCircle : MonoBehaviour
{
    private float xPosition;
    private float yPosition;
    private float radius = 30f;
    private float angle;
    private float steps;
    public float deltaDeg = 40f;

    private float minDeltaDeg = 500f;
    private float slope;
    private float currentGB;
    private SpriteRenderer srGhost;
    private void Awake()
    {
        srGhost = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        xPosition = transform.localPosition.x;
        yPosition = transform.localPosition.y;
        // Maps health linearly onto degrees: health at Start gives deltaDeg, zero gives
        // minDeltaDeg; 40 and 500 over 50 health make slope -9.2.
        slope = (deltaDeg - minDeltaDeg) / PlayerHandler.bossHealth;
    }

    private void FixedUpdate()
    {
        handleColor();
        deltaDeg = handleDeltaDeg();

        // The step is 360/deltaDeg radians per second; at health 50 that is 9, at 25 (deltaDeg
        // 270) about 1.33.
        steps = (360 / deltaDeg) * Time.deltaTime;

        // The angle is in radians, as Mathf.Cos and Sin take it.
        xPosition = radius*Mathf.Cos(angle);
        yPosition = radius*Mathf.Sin(angle);

        if (xPosition < 0f)
        {
            transform.localScale = new Vector3(5, 5, 0);
        }
        else
        {
            transform.localScale = new Vector3(-5, 5, 0);
        }
        transform.localPosition = new Vector3 (xPosition, yPosition, 0f);


        angle += steps;
        if (angle > 2f * Mathf.PI) angle %= 2f * Mathf.PI;
    }

    float handleDeltaDeg()
    {
        return slope * PlayerHandler.bossHealth + minDeltaDeg;
    }

    void handleColor()
    {
        // Health 50 gives 50*5.1/255 = 1, white; health 0 gives 0, pure red.
        currentGB = (PlayerHandler.bossHealth * 5.1f) / 255;
        srGhost.color = new Color(1, currentGB, currentGB, 1);
    }
}
