/*
 * Plays a clip from SoundManager through NGUITools.PlaySound, with the set volume and pitch, when
 * the event chosen in trigger fires on this object. type selects the clip. Pointer events play
 * only while canPlay holds: this component is enabled and any UIButton on the object is enabled.
 */
using UnityEngine;

/// <summary>
/// 播放音效
/// </summary>
public class DSPlaySound : MonoBehaviour
{
    public Trigger trigger;
    public Type type;
    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(0f, 2f)]
    public float pitch = 1f;

    /// <summary>
    /// Last hover or press state seen, so repeated events with the same state do not replay. Hover
    /// and press never share it, since trigger holds only one value.
    /// </summary>
    private bool mIsOver;

    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable
    }

    public enum Type
    {
        ButtonClick,
        ButtonErrorClick
    }

    /// <summary>
    /// Null when SoundManager.Instance is absent; any type not listed falls back to the click clip.
    /// </summary>
    AudioClip audioClip
    {
        get
        {
            if (SoundManager.Instance)
            {
                if (type == Type.ButtonClick)
                {
                    return SoundManager.Instance.buttonClickClip;
                }
                else if (type == Type.ButtonErrorClick)
                {
                    return SoundManager.Instance.buttonErrorClickClip;
                }
                else
                {
                    return SoundManager.Instance.buttonClickClip;
                }
            }
            return null;
        }
    }

    bool canPlay
    {
        get
        {
            if (!enabled) return false;
            UIButton btn = GetComponent<UIButton>();
            return btn == null || btn.isEnabled;
        }
    }

    void OnEnable()
    {
        // OnEnable and OnDisable play without the canPlay check.
        if (trigger == Trigger.OnEnable) NGUITools.PlaySound(audioClip, volume, pitch);
    }

    void OnDisable()
    {
        if (trigger == Trigger.OnDisable) NGUITools.PlaySound(audioClip, volume, pitch);
    }

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }
        if (canPlay && (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut))
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }
        if (canPlay && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease))
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    void OnClick()
    {
        if (canPlay && trigger == Trigger.OnClick)
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }

    void OnSelect(bool isSelected)
    {
        // Deselection is always passed on as a hover-out, while selection is passed on only under
        // the controller scheme, which lets gamepad focus play hover sounds.
        if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
            OnHover(isSelected);
    }

    /// <summary>
    /// Plays regardless of trigger and canPlay; it is the only path that plays for the Custom
    /// trigger.
    /// </summary>
    public void Play() { NGUITools.PlaySound(audioClip, volume, pitch); }
}
