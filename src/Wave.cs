/*
 * A wave pushed by physics. Static sizes are looked up by "h" or "v". StartBlow mirrors the sprite
 * for a left blow and sets z one unit past the camera. It then joins the body to the AttachObject
 * on the given object or its parent and applies an impulse.
 */
using UnityEngine;

public class Wave : MonoBehaviour {
    private static Vector2 maxSize = new Vector2(1.82f,1.82f);
    private static Vector2 sizeH = new Vector2(0.7f, 1.82f);
    private static Vector2 sizeV = new Vector2(1.82f, 0.7f);
    private float speed = 10;
    private Vector2 size;
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    public static Vector2 GetMaxSize() => maxSize;

    /// <summary>
    /// Any type other than "h" or "v" gives Vector2.zero.
    /// </summary>
    public static Vector2 GetSize(string type) {
        if(type == "h") {
            return sizeH;
        } else if(type == "v") {
            return sizeV;
        } else {
            return Vector2.zero;
        }
    }

    void Awake() {
        size = this.GetComponent<BoxCollider2D>().size;
        rb = this.GetComponent<Rigidbody2D>();
        sr = this.GetComponent<SpriteRenderer>();
    }

    public void StartBlow(Vector2 direction, GameObject attachObject) {
        if(direction == Vector2.left) {
            sr.flipX = true;
        }

        // For example, a camera at z -10 puts the wave at z -9.
        transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z + 1f);
        AttachObject attach = attachObject.GetComponent<AttachObject>();
        if(attach == null) {
            // Falls back to the parent's component. If neither object has one, attach stays null
            // and SetJoint throws.
            attach = attachObject.GetComponentInParent<AttachObject>();
        }
        attach.SetJoint(rb);

        // AddRelativeForce works in the body's local space, so the impulse of 10 along direction
        // is rotated by the body's current rotation.
        rb.AddRelativeForce(direction * speed, ForceMode2D.Impulse);
    }
}
