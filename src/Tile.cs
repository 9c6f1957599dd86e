/*
 * Tile behaviour: Awake derives the tile type from the object name and caches the current tile
 * skin. The methods fire animator triggers, and the tile recycles itself when the
 * invisible-element event names its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour {
    private const int PUMPKIN = 9;
    private const int FLOWER = 4;
    private const int HEAD = 7;
    private Animator animator;
    private string type;
    private int skin;

    void Awake() {
        animator = GetComponent<Animator>();
        
        // "(Clone)" has 7 characters, so removing 9 also drops the two before it, the same two the
        // other branch removes. For example, "abcd_x(Clone)" and "abcd_x" both give "abcd". Names
        // shorter than 9 or 2 characters make Remove throw.
        if(name.Contains("(Clone)")) {
            type = name.Remove(name.Length - 9);
        }else {
            type = name.Remove(name.Length - 2);
        }

        // Read once, so a skin change later does not affect tiles that already exist.
        skin = GlobalManager.GetCurrentTileSKin();
    }

    private void OnEnable() {
        EventInvisibleGameElement.OnInvisibleGameElementEvent += CheckInvisible;
    }

    private void OnDisable() {
        EventInvisibleGameElement.OnInvisibleGameElementEvent -= CheckInvisible;
    }

    public void CreateAnim() {
        if(animator) {
            animator.SetTrigger("show");
        }
    }

    public void EnterGrannyAnim() {
        if(animator) {
            // Tiles whose type has no "v" always play the trigger. "v" tiles play it only with one
            // of the three skins named by the constants.
            if(!type.Contains("v") || (type.Contains("v") && !IsBasicAnim())) {
                animator.SetTrigger("enter_granny");
            }
        }
    }

    /// <summary>
    /// True exactly when an Animator is present.
    /// </summary>
    public bool HasEnterGrannyAnim() {
        if(animator) {
            return true;
        }
        return false;
    }

    private bool IsBasicAnim() {
        if(skin != PUMPKIN && skin != FLOWER && skin != HEAD) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires an Animator on the object.
    /// </summary>
    public void ChangeAnim() {
        animator.SetTrigger("change");
    }

    public string GetTileType() {
        return this.type;
    }

    public void SetTileType(string typeName) {
        this.type = typeName;
    }

    void CheckInvisible(GameObject invisibleObject) {
        if(invisibleObject == gameObject) {
            RecycleFunction();
        }
    }

    public void RecycleFunction() {
        this.Recycle();
    }
}
