/*
 * Builds small effect components into a Game or Menu scene through TestGame.Scene, runs one frame
 * so their start-up code has run, then drives triggers, clicks, time and the time scale through
 * EngineHost and checks each component's visible result. The locals are declared outside the scene
 * callbacks so that the assertions can reach the objects built inside them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J21 small effects.</summary>
public class EffectsTests
{
    [Fact]
    public void SmallEffectsDoTheirWork()
    {
        ParticleSystem debris = null, sparks = null;
        Explosion explosion = null;
        Transform wheel = null;
        Text[] cells = null;
        PlaySounds sounds = null;
        var font = new Font("Table");
        // The callback runs while the Game scene is built, and every local it assigns is read only
        // after that.
        TestGame.Scene("Game", () =>
        {
            debris = new GameObject("Debris", typeof(ParticleSystem), typeof(Debris)).GetComponent<ParticleSystem>();
            explosion = new GameObject("Explosion").AddComponent<Explosion>();
            explosion.x = 50;
            wheel = new GameObject("Wheel").transform;
            var rotate = new GameObject("Rotator").AddComponent<ObjectRotate>();
            rotate.Targets = new[] { wheel };
            rotate.AxisXYZ = new[] { "Y" };
            rotate.Speed = 10;
            sparks = new GameObject("Sparks", typeof(ParticleSystem), typeof(ParticleSystemUncsaledTime)).GetComponent<ParticleSystem>();
            new GameObject("Fps").AddComponent<fpsO>();
            var table = new GameObject("Table", typeof(RectTransform)).AddComponent<TableSettings>();
            table.font = font;
            table.fontSize = 24;
            table.textFieldWidth = 200;
            cells = new Text[2];
            // Two cells of 10 by 30 are parented under the table before the first frame, so the
            // table's settings reach them.
            for (int i = 0; i < 2; i++)
            {
                cells[i] = new GameObject("Cell" + i, typeof(RectTransform)).AddComponent<Text>();
                cells[i].GetComponent<RectTransform>().sizeDelta = new Vector2(10, 30);
                cells[i].transform.SetParent(table.transform);
            }
            sounds = new GameObject("Camera").AddComponent<PlaySounds>();
            sounds.buttonSourse = sounds.gameObject.AddComponent<AudioSource>();
        });
        EngineHost.Frame();

        EngineHost.Trigger(debris.gameObject, explosion.gameObject);
        Assert.True(debris.isPlaying);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), explosion.y);
        Assert.Equal(10, wheel.eulerAngles.y, 3);
        // The table's field width of 200 replaces the cell's width, while its height of 30 is
        // kept.
        Assert.Equal(new Vector2(200, 30), cells[1].GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(24, cells[0].fontSize);
        Assert.Same(font, cells[0].font);

        Assert.NotNull(sounds.GetComponent<AudioListener>());
        // With no saved volumes, the PlaySounds object is expected to store defaults of 5 for
        // sound and 0.1 for music.
        Assert.Equal(5, PlayerPrefs.GetFloat("soundvolume"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("musicvolume"));
        sounds.PlayAudio(AudioClip.Create("Click", 4410, 1, 44100, false));
        Assert.True(sounds.buttonSourse.isPlaying);

        EngineHost.Run(1);
        // After one second, the single GUI label from fpsO must read a number from 50 to 59.99
        // with two decimals.
        Assert.Matches(@"^5\d\.\d\d$", Assert.Single(EngineHost.GuiLabels));
        Assert.Equal(0, sparks.time);
        // At normal time the sparks' time stays 0; once timeScale is 0, one frame is expected to
        // advance it by 0.02.
        Time.timeScale = 0;
        EngineHost.Frame();
        Assert.Equal(0.02f, sparks.time, 4);
    }

    [Fact]
    public void DebrisStaysStillInTheMenu()
    {
        ParticleSystem debris = null;
        TestGame.Scene("Menu", () => debris = new GameObject("Debris", typeof(ParticleSystem), typeof(Debris)).GetComponent<ParticleSystem>());
        // In the Menu scene, even a trigger must leave the debris still and log no exception.
        EngineHost.Trigger(debris.gameObject, debris.gameObject);
        Assert.False(debris.isPlaying);
        Assert.False(TestGame.Logged("Exception"));
    }
}
