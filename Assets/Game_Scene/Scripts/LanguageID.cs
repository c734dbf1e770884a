/*
 * Forwards this component's configured Language to the OnSelected callback when its button is
 * pressed.
 */
using UnityEngine;
using System;
using static Ixrito.Language.Texts;

public class LanguageID : MonoBehaviour
{
    public LANGUAGE Language;
    public Action<LANGUAGE> OnSelected;

    public void OnButton()
    {
        if (OnSelected != null)
        {
            OnSelected(Language);
        }
    }
}
