/*
 * Counts a UI Text down once per second from whatever number it starts with, then reveals the exit
 * door and turns off the enemy spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level1Handler : MonoBehaviour
{
    private string TimerStr;
    private int TimerInt;
    [SerializeField] private GameObject door;
    [SerializeField] private GameObject spawner;

    void Start()
    {
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        // TimerStr starts null, so the loop runs at least once; starting text 30 ends after 30
        // seconds.
        while (TimerStr != "0")
        {
            TimerInt = int.Parse(this.gameObject.GetComponent<Text>().text);
            yield return new WaitForSeconds(1);
            TimerInt--;
            TimerStr = TimerInt.ToString();
            this.gameObject.GetComponent<Text>().text = TimerStr;
        }
        door.SetActive(true);
        spawner.SetActive(false);
    }
}
