/*
 * Pins this object to a wave's Rigidbody2D with a FixedJoint2D when SetJoint is called and starts
 * the death animation. When it then touches a screen border, it detaches, deactivates itself and
 * recycles the wave.
 */
using UnityEngine;

public class AttachObject : MonoBehaviour
{
	private FixedJoint2D fj;
	private Rigidbody2D rb;
	private Animator animator;
	
	private GameObject currentWave;

	private bool isBlow;
	private Vector2 size;



	private void Awake()
	{
		fj = GetComponent<FixedJoint2D>();
		rb = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();

		// The size is read once here, so GetSize keeps returning it even if the child collider
		// changes later.
		size = GetComponentInChildren<BoxCollider2D>().size;

		fj.enabled = false;
	}
	
	public Vector2 GetSize()
	{
		return size;
	}
	
	public void SetJoint(Rigidbody2D waveRigidBody)
	{
		rb.isKinematic = false;
		fj.enabled = true;
		fj.connectedBody = waveRigidBody;
		
		currentWave = waveRigidBody.gameObject;

		animator.SetTrigger("death");

		isBlow = true;
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		// isBlow limits the cleanup to one run per SetJoint, so border contacts before a joint or
		// after cleanup are ignored.
		if (collider.name.Contains("screen_border") && isBlow)
		{
			isBlow = false;
			
			rb.isKinematic = true;
			fj.connectedBody = null;
			fj.enabled = false;
			
			gameObject.SetActive(false);

			currentWave.Recycle();
			currentWave = null;
		}
	}
}
