/*
 * Moves a tile between positions with iTween and plays an entry scale tween. Callers set the
 * source and target with setPosition, then animatePositionChange starts a 0.05-second move only
 * when they differ, clearing a flag that iTween's completion callback sets again for isFinished.
 */
using UnityEngine;

public class TileAnimator : MonoBehaviour {
    private Transform _transform;
    private Vector3 growTile;
    private float scaleSpeed;
    private Vector3 oldPosition;
    private Vector3 newPosition;
    private bool isAnimationFinished;

    void Awake()
    {
        oldPosition = transform.position;
        newPosition = transform.position;
        isAnimationFinished = true;
    }

    void Update()
    {
    }

    public void setPosition(Vector3 sourcePosition, Vector3 targetPosition)
    {
        oldPosition = sourcePosition;
        newPosition = targetPosition;
    }


    public void animatePositionChange()
    {
        if (oldPosition != newPosition)
        {
            isAnimationFinished = false;

            iTween.MoveTo(gameObject, iTween.Hash("position", newPosition,
                "time", 0.05f,
                "easeType", iTween.EaseType.easeOutSine,
                "onComplete", "animationFinished",
                "onCompleteTarget", gameObject));
        }
        
        // Syncing old to new means a repeat call without a fresh setPosition starts no tween.
        oldPosition = newPosition;
    }


    /// <summary>
    /// iTween invokes this by name through the "onComplete" string, so renaming it leaves
    /// isFinished stuck false.
    /// </summary>
    void animationFinished()
    {
        isAnimationFinished = true;
    }


    public bool isFinished()
    {
        return isAnimationFinished;
    }


    public void entryAnimation()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 0.1f), 
                                                    "time", 0.4f,
                                                    "easeType", iTween.EaseType.easeOutBack));
    }
}
