// Stand-in for the minimap package's icon: there is no minimap to draw on.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>Removes the icon, that is this component.</summary>
    public void DestroyItem(bool destroy)
    {
        Destroy(this);
    }
}
