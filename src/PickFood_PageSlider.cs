/*
 * When clicked, this centers the first UICenterOnChild found on _target.
 */
using UnityEngine;

public class PickFood_PageSlider : MonoBehaviour {
    public Transform _target;
    public float scrollDelta = 1f;
    public Vector3 relative = new Vector3(720, 0, 0);



    public void Click()
    {
        FindObjectOfType<UICenterOnChild>().CenterOn(_target);
    }


}
