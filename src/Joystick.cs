using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Draws and reads a touch joystick or touch pad; position holds the stick value, each axis in -1
/// to 1.
/// </summary>
[RequireComponent (typeof(GUITexture))]

public class Joystick : MonoBehaviour
{

    public Vector2 deadZone = Vector2.zero;
    public bool touchPad, fadeGUI, normalize;
    public int tapCount = -1;
    private int lastFingerId = -1;
    public float joyStickWidth = 0.125f, joyStickHeight = 0.125f;
    /// <summary>
    /// -1 marks that no finger is held.
    /// </summary>
    public bool isFingerDown { get { return lastFingerId != -1; } }
    /// <summary>
    /// Another joystick sets this when it grabs a finger; if that finger was ours, this one resets.
    /// </summary>
    public int latchedFinger { set { if (lastFingerId == value) Restart(); } }

    public Vector2 position { get; private set; }

    private Boundary guiBoundary = new Boundary();             // Boundary for stick (set and changed by code).
    private Rect touchZone, defaultRect;        // Screen areas used for dragging joystick.
    private float tapTimeWindow;                                // Gesture variables.
    private static float tapTimeDelta = 0.3f;
    private Vector2 fingerDownPos, guiTouchOffset, guiCenter;
    private float firstDeltaTime;                               // Timer to calculate gesture time.
    private GUITexture gui;                                     // Joystick graphic.


    // Joysticks.
    private static List<Joystick> joysticks;   // A list of active joysticks, used for multitouch.
    /// <summary>
    /// Static, so the tagged joysticks are collected once, by the first joystick to wake, and
    /// shared by all; a destroyed joystick clears it so the next scene's joysticks are collected.
    /// </summary>
    private static bool enumeratedJoysticks = false;
    private static string joysticksTag = "joystick";           // Tagged gameObject that will house joystick mono scripts.

    // Reset default properties on load.
    private void Reset()
    {
        try
        {
            // Setting an undefined tag throws; the error is logged and rethrown so the missing tag
            // is noticed.
            gameObject.tag = joysticksTag;
        }
        catch (Exception)
        {
            Debug.LogError("The \"" + joysticksTag + "\" tag has not yet been defined in the Tag Manager.");
            throw;                                              // Terminate exectution and throw error.
        }
    }


    // Initialization at runtime.
    private void Awake()
    {
        gui = GetComponent<GUITexture>();                       // Used to get default values.

        // EXIT if joystick graphic isn't assigned.
        if (gui.texture == null)
        {
            Debug.LogError("Joystick object requires a valid texture!");
            // Disables the object so Update never runs without a texture.
            gameObject.active = false;
            return;
        }

        // Add joystick to gameobject tagged "joystick".
        if (enumeratedJoysticks == false)
        {
            try
            {
                GameObject[] gos = GameObject.FindGameObjectsWithTag(joysticksTag);
                joysticks = new List<Joystick>(gos.Length);

                foreach (GameObject go in gos)
                {
                    Joystick j = go.GetComponent<Joystick>();
                    if (j == null)
                    {
                        // Every object carrying the joystick tag must also carry this component.
                        throw new NullReferenceException("Joystick gameObject found without a suitable Joystick component.");
                    }

                    joysticks.Add(j);        // Add joystick to the static joystick collection.
                }

                enumeratedJoysticks = true;
            }
            catch (Exception e)   // Catch error.
            {
                Debug.LogError("Error collecting Joystick objects: " + e.Message);
                throw;                                          // Terminate exectution and throw error.
            }
        }

        // Set joystick default position.
        if (Screen.width > 850)
        {
            float size = Screen.width * 0.15f;
            defaultRect = new Rect(64, 64, size, size);
        }
        else
        {
            defaultRect = gui.pixelInset;
        }
        
        // The transform's x and y are read as screen fractions and added as an offset, then zeroed
        // so the graphic is placed by pixelInset alone.
        defaultRect.x += transform.position.x * Screen.width;
        defaultRect.y += transform.position.y * Screen.height;
        transform.position = new Vector3(0, 0, transform.position.z);


        // If it's a touch pad generate a touch zone from initial default rect.
        if (touchPad)
        {
            touchZone = defaultRect;
        }
        else
        {
            // Half the rect size; touch positions are shifted by this so the finger lands at the
            // graphic's centre.
            guiTouchOffset.x = defaultRect.width * 0.5f;        // Modified rect to joystick touch zone.
            guiTouchOffset.y = defaultRect.height * 0.5f;       // Modified rect to joystick touch zone.
            guiCenter.x = defaultRect.x + guiTouchOffset.x;     // Record the center of the GUI.
            guiCenter.y = defaultRect.y + guiTouchOffset.y;     // Record the center of the GUI.

            // Modifiy joystick boundary with new touch zone properties.
            guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
            guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
            guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
            guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
        }
    }


