/*
 * Makes the camera follow the character with smoothing while keeping it inside grid borders, and
 * freezes it when the character falls. LateUpdate runs whichever function the delegate holds.
 * Start picks the tutorial or main variant by scene name. The fall event swaps in a no-op, and the
 * continue event snaps the camera onto the clamped target and resumes main following. The borders
 * come from GridManager, are shifted by the same offset as the follow target, then narrowed
 * horizontally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraPositionManager : MonoBehaviour {
    private float smoothrate = 0.5f;
    private int multiply = 1000;
    private delegate void LateUpdateFunction();
    private Transform player;
    private Transform thisTransform;
    private Transform backTransform;
    private Vector2 offset;
    private Vector3 newPosition;
    /// <summary>
    /// Per-axis velocity that SmoothDamp reads and updates by ref every frame, so it carries the
    /// motion between frames.
    /// </summary>
    private Vector2 velocity = new Vector2(0.5f, 0.5f);
    private Vector2[] borders;
    private LateUpdateFunction currentLateUpdateFunction;
    
    void Start () {
        thisTransform = this.transform;
        backTransform = transform.GetChild(0);
        player = GameObject.Find("character").transform;
        // Keeps the camera's starting vertical gap above the character, plus 2 units.
        offset = new Vector2(0, thisTransform.position.y - player.position.y + 2f);
        borders = GridManager.GetBorders();
        borders[0] += offset;
        borders[1] += offset;
        // Narrows the x range by 8.5 on each side. For example, borders at x -20 and 20 after the
        // offset hold the camera x between -11.5 and 11.5. Only borders[1].y is used to clamp y,
        // as an upper limit.
        borders[0].x += 8.5f;
        borders[1].x -= 8.5f;
        borders[0].y += 14.5f;
        borders[1].y += 0;
        // Chosen once here, so a scene named with "tutorial" keeps the tutorial follow until an
        // event replaces it.
        if (SceneManager.GetActiveScene().name.Contains("tutorial")) {
            currentLateUpdateFunction = LateUpdateFunctionTutorial; 
        }else {
            currentLateUpdateFunction = LateUpdateFunctionMain;
        }
        
    }

    private void OnEnable() {
        EventCharacterFall.OnCharacterFallEvent += CharacterFallHandler;
        EventSetCharacterContinue.OnSetCharacterContinueEvent += GameContinueHandler;
    }

    private void OnDisable() {
        EventCharacterFall.OnCharacterFallEvent -= CharacterFallHandler;
        EventSetCharacterContinue.OnSetCharacterContinueEvent -= GameContinueHandler;
    }
    
    void LateUpdate() {
        currentLateUpdateFunction();
    }

    void LateUpdateFunctionMain() {
        Vector2 targetPosition = new Vector2(player.position.x + offset.x, player.position.y + offset.y);
        // Skips all work once the camera is within 0.001 of the target.
        if(Vector2.Distance(thisTransform.position, targetPosition) > 0.001f) {
            newPosition.x = Mathf.SmoothDamp(thisTransform.position.x, targetPosition.x, ref velocity.x, smoothrate);
            newPosition.y = Mathf.SmoothDamp(thisTransform.position.y, targetPosition.y, ref velocity.y, smoothrate);
            newPosition = new Vector3(newPosition.x, newPosition.y, thisTransform.position.z);
            if (newPosition.x < borders[0].x) {
                newPosition.x = borders[0].x;
            } else if (newPosition.x > borders[1].x) {
                newPosition.x = borders[1].x;
            }
            if(newPosition.y > borders[1].y) {
                newPosition.y = borders[1].y;
            }
            // At 60 fps, Time.deltaTime * 1000 is about 16. Vector3.Slerp clamps t to 1, so the
            // camera lands on newPosition each frame, and the easing comes from SmoothDamp alone.
            thisTransform.position = Vector3.Slerp(this.transform.position, newPosition, Time.deltaTime * multiply);
        }
    }

    /// <summary>
    /// Same steps as LateUpdateFunctionMain, kept as a separate delegate target for tutorial
    /// scenes.
    /// </summary>
    void LateUpdateFunctionTutorial() {
        Vector2 targetPosition = new Vector2(player.position.x + offset.x, player.position.y + offset.y);
        if(Vector2.Distance(thisTransform.position, targetPosition) > 0.001f) {
            newPosition.x = Mathf.SmoothDamp(thisTransform.position.x, targetPosition.x, ref velocity.x, smoothrate);
            newPosition.y = Mathf.SmoothDamp(thisTransform.position.y, targetPosition.y, ref velocity.y, smoothrate);
            newPosition = new Vector3(newPosition.x, newPosition.y, thisTransform.position.z);
            if (newPosition.x < borders[0].x) {
                newPosition.x = borders[0].x;
            } else if (newPosition.x > borders[1].x) {
                newPosition.x = borders[1].x;
            }
            if (newPosition.y > borders[1].y) {
                newPosition.y = borders[1].y;
            }
            thisTransform.position = Vector3.Slerp(this.transform.position, newPosition, Time.deltaTime * multiply);
        }
    }

    /// <summary>
    /// Leaves the camera where it is, freezing it after a fall.
    /// </summary>
    void LateUpdateFunctionDeath() {
        return;
    }

    void CharacterFallHandler() {
        currentLateUpdateFunction = LateUpdateFunctionDeath;
    }

    /// <summary>
    /// Places the camera on the clamped target at once, with no SmoothDamp, keeping its z. It then
    /// switches to main following, even in a tutorial scene.
    /// </summary>
    void GameContinueHandler() {
        print("camera GameContinueHandler");
        newPosition = Vector3.zero;
        currentLateUpdateFunction = LateUpdateFunctionDeath;
        newPosition.x = player.position.x + offset.x;
        newPosition.y = player.position.y + offset.y;
        newPosition = new Vector3(newPosition.x, newPosition.y, thisTransform.position.z);
        if (newPosition.x < borders[0].x) {
            newPosition.x = borders[0].x;
        } else if (newPosition.x > borders[1].x) {
            newPosition.x = borders[1].x;
        }
        if (newPosition.y > borders[1].y) {
            newPosition.y = borders[1].y;
        }
        thisTransform.position = newPosition;
        currentLateUpdateFunction = LateUpdateFunctionMain;
    }
}
