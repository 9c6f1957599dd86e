/*
 * Sends a thrown ball around four collider points that it gets from the BoyDiagonal on its parent
 * or an ancestor of the parent. Each throw starts at START_ANIM_POSITION with a push toward the up
 * point. Each border trigger other than the left one moves it on through up, right, down and left.
 * The left border, or a fight event naming the boy or smallCollider, puts the body to sleep and
 * hides the ball.
 */
using System;
using UnityEngine;
using Common;
using UnityEngine.UI;

public class BallDiagonal: MonoBehaviour {

	private Rigidbody2D rb;
	private BoyDiagonal bd;
	public GameObject boy, smallCollider;
	Boy boyScript;

	public Vector2 START_GAME_POSITION = new Vector2(-0.268f, 0.902f); 
	public Vector2 START_ANIM_POSITION = new Vector2(-0.23f, 1.4f); 

	public float torque = 300.0f;
	private Vector2[] sequence = new Vector2[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left};
	/// <summary>
	/// -1 means no direction has been used yet, so the first GetNextIndex call returns 0.
	/// </summary>
	private int currentIndex = -1;

	private void Start() {
		gameObject.layer = 16;
		rb = GetComponent<Rigidbody2D>();
		bd = transform.parent.GetComponentInParent<BoyDiagonal>();
		boyScript = boy.GetComponent<Boy>();
		gameObject.SetActive(false);
	}


	private void OnEnable() {
		EventFight.OnStartFightEvent += StartFight;
		EventFight.OnEndFightEvent += EndFight;
	}

	private void OnDisable() {
		EventFight.OnStartFightEvent -= StartFight;
		EventFight.OnEndFightEvent -= EndFight;
	}

	private void AddImpulse(int index) {
		// A call for the index already in use is ignored, so StartThrow's index 0 only takes
		// effect when the last impulse went toward another point.
		if (currentIndex != index) {
			Vector2 firstPoint = rb.position;
			Vector2 secondPoint = bd.GetColliderPosition(sequence[index]);
			rb.Sleep();
			// The impulse is the vector from the ball to the target point, so a farther point
			// gives a stronger push.
			rb.AddForce(secondPoint - firstPoint, ForceMode2D.Impulse);
			rb.AddTorque(torque);
			currentIndex = index;
		}
		
	}

	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.name.Contains("boy_d_border_") && !collider.name.Contains("left")) {
			AddImpulse(GetNextIndex());
		} else if (collider.name.Contains("boy_d_border_left")) {
			// Only the left-border return restarts the boy's static animation; hiding the ball for
			// a fight does not.
			ReturnHandler();
		}
	}

	private int GetNextIndex() {
		int newIndex = currentIndex + 1;
		if (newIndex >= sequence.Length) {
			newIndex = 0;
		}
		return newIndex;
	}

	private void ReturnHandler() {
		rb.Sleep();
		boyScript.StartStaticAnim();
		gameObject.SetActive(false);
	}

	public void StartThrow() {
		transform.localPosition = new Vector3(START_ANIM_POSITION.x, START_ANIM_POSITION.y, transform.localPosition.z);
		AddImpulse(0);
	}

	private void StartFight(GameObject enemy) {
		if (boy == enemy || smallCollider == enemy) {
			rb.Sleep();
			gameObject.SetActive(false);
		}
	}

	private void EndFight(GameObject enemy) {
		if (boy == enemy) {
		}
	}

	private void RecycleFunction() {
		this.Recycle();
	}


}
