/*
 * Shows a frame-rate counter that the ToggleDebug action of the shared InputManager input turns on
 * and off.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class FPSText : MonoBehaviour
{
    private TextMeshProUGUI text;
    private bool troll;
    private Coroutine update;
    private bool open;

    private void Start()
    {
        InputMaster input = InputManager.Input;
        input.UI.ToggleDebug.started += Toggle;
        input.UI.PauseEditor.started += Pause;
        text = GetComponent<TextMeshProUGUI>();
    }

    private IEnumerator UPDTEXT()
    {
        while (true)
        {
            // The value is the reciprocal of the last unscaled frame time, truncated: 0.016 s
            // gives 62.
            text.text = $"{(int)(1f / Time.unscaledDeltaTime )}";
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void Toggle(InputAction.CallbackContext c)
    {
        open = !open;
        text.enabled = open;
        // Turning it off stops the coroutine and clears the handle, so the next toggle starts a
        // fresh loop.
        if (open) update = StartCoroutine(UPDTEXT());
        else if (update != null)
        {
            this.StopCoroutine(update);
            update = null;
        }
    }

    private void Pause(InputAction.CallbackContext c)
    {
    }

    private void OnDisable()
    {
        InputManager.Input.UI.ToggleDebug.started -= Toggle;
    }
}
