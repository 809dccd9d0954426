using UnityEngine;

public class Tile : MonoBehaviour {
	public int value;
	public int power;

    public void setValue(int _value)
    {
        value = _value;
        // Power is the base-2 logarithm of the value, so 8 gives 3.
        power = Mathf.RoundToInt(Mathf.Log10(_value) / Mathf.Log10(2));

        gameObject.GetComponent<Renderer>().material = (Material)Resources.Load("Materials/" + _value, typeof(Material));
    }

    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
