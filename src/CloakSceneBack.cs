/*
 * Provides a BackToMainGame handler whose body is empty, so calling it has no effect.
 */
using UnityEngine;

public class CloakSceneBack : MonoBehaviour
{
    public void BackToMainGame()
    {

    }

}
