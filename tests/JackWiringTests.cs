using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jack colour matching, which decides whether a wire may be plugged or must be torn out, and the
/// colour a wire takes from its two jacks.
/// </summary>
public class JackWiringTests
{
    private const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void ColorMatch_UniversalAndViralMatchAnyColourOnEitherSide_OthersMustBeEqual()
    {
        InputJack red = MakeJack<InputJack, JackPluggingConfigInputJack>(JackColor.red);
        InputJack universal = MakeJack<InputJack, JackPluggingConfigInputJack>(JackColor.universal);
        InputJack viral = MakeJack<InputJack, JackPluggingConfigInputJack>(JackColor.viral);

        Assert.True(red.colorConfig.ColorMatch(JackColor.red));
        Assert.False(red.colorConfig.ColorMatch(JackColor.green));
        Assert.True(red.colorConfig.ColorMatch(JackColor.universal));
        Assert.True(red.colorConfig.ColorMatch(JackColor.viral));
        Assert.True(universal.colorConfig.ColorMatch(JackColor.blue));
        Assert.True(viral.colorConfig.ColorMatch(JackColor.green));
    }

    [Fact]
    public void Wire_ViralOutputMakesTheInputViralButItSavesItsOwnColour_UniversalInputColoursTheWire()
    {
        OutputJack output = MakeJack<OutputJack, JackPluggingConfigOutputJack>(JackColor.red);
        InputJack input = MakeJack<InputJack, JackPluggingConfigInputJack>(JackColor.red);
        Wire wire = new GameObject("wire").AddComponent<Wire>();
        wire.OutputJack = output;
        wire.InputJack = input;
        typeof(JackPluggingConfig).GetField("_wire", Field).SetValue(output.pluggingConfig, wire);
        typeof(JackPluggingConfig).GetField("_wire", Field).SetValue(input.pluggingConfig, wire);
        Assert.Equal(JackColor.red, wire.GetCurrentColor());
        Assert.False(input.colorConfig.ColorMatch(JackColor.green));

        output.colorConfig.Color = JackColor.viral;
        Assert.Equal(JackColor.viral, input.colorConfig.Color);
        Assert.True(input.colorConfig.ColorMatch(JackColor.green));
        Assert.Equal(JackColor.viral, wire.GetCurrentColor());
        Assert.Equal("red", ((DataObjectJack)input.ToDataObject(new DataObjectJack())).Color);

        output.colorConfig.Color = JackColor.red;
        Assert.Equal(JackColor.red, input.colorConfig.Color);
        input.colorConfig.Color = JackColor.universal;
        Assert.Equal(JackColor.universal, wire.GetCurrentColor());
    }

    /// <summary>
    /// A jack as its prefab holds it: colour, plugging and status configs pointing back at the jack.
    /// The object is then deactivated so the loop of a later test does not start it without a module.
    /// </summary>
    private static TJack MakeJack<TJack, TPlugging>(JackColor color) where TJack : Jack where TPlugging : JackPluggingConfig
    {
        GameObject gameObject = new GameObject("jack");
        TJack jack = gameObject.AddComponent<TJack>();
        jack.colorConfig = AddConfig<JackColorConfig>(jack);
        jack.pluggingConfig = AddConfig<TPlugging>(jack);
        typeof(Jack).GetField("_statusEffectConfig", Field).SetValue(jack, AddConfig<StatusEffectBucket>(jack));
        jack.colorConfig.Color = color;
        gameObject.SetActive(false);
        return jack;
    }

    private static T AddConfig<T>(Jack jack) where T : BasicConfig
    {
        T config = jack.gameObject.AddComponent<T>();
        typeof(BasicConfig).GetField("_entity", Field).SetValue(config, jack);
        return config;
    }
}
