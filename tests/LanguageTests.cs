/*
 * Checks the language setting. A chosen language is stored and read back on the next run. Every
 * language translates START and NORMAL differently. On the first run the menu opens on the
 * language choice with no back button and can't be quit. A choice retranslates the menu, and the
 * language screen opened later offers a way back.
 */
using System;
using Ixrito.Language;
using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
    [Fact]
    public void ChosenLanguageIsStoredAndRemembered()
    {
        Assert.True(Texts.LanguageNeverSet);
        Texts.CurrentLanguage = Texts.LANGUAGE.SPANISH;
        Assert.False(Texts.LanguageNeverSet);
        Assert.Equal("CLÁSICO", Texts.Get(Texts.TEXTS.CLASSIC));

        // A reset and a new run must bring the language back from storage, not from memory.
        Engine.Reset();
        NewRun();
        Assert.Equal(Texts.LANGUAGE.SPANISH, Texts.CurrentLanguage);
    }

    [Fact]
    public void EveryLanguageNamesNormalApartFromStart()
    {
        foreach (Texts.LANGUAGE language in Enum.GetValues(typeof(Texts.LANGUAGE)))
        {
            // NONE is the unset value and has no texts.
            if (language == Texts.LANGUAGE.NONE) continue;
            Texts.CurrentLanguage = language;
            Assert.NotEqual(Texts.Get(Texts.TEXTS.START), Texts.Get(Texts.TEXTS.NORMAL));
        }
    }

    [Fact]
    public void FirstRunShowsLanguagesWithoutBackAndAChoiceRetranslatesTheMenu()
    {
        Begin("selection_menu");
        Assert.False(Active("Start"));
        Assert.True(Active("German"));
        Assert.False(Active("LanguageBack"));
        // Escape on the first-run language screen must not quit.
        Run("key Escape");
        Assert.False(Engine.QuitRequested);

        Run("click German");
        // The choice is stored under SW_LANG, with −1 read when nothing is stored.
        Assert.Equal(Texts.LANGUAGE.GERMAN, (Texts.LANGUAGE)PlayerPrefs.GetInt("SW_LANG", -1));
        Assert.False(Active("German"));
        Assert.Contains("LanguageLabel: SPRACHE", Screen());

        Run("click Language");
        Assert.True(Active("LanguageBack"));
        Assert.False(Active("Start"));
        Run("click LanguageBack");
        Assert.True(Active("Start"));
        Assert.False(Active("German"));
        NoErrors();
    }
}
