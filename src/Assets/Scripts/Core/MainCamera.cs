/*
 * Moves the camera in LateUpdate toward a goal that is the cinematic target while a cinematic
 * runs, or else the player when followPlayer is set, plus an offset scaled by zoom. The offset is
 * taken once in Start from the player's position. StartCinematic and EndCinematic switch modes and
 * toggle the damage and cutscene flags and the game UI. EndCinematicDelay must be run with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    public static MainCamera instance;
    public Camera camera;
    public bool setup;
    public bool preventDamage;
    public bool inCutscene;
    public bool executingCutsceneAction;
    public bool followPlayer;
    public CameraTransitionType transitionMode;
    // Switched on while faded to black
    public GameObject fadeOverlay;

    private bool _cinematic;
    private Vector3 _cinematicTarget;
    private float _zoom = 1;
    private Vector3 _offset;

    private void Awake()
    {
        instance = this;
        camera = GetComponent<Camera>();
    }

    private void Start()
    {
        if (Player.instance)
        {
            // With the camera at (0, 50, 0) and the player at (0, 2, 0), the offset is (0, 48, 0).
            // With no player at Start, it stays zero.
            _offset = transform.position - Player.instance.transform.position;
        }
        setup = true;
    }

    private void LateUpdate()
    {
        if (!_cinematic && !(followPlayer && Player.instance))
        {
            return;
        }

        // At zoom 0.5, the example offset gives a goal 24 above the target. The cinematic target
        // takes precedence over the player.
        Vector3 goal = (_cinematic ? _cinematicTarget : Player.instance.transform.position) + _offset * _zoom;
        // The Lerp closes a fraction of 5 * deltaTime of the gap each frame, so the camera eases
        // in and never overshoots while that fraction stays below 1.
        transform.position = transitionMode == CameraTransitionType.Instant ? goal : Vector3.Lerp(transform.position, goal, 5 * Time.deltaTime);
    }

    public void StartCinematic(Vector3 target, float zoom, bool cutscene, bool noDamage, bool hideUI)
    {
        _cinematic = true;
        UpdateCinematic(target, zoom);
        inCutscene = cutscene;
        preventDamage = noDamage;
        if (hideUI && GameScreen.instance)
        {
            GameScreen.instance.HideGameUI();
        }
    }

    public void UpdateCinematic(Vector3 target, float zoom)
    {
        _cinematicTarget = target;
        _zoom = zoom;
    }

    public void EndCinematic(bool showUI)
    {
        _cinematic = false;
        _zoom = 1;
        inCutscene = false;
        preventDamage = false;
        if (showUI && GameScreen.instance)
        {
            GameScreen.instance.RefreshGameUI();
        }
    }

    /// <summary>
    /// This is an iterator, so calling it alone does nothing; it must be passed to StartCoroutine.
    /// </summary>
    public IEnumerator EndCinematicDelay(bool showUI, float delay)
    {
        yield return new WaitForSeconds(delay);
        EndCinematic(showUI);
    }

    public void FadeCinematic(bool toBlack)
    {
        if (fadeOverlay)
        {
            fadeOverlay.SetActive(toBlack);
        }
    }

    public void SetBackgroundColor(Color color)
    {
        camera.backgroundColor = color;
    }
}
