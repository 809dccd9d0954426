/*
 * Saves the active scene's name, which LoadingGameScene reads to choose what to load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DAL;

public class SaveGameInfor : MonoBehaviour
{


    void Start()
    {
        DALPetInfo.SetCurrentSence(SceneManager.GetActiveScene().name);
    }
}
