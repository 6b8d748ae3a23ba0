/*
 * A tappable text field driven by the touch screen keyboard. A click opens the keyboard with the
 * current text already filled in, and LateUpdate polls it each frame while the field is active.
 * The field deactivates itself once the keyboard closes, finishes or is cancelled. The text setter
 * updates the shown Text and fires onValueChanged only when the value really changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SimpleInput : MonoBehaviour, IPointerClickHandler
{
    public Image backGround;
    public Text inputText;
    public TouchScreenKeyboard keyboard;

    public bool isHideInput = true;
    public TouchScreenKeyboardType keyBoardType = TouchScreenKeyboardType.ASCIICapable;

    private bool _isActivate = false;

    private string _text = "";


    public string text
    {
        get
        {
            return _text;
        }

        set
        {
            if (_text != value)
            {
                _text = value;
                inputText.text = value;

                if (onValueChanged != null)
                    onValueChanged(value);
            }
        }
    }
    public bool isActivate
    {
        get
        {
            return _isActivate;
        }
    }
    public System.Action<string> onValueChanged;
    public event System.Action onActivate;
    public event System.Action onDeactivate;

    private string lastFrameInput = "";
    private float backspaceInterval = 0.3f;
    private float backspaceTime = 0;

    public void ActivateInputField()
    {
        _isActivate = true;
        if (onActivate != null)
            onActivate();
        TouchScreenKeyboard.hideInput = isHideInput;
        keyboard = TouchScreenKeyboard.Open("", keyBoardType);
        keyboard.text = text;
    }

    public void DeactivateInputField(bool forced = false)
    {
        if (!_isActivate && !forced) return;
        _isActivate = false;
        if (onDeactivate != null)
            onDeactivate();
        if (keyboard != null)
        {
            keyboard.active = false;
            keyboard = null;
        }
    }

    void LateUpdate()
    {
        if (_isActivate)
            InputHandle();
    }

    void OnDestroy()
    {
        DeactivateInputField();
    }
    #region Input handle
    void InputHandle()
    {

        if (keyboard == null || !keyboard.active || keyboard.done || keyboard.wasCanceled)
        {
            DeactivateInputField();
            return;
        }

        string keyboardText = keyboard.text;
        if (lastFrameInput != keyboardText)
        {
            // When a handler is set, the raw keyboard text goes to it and the handler decides what
            // text becomes. The keyboard is then reset to text, so a rejected or filtered edit is
            // undone on screen.
            if (onValueChanged != null)
                onValueChanged(keyboardText);
            else
                text = keyboardText;
            keyboard.text = text;
            // Tracking the accepted text rather than the raw input means the next frame sees no
            // change unless the user types again.
            lastFrameInput = text;
        }
    }
    #endregion

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isActivate)
            ActivateInputField();
    }

    void InputChar(char c)
    {
        string t = text + c;

        if (onValueChanged != null)
            onValueChanged(t);
        text = t;
    }

    void InputBackspace(bool forced = false)
    {
        // && binds tighter than ||, so a forced call skips the timing check. A forced delete sets
        // a 0.3 s wait, and after that, held deletes repeat every 0.1 s.
        if (forced || Time.time - backspaceTime > backspaceInterval && text.Length > 0)
        {
            backspaceInterval = forced ? 0.3f : 0.1f;
            backspaceTime = Time.time;
            string t = text.Substring(0, text.Length - 1);

            if (onValueChanged != null)
                onValueChanged(t);
            text = t;
        }
    }

}
