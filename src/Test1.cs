/*
 * Runs in edit mode as well as in play mode. At Start it copies every TouchSpot under obj into
 * this object's hierarchy. Each copy goes under the descendant whose name matches the spot's
 * original parent and takes the original's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector.vCharacterController;
using UnityStandardAssets.CrossPlatformInput;
[ExecuteInEditMode]
public class Test1 : MonoBehaviour
{
    public GameObject obj;
    void Start()
    {
        TouchSpot[] touchSpot = obj.GetComponentsInChildren<TouchSpot>();
        Debug.Log("touchSpot = " + touchSpot.Length);
        for (int i = 0; i < touchSpot.Length; i++)
        {
            Debug.Log("touchSpot[i].transform.parent.name) = " + touchSpot[i].transform.parent.name);
            string a = touchSpot[i].transform.parent.name;
            // Depth-first search by name. It returns null when no descendant matches, and then the
            // copy gets no parent.
            Transform _parentA = FindChild(this.transform, a);
            Debug.Log("_parentA = " + _parentA);
            // A spot copied by an earlier run (saved with the scene) is not copied again.
            if (_parentA != null && _parentA.Find(touchSpot[i].transform.name) != null) continue;
            GameObject _b = Instantiate(touchSpot[i].gameObject, _parentA);
            _b.name = touchSpot[i].transform.name;
            _b.transform.parent = _parentA;
        }
    }
    public Transform FindChild(Transform trans, string goName)
    {

        // Direct children are checked first, then each child is searched in order, and the first
        // match is returned.
        Transform childTrans = trans.Find(goName);

        if (childTrans != null)
        {
            return childTrans;
        }

        Transform go = null;

        for (int i = 0; i < trans.childCount; i++)
        {
            childTrans = trans.GetChild(i);

            go = FindChild(childTrans, goName);

            if (go != null)
            {
                return go;
            }
        }
        return null;

    }
}
