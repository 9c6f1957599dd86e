/*
 * Drives a ball that a boy throws along one grid direction and that comes back. When the
 * floor-position event names its floor, SetStartBorder records the start and the grid border
 * ahead, places a ball_start marker and hides the ball. StartThrow pushes it toward the border, a
 * border pushes it back to the start, and reaching the marker hides it and restarts the boy's
 * static animation. A fight involving its boy or smallCollider also hides it.
 */
using UnityEngine;
using Common;

public class Ball : MonoBehaviour
{
	/// <summary>
	/// Local positions: the resting spot restored on every enable, and the launch spot used by
	/// StartThrow.
	/// </summary>
	public Vector2 START_GAME_POSITION = new Vector2(-0.268f, 0.902f);
	public Vector2 START_ANIM_POSITION = new Vector2(-0.23f, 1.4f);

	public GameObject ball_start;
	public Vector2 direction = Vector2.right;
	public float torque = 300.0f;
	
	private Rigidbody2D rb;

	private GameObject currentBallStart;

	/// <summary>
	/// Last impulse kind; AddImpulse skips a repeat of the same kind, and OnEnable clears it so the
	/// first impulse of a new throw applies.
	/// </summary>
	private string currentType = string.Empty;

	private Vector2 border;
	private Vector2 start;

	private Boy boyScript;
	public GameObject boy;

	public GameObject smallCollider;

	private Transform borderUp;



	private void Awake()
	{
		gameObject.layer = 16;

		rb = GetComponent<Rigidbody2D>();

		boyScript = boy.GetComponent<Boy>();


		borderUp = GameObject.Find("screen_border_up").transform;
	}

	private void OnEnable()
	{
		currentType = string.Empty;
		transform.localPosition = new Vector3(START_GAME_POSITION.x, START_GAME_POSITION.y, transform.localPosition.z);
		transform.localRotation = Quaternion.identity;
		
		EventFight.OnStartFightEvent += StartFight;
		EventFight.OnEndFightEvent += EndFight;
		
		EventSetFloorPosition.OnSetFloorPositionEvent += SetStartBorder;
	}
	
	private void OnDisable()
	{
		EventFight.OnStartFightEvent -= StartFight;
		EventFight.OnEndFightEvent -= EndFight;

		EventSetFloorPosition.OnSetFloorPositionEvent -= SetStartBorder;
	}

	private void SetStartBorder(GameObject floor)
	{
		// Only the ball whose parent is the announced floor reacts.
		if (floor == transform.parent.gameObject)
		{
			start = rb.position;
			Vector2 newStart = rb.position;
			float radius = GetComponent<CircleCollider2D>().radius;

			if (direction == Vector2.right)
			{
				border = new Vector2(GridManager.GetBorders()[1].x, rb.position.y);
				// The marker sits half the collider radius behind the start, against the throw
				// direction; radius 0.4 with direction right puts it 0.2 left of the start.
				newStart.x -= radius / 2;
			}
			else if (direction == Vector2.left)
			{
				border = new Vector2(GridManager.GetBorders()[0].x, rb.position.y);
				newStart.x += radius / 2;
			}
			else if (direction == Vector2.up)
			{
				border = new Vector2(rb.position.x, GridManager.GetBorders()[1].y);
				newStart.y -= radius / 2;
			}
			else if (direction == Vector2.down)
			{
				border = new Vector2(rb.position.x, GridManager.GetBorders()[0].y);
				newStart.y += radius / 2;
			}
			
			if (currentBallStart == null)
			{
				currentBallStart = ball_start.Spawn(newStart);
				currentBallStart.transform.parent = transform.parent.parent.parent;
			}
			else
			{
				currentBallStart.transform.position = newStart;
			}

			// Depth comes from the cell index: index 2 gives z = -12.
			transform.position = new Vector3(transform.position.x, transform.position.y,
			                               -Methods.GetCellIndex(transform.position) * 6.0f);

			gameObject.SetActive(false);
		}
	}

	private void AddImpulse(string type)
	{
		if (currentType != type)
		{
			Vector2 curPos = rb.position;
			Vector2 endPos = curPos;

			if (type == "border")
			{
				endPos = start;
			}
			else if (type == "start")
			{
				// For up or down throws the ball is aimed at the top screen border only when that
				// border is above it; otherwise endPos stays at the current position, giving zero
				// impulse and just the spin.
				if (direction.x == 0)
				{
					if (borderUp.position.y > rb.position.y)
					{
						endPos = new Vector2(rb.position.x, borderUp.position.y);
					}
				}
				else
				{
					endPos = border;
				}
			}
			
			rb.Sleep();

			// The impulse equals the displacement to the target: from (0,1) toward a border at
			// (3,1) it is (3,0), and the bounce back to the start is (-3,0).
			rb.AddForce(endPos - curPos, ForceMode2D.Impulse);
			rb.AddTorque(torque);
			
			currentType = type;
		}
	}



	private void OnTriggerEnter2D(Collider2D collider)
	{
		if ((collider.name.Contains("border_h") || collider.name.Contains("border_v") || (collider.name.Contains("screen_border_up"))) && !collider.name.Contains("cleaning"))
		{
			AddImpulse("border");
		}
		else if (collider.gameObject == currentBallStart)
		{
			ReturnHandler();
		}
	}

	private void ReturnHandler()
	{
		rb.Sleep();
		boyScript.StartStaticAnim();
		gameObject.SetActive(false); // При отскоке возвращается
	}
	
	public void StartThrow()
	{
		transform.localPosition = new Vector3(START_ANIM_POSITION.x, START_ANIM_POSITION.y, transform.localPosition.z);

		// A launch point already at or above the top screen border ends the throw at once.
		if (transform.position.y < borderUp.position.y)
		{
			AddImpulse("start");
		}
		else
		{
			ReturnHandler();
		}
	}
	
	private void StartFight(GameObject enemy)
	{
		if (boy == enemy || smallCollider == enemy)
		{
			rb.Sleep();
			gameObject.SetActive(false);
		}
	}
	
	private void EndFight(GameObject enemy)
	{
	}
	
	
	private void RecycleFunction()
	{
		this.Recycle<Ball>();
	}
}
