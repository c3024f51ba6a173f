/*
 * Maps a graphics level to a shader quality and applies it to the terrain and fog materials and to
 * Liquids. Update does nothing until the main camera reports setup. It then converts a changed
 * graphicsLevel to a quality, refreshes the arrow buttons, and swaps shaders whenever quality
 * differs from the last applied one. In Automatic mode it watches HUDFPS and steps quality up or
 * down one level once the frame rate has stayed outside the 20 to 40 band for 3 seconds. The
 * shaders are loaded from Resources in Start.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public QualityLevel quality = QualityLevel.Beautiful;
    public GraphicsLevel graphicsLevel;
    private QualityLevel _lastQuality = QualityLevel.Beautiful;
    /// <summary>
    /// Starts at the enum's default value, so the first setup frame maps graphicsLevel only if it
    /// differs from that default.
    /// </summary>
    private GraphicsLevel _lastGfxLevel;

    public MeshRenderer terrain;
    public MeshRenderer fog;
    public LiquidType liquidType;
    
    private Shader _terrainSimple;
    private Shader _terrainNormal;
    private Shader _terrainBeautiful;
    private Shader _fogSimple;
    private Shader _fogNormal;
    private HUDFPS _fps;

    private bool _cameraSetup;
    /// <summary>
    /// Frame-rate band for Automatic mode: below 20 lowers quality, and above 40 raises it.
    /// </summary>
    private float _lowFPS = 20;
    private float _highFPS = 40;
    /// <summary>
    /// _fpsTimer counts down from _fpsTime while the frame rate is out of band; it is refilled
    /// after each step or when the rate recovers.
    /// </summary>
    private float _fpsTime = 3;
    private float _fpsTimer = 3;

    public UIButton graphicsLeft;
    public UIButton graphicsRight;

    public UILabel text;

    private void Start()
    {
        if (terrain)
        {
            _terrainSimple = Resources.Load<Shader>("Shaders/CanyonShaderSimple");
            _terrainNormal = Resources.Load<Shader>("Shaders/CanyonShader");
            _terrainBeautiful = Resources.Load<Shader>("Shaders/CanyonShaderBeautiful");
        }

        if (fog)
        {
            _fogSimple = Resources.Load<Shader>("Shaders/FogShaderSimple");
            _fogNormal = Resources.Load<Shader>("Shaders/FogShader");
        }

        _fps = FindObjectOfType<HUDFPS>();
        SetShaders();

        // The saved level is read after SetShaders has already applied the inspector quality;
        // Update applies the saved level once the camera is set up.
        graphicsLevel = SaveGameManager.instance.saveData.graphicsLevel;
    }

    private void Update()
    {
        if (MainCamera.instance.setup)
        {
            if (_lastGfxLevel != graphicsLevel)
            {
                // Automatic has no case here, so switching to it keeps the current quality as the
                // starting point.
                switch (graphicsLevel)
                {
                    case GraphicsLevel.Low: quality = QualityLevel.Simple; break;
                    case GraphicsLevel.Med: quality = QualityLevel.Normal; break;
                    case GraphicsLevel.High: quality = QualityLevel.Beautiful; break;
                }

                _lastGfxLevel = graphicsLevel;
                
                CorrectButtons();
            }

            // Shaders are reassigned only on an actual quality change, which covers both manual
            // levels and automatic steps.
            if (_lastQuality != quality)
            {
                SetShaders();
                _lastQuality = quality;
            }

            if (graphicsLevel == GraphicsLevel.Automatic)
            {
                if (_fps)
                {
                    // Don't modify based on weird fps
                    if (_fps.FPS <= 0)
                        return;

                    if (_fps)
                    {
                        // Out of band means too slow while not already Simple, or too fast while
                        // not already Beautiful; at either limit the condition fails and the timer
                        // refills. For example, at Normal with 15 fps for 3 seconds, quality drops
                        // to Simple.
                        if (_fps.FPS < _lowFPS && quality != QualityLevel.Simple || _fps.FPS > _highFPS && quality != QualityLevel.Beautiful)
                        {
                            _fpsTimer -= Time.deltaTime;
                            if (_fpsTimer <= 0)
                            {
                                // The direction is decided from the current FPS, so a rate above
                                // 40 raises quality and anything else lowers it.
                                if (_fps.FPS > _highFPS)
                                {
                                    TightenUpTheGraphics();
                                }
                                else
                                {
                                    LoosenUpTheGraphics();
                                }

                                _fpsTimer = _fpsTime;
                            }

                            // Returning here skips the timer refill below while the rate is still
                            // out of band.
                            return;
                        }
                    }

                    if (_fpsTimer < _fpsTime)
                    {
                        _fpsTimer = _fpsTime;
                    }
                }
                else
                {
                    Debug.LogError("There is no HUDFPS in the scene!");
                }
            }
        }
    }

    public void TightenUpTheGraphics()
    {
        // Steps quality one enum value up and stops at Beautiful; this relies on the enum being
        // ordered from Simple upward.
        if (quality < QualityLevel.Beautiful)
        {
            quality++;
        }
    }

    public void LoosenUpTheGraphics()
    {
        // Steps quality one enum value down and stops at Simple.
        if (quality > QualityLevel.Simple)
        {
            quality--;
        }
    }

    public void SetShaders()
    {
        // Liquids receive the new quality before the materials change.
        if (Liquids.instance)
        {
            Liquids.instance.SetGraphicsQuality(quality);
        }

        switch (quality)
        {
            case QualityLevel.Simple:
            {
                if (terrain)
                {
                    terrain.material.shader = _terrainSimple;
                }
                if (fog)
                {
                    fog.material.shader = _fogSimple;
                }
            }
                break;
            // Beautiful gets its own terrain shader but reuses the normal fog shader, since only
            // two fog shaders are loaded.
            case QualityLevel.Beautiful:
            {
                if (terrain)
                {
                    terrain.material.shader = _terrainBeautiful;
                }
                if (fog)
                {
                    fog.material.shader = _fogNormal;
                }
            }
                break;
            // Every other value, including Normal, uses the normal shaders.
            default:
            {
                if (terrain)
                {
                    terrain.material.shader = _terrainNormal;
                }
                if (fog)
                {
                    fog.material.shader = _fogNormal;
                }
            }
                break;
        }
    }

    public void CorrectButtons()
    {
        if (graphicsLeft && graphicsRight && text)
        {
            // The right arrow works below High and the left arrow above Automatic, so the level
            // moves through the enum between those two ends; the label shows the enum name.
            graphicsRight.isEnabled = graphicsLevel < GraphicsLevel.High;
            graphicsLeft.isEnabled = graphicsLevel > GraphicsLevel.Automatic;
            text.text = graphicsLevel.ToString();
        }  
    }
}
