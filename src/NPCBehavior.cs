/*
 * When an object tagged Player enters this trigger, the NPC stops its navigation agent if it has
 * one, turns to face the player and asks the scene UI for a talk prompt with its URL and icon.
 * Leaving the trigger resumes movement and closes the prompt.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
public class NPCBehavior : MonoBehaviour
{
    public Animator anim;
    public NavMeshAgent navAgent;
    public string AppURL;
    public Sprite icon;
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (navAgent != null)
                navAgent.isStopped = true;
            SchoolSceneUI.main.TalkToNPC(true, AppURL, icon);
            
            transform.LookAt(other.transform);
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (navAgent != null)
                navAgent.isStopped = false;
            SchoolSceneUI.main.TalkToNPC(false);
        }
    }
}
