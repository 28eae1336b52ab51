/*
 * Map panel. Start closes it and binds the Map action to Toggle, which is refused while another UI
 * element is open. The input is disposed on destroy.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MapManager : UIElement
{
    private InputMaster input;

    private void Start()
    {
        group = GetComponent<CanvasGroup>();
        Close();

        input = new InputMaster();
        input.Enable();

        input.UI.Map.started += _ => Toggle();
    }

    public override void Toggle()
    {
        if (IsUIElementOpen && !IsOpen) return;
        base.Toggle();
    }

    private void OnDestroy()
    {
        input.Dispose();
    }
}