    private void OnDestroy()
    {
        enumeratedJoysticks = false;
    }


    // Enable joystick.
    public void Enable()
    {
        enabled = true;
    }

    // Disable joystick.
    public void Disable()
    {
        enabled = false;
    }


    // Restore joystick to its defalt location.
    public void Restart()
    {
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        position = Vector2.zero;
        fingerDownPos = Vector2.zero;

        if (touchPad && fadeGUI)
        {
            // A resting touch pad is drawn almost invisible.
            gui.color = new Color(gui.color.r, gui.color.g, gui.color.b, 0.025f);
        }
    }

    // Calculate and update joystick status every frame.
    private void Update()
    {
        // With no touches, Restart runs each frame and position stays at zero.
        int count = Input.touchCount;

        // Measure time for gesture based on multiple taps.
        if (tapTimeWindow > 0)
        {
            tapTimeWindow -= Time.deltaTime;
        }
        else
        {
            tapCount = 0;
        }

        // No touch input on screen.
        if (count == 0)
        {
            Restart();
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 guiTouchPos = touch.position - guiTouchOffset;
                bool shouldLatchFinger = false;

                // Check if finger is on the touch pad zone.
                if (touchPad && touchZone.Contains(touch.position))
                {
                    shouldLatchFinger = true;
                }
                // Check if finger is touching the joystick graphic.
                else if (gui.HitTest(touch.position))
                {
                    shouldLatchFinger = true;
                }

                // Latch finger to joystick touch.
                if (shouldLatchFinger)
                {
                    // Latches again only for a new finger; the finger already held just keeps
                    // being tracked.
                    if (lastFingerId == -1 || lastFingerId != touch.fingerId)
                    {
                        if (touchPad)
                        {
                            if (fadeGUI)
                            {
                                gui.color = new Color(gui.color.r, gui.color.g, gui.color.b, 0.15f);
                            }
                            
                            lastFingerId = touch.fingerId;
                            // The touch pad measures movement from where the finger first landed.
                            fingerDownPos = touch.position;
                        }

                        lastFingerId = touch.fingerId;

                        // Track multiple taps to produce a gesture controller by tap count.
                        if (tapTimeWindow > 0)
                        {
                            tapCount++;
                        }
                        else
                        {
                            tapCount = 1;
                            tapTimeWindow = tapTimeDelta;
                        }

                        // Making sure this joystick is the only one touched that can be.
                        foreach (Joystick j in joysticks)
                        {
                            // Skip this joystick.
                            if (j == this)
                            {
                                continue;
                            }
                            else
                            {
                                // Makes any other joystick holding this finger let go of it.
                                j.latchedFinger = touch.fingerId;
                            }
                        }
                    }
                }


                // Allocate the first touch that enters the controller zone.
                if (lastFingerId == touch.fingerId)
                {
                    // Update gesture tap count each time.
                    if (touch.tapCount > tapCount)
                    {
                        tapCount = touch.tapCount;
                    }

                    // Check if finger is on touch pad and calculate offset from interial position.
                    if (touchPad)
                    {
                        // The offset from the landing point, scaled so half the zone's size is
                        // full travel; for a 200 pixel wide zone a 50 pixel drag gives 0.5.
                        position = new Vector2(Mathf.Clamp((touch.position.x - fingerDownPos.x) / (touchZone.width / 2), -1, 1), Mathf.Clamp((touch.position.y - fingerDownPos.y) / (touchZone.height / 2), -1, 1));
                    }
                    // Drag joystick by touch input
                    else
                    {
                        gui.pixelInset = new Rect(Mathf.Clamp(guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x),
                                                  Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y),
                                                  gui.pixelInset.width,
                                                  gui.pixelInset.height);

                    }

                    // Release touch when touch ended or is cancelled.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        Restart();
                    }
                }

            }
        }

        // Calculate joystick inputs from the graphic's position.
        if (!touchPad)
        {        
            // For a stick, the value is the graphic's offset from its centre divided by the
            // half-size, so a drag to the boundary gives 1 or -1.
            position = new Vector2((gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x,
                                   (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y);
        }

        // DeadZone testing, adjust dead zone.
        float absoluteX = Mathf.Abs(position.x);
        float absoluteY = Mathf.Abs(position.y);

        // Values inside the dead zone become 0; with normalize, the rest is rescaled so it starts
        // at 0 past the edge. With deadZone.x 0.2, 0.6 becomes 0.5.
        if (absoluteX < deadZone.x)
        {
            position = new Vector2(0, position.y);
        }
        else if (normalize)
        {
            position = new Vector2(Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x),
                                   position.y);
        }

        // The y axis is tested against its value from before the x adjustment, and each axis is
        // treated on its own.
        if (absoluteY < deadZone.y)
        {
            position = new Vector2(position.x, 0);
        }
        else if (normalize)
        {
            position = new Vector2(position.x,
                                   Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y));
        }
    }

}
