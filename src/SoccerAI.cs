/*
 * Drives a NavMeshAgent character that chases a ball, kicks it and returns to a home point, using
 * a three-state machine ticked from Update. Entering the trigger sets the shared player, BallSet
 * and TargetPos fields, but only when the player has a football weapon; it then starts the chase.
 * Leaving the trigger clears player and BallSet and sends the character back. Each Enter method
 * sets the state, agent stopping and the "Move" animator flag together, so a state is changed only
 * through those methods.
 */
using Invector.vMelee;
using UnityEngine;
using UnityEngine.AI;
public class SoccerAI : MonoBehaviour
{
	public enum AIState
	{
		Idle,
		MoveToBall,
		MoveBack
	}

	public Transform IdlePos;

	public Transform TargetPos;

	public BallController BallSet;

	public NavMeshAgent Agent;

	public Animator Ani;

	public vCollectMeleeControl player;

	public AIState CurrentState;

	public float FollowTargetDis = 5f;

	public float KickBallDis = 0.5f;

	public float BackIdleDis = 2f;

	private void Update()
	{
		switch (CurrentState)
		{
		case AIState.Idle:
			// Only while the player who brought the ball is inside the trigger (leaving clears BallSet);
			// before that there is no target to read.
			if (BallSet != null)
			{
				IdleUpdate();
			}
			break;
		case AIState.MoveToBall:
			MoveToBallUpdate();
			break;
		case AIState.MoveBack:
			MoveBackUpdate();
			break;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			player = other.GetComponent<vCollectMeleeControl>();
			if (player.footballWeapon != null)
			{
				// TargetPos is the ball's own transform, so the chase follows the ball wherever
				// the player carries it.
				BallSet = other.GetComponentInChildren<BallController>();
				TargetPos = BallSet.transform;
				EnterMoveToBall();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			player = null;
			BallSet = null;
			EnterMoveBack();
		}
	}

	private void EnterIdle()
	{
		CurrentState = AIState.Idle;
		Agent.isStopped = true;
		Ani.SetBool("Move", false);
	}

	private void IdleUpdate()
	{
		// With the defaults of 5, 0.5 and 2: a ball 4 units away restarts the chase, while a ball
		// 6 units away with home 3 units away sends the character back.
		if (TargetDistance <= FollowTargetDis)
		{
			EnterMoveToBall();
		}
		else if (IdleDistance >= BackIdleDis)
		{
			EnterMoveBack();
		}
	}

	private void EnterMoveToBall()
	{
		CurrentState = AIState.MoveToBall;
		Ani.SetBool("Move", true);
		Agent.isStopped = false;
		Agent.SetDestination(TargetPos.position);
	}

	private void MoveToBallUpdate()
	{
		Agent.SetDestination(TargetPos.position);
		// The range check comes before the kick check, so losing the ball beyond FollowTargetDis
		// always wins.
		if (TargetDistance > FollowTargetDis)
		{
			EnterMoveBack();
		}
		else if (TargetDistance <= KickBallDis)
		{
			Ani.SetBool("Move", false);
			Agent.isStopped = true;
			Ani.SetTrigger("KickBall");
			KickBall();
			EnterIdle();
		}
	}

	private void KickBall()
	{
		if (player != null)
		{
			// When the character faces horizontally, forward plus up tilts the shot 45 degrees
			// upward.
			player.ShootFootball(transform.forward + Vector3.up);
		}
	}

	private void EnterMoveBack()
	{
		CurrentState = AIState.MoveBack;
		Ani.SetBool("Move", true);
		Agent.isStopped = false;
		Agent.SetDestination(IdlePos.position);
	}

	private void MoveBackUpdate()
	{
		// Arrival counts within BackIdleDis of home, not exactly at IdlePos.
		if (IdleDistance <= BackIdleDis)
		{
			EnterIdle();
		}
	}

	private float TargetDistance => Vector3.Distance(transform.position, TargetPos.position);

	private float IdleDistance => Vector3.Distance(transform.position, IdlePos.position);

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, FollowTargetDis);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, BackIdleDis);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, KickBallDis);
	}
}
