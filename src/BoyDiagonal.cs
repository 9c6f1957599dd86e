/*
 * Lays out its four children as a diamond and records each child's last grandchild under a
 * direction key. BallDiagonal asks for those grandchildren's world positions as its throw targets.
 * The fight handlers are subscribed but their bodies are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public class BoyDiagonal : MonoBehaviour {
    public Vector2 distance = new Vector2(10, 5);
    Dictionary<Vector2, Transform> ballColliders = new Dictionary<Vector2, Transform>();

    void Awake() {
        Transform[] trs = new Transform[transform.childCount];
        // Child order matters: the first child is keyed left, the second right, the third up and
        // the fourth down.
        Vector2[] names = new Vector2[] {
          Vector2.left, Vector2.right, Vector2.up, Vector2.down
        };
        for (int i = 0; i < trs.Length; i++) {
            trs[i] = transform.GetChild(i);
            GameObject child = trs[i].GetChild(trs[i].childCount - 1).gameObject;
            child.layer = 12;
            ballColliders.Add(names[i], child.transform);
        }

        // With distance (10, 5) the children sit at (0,0), (10,0), (5,2.5) and (5,-2.5) locally,
        // and each keeps its own z.
        trs[0].localPosition = new Vector3(0, 0, trs[0].localPosition.z);
        trs[1].localPosition = new Vector3(distance.x, 0, trs[1].localPosition.z);
        trs[2].localPosition = new Vector3(distance.x / 2, distance.y / 2, trs[2].localPosition.z);        
        trs[3].localPosition = new Vector3(distance.x / 2, -distance.y / 2, trs[3].localPosition.z);
    }

    void OnEnable() {
        EventFight.OnStartFightEvent += StartFight;
        EventFight.OnEndFightEvent += EndFight;
    }

    void OnDisable() {
        EventFight.OnStartFightEvent -= StartFight;
        EventFight.OnEndFightEvent -= EndFight;
    }

    void StartFight(GameObject enemy) {
        if (gameObject == enemy) {
        }
    }
    void EndFight(GameObject enemy) {
        if (gameObject == enemy) {
        }
    }

    public Vector2 GetColliderPosition(Vector2 direction) {
        // The dictionary indexer throws KeyNotFoundException for any direction other than the four
        // unit vectors.
        Vector2 newPosition = ballColliders[direction].position;
        return newPosition;
    }
}
