/*
 * Global DLC and hardcore flags, reached through instance.
 */
using UnityEngine;

public class DLCManager : MonoBehaviour
{
    public static DLCManager instance;
    public bool isDLC;
    public bool isHardcore;

    private void Awake()
    {
        instance = this;
    }
}
