/*
 * Plays a round up to one head slice and follows the blood splat it leaves. The test checks that
 * the splat is drawn near the cut and then slides down. It checks that the blood tile material
 * records a zone at the splat's position. It also checks that the splat is hidden again after its
 * lifetime.
 */
using Example;
using Ixrito.PixelBlood;
using UnityEngine;
using Xunit;

public class BloodTests : Play
{
    [Fact]
    public void ASliceDropsASplatThatShowsForItsLifetimeAndMarksTheBloodTile()
    {
        StartGame();
        Material tile = Build.Get<Material>(Find<BloodBlitter>("BloodTile"), "_mat");
        Assert.Equal(Vector4.zero, tile.GetVector("_Zone1"));
        // The offset of 1 is why the splat's z is expected to be exactly the cut's z plus one.
        Object.FindObjectOfType<SplatPool>().OffsetZ = 1;
        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Vector3 cut = head.transform.position;
        Host.Swipe(head);
        Run("wait 0.1");

        Splat shown = null;
        foreach (Splat splat in Object.FindObjectOfType<SplatPool>().GetComponentsInChildren<Splat>())
            if (splat.GetComponentInChildren<Renderer>().enabled) shown = splat;
        Assert.NotNull(shown);
        Vector3 at = shown.transform.position;
        // Only x and y are compared here, because z is shifted by the offset and is checked on its
        // own below.
        Assert.True(Vector3.Distance(new Vector3(cut.x, cut.y, 0), new Vector3(at.x, at.y, 0)) < 1);
        Assert.Equal(cut.z + 1, at.z, 3);
        Run("wait 1");
        Assert.True(shown.transform.position.y < at.y);

        Vector4 zone = tile.GetVector("_Zone1");
        // The expected x maps the splat's world x from the range -10..10 onto 0..1. For example,
        // at.x = 2 gives 12 / 20 = 0.6, with a tolerance of 0.1 either side.
        Assert.InRange(zone.x, (at.x + 10) / 20 - 0.1f, (at.x + 10) / 20 + 0.1f);
        // The zone's z is expected to lie one 128th past its x.
        Assert.Equal(zone.x + 1f / 128, zone.z, 3);

        // By now 5.6 seconds have passed since the slice, which is past the splat's lifetime, so
        // its renderer is expected to be off.
        Run("wait 4.5");
        Assert.False(shown.GetComponentInChildren<Renderer>().enabled);
        NoErrors();
    }
}
