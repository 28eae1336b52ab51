/*
 * Shows the menu group whose GameObject name matches the argument and hides every other group,
 * each over 0.15 seconds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MenuOpener : MonoBehaviour
{
    public List<CanvasGroup> Menus;

    public void OpenMenu(string name)
    {
        Menus.ForEach(x =>
        {
            if (name == x.gameObject.name)
            {
                x.Group(true, 0.15f);
            }
            else
            {
                x.Group(false, 0.15f);
            }
        });
    }
}
