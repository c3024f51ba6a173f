/*
 * A localized text label that hides itself. Show switches it on until Time.time passes the hide
 * time, and Update switches it off once that time is reached.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{
    private UILabel _label;
    private float _hideTime;

    private void Awake()
    {
        _label = GetComponent<UILabel>();
        _label.enabled = false;
    }

    public void SetTextKey(string key, int fontSize)
    {
        _label.text = Localization.Get(key);
        _label.fontSize = fontSize;
    }

    public void Show(float seconds)
    {
        _label.enabled = true;
        _hideTime = Time.time + seconds;
    }

    private void Update()
    {
        if (_label.enabled && Time.time >= _hideTime)
        {
            _label.enabled = false;
        }
    }
}
