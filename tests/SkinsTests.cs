using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Skins;
using CoinRush.UIComponents;

public class SkinsTests
{
    SkinConfig[] skins;
    SkinsManager manager;
    SkinView[] cards;
    MeshFilter holder;
    GameObject face, conditionScreen;
    TextMeshProUGUI counter, condition;

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static SkinConfig Skin(string id, bool isDefault, bool doubleSided, int level)
    {
        var s = ScriptableObject.CreateInstance<SkinConfig>();
        s.id = s.name = id;
        s.isDefault = isDefault;
        s.isDoubleSidedSkin = doubleSided;
        s.mesh = new Mesh();
        s.material = new Material(Shader.Find("Standard"));
        s.condition = new ConditionData { description = "Complete level " + level, level = level };
        return s;
    }

    void Build(string saved = null)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        if (saved != null) PlayerPrefs.SetString("selected_screen", saved);
        skins = new[] { Skin("a", true, true, 0), Skin("b", false, false, 0), Skin("c", false, true, 5) };
        skins[1].Unlocked = true;
        var data = ScriptableObject.CreateInstance<SkinsData>();
        data.skins = new List<SkinConfig>(skins);
        new GameObject("SkinsState").AddComponent<SkinsState>().skinsData = data;

        var coin = new GameObject("Coin");
        var c = coin.AddComponent<Coin>();
        c.enabled = false;
        holder = Child<MeshFilter>(coin, "Holder");
        holder.gameObject.AddComponent<MeshRenderer>();
        c.MaterialAndMeshHolder = holder.gameObject;
        var faceRenderer = Child<MeshRenderer>(coin, "Face");
        face = faceRenderer.gameObject;
        coin.AddComponent<CoinFace>().ChangeTarget = faceRenderer;
        c.SetNewModelAndMaterial(); // as RunManager.LoadPlayer does at game start

        var ui = new GameObject("UI").AddComponent<LevelInterfaceManager>();
        ui.activeScreens = new List<GameObject>();
        conditionScreen = new GameObject("SkinConditionScreen");
        conditionScreen.SetActive(false);
        condition = Child<TextMeshProUGUI>(conditionScreen, "Message");
        conditionScreen.AddComponent<SkinConditionView>().message = condition;
        ui.SkinConditionScreen = conditionScreen;

        var card = new GameObject("Card");
        card.SetActive(false);
        card.AddComponent<Button>();
        var view = card.AddComponent<SkinView>();
        view.icon = Child<Image>(card, "Icon");
        view.frame = Child<Image>(card, "Frame");
        view.lockImage = Child<Image>(card, "Lock");
        view.lockText = Child<TextMeshProUGUI>(card, "LockText");

        var screen = new GameObject("SkinsScreen");
        screen.SetActive(false);
        manager = screen.AddComponent<SkinsManager>();
        manager.cardPrefab = view;
        manager.cardsParent = screen.transform;
        manager.spinningCoin = Child<MeshFilter>(screen, "Spinning").gameObject;
        manager.spinningCoin.AddComponent<MeshRenderer>();
        manager.spinningCoinSecondFace = new GameObject("SecondFace");
        manager.selectedCoinText = Child<TextMeshProUGUI>(screen, "Selected");
        var skinsCounter = screen.AddComponent<SkinsCounter>();
        skinsCounter.skinsManager = manager;
        skinsCounter.unlockedSkinsText = counter = Child<TextMeshProUGUI>(screen, "Counter");
        screen.SetActive(true);
        Engine.Frame();
        cards = screen.GetComponentsInChildren<SkinView>();
    }

    [Fact]
    public void SelectionIsSavedAndApplied()
    {
        Build("b");
        Assert.Same(skins[1].mesh, holder.mesh);
        Assert.False(face.activeSelf);
        Assert.True(cards[1].GetSelected());

        cards[0].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("a", PlayerPrefs.GetString("selected_screen"));
        Assert.Same(skins[0].mesh, holder.mesh);
        Assert.Same(skins[0].material, holder.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.True(face.activeSelf);
        Assert.Same(skins[0].mesh, manager.spinningCoin.GetComponent<MeshFilter>().mesh);
        Assert.True(cards[0].GetSelected());
        Assert.False(cards[1].GetSelected());
    }

    [Fact]
    public void LockedSkinOpensConditionInsteadOfSelecting()
    {
        Build();
        cards[2].GetComponent<Button>().onClick.Invoke();
        Assert.False(PlayerPrefs.HasKey("selected_screen"));
        Assert.Same(skins[0].mesh, holder.mesh);
        Assert.False(cards[2].GetSelected());
        Assert.True(cards[0].GetSelected());
        Assert.True(conditionScreen.activeSelf);
        Assert.Equal("Complete level 5", condition.text);
    }

    [Fact]
    public void UnlockedCountFollowsUnlockAllAndProgress()
    {
        Build();
        Assert.Equal(3, cards.Length);
        Assert.Equal("2", counter.text);
        PlayerPrefs.SetInt("unlockedAllSkins", 1);
        Assert.Equal(3, manager.GetNumberOfUnlockedSkins());
        PlayerPrefs.SetInt("unlockedAllSkins", 0);
        Assert.Equal(2, manager.GetNumberOfUnlockedSkins());
        GamePrefs.SetHighestCompletedLevel(5);
        Assert.Equal(3, manager.GetNumberOfUnlockedSkins());
    }
}
