/*
 * Hides both objects at start, then reveals _hs_up5 after 0.05 seconds and _hs_up3 a further 0.1
 * seconds later. _hs_up3's position tween is then restarted with its x taken from _hs_up5, its y
 * kept from the tween's own settings and its z from _hs_up3 itself, so it slides along a column
 * lined up with _hs_up5.
 */
using UnityEngine;
using System.Collections;

public class ChartMenuMove : MonoBehaviour 
{
	
	public GameObject _hs_up3,_hs_up5;

	public ChartMenuMove()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		_hs_up3.SetActive(false);
		_hs_up5.SetActive(false);
		StartCoroutine( WaitToVisible() );
	}
	
	IEnumerator WaitToVisible()
	{
		yield return new WaitForSeconds(0.05f);
		_hs_up5.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		_hs_up3.SetActive(true);
		TweenPosition twpos_up3 = _hs_up3.GetComponent<TweenPosition>();
		twpos_up3.enabled = true;
		twpos_up3.ResetToBeginning();
		twpos_up3.from = new Vector3(_hs_up5.transform.localPosition.x, twpos_up3.from.y, _hs_up3.transform.localPosition.z);
		twpos_up3.to = new Vector3(_hs_up5.transform.localPosition.x, twpos_up3.to.y, _hs_up3.transform.localPosition.z);
		twpos_up3.PlayForward();
	}
	
	public void OnGameObjVisible()
	{
		// Returns when this object is already active; the tween is replayed only while it is
		// inactive.
		if (gameObject.activeSelf == true)
		{
			return;  
		}
		TweenPosition twpos_up3 = _hs_up3.GetComponent<TweenPosition>();
		twpos_up3.enabled = true;
		twpos_up3.ResetToBeginning();
		twpos_up3.from = new Vector3(_hs_up5.transform.localPosition.x, twpos_up3.from.y, _hs_up3.transform.localPosition.z);
		twpos_up3.to = new Vector3(_hs_up5.transform.localPosition.x, twpos_up3.to.y, _hs_up3.transform.localPosition.z);
		twpos_up3.PlayForward();
	}
}
