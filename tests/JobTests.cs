// Each test lays out scene 0 with the example's own scene code in a fresh data folder, runs Awake
// and Start, and drives UI_Controller through the host's commands.
using System;
using System.IO;
using CraftWorld;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test gets its own data folder, because xUnit builds a new instance of the class for each
/// test and m_Data is set once per instance.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so the folder name fits in a path and
    /// differs for each instance.
    /// </summary>
    readonly string m_Data = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));

    // Launches in the test's data folder, with the given PlayerPrefs strings saved before.
    void Launch(params string[] prefs)
    {
        // The data path and the saved prefs must be in place before Host.Launch, so the launch
        // reads and writes only under this test's folder and sees those values.
        Application.persistentDataPath = m_Data;
        // The prefs come as key, value pairs: each even index is a key and the next index is its
        // value, so the count must be even.
        for (int i = 0; i < prefs.Length; i += 2)
        {
            PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
        }
        Host.Launch(m_Data);
    }

    /// <summary>
    /// Runs the lines in order as host commands and drops anything a command returns.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Command(line);
        }
    }

    // What the commands log, such as the sounds that play.
    static string Output(params string[] lines)
    {
        // Console output goes to a StringWriter only while the commands run, and then the previous
        // writer is put back.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Do(lines);
        Console.SetOut(console);
        return output.ToString();
    }

    static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }
    static bool Active(string name) { return Host.Find(name).activeSelf; }
    /// <summary>
    /// A button counts as locked while its "NeedToBuy" child is active.
    /// </summary>
    static bool Locked(string item) { return Host.Find(item).transform.Find("NeedToBuy").gameObject.activeSelf; }
    /// <summary>
    /// Reads the coin count from the label, so the label must always show a plain integer.
    /// </summary>
    static int Coins() { return int.Parse(TextOf("Text_Coins")); }
    static int HeldBlock() { return Host.ui.inventory.heldBlock; }

    [Fact]
    public void Launch_FirstRunDefaultsThenRestoresWhatWasSaved()
    {
        Launch();
        Assert.Equal((0, 3f, 8, 8f, 25), (Coins(), Host.ui.sliderSensitivity.value, Engine.ChunkSpawnDistance, Host.ui.sliderWorldSize.value, HeldBlock()));
        Assert.True(Active("Character_0") && Active("Camera_FirstPerson") && Host.Find("Btn_Gift").GetComponent<Button>().interactable);
        Assert.Equal("", TextOf("Text_GiftTimer"));
        // The prompt flag is still 0 after 7.9 s and is 1 after another 6.2 s, so it is set
        // somewhere between 7.9 and 14.1 s after launch.
        EngineLoop.Step(7.9f);
        Assert.Equal(0, PlayerPrefs.GetInt("UniRatePrompted"));
        EngineLoop.Step(6.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("UniRatePrompted"));

        // Buying character 2 from 70 coins leaves 10, which the relaunch shows, so that character
        // costs 60.
        Do("UpdateCoins 70 true", "SelectBlockType 2", "ChooseCharacter Btn_Character_2", "Purchase Text_Price",
            "EnableOptions true", "set Toggle_ThirdPerson true", "set Slider_Sensitivity 4.5", "set Slider_WorldSize 3", "SaveOptions");
        // Calling Host.Launch directly keeps the folder and PlayerPrefs, so this is a restart and
        // not a fresh install. World size 3 comes back as spawn distance 3, and the held block is
        // still 25 even after SelectBlockType 2.
        Host.Launch(m_Data);
        Assert.Equal((10, 4.5f, 3, 25), (Coins(), Host.ui.sliderSensitivity.value, Engine.ChunkSpawnDistance, HeldBlock()));
        Assert.True(Active("Character_2") && !Active("Character_0") && Active("Camera_ThirdPerson") && Host.ui.toggleNaturalRotation.enabled);
    }

    [Fact]
    public void Menu_OpensAndCloses()
    {
        Launch();
        Do("EnableMenu true");
        Assert.True(Active("MenuPanel") && !Active("MainPanel"));
        Do("EnableMenu false");
        Assert.True(!Active("MenuPanel") && Active("MainPanel"));
    }

    [Fact]
    public void ShopTabs_InfoMenuUntilSetInfo_AndScrollUntilReleased()
    {
        Launch();
        // Tab 1 shows the premium scroll and the info menu. After SetInfo, hiding the menu and
        // opening tab 1 again no longer brings it back.
        Do("EnableMenu true", "SelectBlockType 1");
        Assert.True(Active("InfoMenu") && Active("Scroll_PremiumBlocks") && !Active("Scroll_Blocks"));
        Do("SetInfo", "set InfoMenu false", "SelectBlockType 0", "SelectBlockType 1");
        Assert.False(Active("InfoMenu"));

        // 0.01 a step, one at the press and one each 0.02 s until released.
        Scrollbar bar = Host.ui.scrollView[1].verticalScrollbar;
        // With the bar starting at 1, a 0.2 s hold gives about 1 + 10 steps: 1 − 0.11 = 0.89.
        Do("MoveDown true", "wait 0.2", "MoveDown false");
        Assert.InRange(bar.value, 0.87f, 0.91f);
        // A 0.1 s hold gives about 6 steps up: 0.89 + 0.06 = 0.95. The second of waiting after
        // release checks that the bar stops moving.
        Do("MoveUp true", "wait 0.1", "MoveUp false", "wait 1");
        Assert.InRange(bar.value, 0.92f, 0.98f);
    }

    [Fact]
    public void ChooseBlock_HoldsThatBlock()
    {
        Launch();
        Do("ChooseBlock Btn_Block_22");
        Assert.Equal(22, HeldBlock());
    }

    [Fact]
    public void PremiumBlock_BoughtWithCoins_StaysBoughtAfterARestart()
    {
        Launch();
        // Only the last premium block chosen shows its icon in the confirm box, and block 30 is
        // priced 50.
        Do("UpdateCoins 60 true", "EnableMenu true", "SelectBlockType 1", "ChoosePremiumBlock Btn_Block_31", "ChoosePremiumBlock Btn_Block_30");
        Assert.True(Active("MsgBox_ConfirmPurchase") && Active("Icon_30") && !Active("Icon_31"));
        Assert.Equal("50", TextOf("Text_Price"));
        // 60 − 50 = 10 coins are left. The id is saved followed by a comma, and the block becomes
        // the held block.
        Do("Purchase Text_Price");
        Assert.Equal((10, 30, "30,"), (Coins(), HeldBlock(), PlayerPrefs.GetString("PremiumBlocks")));
        Assert.False(Locked("Btn_Block_30"));

        Host.Launch(m_Data);
        Assert.False(Locked("Btn_Block_30"));
        // A block that is already bought is held at once, with no confirm box.
        Do("ChoosePremiumBlock Btn_Block_30");
        Assert.Equal(30, HeldBlock());
        Assert.False(Active("MsgBox_ConfirmPurchase"));
    }

    [Fact]
    public void Options_SavedThenAppliedASecondLater()
    {
        Launch();
        // The time-of-day slider takes effect on OnValChange, without a save.
        Do("EnableMenu true", "EnableOptions true", "set Slider_Time 0.8", "OnValChange");
        Assert.Equal(0.8f, Host.ui.m_DayNightController.currentTimeOfDay);
        // In first person the natural-rotation toggle is disabled and its label is dimmed to alpha
        // 0.5.
        Assert.Equal((false, 0.5f), (Host.ui.toggleNaturalRotation.enabled, Host.Find("Label").GetComponent<Text>().color.a));
        Do("set Toggle_ThirdPerson true", "ActiveNaturalRotationToggle Toggle_ThirdPerson");
        Assert.True(Host.ui.toggleNaturalRotation.enabled);

        Do("set Toggle_Sound false", "set Toggle_Flying true", "set Slider_Sensitivity 2", "set Slider_WorldSize 5", "SaveOptions");
        // Sensitivity and spawn distance apply at SaveOptions, but flying is still false at that
        // point.
        Assert.Equal((2f, 5, false), (Global.playerController.sensitivity, Engine.ChunkSpawnDistance, Global.playerController.bCanFly));
        Assert.True(Active("MenuPanel") && !Active("OptionsPanel"));
        // After one second, flying, sound and the third-person camera are all in effect.
        Do("wait 1");
        Assert.True(Global.playerController.bCanFly && !Global.bAudioOn && Active("Camera_ThirdPerson") && !Active("Camera_FirstPerson"));

        // With sound off, a purchase logs no sound line.
        Assert.DoesNotContain("Sound", Output("Purchase Text_Price"));
    }

    [Fact]
    public void NewWorld_NeedsAName_ThenSavesTheOldWorldAndOpensTheNewOne()
    {
        Launch();
        // A name of only spaces is refused: the hint shows and the world keeps the name "World".
        Do("EnableNewTerrain true", "set InputField_TerrainName   ", "CreateNewTerrain");
        Assert.True(Active("Hint_TerrainName"));
        Assert.Equal("World", Engine.WorldName);

        Do("set InputField_TerrainName Mars", "set Dropdown_TerrainType 2", "CreateNewTerrain");
        Assert.Equal(("Mars", 2, Global.LoadType.New), (Engine.WorldName, Engine.TerrainType, Global.loadType));
        // Creating a world writes the old world's save file and makes a folder for the new one.
        Assert.True(File.Exists(Engine.DataPath + "/World/World.txt") && Directory.Exists(Engine.DataPath + "/Mars"));
        Assert.True(Active("MainPanel") && !Active("NewTerrainPanel"));
    }

    [Fact]
    public void SelectWorld_LoadsAndDeletesTheMiddleOne()
    {
        Launch();
        Do("EnableNewTerrain true", "set InputField_TerrainName Mars", "CreateNewTerrain", "EnableSelectTerrain true");
        Assert.Equal("Mars", TextOf("Text_World_1"));
        // Slot 1 holds the selection. The step goes toward whichever side slot shows "World".
        Do((TextOf("Text_World_0") == "World") ? "SelectPreviousWorld" : "SelectNextWorld", "LoadSelectedWorld");
        Assert.Equal(("World", Global.LoadType.Existed), (Engine.WorldName, Global.loadType));

        // Mars is selected the same way and then deleted, which leaves World alone in the centre
        // slot.
        Do("EnableSelectTerrain true", (TextOf("Text_World_0") == "Mars") ? "SelectPreviousWorld" : "SelectNextWorld", "DeleteSelectedWorld");
        Assert.False(Directory.Exists(Engine.DataPath + "/Mars"));
        Assert.Equal(("World", "", ""), (TextOf("Text_World_1"), TextOf("Text_World_0"), TextOf("Text_World_2")));
    }

    [Fact]
    public void Gift_AndRewardedVideos_CreditCoins()
    {
        Launch();
        Do("GetGift true");
        // Splitting on '>' and space puts the amount in the third piece.
        int gift = int.Parse(TextOf("Text_Gift").Split('>', ' ')[2]);
        Assert.InRange(gift, 10, 19);
        Assert.False(Host.Find("Btn_Gift").GetComponent<Button>().interactable);
        Assert.Matches("^[5-9] Min$", TextOf("Text_GiftTimer"));
        // GiftTakeTime holds the next allowed time, between 4 and 9 minutes ahead.
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("GiftTakeTime")) - DateTime.Now).TotalMinutes, 4, 9);
        // Pausing and resuming does not reset the wait.
        Do("pause", "resume", "wait 2");
        Assert.Matches("^[5-9] Min$", TextOf("Text_GiftTimer"));

        Do("GetGiftRerawd");
        Assert.Equal(gift, Coins());
        // Video 1 adds 10 coins. Video 0 then adds twice the gift, so with a gift of 12 the coins
        // go 12, 22, 46.
        Do("ShowVideoAds 1");
        Assert.Equal(gift + 10, Coins());
        Do("ShowVideoAds 0");
        Assert.Equal(gift * 3 + 10, Coins());
        Assert.True(Host.Find("Btn_Video").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ToggleButton_AndLoadingScene()
    {
        Launch();
        Do("EnableToggle true");
        // Host.Command returns a value, which here is cast to bool.
        Assert.True((bool)Host.Command("GetButtonToggleEnabled") && Host.Find("Btn_Toggle").GetComponent<Image>().enabled && Active("Toggle_Arrow"));
        Do("EnableToggle false");
        Assert.False(Host.Find("Btn_Toggle").GetComponent<Image>().enabled || Active("Toggle_Arrow"));
        Host.ui.LoadLoadingScene();
        Assert.Equal("Loading", SceneManager.sceneToLoad);
    }

    // The rules that the jobs rest on.

    [Fact]
    public void BoughtIds_SkipEmptyAndNonNumericEntries_AndTheOpenTabDecidesWhatIsBought()
    {
        // "x" and the empty entries are skipped, so only block 31 and character 3 are unlocked.
        Launch("PremiumBlocks", "31,x,,", "Characters", "3,0,");
        Assert.Equal((false, true, false, true), (Locked("Btn_Block_31"), Locked("Btn_Block_32"), Locked("Btn_Character_3"), Locked("Btn_Character_1")));

        // With tab 2 open, the purchase goes to the character list. PremiumBlocks keeps its odd
        // entries, and 30 coins are spent to 0.
        Do("UpdateCoins 30 true", "EnableMenu true", "SelectBlockType 2", "ChooseCharacter Btn_Character_1", "Purchase Text_Price");
        Assert.Equal(("31,x,,", "3,1,", 0), (PlayerPrefs.GetString("PremiumBlocks"), PlayerPrefs.GetString("Characters"), Coins()));
        Assert.True(Active("Character_1") && !Locked("Btn_Character_1") && PlayerPrefs.GetInt("SelectedCharacterID") == 1);
    }

    [Fact]
    public void Purchase_WithTooFewCoins_ShowsTheBoxAndKeepsTheLock()
    {
        Launch();
        // 29 coins is one short of the 30 price, so the NoCoins sound plays, the box opens, and
        // the coins and lock stay as they were.
        Assert.Contains("Sound: NoCoins", Output("UpdateCoins 29 true", "EnableMenu true", "SelectBlockType 2", "ChooseCharacter Btn_Character_1", "Purchase Text_Price"));
        Assert.True(Active("MsgBox_NoEnoughCoins") && Locked("Btn_Character_1") && Active("Character_0"));
        Assert.Equal(29, Coins());
    }

    [Fact]
    public void WorldName_OfOtherBlankCharactersIsNotEmpty()
    {
        Launch();
        // Unlike spaces, a tab counts as a name and is kept exactly as typed.
        Do("EnableNewTerrain true", "set InputField_TerrainName \t", "CreateNewTerrain");
        Assert.Equal("\t", Engine.WorldName);
    }

    [Fact]
    public void WorldList_StopsAtBothEnds_AndTheWorldInUseIsNotDeleted()
    {
        Launch();
        Directory.CreateDirectory(Engine.DataPath + "/A");
        Directory.CreateDirectory(Engine.DataPath + "/B");
        // Three steps back from the start reach the first world, so the left slot is empty. Three
        // steps forward leave the right slot empty.
        Do("EnableSelectTerrain true", "SelectPreviousWorld", "SelectPreviousWorld", "SelectPreviousWorld");
        Assert.True(TextOf("Text_World_0") == "" && TextOf("Text_World_1") != "" && TextOf("Text_World_2") != "");
        Do("SelectNextWorld", "SelectNextWorld", "SelectNextWorld");
        Assert.True(TextOf("Text_World_0") != "" && TextOf("Text_World_1") != "" && TextOf("Text_World_2") == "");

        // Reopening the list selects the world in use, and deleting it shows a hint and keeps its
        // folder.
        Do("EnableSelectTerrain true", "DeleteSelectedWorld");
        Assert.True(Active("Hint_TerrainDelete") && Directory.Exists(Engine.DataPath + "/World"));
    }

    [Fact]
    public void GiftTimer_RoundsUpToWholeMinutes()
    {
        // A 61 s wait shows "2 Min" and a 30 s wait shows "1 Min", because a part minute rounds
        // up. The second Launch overwrites the saved time.
        Launch("GiftTakeTime", DateTime.Now.AddSeconds(61).ToString());
        Assert.Equal("2 Min", TextOf("Text_GiftTimer"));
        Launch("GiftTakeTime", DateTime.Now.AddSeconds(30).ToString());
        Assert.Equal("1 Min", TextOf("Text_GiftTimer"));
    }

    [Fact]
    public void Tabs_ShowTheClickedSpriteOnTheTabJustOpened_AndTab2DoesNotScroll()
    {
        Launch();
        Do("EnableMenu true", "SelectBlockType 2");
        // Only the tab just opened shows the "clicked" sprite, and tab 0 goes back to "default".
        Assert.Equal(("default", "clicked"), (Host.ui.m_BlockTypeButtons[0].image.sprite.name, Host.ui.m_BlockTypeButtons[2].image.sprite.name));
        Do("MoveDown true", "wait 0.2", "MoveDown false");
        // On tab 2 the bar stays at 1 while MoveDown is held.
        Assert.Equal(1f, Host.ui.scrollView[2].verticalScrollbar.value);
    }
}
