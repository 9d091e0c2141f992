/*
 * Keeps exactly one of two ground objects active and swaps them on a random timer. Start picks the
 * first active side, then runs a coroutine that flips both. grounds needs at least two entries.
 */
using System.Collections;
using UnityEngine;

public class ToggleGround : MonoBehaviour
{
    [SerializeField]
    private GameObject[] grounds;
    private int startVal;
    private bool rightGroundActive;
    private bool leftGroundActive = true;

    void Start()
    {
        InitialActiveGround();
        StartCoroutine(ToggleActiveGround());
    }

    void InitialActiveGround()
    {
        // The integer Random.Range excludes its max, so startVal is 0 or 1, an even chance per
        // side.
        startVal = Random.Range(0, 2);
        if(startVal == 0)
        {
            leftGroundActive = false;
            rightGroundActive = true;
        }
        else
        {
            leftGroundActive = true;
            rightGroundActive = false;
        }
            grounds[0].SetActive(leftGroundActive);
            grounds[1].SetActive(rightGroundActive);
    }

    IEnumerator ToggleActiveGround()
    {
        while (true)
        {
            // This is the integer overload, so the wait is 3 or 4 seconds, never 5.
            yield return new WaitForSeconds(Random.Range(3, 5));
            leftGroundActive = !leftGroundActive;
            rightGroundActive = !rightGroundActive;
            grounds[0].SetActive(leftGroundActive);
            grounds[1].SetActive(rightGroundActive);
        }
    }
}
