/*
 * Alternates between patrolling and teleporting through points. Each enable places it one unit
 * above the first point, starts a left-right patrol and schedules StartTeleport after changeTime
 * seconds. StartTeleport stops the patrol and fires the teleport trigger. ChangePosition moves it
 * to the next point and fires the stop trigger, and StopTeleport restarts the patrol and timer. A
 * fight on this object or its small collider sets fight, which blocks all three steps, and
 * recycles the points.
 */
using UnityEngine;
using Common;

public class TeleportObject: MonoBehaviour {
    public float distance = 2;
    public Transform[] points;
    float changeTime = 4.0f;

    /// <summary>
    /// One-based: point k is points[k-1], and 1 matches the first point used by SetStart.
    /// </summary>
    int currentPoint = 1;
    /// <summary>
    /// Raises every placement one unit above its point.
    /// </summary>
    Vector3 offset = new Vector3(0, 1, 0);
    bool fight;
    bool stay;

    float speedMoving = 0.9f;
    private Vector3 startStayAnimPosition;
    private Vector3 direction = Vector3.right;
    private Animator animator;
    private GameObject smallCollider;
    private SpriteRenderer[] sprites;

    void Awake() {
        animator = GetComponent<Animator>();
        // The fifth child is the small collider that fight and death events may name.
        smallCollider = transform.GetChild(4).gameObject;
        sprites = GetComponentsInChildren<SpriteRenderer>();
        gameObject.layer = 10;
        smallCollider.gameObject.layer = 10;
    }

    void Start() {
        ChangeCollider();
    }

    void SetStart() {
        Vector3 position = points[0].position + offset;
        // z is (-cellIndex - 2) * 6; cell index 1 gives z = -18.
        transform.position = new Vector3(position.x, position.y, (-Common.Methods.GetCellIndex(position) - 2) * 6);
        Invoke("StartTeleport", changeTime);
        SetStartMovingParameters();
    }

    void SetPosition() {
        transform.position = new Vector3(transform.position.x, transform.position.y, (-Common.Methods.GetCellIndex(transform.position) - 2) * 6);
    }

    void ChangeCollider() {
        BoxCollider2D bc = GetComponent<BoxCollider2D>();
        // Grows the collider by twice the x and twice the y of Wave's vertical size.
        bc.size += new Vector2(Wave.GetSize("v").x * 2, Wave.GetSize("v").y * 2);
    }

    void OnEnable() {
        SetStart();
        EventFight.OnStartFightEvent += StartFight;
        EventFight.OnEndFightEvent += EndFight;
        EventCharacterDeath.OnCharacterDeathEvent += CharacterDeathHandler;
        EventAddCellsLine.OnAddCellsLineEvent += SetPosition;
    }

    void OnDisable() {
        EventFight.OnStartFightEvent -= StartFight;
        EventFight.OnEndFightEvent -= EndFight;
        EventCharacterDeath.OnCharacterDeathEvent -= CharacterDeathHandler;
        EventAddCellsLine.OnAddCellsLineEvent -= SetPosition;
    }

    private void Update() {
        if (stay) {
            Moving();
        }
    }

    private void Moving() {
        // Moves speedMoving units per second along direction.
        transform.position = transform.position + direction * speedMoving * Time.deltaTime; 
        // It turns after passing distance from where the patrol started; with distance 2 and start
        // x 5, it reverses past x 3 or 7 and is flipped while heading toward negative x.
        if (transform.position.x < startStayAnimPosition.x - distance || transform.position.x > startStayAnimPosition.x + distance) {
            direction = new Vector3(-1 * direction.x, 0, 0);
            if (direction.x == -1) {
                SetSprites(true);
            } else {
                SetSprites(false);
            }
        }
    }

    void SetSprites(bool value) {
        for (int i = 0; i < sprites.Length; i++) {
            sprites[i].flipX = value;
        }
    }

    void SetStartMovingParameters() {
        stay = true;
        fight = false;
        // The patrol is centred on wherever the object stands when this runs.
        startStayAnimPosition = transform.position;
        direction = Vector3.right;
        SetSprites(false);
    }

    void StartTeleport() {
        if (!fight) {
            animator.SetTrigger("start_teleport");
            stay = false;
        }
    }

    void ChangePosition() {
        if (!fight) {
            currentPoint = GetNewPoint();
            Vector3 newPosition = points[currentPoint - 1].position + offset;
            transform.position = new Vector3(newPosition.x, newPosition.y, (-Common.Methods.GetCellIndex(newPosition) - 2) * 6);
            animator.SetTrigger("stop_teleport");
        }
    }

    void StopTeleport() {
        if (!fight) {
            Invoke("StartTeleport", changeTime);
            SetStartMovingParameters();
        }
    }

    void StartFight(GameObject fightObject) {
        if (fightObject == gameObject || fightObject == smallCollider) {
            fight = true;
            stay = false;
            // CancelInvoke drops the pending teleport, and fight keeps ChangePosition and
            // StopTeleport from scheduling another one.
            CancelInvoke("StartTeleport");
            for (int i = 0; i < points.Length; i++) {
                points[i].Recycle();
            }
        }
    }

    void EndFight(GameObject fightObject) {
        if (fightObject == gameObject || fightObject == smallCollider) {
            // fight is cleared, but stay stays false, so the patrol does not resume here.
            fight = false;
            stay = false;
        }
    }

    int GetNewPoint() {
        // With three points the sequence is 1 to 2, 2 to 3, then 3 back to 1.
        int newPoint = currentPoint + 1;
        if (newPoint > points.Length) {
            newPoint = 1;
        }
        return newPoint;
    }

    private void CharacterDeathHandler(GameObject currentObject) {
        if (currentObject == gameObject || currentObject == smallCollider) {
            // Death only stops the patrol; the teleport timer still runs.
            stay = false;
        }
    }
}
