/*
 * After 0.05 seconds, this centers the scroll view on the UICenterOnClick button named after
 * FoodStore_UIController.CurrentPage. After another 0.1 seconds it hides _sprite_bg. The first
 * matching button wins. If no button matches, a warning is logged.
 */
using UnityEngine;
using System.Collections;

public class PickFood_CenterOnStart : MonoBehaviour {

    public GameObject _sprite_bg;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);
        Center();
        yield return new WaitForSeconds(0.1f);
        _sprite_bg.SetActive(false);
    }

    void Center()
    {
        string PageName = FoodStore_UIController.CurrentPage;

        //Find and get All button on PickFood page
        UICenterOnClick[] buttons = FindObjectsOfType<UICenterOnClick>();

        foreach (var item in buttons)
        {
            if (item.name == PageName)
            {
                Debug.Log("center on : " + PageName);
                // The high spring strength makes the jump to the page nearly instant.
                FindObjectOfType<UICenterOnChild>().springStrength = 1000;
                FindObjectOfType<UICenterOnChild>().CenterOn(item.transform);
                return;
            }
        }

        Debug.LogWarning("not found Page : " + PageName);
    }
}
