/*
 * Checks data objects read and written through XML. It covers a module parsed from text, a module
 * saved from a live instance and rebuilt by the module factory, and a boon serialized to text and
 * restored onto a fresh component.
 */
using Xunit;

public class DataObjectTests
{
    [Fact]
    public void DeserializeFromText_ReadsModuleWithJacksAndSettings()
    {
        const string xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Module ID=""7"" Code=""module-battery"" FileName=""battery"">
  <Settings><CannotBeTrashed>true</CannotBeTrashed></Settings>
  <TradingConfig><Rarity>rare</Rarity><PriceModifier>3</PriceModifier></TradingConfig>
  <InputJacks>
    <Jack ID=""1""><Color>red</Color></Jack>
  </InputJacks>
  <OutputJacks>
    <Jack ID=""2""><Color>blue</Color></Jack>
    <Jack ID=""3""><Color>green</Color></Jack>
  </OutputJacks>
</Module>";

        // The as-cast yields null if the text does not give a DataObjectModule, which NotNull
        // catches.
        var module = DataObject.DeserializeFromText(xml, typeof(DataObjectModule)) as DataObjectModule;

        Assert.NotNull(module);
        Assert.Equal(7, module.id);
        Assert.Equal("module-battery", module.code);
        Assert.Equal("battery", module.fileName);
        Assert.True(module.Settings.CannotBeTrashed);
        // CannotBeSalvaged has no element in the text, so it keeps its default false.
        Assert.False(module.Settings.CannotBeSalvaged);
        Assert.Equal(ModuleRarity.rare, module.TradingConfig.rarity);
        Assert.Equal(3, module.TradingConfig.priceModifier);
        Assert.Equal(new[] { 1 }, module.InputJacks.ConvertAll(j => j.id));
        Assert.Equal(new[] { "blue", "green" }, module.OutputJacks.ConvertAll(j => j.Color));
        // Elements absent from the text: durability stays null, while status effects come back as
        // an empty list.
        Assert.Null(module.ModuleDurability);
        Assert.Empty(module.StatusEffects);
    }

    [Fact]
    public void Module_WhosePrefabHoldsNoCharge_SavedAndLoaded_KeepsItsCharge()
    {
        // HoldModule's prefab has a charge config but no charge.
        Designer.NewScene(root => Designer.HoldModule("module-a", new JackColor[0], new JackColor[0]));
        Module saved = ModuleFactory.instance.InstantiateModule("module-a");
        // Max charge 5 and a charge of 2 are set only on this instance, so the loaded module can
        // show them only if saving carried them.
        saved.ChargeConfig.maxCharge = 5;
        saved.ChargeConfig.AddCharge(Charge.Instantiate(null, 2));

        Module loaded = ModuleFactory.instance.InstantiateModule((DataObjectModule)saved.ToDataObject(new DataObjectModule()));

        Assert.Equal((2, 5), (loaded.ChargeConfig.CurrentChargeValue, loaded.ChargeConfig.maxCharge));
    }

    [Fact]
    public void Boon_SavedAndLoaded_KeepsItsCode()
    {
        ProgramHost.Setup();
        var saved = new UnityEngine.GameObject("Boon").AddComponent<BoonJackColor>();
        saved.Code = "boon-jackcolor";
        saved.color = JackColor.red;
        // Serialized to XML text, so loading goes through the same text path as the first test.
        string xml = saved.ToDataObject().Serialize().OuterXml;

        var loaded = new UnityEngine.GameObject("Boon").AddComponent<BoonJackColor>();
        loaded.EstablishFromDataObject((DataObject)DataObject.DeserializeFromText(xml, typeof(DataObjectBoonJackColor)));

        Assert.Equal("boon-jackcolor", loaded.Code);
        Assert.Equal(JackColor.red, loaded.color);
    }
}
