/*
 * Drives the program as a user would, through Program.Command lines, and checks scene changes,
 * printed sounds, object positions, colours and the laser's line against Host's static state. Each
 * test first calls Program.Open, which rebuilds the scene's objects, so one test's objects are
 * gone before the next runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    // Feeds the start's commands; returns what they printed.
    static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        // Output is redirected and not restored, and each Run makes a fresh writer, so it returns
        // only what its own commands printed.
        Console.SetOut(output);
        foreach (string line in lines) Program.Command(line);
        return output.ToString();
    }

    static Transform Find(string name) => Host.Objects.First(o => o.name == name).transform;

    static void InScene(string name) { Assert.Equal(name, SceneManager.GetActiveScene().name); }

    static void TurnMirrorsTo45() { Find("Mirror 1").rotation = Find("Mirror 2").rotation = Quaternion.Euler(0f, 45f, 0f); }

    [Fact]
    public void MenuClickStartsLevelOnce()
    {
        Program.Open(0);
        Run("wait 1", "click 9 9", "wait 4.1");
        InScene("Menu");
        TextMesh text = Find("Click To Play").GetComponent<TextMesh>();
        float alpha = text.color.a;
        Run("wait 0.02");
        Assert.NotEqual(alpha, text.color.a);
        // Two clicks print one Click sound and no scene line within 0.3 s; the extra 0.2 s brings
        // the Level1 load, so the level starts once, between 0.3 and 0.5 s after the click.
        string said = Run("click 9 9", "click 9 9", "wait 0.3");
        InScene("Menu");
        Assert.Equal("sound Click\nscene Level1\n", said + Run("wait 0.2"));
    }

    [Fact]
    public void MenuMirrorsSpawnDriftAndGo()
    {
        Program.Open(0);
        // 1.98 s is 99 frames with no spawn yet; two more frames bring the first Mirror at z 15.
        Run("wait 1.98");
        Assert.DoesNotContain(Host.Objects, o => o.name == "Mirror");
        Run("wait 0.04");
        Transform mirror = Find("Mirror");
        Quaternion turn = mirror.rotation;
        float x = mirror.position.x;
        Assert.Equal(15f, mirror.position.z);
        Assert.InRange(x, -15f, 15f);
        Run("wait 1");
        Assert.Equal(2, Host.Objects.Count(o => o.name == "Mirror"));
        Assert.True(mirror.position.z < 14f);
        Assert.Equal(x, mirror.position.x);
        Assert.NotEqual(turn, mirror.rotation);
        Run("wait 22.5");
        Assert.DoesNotContain(mirror.gameObject, Host.Objects);
    }

    [Fact]
    public void EscapeGoesToMenuThenQuits()
    {
        Program.Open(1);
        // Host.Quit is static and Open does not clear it, so a quit left by another test is undone
        // here.
        Host.Quit = false;
        Run("esc");
        InScene("Menu");
        Assert.False(Host.Quit);
        Run("esc");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void CameraGlidesInLevelsOnly()
    {
        Program.Open(1);
        Run("wait 2.9");
        Assert.Equal(30f, Find("Main Camera").position.y);
        Run("wait 2");
        Assert.Equal(20f, Find("Main Camera").position.y, 1);
        Program.Open(0);
        Find("Main Camera").position = new Vector3(0f, 25f, 0f);
        Run("wait 5");
        Assert.Equal(25f, Find("Main Camera").position.y);
    }

    [Fact]
    public void ArrowBobsAlongZAndLoops()
    {
        Program.Open(1);
        // Samples z over 50 frames, one second: it rises over the first nine, peaks between 5 and
        // 5.2, and comes back below 2.2.
        float[] z = Enumerable.Range(0, 50).Select(i => { Run("wait 0.02"); return Find("Arrow").position.z; }).ToArray();
        Assert.True(z[9] > z[0]);
        Assert.InRange(z.Max(), 5f, 5.2f);
        Assert.Contains(z.Skip(10), v => v < 2.2f);
    }

    [Fact]
    public void BeamBouncesThroughOrbsAndHandles()
    {
        Program.Open(1);
        Run("wait 0.02");
        Assert.Equal("(-12, 0, 0) (-6.4, 0, 0) (-0.39, 0, 0) (86.22, 0, -50)", Line());
        TurnMirrorsTo45();
        Run("wait 0.02");
        Assert.Equal("(-12, 0, 0) (-6.4, 0, 0) (-0.14, 0, 0) (-0.14, 0, -7.72) (7.69, 0, -7.72) (107.69, 0, -7.72)", Line());

        static string Line() => string.Join(" ", Find("Laser").GetComponent<LineRenderer>().Points);
    }

    [Fact]
    public void ClicksTurnTheMirrorUnderThem()
    {
        Program.Open(1);
        // By 5 s the camera looks down from height 20. The centre click casts straight down onto
        // Mirror 1. For y = 69 the slope is (69 - 240) x tan 30° / 240 ≈ -0.41, meeting the ground
        // near z = -8.2, at Mirror 2. Mirror 1 goes from 15 to 30 and Mirror 2 from 60 to 45, so a
        // left click adds 15 degrees, a right click takes 15 away, and the other two clicks turn
        // neither.
        Run("wait 5", "click 320 240", "rclick 320 69", "click 20 20", "click 192 240");
        Assert.Equal(30.0, Program.Turn(Find("Mirror 1")));
        Assert.Equal(45.0, Program.Turn(Find("Mirror 2")));
    }

    [Fact]
    public void OrbHeatsToHitThenCools()
    {
        Program.Open(1);
        Phylon phylon = Find("Phylon 1").GetComponent<Phylon>();
        Material material = phylon.GetComponent<Renderer>().material;
        // The beam first lights Phylon 1 between 0.96 and 1.04 s. Once the orb is moved off the
        // line to z 3, it stays Hit for at least 0.5 s while its green fades, and it is clear by
        // 2.1 s.
        Run("wait 0.96");
        Assert.False(phylon.Hit);
        Run("wait 0.08");
        Assert.True(phylon.Hit);
        Assert.Equal(phylon.HitColor, material.color);
        phylon.transform.position = new Vector3(-6f, 0f, 3f);
        Run("wait 0.5");
        Assert.True(phylon.Hit);
        Assert.InRange(material.color.g, phylon.ClearColor.g + 0.1f, phylon.HitColor.g - 0.1f);
        Run("wait 1.6");
        Assert.False(phylon.Hit);
    }

    [Fact]
    public void LevelEndsTwoSecondsAfterAllOrbsLit()
    {
        Program.Open(1);
        Run("wait 3.2");
        InScene("Level1");
        // With both mirrors at 45° the beam reaches both orbs, as the second line above shows. The
        // scene changes between 2.9 and 3.2 s later, and GameOver then stays for at least 3 s.
        TurnMirrorsTo45();
        Run("wait 2.9");
        InScene("Level1");
        Run("wait 0.3");
        InScene("GameOver");
        Run("wait 3");
        InScene("GameOver");
    }
}
