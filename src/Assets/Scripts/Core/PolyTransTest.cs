/*
 * Shows either the polys object or the trans object, never both, and flips between them on each
 * left click. Start applies the initial state with poly false, so trans is shown first.
 */
using UnityEngine;

public class PolyTransTest : MonoBehaviour
{
    public GameObject polys;
    public GameObject trans;

    private bool poly;
    
    private void Start()
    {
        Toggle();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            poly = !poly;
            Toggle();
        }
    }

    private void Toggle()
    {
        if (poly)
        {
            polys.SetActive(true);
            trans.SetActive(false);
        }
        else
        {
            polys.SetActive(false);
            trans.SetActive(true);
        }
    }
}
