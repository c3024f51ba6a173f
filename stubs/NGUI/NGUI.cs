// Replacement of the NGUI asset's classes the game uses: event delegates, buttons, labels, the UI
// root, the UI camera (hover and click) and the localization table. Widgets stand in screen units.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    private readonly MonoBehaviour _target;
    private readonly string _methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    public void Execute()
    {
        if (_target) _target.GetType().GetMethod(_methodName).Invoke(_target, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return GetComponent<Collider>().enabled; }
        set { GetComponent<Collider>().enabled = value; }
    }

    private void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
    public int fontSize;
}

/// <summary>
/// Empty in this stub, unlike NGUI's UIRoot, which scales the UI to the screen.
/// </summary>
public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    // The active widget under the UI root whose collider holds the screen point
    public static bool Raycast(Vector3 screenPos)
    {
        hoveredObject = null;
        UIRoot root = FindObjectOfType<UIRoot>();
        if (!root) return false;
        Vector3 p = root.transform.position + screenPos;
        // Unlike NGUI, which casts a camera ray through physics, this stub checks each enabled
        // collider's x and y bounds and keeps the last hit.
        foreach (Collider c in root.GetComponentsInChildren<Collider>())
        {
            Bounds b = c.bounds;
            if (c.enabled && b.min.x <= p.x && p.x <= b.max.x && b.min.y <= p.y && p.y <= b.max.y) hoveredObject = c.gameObject;
        }
        return hoveredObject != null;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && Raycast(Input.mousePosition)) hoveredObject.SendMessage("OnClick");
    }
}

public static class Localization
{
    private static Dictionary<string, string> _table;

    // Resources/Localization: KEY,English
    public static string Get(string key)
    {
        if (_table == null)
        {
            _table = new Dictionary<string, string>();
            TextAsset csv = Resources.Load<TextAsset>("Localization");
            foreach (string line in csv ? csv.text.Split('\n') : new string[0])
            {
                int comma = line.IndexOf(',');
                if (comma > 0) _table[line.Substring(0, comma)] = line.Substring(comma + 1).Trim();
            }
        }
        return _table.TryGetValue(key, out string text) ? text : key;
    }
}
