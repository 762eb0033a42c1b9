/*
 * Every time this object is enabled, it moves to its parent's last sibling slot.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour {

    void OnEnable() {
        transform.SetAsLastSibling();
    }
}
