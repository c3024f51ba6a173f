/*
 * Shifts its Renderer's material render queue by offset once at Start; reading material gives this
 * renderer its own material instance.
 */
using UnityEngine;

public class RenderQueueOffset : MonoBehaviour
{
    public int offset;
    
    void Start()
    {
        Renderer r = GetComponent<Renderer>();
        if (r)
        {
            r.material.renderQueue += offset;
        }
    }
}
