/*
 * Builds the save-slot list from every stored profile, newest first, and handles picking, saving,
 * loading and deleting slots. isLoadingGame chooses between load mode, which selects a profile and
 * loads its scene through the temp-file path, and save mode, which writes the current scene into
 * the picked slot or a new one. Each action ends by rebuilding the list with ActivateMenu, which
 * clears the picked slot and resets the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;




public class SaveSlotsMenu : MonoBehaviour {
    
    private SaveSlot[] saveSlots;

    [SerializeField] private bool isLoadingGame = false;

    [SerializeField] private ConfirmationPopupMenu confirmationPopup;
    [SerializeField] private Button menuButton;
    [SerializeField] private Button deleteButton;
    [SerializeField] private SaveSlot pickedSlot;
    [SerializeField] private Transform menuContent;
    [SerializeField] private GameObject saveSlotPrefab;

    private bool savingToNewSaveSlot = false;

    private System.Collections.Generic.List<SaveSlot> activeSlots;


    private void OnEnable() {
        ActivateMenu();
    }

    public void ActivateMenu() {
        activeSlots = new System.Collections.Generic.List<SaveSlot>();
        this.savingToNewSaveSlot = false;
        
        
        Dictionary<string, GameData> profilesGameData = MasterpieceSingletons.main.dataPersistanceManager.GetAllProfilesGameData();

        foreach(Transform child in menuContent) {
            if(child.GetComponent<SaveSlot>() != null) {
                // Hidden now, as Destroy waits for the frame's end, so the slots listed below are only the new ones.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
        }

        System.Collections.Generic.List<GameData> datas = new System.Collections.Generic.List<GameData>();

        foreach (GameData d in profilesGameData.Values) {
            datas.Add(d);
        }

        // Sorts descending by lastUpdated, so the most recently saved profile is listed first.
        datas.Sort(delegate (GameData s1, GameData s2) {
            return s2.lastUpdated.CompareTo(s1.lastUpdated);
        });
        

        for(int i = 0; i < datas.Count; i++) {
            CreateNewSaveSlot(null, datas, i);
        }
        // Only active children are found, which excludes the slots hidden above.
        saveSlots = this.GetComponentsInChildren<SaveSlot>();

        foreach(SaveSlot s in saveSlots) {
            activeSlots.Add(s);
        }

        this.pickedSlot = null;
        SetUpButtons();
    }

    public void SettingProfileId(SaveSlot ss) {
        this.savingToNewSaveSlot = false;
        this.pickedSlot = ss;
        SetUpButtons();
    }

    public void SaveSlotPick() {
        
        // Slots are made non-clickable while the pick is processed; the rebuild in ActivateMenu
        // replaces them.
        SlotButtonsActive(false);
        SetUpButtons();


        if (savingToNewSaveSlot) { // saving to a new lot
            // With savingToNewSaveSlot still true, CreateNewSaveSlot takes its new-save branch and
            // saves to a fresh GUID profile.
            CreateNewSaveSlot(MasterpieceSingletons.main.dataPersistanceManager.GetCurrentGameData(), null, -1);
            savingToNewSaveSlot = false;
            ActivateMenu();

        }
        else {
            // change saving id for DataPersistanceManager so it saves to the correct file
            MasterpieceSingletons.main.dataPersistanceManager.ChangeSelectedProfileId(this.pickedSlot.GetProfileId());
            if (isLoadingGame) {
                // Writing the temp file before the scene change lets the next scene load the
                // selected profile.
                MasterpieceSingletons.main.dataPersistanceManager.SaveDataToTemp();
                MasterpieceSingletons.main.gameManager.LoadScene(pickedSlot.sceneName); // will load the data when the scene loads (its a data persistance obj and will implement iDataPersistance)
            }
            else {
                // Every listed slot is an existing save, so overwriting it asks for confirmation
                // first; both answers rebuild the list.
                if (activeSlots.Contains(pickedSlot)) {
                    confirmationPopup.ActivateMenu("Do you wish to overwrite the existing save game?", delegate {
                        MasterpieceSingletons.main.dataPersistanceManager.SaveToSpecificSlot(pickedSlot.GetProfileId());
                        ActivateMenu();
                    }, delegate {
                        this.ActivateMenu();

                    });

                }
                else {
                    MasterpieceSingletons.main.dataPersistanceManager.SaveToSpecificSlot(pickedSlot.GetProfileId());
                    ActivateMenu();
                }

            }
        }
    }

    public void ClickToCreateNewSave() {
        this.savingToNewSaveSlot = true;
        SetUpButtons();
    }

    private void CreateNewSaveSlot(GameData gameData, System.Collections.Generic.List<GameData> gameDatas, int index){

        SaveSlot ss = Instantiate(saveSlotPrefab, menuContent).GetComponent<SaveSlot>();

        // Without new-save mode the slot only shows data: the single gameData if no list is given,
        // else the list entry at index.
        if (!savingToNewSaveSlot) {
            if (gameDatas == null) { // need to save to slot
                ss?.SetData(gameData);
            }
            else {
                if (gameData == null) {
                    ss?.SetData(gameDatas[index]);
                }
            }
        }
        else {
            
            // A null slot id makes the manager save under a new GUID, whose data the slot then
            // shows and which becomes the picked slot.
            MasterpieceSingletons.main.dataPersistanceManager.SaveToSpecificSlot(null);
            ss?.SetData(MasterpieceSingletons.main.dataPersistanceManager.GetCurrentGameData());
            SettingProfileId(ss);

            this.pickedSlot = ss;
        }    
        

        

    }

    public void OnDeleteClick() {
        confirmationPopup.ActivateMenu("Do you wish to delete this save game permanently?", 
            delegate {
                // After deletion the list is rebuilt and the menu's data-dependent buttons are
                // updated, because no saves may be left.
                MasterpieceSingletons.main.dataPersistanceManager.DeleteProfileData(pickedSlot.GetProfileId());
                this.ActivateMenu();
                MasterpieceSingletons.main.uIElements.menuStateMachine.DisableButtonsDependingOnData();
            },
            delegate {
                this.ActivateMenu();
            });
        
    }

    private void SlotButtonsActive(bool active) {
        foreach (SaveSlot ss in saveSlots) {
            // The null check skips slots destroyed since the last rebuild.
            ss?.SetInteractable(active);
        }
    }

    private void SetUpButtons() {
        // The menu button is usable once a slot is picked or new-save mode is on; delete needs a picked slot.
        if (pickedSlot != null || this.savingToNewSaveSlot) {
            menuButton.interactable = true;
            menuButton.image.color = Color.black;
            deleteButton.interactable = pickedSlot != null;
        }
        else if(pickedSlot == null) {
            menuButton.interactable = false;
            menuButton.image.color = Color.gray;
            deleteButton.interactable = false;
        }
    }
}
