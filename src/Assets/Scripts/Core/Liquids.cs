/*
 * Holds the liquid colliders and a parallel types array. It caches their world bounds so that
 * CheckCollision can test the stickman's position without reading colliders. Call
 * RequestBoundsUpdate with all set before any single-index update, because the cache starts empty.
 */
using UnityEngine;

// The level's water and ink areas
public class Liquids : MonoBehaviour
{
    public static Liquids instance;
    public Collider[] liquids;
    public LiquidType[] types;
    private Bounds[] _bounds = new Bounds[0];

    private void Awake()
    {
        instance = this;
    }

    public void RequestBoundsUpdate(int index, bool all)
    {
        if (all)
        {
            // Resizes the cache to liquids.Length. Without this, a lone index update on the empty
            // cache throws.
            _bounds = new Bounds[liquids.Length];
        }
        for (int i = 0; i < liquids.Length; i++)
        {
            if (all || i == index)
            {
                _bounds[i] = liquids[i].bounds;
            }
        }
    }

    public bool CheckCollision(Stickman stickman)
    {
        for (int i = 0; i < _bounds.Length; i++)
        {
            // The first area containing the position decides: ink also flags the stickman, and
            // water only returns true.
            if (_bounds[i].Contains(stickman.transform.position))
            {
                if (types[i] == LiquidType.Ink)
                {
                    stickman.SetInInk(true);
                }
                return true;
            }
        }
        return false;
    }

    public void SetGraphicsQuality(QualityLevel quality)
    {
        // The enum name is appended to the path, so Normal loads Shaders/LiquidNormal.
        Shader shader = Resources.Load<Shader>("Shaders/Liquid" + quality);
        foreach (Collider liquid in liquids)
        {
            liquid.GetComponent<Renderer>().material.shader = shader;
        }
    }
}
