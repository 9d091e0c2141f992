/*
 * Copies PlayerHandler's static snowball count into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnowballCount : MonoBehaviour
{
    private void Update()
    {
        UpdateSnowballCount();
    }

    private void UpdateSnowballCount()
    {
        this.gameObject.GetComponent<Text>().text = PlayerHandler.snowballs.ToString();
    }
}
