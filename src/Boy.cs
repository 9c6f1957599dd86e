/*
 * Runs the thrower's loop. On enable it sets its depth from the floor cell, fires the static
 * trigger and schedules the throw trigger staticTime seconds later. StartThrow clears the static
 * flag and activates and launches Ball, or BallDiagonal if no Ball is set. That ball's return then
 * calls StartStaticAnim and starts the cycle again. A fight event naming this object cancels a
 * throw animation that is still pending.
 */
using UnityEngine;

public class Boy : MonoBehaviour {
    public Ball ball;
    public BallDiagonal ballDiagonal;
    Animator animator;
    /// <summary>
    /// Delay in seconds between the static trigger and the throw trigger.
    /// </summary>
    private float staticTime = 2.1f; 
    /// <summary>
    /// Keeps StartStaticAnim from scheduling a second StartThrowAnim until StartThrow clears it.
    /// </summary>
    bool staticAnim;
    AudioSource audio;
    Transform parentFloor;

    void Awake() {
        gameObject.layer = 10;
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
    }
	private void Start() 
		{
        ChangeCollider();

    }

    void SetStartParameters() {
        // The floor is taken to be the parent's first child.
        parentFloor = transform.parent.GetChild(0);
        staticAnim = false;
        SetPosition();
        StartStaticAnim();
    }
	private void SetPosition()
		{
        // Depth is minus six times the floor's cell index; cell index 3 gives z = -18.
        transform.position = new Vector3(transform.position.x, transform.position.y,- Common.Methods.GetCellIndex(parentFloor.position) * 6);
    }
    void ChangeCollider() {
        BoxCollider2D bc = GetComponent<BoxCollider2D>();
        // Grows the collider by twice Wave's horizontal x size and twice its vertical y size.
        bc.size += new Vector2(Wave.GetSize("h").x * 2, Wave.GetSize("v").y * 2);
    }

    void OnEnable() {
        SetStartParameters();
        EventFight.OnStartFightEvent += StartFight;
        EventAddCellsLine.OnAddCellsLineEvent += SetPosition;
    }

    private void OnDisable() {
        EventFight.OnStartFightEvent -= StartFight;
        EventAddCellsLine.OnAddCellsLineEvent -= SetPosition;
    }

    public void StartStaticAnim() {
        if (animator && !staticAnim) {
            animator.SetTrigger("start_static");
            Invoke("StartThrowAnim", staticTime);
            staticAnim = true;
        }
    }

    void StartStaticAfterThrowAnim() {
        animator.SetTrigger("start_static_after_throw");
    }

    void StartThrowAnim() {
        animator.SetTrigger("start_throw");
    }

    void StartThrow() {
        staticAnim = false;
        if (ball) {
            ball.gameObject.SetActive(true);
            ball.StartThrow();
        } else if (ballDiagonal) {
            ballDiagonal.gameObject.SetActive(true);
            ballDiagonal.StartThrow();
        }
    }

    void StartFight(GameObject currentObject) {
        if (currentObject == gameObject) {
            CancelInvoke("StartThrowAnim");
        }       
    }
}
