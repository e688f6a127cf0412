/*
 * Drives the main-menu side of the game: a coin shop for premium blocks and characters, an options
 * panel, world creation and selection, and a timed coin gift. Awake restores coins, the gift
 * deadline and the IDs of bought items from PlayerPrefs. Start then pushes the saved settings into
 * Global, Engine and the player controller, selects the default block and lists the saved worlds.
 * Shop buttons carry their item index in the third underscore-separated part of their name, and a
 * child named "NeedToBuy" marks an item that is still locked. Choosing a locked item makes it
 * pending, and Purchase later unlocks the pending item that matches the open shop tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using CraftWorld;

public class UI_Controller : MonoBehaviour
{
    //cached
    [Header("Shop")]
    public GameObject m_InfoMenu;
    /// <summary>
    /// Parallel to m_BlocksScroll: each index is one shop tab, and m_OldBlockType picks the active
    /// entry in both arrays and in scrollView.
    /// </summary>
    public Button[] m_BlockTypeButtons;
    public GameObject[] m_BlocksScroll;
    public Sprite m_BtnDefault;
    public Sprite m_BtnClicked;

    [Header("Coins")]
    public Text m_CoinsText;
    public Text m_GiftText;
    public Text m_GiftMenuTimer;
    public Text m_MainmenuGiftTimer;

    [Header("Gameplay")]
    public GameObject mainPanel;
    public GameObject loadingScreen;
    public GameObject btn_Toggle;
    bool bButtonToggleEnabled;

    [Header("Menu")]
    public GameObject menuPanel;
    public GameObject defaultBtn_Block;
    public GameObject defaultBtn_Character;
    public Inventory inventory;
    /// <summary>
    /// Index 1 holds the premium block list and index 2 the character list. Both are searched for a
    /// child named "ScrollableList" that contains the item buttons.
    /// </summary>
    public ScrollRect[] scrollView;
    public float scrollSpeed;

    public GameObject msgBox_ConfirmPurchase;
    public GameObject msgBox_NoEnoughCoins;
    Image lastBtnBlockImage;
    Image lastBtnCharacterImage;
    /// <summary>
    /// Lock object of the premium block last clicked while it was still locked. Purchase hides it
    /// and selects its parent button.
    /// </summary>
    GameObject currentLock;
    GameObject currentCharacterLock;
    /// <summary>
    /// Icon currently shown in the purchase dialog, kept so it can be hidden before the next item's
    /// icon is shown.
    /// </summary>
    GameObject currentPurchaseItemIcon;
    SoundController soundController;

    [Header("Options")]
    public GameObject optionsPanel;
    public Slider sliderSensitivity;
    public Slider sliderWorldSize;
    public Slider sliderTime;

    public Toggle toggleSound;
    public Toggle toggleAutoSave;
    public Toggle toggleFlying;
    public Toggle toggleNotifications;
    public Toggle toggleNaturalRotation;
    public Toggle toggleThirdPerson;
    public Toggle togglePrivacy;

    //'DayNight'
    public DayNightController m_DayNightController;

    [Header("New Terrain")]
    public GameObject newTerrainPanel;
    public GameObject hint_TerrainName;
    public InputField inputField_TerrainName;
    public Dropdown dropDown_TerrainType;

    [Header("Select Terrain")]
    public GameObject selectTerrainPanel;
    public GameObject hint_TerrainDelete;
    /// <summary>
    /// Multiplies the random delay before the next gift. It grows by one each time a gift reward is
    /// credited, so later gifts take longer while this component lives.
    /// </summary>
    int m_GiftCounter = 1;
    int m_Coins;
    int m_GiftedCoins;
    /// <summary>
    /// Moment the next gift becomes available, saved as text under "GiftTakeTime" so the countdown
    /// survives a restart.
    /// </summary>
    DateTime m_GiftAvailableTime;
    //for shop
    int m_OldBlockType;
    int currentBlockIndex;
    int currentCharacterIndex;
    readonly string m_PremiumBlocksSaveID = "PremiumBlocks";
    readonly string m_CharactersSaveID = "Characters";
    /// <summary>
    /// Unlocked item IDs, loaded once in Awake and written back to PlayerPrefs as a comma-separated
    /// string after each purchase.
    /// </summary>
    List<int> m_BoughtBlocks;
    List<int> m_BoughtCharacters;

    #region Initialize Functions
    /// <summary>
    /// Registers itself in Global.uiController and restores coins, gift time and purchases;
    /// UpdateCoins(0, false) here only refreshes the coin label.
    /// </summary>
    void Awake()
    {
        Global.uiController = this;
        m_Coins = PlayerPrefs.GetInt("Coins", 0);
        UpdateCoins(0, false);
        // On first run the gift time is set to now, so the first gift is available at once. The
        // value is written with ToString and read back with Convert.ToDateTime, both using the
        // current culture.
        if (!PlayerPrefs.HasKey("GiftTakeTime"))
        {
            m_GiftAvailableTime = DateTime.Now;
            PlayerPrefs.SetString("GiftTakeTime", m_GiftAvailableTime.ToString());
        }
        else
        {
            m_GiftAvailableTime = Convert.ToDateTime(PlayerPrefs.GetString("GiftTakeTime"));
        }
        StartCoroutine(UpdateGiftTimer());
        //shop
        m_BlockTypeButtons[m_OldBlockType].image.color = Color.green;
        m_BlockTypeButtons[m_OldBlockType].image.sprite = m_BtnDefault;
        m_BlocksScroll[m_OldBlockType].SetActive(true);
        GetBoughtBlocks();
        GetBoughtCharacters();
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
        soundController = GetComponent<SoundController>();
        if (defaultBtn_Block != null)
        {
            // The default block button is highlighted and index 25 becomes the held block,
            // whatever number that button's name carries.
            SetBlock(defaultBtn_Block, 25);
        }
        InitializeSelectableTerrains();
        // Integer Random.Range excludes its upper bound, so the rating check runs 8 to 14 seconds
        // after start.
        Invoke("RateUs", UnityEngine.Random.Range(8, 15));
    }
    /// <summary>
    /// Shows a rating prompt only when UniRate reports one is due, and then through its
    /// network-aware prompt call.
    /// </summary>
    void RateUs()
    {
        if (UniRate.Instance.ShouldPromptForRating())
        {
            UniRate.Instance.PromptIfNetworkAvailable();
        }
    }
    /// <summary>
    /// Each toggle is read with a default (sound, autosave and notifications on; privacy, flying,
    /// natural rotation and third person off), and most values are copied into the system they
    /// control. Privacy and natural rotation are only shown on their toggles here.
    /// </summary>
    void Initialize()
    {
        //audio On
        toggleSound.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioOn", 1));
        Global.bAudioOn = toggleSound.isOn;

        toggleAutoSave.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("AutoSave", 1));
        Engine.bAutoSave = toggleAutoSave.isOn;

        togglePrivacy.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Privacy", 0));

        toggleFlying.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Flying", 0));
        Global.playerController.bCanFly = toggleFlying.isOn;

        toggleNotifications.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Notify", 1));
        Engine.m_CanSendPush = toggleNotifications.isOn;

        toggleNaturalRotation.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("NaturalRotation", 0));

        toggleThirdPerson.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("ThirdPerson", 0));
        Global.playerController.SetCameraMode((toggleThirdPerson.isOn == false) ? PlayerController.CameraMode.FirstPerson : PlayerController.CameraMode.ThirdPerson);
        // The third-person toggle decides whether the natural rotation toggle can be changed, so
        // this follows setting its value.
        ActiveNaturalRotationToggle(toggleThirdPerson);

        //builder sensitivity
        if (!PlayerPrefs.HasKey("Sensitivity"))
        {
            // First run stores the slider midpoint, e.g. a range of 1 to 3 stores 2.
            PlayerPrefs.SetFloat("Sensitivity", (sliderSensitivity.minValue + sliderSensitivity.maxValue) / 2);
        }
        sliderSensitivity.value = PlayerPrefs.GetFloat("Sensitivity");

        //world size
        if (!PlayerPrefs.HasKey("WorldSize"))
        {
            // Only on first run, Engine's spawn distance is clamped into the slider range before
            // being saved, e.g. 12 with a 2-to-8 slider becomes 8. Later runs use the saved value
            // instead.
            if (Engine.EngineInstance.lChunkSpawnDistance < sliderWorldSize.minValue)
            {
                Engine.EngineInstance.lChunkSpawnDistance = (int)sliderWorldSize.minValue;
            }
            else if (Engine.EngineInstance.lChunkSpawnDistance > sliderWorldSize.maxValue)
            {
                Engine.EngineInstance.lChunkSpawnDistance = (int)sliderWorldSize.maxValue;
            }

            PlayerPrefs.SetInt("WorldSize", Engine.EngineInstance.lChunkSpawnDistance);
            
        }

        Engine.ChunkSpawnDistance = PlayerPrefs.GetInt("WorldSize");
        sliderWorldSize.value = PlayerPrefs.GetInt("WorldSize");

        if(!PlayerPrefs.HasKey("SelectedCharacterID"))
        {
            // A name such as "Btn_Character_4" yields "4"; if the parse fails, TryParse leaves 0.
            string[] separated = defaultBtn_Character.name.Split('_');
            int buttonIndex = 0;
            Int32.TryParse(separated[2], out buttonIndex);
            SetCharacter(defaultBtn_Character, (ushort)buttonIndex);
        }
        else
        {
            int buttonIndex = PlayerPrefs.GetInt("SelectedCharacterID");
            // Finds the saved character's button by name under the character list, so the saved ID
            // must match an existing "Btn_Character_" child.
            Transform charactersScroll = scrollView[2].transform.Find("ScrollableList");
            GameObject btn_Character = charactersScroll.Find("Btn_Character_" + buttonIndex).gameObject;
            SetCharacter(btn_Character, (ushort)buttonIndex);
        }
    }
    #endregion
    #region MenuPanel
    /// <summary>
    /// Main panel and menu are always shown as opposites, and each call also requests a native ad.
    /// </summary>
    public void EnableMenu(bool enable)
    {
        mainPanel.SetActive(!enable);
        menuPanel.SetActive(enable);
        AdvertisingSystem.ADShowNative();
    }

    /// <summary>
    /// Parses the block index from the button name; a failed parse selects index 0.
    /// </summary>
    public void ChooseBlock(GameObject btn_Block)
    {
        string[] separated = btn_Block.name.Split('_');
        ushort buttonIndex = 0;
        UInt16.TryParse(separated[2], out buttonIndex);
        SetBlock(btn_Block, buttonIndex);
    }

    /// <summary>
    /// A locked block opens the purchase dialog and becomes the pending block for Purchase; an
    /// unlocked one is selected at once.
    /// </summary>
    public void ChoosePremiumBlock(GameObject btn_Block)
    {
        string[] separated = btn_Block.name.Split('_');
        currentBlockIndex = 0;
        Int32.TryParse(separated[2], out currentBlockIndex);
        currentLock = btn_Block.transform.Find("NeedToBuy").gameObject;

        if (currentLock.activeSelf)
        {
            msgBox_ConfirmPurchase.SetActive(true);
            // Copies the lock's Price label into the dialog's purchase button, which Purchase
            // later reads back as the price.
            msgBox_ConfirmPurchase.transform.Find("Btn_Purchase").Find("Text_Price").GetComponent<Text>().text = currentLock.transform.Find("Price").GetComponent<Text>().text;
            if (currentPurchaseItemIcon != null)
            {
                currentPurchaseItemIcon.SetActive(false);
            }
            currentPurchaseItemIcon = msgBox_ConfirmPurchase.transform.Find("Icons").Find("Icon_" + currentBlockIndex).gameObject;
            currentPurchaseItemIcon.SetActive(true);
        }
        else
        {
            SetBlock(btn_Block, (ushort)currentBlockIndex);
        }
    }

    /// <summary>
    /// Same flow as ChoosePremiumBlock, but for characters, with its own pending index and lock
    /// that Purchase uses when tab 2 is open.
    /// </summary>
    public void ChooseCharacter(GameObject btn_Character)
    {
        string[] separated = btn_Character.name.Split('_');
        currentCharacterIndex = 0;
        Int32.TryParse(separated[2], out currentCharacterIndex);
        currentCharacterLock = btn_Character.transform.Find("NeedToBuy").gameObject;

        if (currentCharacterLock.activeSelf)
        {
            msgBox_ConfirmPurchase.SetActive(true);
            msgBox_ConfirmPurchase.transform.Find("Btn_Purchase").Find("Text_Price").GetComponent<Text>().text = currentCharacterLock.transform.Find("Price").GetComponent<Text>().text;
            if (currentPurchaseItemIcon != null)
            {
                currentPurchaseItemIcon.SetActive(false);
            }
            currentPurchaseItemIcon = msgBox_ConfirmPurchase.transform.Find("Icons").Find("Icon_" + currentCharacterIndex).gameObject;
            currentPurchaseItemIcon.SetActive(true);
        }
        else
        {
            SetCharacter(btn_Character, (ushort)currentCharacterIndex);
        }
    }
    /*for purchase system on shop for selecting blocks.
    uses coins and checks bougth blocks*/
    public void Purchase(Text txt_Price)
    {
        int price = 0;
        Int32.TryParse(txt_Price.text, out price);
        if(price <= m_Coins)
        {
            m_Coins -= price;
            PlayerPrefs.SetInt("Coins", m_Coins);
            UpdateCoins(0, false);

            soundController.PlaySound(1);
            if(m_OldBlockType == 1)
            {
                m_BoughtBlocks.Add(currentBlockIndex);
                SetBoughtBlocks();
                currentLock.SetActive(false);
                SetBlock(currentLock.transform.parent.gameObject, (ushort)currentBlockIndex);
            }
            else if(m_OldBlockType == 2)
            {
                m_BoughtCharacters.Add(currentCharacterIndex);
                SetBoughtCharacters();
                currentCharacterLock.SetActive(false);
                SetCharacter(currentCharacterLock.transform.parent.gameObject, (ushort)currentCharacterIndex);
            }
        }
        else
        {
            // Sound 0 and the "not enough coins" box mark a refused purchase; sound 1 above marks
            // success.
            soundController.PlaySound(0);
            msgBox_NoEnoughCoins.SetActive(true);
        }

    }

    /// <summary>
    /// Makes the block the held block and moves the highlight, so only one block button is
    /// highlighted at a time.
    /// </summary>
    void SetBlock(GameObject btn_Block, ushort index)
    {
        inventory.SetHeldBlock(index);

        if (lastBtnBlockImage != null)
        {
            EnableImage(false, lastBtnBlockImage);
        }
        lastBtnBlockImage = btn_Block.GetComponent<Image>();
        EnableImage(true, lastBtnBlockImage);
    }

    /// <summary>
    /// Same as SetBlock for characters, and also saves SelectedCharacterID, which Initialize reads
    /// on the next start.
    /// </summary>
    void SetCharacter(GameObject btn_Character, ushort index)
    {
        Global.playerController.SetThirdPersonCharacter(index);

        if (lastBtnCharacterImage != null)
        {
            EnableImage(false, lastBtnCharacterImage);
        }
        lastBtnCharacterImage = btn_Character.GetComponent<Image>();
        EnableImage(true, lastBtnCharacterImage);
        PlayerPrefs.SetInt("SelectedCharacterID", index);
    }

    /// <summary>
    /// Highlights by alpha alone, keeping the colour's other channels; a null image is ignored.
    /// </summary>
    void EnableImage(bool enable, Image img)
    {
        if (img == null)
        {
            return;
        }
        Color temp = img.color;
        temp.a = (enable == false) ? 0 : 1;
        img.color = temp;
    }
    #endregion

    /// <summary>
    /// Pressing starts a repeating upward scroll with an immediate first step and stops any
    /// downward one; releasing stops the upward scroll.
    /// </summary>
    public void MoveUp(bool move)
    {
        if (move == true)
        {
            TopBlocks();
            CancelInvoke("BottonBlocks");
        }
        else
        {
            CancelInvoke("TopBlocks");
        }
    }
    /// <summary>
    /// Mirror of MoveUp for downward scrolling.
    /// </summary>
    public void MoveDown(bool move)
    {
        if (move == true)
        {
            BottonBlocks();
            CancelInvoke("TopBlocks");
        }
        else
        {
            CancelInvoke("BottonBlocks");
        }
    }
    /// <summary>
    /// Reschedules itself every fixed time step until cancelled by MoveUp or MoveDown. Each step
    /// adds scrollSpeed times the step to the open tab's scrollbar, e.g. 0.5 × 0.02 = 0.01 per
    /// step, about 0.5 per second.
    /// </summary>
    void TopBlocks()
    {
        //locked
        if (m_OldBlockType == 2)
        {
            return;
        }

        scrollView[m_OldBlockType].verticalScrollbar.value += scrollSpeed * Time.fixedDeltaTime;
        Invoke("TopBlocks", Time.fixedDeltaTime);
    }
    /// <summary>
    /// Mirror of TopBlocks, lowering the scrollbar value each step.
    /// </summary>
    void BottonBlocks()
    {
        //locked
        if (m_OldBlockType == 2)
        {
            return;
        }

        scrollView[m_OldBlockType].verticalScrollbar.value -= scrollSpeed * Time.fixedDeltaTime;
        Invoke("BottonBlocks", Time.fixedDeltaTime);
    }

    public bool GetButtonToggleEnabled()
    {
        return bButtonToggleEnabled;
    }

    /// <summary>
    /// Called with the third-person toggle. When it is on, natural rotation's background, checkmark
    /// (first child of Background) and label are opaque and the toggle is enabled. When it is off
    /// they fade to half alpha and the toggle component is disabled.
    /// </summary>
    public void ActiveNaturalRotationToggle(Toggle toggle)
    {
        if(toggle.isOn)
        {
            Image temp = toggleNaturalRotation.transform.Find("Background").GetComponent<Image>();
            Color color = temp.color;
            color.a = 1;
            temp.color = color;

            temp = toggleNaturalRotation.transform.Find("Background").GetChild(0).GetComponent<Image>();
            color = temp.color;
            color.a = 1;
            temp.color = color;

            Text text = toggleNaturalRotation.transform.Find("Label").GetComponent<Text>();
            color = text.color;
            color.a = 1;
            text.color = color;

            toggleNaturalRotation.enabled = true;
        }
        else
        {
            Image temp = toggleNaturalRotation.transform.Find("Background").GetComponent<Image>();
            Color color = temp.color;
            color.a = 0.5f;
            temp.color = color;

            temp = toggleNaturalRotation.transform.Find("Background").GetChild(0).GetComponent<Image>();
            color = temp.color;
            color.a = 0.5f;
            temp.color = color;

            Text text = toggleNaturalRotation.transform.Find("Label").GetComponent<Text>();
            color = text.color;
            color.a = 0.5f;
            text.color = color;

            toggleNaturalRotation.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing without a button or when the state is unchanged; otherwise it shows or hides
    /// the button image and its first child together.
    /// </summary>
    public void EnableToggle(bool enable)
    {
        if (btn_Toggle == null)
        {
            return;
        }

        if (enable == bButtonToggleEnabled)
        {
            return;
        }

        bButtonToggleEnabled = enable;
        btn_Toggle.GetComponent<Image>().enabled = enable;
        btn_Toggle.transform.GetChild(0).gameObject.SetActive(enable);
    }

    /// <summary>
    /// Copies the current time of day into the slider before the panel changes, so the slider opens
    /// at the live value.
    /// </summary>
    public void EnableOptions(bool enable)
    {
        sliderTime.value = m_DayNightController.currentTimeOfDay;
        optionsPanel.SetActive(enable);
        menuPanel.SetActive(!enable);
        AdvertisingSystem.ADShowNative();
    }
    /// <summary>
    /// Moving the time slider changes the day-night time at once; it is not stored in PlayerPrefs.
    /// </summary>
    public void OnValChange()
    {
        m_DayNightController.currentTimeOfDay = sliderTime.value;
    }
    //saving static and dynamic values to playerPrefs
    public void SaveOptions()
    {
        PlayerPrefs.SetInt("AudioOn", (toggleSound.isOn == false) ? 0 : 1);
        PlayerPrefs.SetInt("AutoSave", (toggleAutoSave.isOn == false) ? 0 : 1);
        PlayerPrefs.SetInt("Flying", (toggleFlying.isOn == false) ? 0 : 1);
        PlayerPrefs.SetInt("Notify", (toggleNotifications.isOn == false) ? 0 : 1);
        PlayerPrefs.SetInt("NaturalRotation", (toggleNaturalRotation.isOn == false) ? 0 : 1);
        PlayerPrefs.SetInt("ThirdPerson", (toggleThirdPerson.isOn == false) ? 0 : 1);
        PlayerPrefs.SetFloat("Sensitivity", sliderSensitivity.value);
        Global.playerController.MultiplySensitivity(sliderSensitivity.value);
        PlayerPrefs.SetInt("WorldSize", (int)sliderWorldSize.value);
        Engine.ChunkSpawnDistance = (int)sliderWorldSize.value;
        EnableOptions(false);
        Invoke("CheckOptions", 1);
    }
    /// <summary>
    /// Re-reads saved settings into both the UI and the live systems. These reads pass no default,
    /// so a missing key reads as 0 (off).
    /// </summary>
    public void CheckOptions()
    {
        toggleSound.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioOn"));
        Global.bAudioOn = toggleSound.isOn;
        toggleAutoSave.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("AutoSave"));
        Engine.bAutoSave = System.Convert.ToBoolean(PlayerPrefs.GetInt("AutoSave"));
        toggleFlying.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Flying"));
        Global.playerController.bCanFly = toggleFlying.isOn;
        toggleNotifications.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Notify"));
        Engine.m_CanSendPush = toggleNotifications.isOn;
        toggleNaturalRotation.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("NaturalRotation"));
        toggleThirdPerson.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("ThirdPerson"));
        Global.playerController.SetCameraMode((toggleThirdPerson.isOn == false) ? PlayerController.CameraMode.FirstPerson : PlayerController.CameraMode.ThirdPerson);
        sliderSensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
        sliderWorldSize.value = PlayerPrefs.GetInt("WorldSize");
    }
    public void OpenURL()
    {

    }

    #region NewTerrainPanel
    /// <summary>
    /// Switches between the menu and the new-world panel, requesting a native ad each time.
    /// </summary>
    public void EnableNewTerrain(bool enable)
    {
        menuPanel.SetActive(!enable);
        newTerrainPanel.SetActive(enable);
        AdvertisingSystem.ADShowNative();
    }

    public void CreateNewTerrain()
    {
        // A blank name restarts the hint by turning it off and on, so it activates again even if
        // already showing.
        if (IsEmptyString(inputField_TerrainName.text) == true)
        {
            hint_TerrainName.SetActive(false);
            hint_TerrainName.SetActive(true);
        }
        else
        {
            // The current world is saved, then the type and name are stored and scene 0 is loaded
            // with load type New.
            Engine.SaveWorldInstant();
            PlayerPrefs.SetInt("TerrainType", dropDown_TerrainType.value);
            Engine.TerrainType = dropDown_TerrainType.value;
            PlayerPrefs.SetString("WorldName", inputField_TerrainName.text);
            Global.loadType = Global.LoadType.New;
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Only space characters count as blank: "   " is empty, but a name made of tabs is not.
    /// </summary>
    bool IsEmptyString(string s)
    {
        if(string.IsNullOrEmpty(s) == true)
        {
            return true;
        }
        for(int i = 0; i < s.Length; i++)
        {
            if(s[i] != ' ')
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region SelectTerrainPanel
    public Text[] text_WorldNames = new Text[3];
    string[] worldNames;
    int currentWorldIndex;
    /// <summary>
    /// Every subfolder of DataPath is a world, and its name is the path minus DataPath and one
    /// separator, e.g. "/data/Castle" gives "Castle". The loaded world is centred if found;
    /// otherwise the labels keep their previous text.
    /// </summary>
    void InitializeSelectableTerrains()
    {
        if (Directory.Exists(Engine.DataPath) == false)
        {
            Directory.CreateDirectory(Engine.DataPath);
        }

        string[] temp = Directory.GetDirectories(Engine.DataPath);
        worldNames = new string[temp.Length];
        for (int i = 0; i < worldNames.Length; i++)
        {
            worldNames[i] = temp[i].Substring(Engine.DataPath.Length + 1);
        }

        for (int i = 0; i < worldNames.Length; i++)
        {
            if (worldNames[i] == Engine.WorldName)
            {
                currentWorldIndex = i;
                SelectCurrentWorld();
            }
        }
    }

    /// <summary>
    /// Fills the three-slot carousel as previous, current and next, blanking slots past either end,
    /// e.g. worlds [A, B, C] at index 0 show "", "A", "B".
    /// </summary>
    void SelectCurrentWorld()
    {
        if (currentWorldIndex > 0)
        {
            text_WorldNames[0].text = worldNames[currentWorldIndex - 1];
        }
        else
        {
            text_WorldNames[0].text = string.Empty;
        }

        text_WorldNames[1].text = worldNames[currentWorldIndex];

        if (currentWorldIndex < worldNames.Length - 1)
        {
            text_WorldNames[2].text = worldNames[currentWorldIndex + 1];
        }
        else
        {
            text_WorldNames[2].text = string.Empty;
        }
    }

    /// <summary>
    /// Steps back one world, staying at the first.
    /// </summary>
    public void SelectPreviousWorld()
    {
        currentWorldIndex--;
        if (currentWorldIndex < 0)
        {
            currentWorldIndex = 0;
        }
        SelectCurrentWorld();
    }

    /// <summary>
    /// Steps forward one world, staying at the last.
    /// </summary>
    public void SelectNextWorld()
    {
        currentWorldIndex++;
        if (currentWorldIndex > worldNames.Length - 1)
        {
            currentWorldIndex = worldNames.Length - 1;
        }
        SelectCurrentWorld();
    }

    /// <summary>
    /// The list is rebuilt each time the panel opens, so worlds created or deleted since then
    /// appear correctly.
    /// </summary>
    public void EnableSelectTerrain(bool enable)
    {
        selectTerrainPanel.SetActive(enable);
        menuPanel.SetActive(!enable);
        if (enable == true)
        {
            InitializeSelectableTerrains();
        }
    }

    /// <summary>
    /// Loads the world named in the centre slot after saving the current one, using load type
    /// Existed.
    /// </summary>
    public void LoadSelectedWorld()
    {
        Engine.SaveWorldInstant();
        PlayerPrefs.SetString("WorldName", text_WorldNames[1].text);
        Global.loadType = Global.LoadType.Existed;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The loaded world cannot be deleted and shows a hint instead. Any other centred world's
    /// folder is removed recursively and the list rebuilt.
    /// </summary>
    public void DeleteSelectedWorld()
    {
        if (text_WorldNames[1].text == Engine.WorldName)
        {
            hint_TerrainDelete.SetActive(false);
            hint_TerrainDelete.SetActive(true);
        }
        else
        {
            Directory.Delete(Engine.DataPath + "/" + text_WorldNames[1].text, true);
            InitializeSelectableTerrains();
        }
    }
    #endregion

    /// <summary>
    /// With true, a new gift of 10 to 19 coins is rolled and the next deadline set; the coins are
    /// not credited in this branch. With false, the last roll is doubled and credited through
    /// GetGiftRerawd.
    /// </summary>
    public void GetGift(bool canDaouble)
    {
        if (canDaouble)
        {
            m_GiftedCoins = UnityEngine.Random.Range(10, 20);
            // The delay is 5 to 9 minutes times m_GiftCounter, e.g. a roll of 7 with counter 2
            // gives 14 minutes.
            int minute = UnityEngine.Random.Range(5, 10) * m_GiftCounter;
            m_GiftMenuTimer.text = "下一个礼包在 " + minute + " 分钟后";
            m_GiftAvailableTime = DateTime.Now.AddMinutes(minute);
            PlayerPrefs.SetString("GiftTakeTime", m_GiftAvailableTime.ToString());

            // Disables and fades the main-menu gift button and restarts the countdown that later
            // re-enables it.
            m_MainmenuGiftTimer.transform.parent.GetComponent<Button>().interactable = false;
            m_MainmenuGiftTimer.transform.parent.GetChild(0).GetComponent<Image>().color = new Color(256, 256, 256, 0.5f);
            m_MainmenuGiftTimer.transform.parent.GetChild(0).GetComponent<Animator>().Play("Gift_Idle");
            StartCoroutine(UpdateGiftTimer());
        }
        else
        {
            m_GiftMenuTimer.transform.parent.GetChild(3).GetComponent<Button>().interactable = false;
            m_GiftMenuTimer.transform.parent.GetChild(3).GetChild(1).GetComponent<Animator>().Play("Stop");
            // Doubles the rolled amount before crediting, e.g. 15 becomes 30.
            m_GiftedCoins *= 2;
            GetGiftRerawd();
        }

        // The message shows the amount after any doubling.
        m_GiftText.text = "你赢得了 <color=yellow>" + m_GiftedCoins + " 金币</color>";
        AdvertisingSystem.ADShowNative();
    }
    /// <summary>
    /// Passes the ID to the rewarded-ad system as a string.
    /// </summary>
    public void ShowVideoAds(int _ID)
    {
        AdvertisingSystem.ADShowAward(_ID + "");
    }

    public void LoadLoadingScene()
    {
        SceneManager.LoadScene("Loading");
    }
    /*after video ads launcher reward_call_back*/
    public void Coins_CallBack(string id)
    {
        if (id == "0")
        {
            Global.uiController.GetGift(false);
            Debug.Log("双倍奖励");
        }
        else
        {
            Global.uiController.UpdateCoins(10, true);
            Debug.Log("领取奖励");
        }
    }
    /*updating coins and ui coins text*/
    public void UpdateCoins(int _Reward, bool ShouldAdd)
    {
        if (ShouldAdd)
        {
            m_Coins += _Reward;
            PlayerPrefs.SetInt("Coins", m_Coins);
        }
        m_CoinsText.text = m_Coins.ToString();
    }
    /*coins gift timer*/
    private IEnumerator UpdateGiftTimer()
    {
        TimeSpan dif = m_GiftAvailableTime.Subtract(DateTime.Now);
        // Once the deadline has passed, the gift button is enabled, the label cleared and the gift
        // animation played, ending the countdown.
        if (dif.TotalSeconds <= 0)
        {
            m_MainmenuGiftTimer.transform.parent.GetComponent<Button>().interactable = true;
            m_MainmenuGiftTimer.transform.parent.GetChild(0).GetComponent<Image>().color = Color.white;
            m_MainmenuGiftTimer.text = string.Empty;
            m_MainmenuGiftTimer.transform.parent.GetChild(0).GetComponent<Animator>().Play("Gift");

            yield break;
        }
        m_MainmenuGiftTimer.transform.parent.GetChild(0).GetComponent<Animator>().Play("Gift_Idle");
        m_MainmenuGiftTimer.text = Math.Ceiling(dif.TotalMinutes) + " Min";
        yield return new WaitForSeconds(1f);
        // Reschedules itself once per second instead of looping. It stops only when the available
        // time has passed or the app pauses.
        StartCoroutine(UpdateGiftTimer());
    }
    /*when you player rereive coins*/
    public void GetGiftRerawd()
    {
        m_GiftCounter++;
        m_GiftMenuTimer.transform.parent.GetChild(3).GetComponent<Button>().interactable = true;
        m_GiftMenuTimer.transform.parent.GetChild(3).GetChild(1).GetComponent<Animator>().Play("FreeCoins");
        UpdateCoins(m_GiftedCoins, true);
    }
    /*gift timer stops when app pause*/
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Each tick starts the timer anew, so only stopping all of them halts the chain.
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(UpdateGiftTimer());
        }
    }
    /*just double checking to see infogame*/
    public void SetInfo()
    {
        int info = PlayerPrefs.GetInt("Info", 0);
        PlayerPrefs.SetInt("Info", (info == 0) ? 1 : 0);
    }

    /*After Select block type structures like sand blocks, flower blocks opens up and player can choose his block*/
    public void SelectBlockType(int _ID)
    {
        if (PlayerPrefs.GetInt("Info", 0) == 0 && _ID == 1)
        {
            m_InfoMenu.SetActive(true);
        }
        m_BlockTypeButtons[m_OldBlockType].image.color = Color.white;
        m_BlockTypeButtons[m_OldBlockType].image.sprite = m_BtnDefault;
        m_BlocksScroll[m_OldBlockType].SetActive(false);
        m_BlocksScroll[_ID].SetActive(true);
        m_BlockTypeButtons[_ID].image.color = Color.green;
        m_BlockTypeButtons[_ID].image.sprite = m_BtnClicked;
        m_OldBlockType = _ID;
        AdvertisingSystem.ADShowCpVideoAd();
    }
    /*for select characters, buy blocks, this method gets a 
     string from playerPrefs and splits blocks ids 
     with "," from bought blocks. then sets true or false
     to shop ui elements*/
    void GetBoughtBlocks()
    {
        if (!PlayerPrefs.HasKey(m_PremiumBlocksSaveID))
        {
            PlayerPrefs.SetString(m_PremiumBlocksSaveID, string.Empty);
        }

        string boughtBlocksString = PlayerPrefs.GetString(m_PremiumBlocksSaveID);
        m_BoughtBlocks = new List<int>();
        if(boughtBlocksString.Length == 0)
        {
            return;
        }

        string[] boughtBlocksIDs = boughtBlocksString.Split(',');
        Transform blocksScroll = scrollView[1].transform.Find("ScrollableList");

        foreach (string item in boughtBlocksIDs)
        {
            int id = -1;
            Int32.TryParse(item, out id);
            if (id > 0)
            {
                m_BoughtBlocks.Add(id);
                Transform tfBlock = blocksScroll.Find("Btn_Block_" + item);
                if (tfBlock != null)
                {
                    tfBlock.Find("NeedToBuy").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Writes every ID followed by a comma, e.g. [3, 7] becomes "3,7,", which GetBoughtBlocks reads
    /// back.
    /// </summary>
    void SetBoughtBlocks()
    {
        string blocksString = string.Empty;
        foreach (var item in m_BoughtBlocks)
        {
            blocksString = blocksString + item + ",";
        }
        PlayerPrefs.SetString(m_PremiumBlocksSaveID, blocksString);
    }

    /// <summary>
    /// Character version of GetBoughtBlocks, using the character list and "Btn_Character_" buttons.
    /// </summary>
    void GetBoughtCharacters()
    {
        if (!PlayerPrefs.HasKey(m_CharactersSaveID))
        {
            PlayerPrefs.SetString(m_CharactersSaveID, string.Empty);
        }

        string boughtCharactersString = PlayerPrefs.GetString(m_CharactersSaveID);
        m_BoughtCharacters = new List<int>();
        if (boughtCharactersString.Length == 0)
        {
            return;
        }

        string[] boughtCharactersIDs = boughtCharactersString.Split(',');
        Transform charactersScroll = scrollView[2].transform.Find("ScrollableList");

        foreach (string item in boughtCharactersIDs)
        {
            int id = -1;
            // Same format as the block list. Entries that are empty or not numbers leave id at 0
            // and are skipped.
            Int32.TryParse(item, out id);
            if (id > 0)
            {
                m_BoughtCharacters.Add(id);
                Transform tfCharacter = charactersScroll.Find("Btn_Character_" + item);
                if (tfCharacter != null)
                {
                    tfCharacter.Find("NeedToBuy").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Character version of SetBoughtBlocks.
    /// </summary>
    void SetBoughtCharacters()
    {
        string charactersString = string.Empty;
        foreach (var item in m_BoughtCharacters)
        {
            charactersString = charactersString + item + ",";
        }
        PlayerPrefs.SetString(m_CharactersSaveID, charactersString);
    }
}
