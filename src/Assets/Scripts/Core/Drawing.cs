/*
 * Base for drawn objects; Complete only sets completed, and subclasses may override it.
 */
using UnityEngine;

public class Drawing : MonoBehaviour
{
    public bool completed;

    public virtual void Complete()
    {
        completed = true;
    }
}
