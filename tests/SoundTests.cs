/*
 * Checks the sound manager on the menu scene. Each sound has a group of sources named by group
 * number and index, and each Play takes the group's next source. A looping background sound isn't
 * restarted, and turning sound off mutes the sources and survives a fresh run.
 */
using Ixrito.Language;
using UnityEngine;
using Xunit;

public class SoundTests : Play
{
    static AudioSource Source(int group, int index) { return Find<AudioSource>("Group" + group + " - " + index); }

    [Fact]
    public void SoundsTakeTheirGroupsNextSourceLoopsDoNotRestartAndOffIsStored()
    {
        Texts.CurrentLanguage = Texts.LANGUAGE.ENGLISH;
        Begin("selection_menu");
        int click = (int)SoundManager.SOUND.CLICK, music = (int)SoundManager.SOUND.BACKGROUND;

        SoundManager.Play(SoundManager.SOUND.CLICK);
        SoundManager.Play(SoundManager.SOUND.CLICK);
        Assert.Equal("CLICK", Source(click, 0).clip.name);
        Assert.True(Source(click, 0).isPlaying && Source(click, 1).isPlaying);
        Assert.False(Source(click, 2).isPlaying);

        SoundManager.Play(SoundManager.SOUND.BACKGROUND);
        Run("wait 1");
        SoundManager.Play(SoundManager.SOUND.BACKGROUND);
        Assert.True(Source(music, 0).isPlaying);
        Assert.False(Source(music, 1).isPlaying);

        Run("click Sound");
        Assert.Equal(0, Source(click, 3).volume);
        Assert.Equal(0, Source(music, 0).volume);
        Run("wait 1");
        SoundManager.Play(SoundManager.SOUND.CLICK);
        Assert.False(Source(click, 3).isPlaying);

        // Reset plus NewRun mimics a restart, so sound still being off shows that the setting was
        // stored, not kept only in memory.
        Engine.Reset();
        NewRun();
        Assert.False(PDSound.IsSoundOn());
    }
}
