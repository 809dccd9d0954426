/*
 * Reads the pet's level from DALPetExp once at Start and writes it into the UILabel on the same
 * object.
 */
using UnityEngine;

public class CurrentLevel : MonoBehaviour 
{
    public int current_level;

	// Use this for initialization
	void Start () 
    {
        GetCurrentLevel();

        GetComponent<UILabel>().text = current_level.ToString();
	}

    public void GetCurrentLevel()
    {
        current_level = DAL.DALPetExp.GetCurrentLevel();
    }
}
