using UnityEngine;
using Xunit;

public class PuzzleTests : EngineTest
{
    [Fact]
    public void RadioButtonTogglesTheTrackUntilTheHorrorClipTakesOver()
    {
        var radio = new GameObject("Radio").AddComponent<Radio>();
        radio.button = new GameObject("Button", typeof(Animator), typeof(AudioSource));
        radio.au = radio.gameObject.AddComponent<AudioSource>();
        radio.au.clip = new AudioClip { name = "Track", length = 60 };
        radio.sdHorror = new AudioClip { name = "Horror", length = 5 };
        radio.TextWall = new GameObject("TextWall");
        radio.TextWall.SetActive(false);
        Frames.Run(1);

        radio.clickButton();
        Frames.Run(5);
        Assert.True(radio.au.isPlaying);
        Assert.True(radio.button.GetComponent<Animator>().GetBool("On"));
        radio.clickButton();
        Assert.False(radio.au.isPlaying);

        radio.OtherSound();
        Assert.Equal("Horror", radio.au.clip.name);
        radio.clickButton();
        Assert.True(radio.au.isPlaying);

        radio.ClickOtherSound();
        Assert.False(radio.au.isPlaying);
        Assert.True(radio.TextWall.activeSelf);
        radio.clickButton();
        Assert.False(radio.au.isPlaying);
    }
}
