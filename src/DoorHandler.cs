/*
 * On load, shows one main door picked by the furthest completed level and, once level 2 is done,
 * the snowball counter display.
 */
using UnityEngine;

public class DoorHandler : MonoBehaviour
{
    [SerializeField] private GameObject[] mainDoors;    // complete from back to front
    [SerializeField] private GameObject snowballDisplay;

    private void Start()
    {
        // Checks from level 3 down, so only the highest reached stage's door opens; mainDoors
        // needs at least four entries.
        if (PlayerHandler.level3Complete)
            mainDoors[3].SetActive(true);
        else if (PlayerHandler.level2Complete)
            mainDoors[2].SetActive(true);
        else if (PlayerHandler.level1Complete)
            mainDoors[1].SetActive(true);
        else
            mainDoors[0].SetActive(true);

        if (PlayerHandler.level2Complete)
        {
            snowballDisplay.SetActive(true);
        }
    }
}
