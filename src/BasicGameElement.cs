/*
 * Declares enable, disable and cells-line handlers with empty bodies.
 */
using UnityEngine;

public class BasicGameElement : MonoBehaviour {

    private void OnEnable() {
    }   

    private void OnDisable() {
    }

    private void AddCellsLineHandler() {
        
    }
}
