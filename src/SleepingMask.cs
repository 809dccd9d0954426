/*
 * Shows the mask while the pet is asleep. The mask is found by its child name if not assigned.
 * Update caches the last sleep state and switches the mask only when that state changes.
 */
using UnityEngine;

public class SleepingMask : MonoBehaviour
{
    public GameObject Mask;
    void Start()
    {

        if (Mask == null)
        {
            Mask = transform.Find("SleepingMask - Control - Simple Button").gameObject;
        }
        
        Mask.SetActive(DAL.DALPetInfo.IsSleeping());
        isSleeping = DAL.DALPetInfo.IsSleeping();
    }
    public bool isSleeping;
    void Update()
    {
        if (isSleeping != DAL.DALPetInfo.IsSleeping()) {
            Mask.SetActive(DAL.DALPetInfo.IsSleeping());
        }
        isSleeping = DAL.DALPetInfo.IsSleeping();
    }
}
