// Lays out scene 0 as the editor would have: the objects that UI_Controller's fields point at, named
// as its code looks them up, and the objects that hold the engine, the player and the day-night
// cycle. Blank placeholders, no art.
using CraftWorld;
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
    /// <summary>
    /// Every GameObject joins EngineLoop.Objects when constructed, so Host.Find can reach each one
    /// by this name; a null parent leaves a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            // The parent's child list grows in call order, which is the order Host.Print lists
            // children in.
            o.transform.parent = parent.transform;
        }
        // Only this object's flag is set; Host.Children skips an inactive child and so everything
        // beneath it.
        o.SetActive(active);
        return o;
    }

    static Text MakeText(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Make(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Slider MakeSlider(string name, GameObject parent, float min, float max)
    {
        Slider s = Make(name, parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        return s;
    }

    // A shop list under its scroll view; a price below zero is an item that is free from the start.
    static ScrollRect MakeList(string name, GameObject menu, bool active, string itemName, int[] ids, int[] prices)
    {
        GameObject scroll = Make(name, menu, active);
        ScrollRect rect = scroll.AddComponent<ScrollRect>();
        rect.verticalScrollbar = scroll.AddComponent<Scrollbar>();
        // Starts at 1, the top of a Unity vertical scrollbar; Host prints it as scrolled to 1.
        rect.verticalScrollbar.value = 1;
        GameObject list = Make("ScrollableList", scroll);
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject item = Make(itemName + ids[i], list);
            // Faded out until the item is chosen.
            item.AddComponent<Image>().color = new Color(1, 1, 1, 0);
            if (prices != null)
            {
                // Host.Walk names a Price under NeedToBuy by its item, as Btn_Character_1 price:
                // 30; at -1 NeedToBuy starts inactive and no price shows.
                MakeText("Price", Make("NeedToBuy", item, prices[i] >= 0), prices[i].ToString());
            }
        }
        return rect;
    }

    /// <summary>
    /// Only creates and wires objects; Host.LoadScene0 runs Awake and Start on every behaviour
    /// afterwards.
    /// </summary>
    public static UI_Controller Build()
    {
        GameObject ui = Make("UI", null);
        UI_Controller c = ui.AddComponent<UI_Controller>();
        ui.AddComponent<AudioSource>();
        // PlaySound indexes this array and uses the AudioSource on the same object: 0 plays
        // NoCoins, 1 Purchase.
        ui.AddComponent<SoundController>().sounds = new[] { new AudioClip { name = "NoCoins" }, new AudioClip { name = "Purchase" } };
        Make("Engine", null).AddComponent<Engine>().lChunkSpawnDistance = 12;
        c.m_DayNightController = Make("DayNight", null).AddComponent<DayNightController>();

        GameObject player = Make("Player", null);
        PlayerController controller = player.AddComponent<PlayerController>();
        // PlayerController shows cameras[i] only when i equals the mode's number, so first person
        // must come first; Character_i is the one SetThirdPersonCharacter(i) shows.
        controller.cameras = new[] { Make("Camera_FirstPerson", player), Make("Camera_ThirdPerson", player) };
        controller.characters = new[] { Make("Character_0", player), Make("Character_1", player), Make("Character_2", player), Make("Character_3", player) };
        c.inventory = player.AddComponent<Inventory>();

        // Host.Print finds the canvas by this name and lists its active children as the screen; as
        // built, those are Text_Coins, MainPanel and GiftBox.
        GameObject canvas = Make("Canvas", null);
        c.m_CoinsText = MakeText("Text_Coins", canvas);

        c.mainPanel = Make("MainPanel", canvas);
        GameObject gift = Make("Btn_Gift", c.mainPanel);
        gift.AddComponent<Button>();
        GameObject giftIcon = Make("Gift_Icon", gift);
        giftIcon.AddComponent<Image>();
        giftIcon.AddComponent<Animator>();
        c.m_MainmenuGiftTimer = MakeText("Text_GiftTimer", gift);
        c.btn_Toggle = Make("Btn_Toggle", c.mainPanel);
        // A disabled Image is printed as hidden, so Btn_Toggle reads hidden until its image is
        // turned on.
        c.btn_Toggle.AddComponent<Image>().enabled = false;
        MakeText("Toggle_Arrow", c.btn_Toggle, "^", false);

        GameObject giftBox = Make("GiftBox", canvas);
        Make("Gift_Image", giftBox);
        c.m_GiftText = MakeText("Text_Gift", giftBox);
        c.m_GiftMenuTimer = MakeText("Text_GiftMenuTimer", giftBox);
        GameObject video = Make("Btn_Video", giftBox);
        video.AddComponent<Button>();
        Make("Video_Label", video);
        Make("Video_Icon", video).AddComponent<Animator>();

        c.menuPanel = Make("MenuPanel", canvas, false);
        // The tabs' Images start with no sprite, so Host prints only the Button for a tab until
        // one of these two is assigned to it, after which the sprite's name shows.
        c.m_BtnDefault = new Sprite { name = "default" };
        c.m_BtnClicked = new Sprite { name = "clicked" };
        c.m_BlockTypeButtons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Make("Btn_Tab_" + i, c.menuPanel);
            tab.AddComponent<Image>();
            c.m_BlockTypeButtons[i] = tab.AddComponent<Button>();
        }
        // Only the plain block list starts active; it has no prices, so its items get no
        // NeedToBuy. Each id becomes its item's name suffix, as in Btn_Block_21.
        c.scrollView = new[]
        {
            MakeList("Scroll_Blocks", c.menuPanel, true, "Btn_Block_", new[] { 21, 22, 23, 24, 25 }, null),
            MakeList("Scroll_PremiumBlocks", c.menuPanel, false, "Btn_Block_", new[] { 30, 31, 32 }, new[] { 50, 100, 200 }),
            MakeList("Scroll_Characters", c.menuPanel, false, "Btn_Character_", new[] { 0, 1, 2, 3 }, new[] { -1, 30, 60, 120 }),
        };
        c.m_BlocksScroll = new[] { c.scrollView[0].gameObject, c.scrollView[1].gameObject, c.scrollView[2].gameObject };
        c.scrollSpeed = 0.5f;
        // Transform.Find looks at direct children only, so the path steps through ScrollableList;
        // 25 is the last plain block.
        c.defaultBtn_Block = c.scrollView[0].transform.Find("ScrollableList").Find("Btn_Block_25").gameObject;
        c.defaultBtn_Character = c.scrollView[2].transform.Find("ScrollableList").Find("Btn_Character_0").gameObject;

        c.m_InfoMenu = Make("InfoMenu", canvas, false);
        MakeText("Text_Info", c.m_InfoMenu, "Premium blocks are bought with coins");
        c.msgBox_ConfirmPurchase = Make("MsgBox_ConfirmPurchase", canvas, false);
        MakeText("Text_Price", Make("Btn_Purchase", c.msgBox_ConfirmPurchase));
        GameObject icons = Make("Icons", c.msgBox_ConfirmPurchase);
        // These ids are those of the priced items, premium blocks 30 to 32 and characters 1 to 3;
        // each icon starts hidden and its sprite is named by its id.
        foreach (int id in new[] { 30, 31, 32, 1, 2, 3 })
        {
            Make("Icon_" + id, icons, false).AddComponent<Image>().sprite = new Sprite { name = "icon " + id };
        }
        c.msgBox_NoEnoughCoins = Make("MsgBox_NoEnoughCoins", canvas, false);
        MakeText("Text_NoEnoughCoins", c.msgBox_NoEnoughCoins, "Not enough coins");

        c.optionsPanel = Make("OptionsPanel", canvas, false);
        c.toggleSound = Make("Toggle_Sound", c.optionsPanel).AddComponent<Toggle>();
        c.toggleAutoSave = Make("Toggle_AutoSave", c.optionsPanel).AddComponent<Toggle>();
        c.toggleFlying = Make("Toggle_Flying", c.optionsPanel).AddComponent<Toggle>();
        c.toggleNotifications = Make("Toggle_Notifications", c.optionsPanel).AddComponent<Toggle>();
        c.toggleNaturalRotation = Make("Toggle_NaturalRotation", c.optionsPanel).AddComponent<Toggle>();
        GameObject background = Make("Background", c.toggleNaturalRotation.gameObject);
        background.AddComponent<Image>();
        Make("Checkmark", background).AddComponent<Image>();
        MakeText("Label", c.toggleNaturalRotation.gameObject);
        c.toggleThirdPerson = Make("Toggle_ThirdPerson", c.optionsPanel).AddComponent<Toggle>();
        c.togglePrivacy = Make("Toggle_Privacy", c.optionsPanel).AddComponent<Toggle>();
        // The setter clamps to these bounds only when a value is set, so set Slider_WorldSize 10
        // stores 8; until then the value stays 0 even below minValue.
        c.sliderSensitivity = MakeSlider("Slider_Sensitivity", c.optionsPanel, 1, 5);
        c.sliderWorldSize = MakeSlider("Slider_WorldSize", c.optionsPanel, 2, 8);
        c.sliderTime = MakeSlider("Slider_Time", c.optionsPanel, 0, 1);

        c.newTerrainPanel = Make("NewTerrainPanel", canvas, false);
        c.inputField_TerrainName = Make("InputField_TerrainName", c.newTerrainPanel).AddComponent<InputField>();
        c.dropDown_TerrainType = Make("Dropdown_TerrainType", c.newTerrainPanel).AddComponent<Dropdown>();
        // Both hints start inactive and stay unprinted until turned on.
        c.hint_TerrainName = MakeText("Hint_TerrainName", c.newTerrainPanel, "Give the world a name", false).gameObject;

        c.selectTerrainPanel = Make("SelectTerrainPanel", canvas, false);
        for (int i = 0; i < 3; i++)
        {
            // Fills slots 0 to 2 of an array that UI_Controller holds, so that array must already
            // exist with at least three slots.
            c.text_WorldNames[i] = MakeText("Text_World_" + i, c.selectTerrainPanel);
        }
        c.hint_TerrainDelete = MakeText("Hint_TerrainDelete", c.selectTerrainPanel, "The world in use can't be deleted", false).gameObject;
        c.loadingScreen = Make("LoadingScreen", canvas, false);
        return c;
    }
}
