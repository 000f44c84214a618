// Stand-in for the minimap package's marker, which shows its object on the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    // Removes the marker from its object.
    public void DestroyItem(bool immediate) {
        Destroy(this);
    }
}
