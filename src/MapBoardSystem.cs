/*
 * Toggles the map board from the MapBoard input. Opening pauses the game with an open sound, and
 * closing resumes it with a close sound. Button handlers switch between the overview and
 * local-area maps and show or hide a scrollable brief, whose text is carried through saved game
 * data. gameArea comes from the game manager's current scene number and picks the local map
 * sprite. Without a player in the scene, the component turns itself off.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapBoardSystem : MonoBehaviour, IInputBinds, IDataPersistance
{
    private MapBoardSystem mapBoardSystem;
    [SerializeField] int gameArea;

    [SerializeField] Sprite[] localMaps;

    [SerializeField] GameObject mapBoard;
    [SerializeField] Image main_map;
    [SerializeField] Image local_map;
    bool mapBoardClosed = false;
    bool localMapOpen = false;

    [SerializeField] GameObject briefObj;
    [SerializeField] TextMeshProUGUI briefText;
    public string allBrief;

    [SerializeField] ScrollRect scrollRect;

    [SerializeField] TextMeshProUGUI buttonText;

    private void Awake()
    {
        // Index 0 is the overview map, and game-area numbers index the local maps, so localMaps
        // must cover every value gameArea can take.
        main_map.sprite = localMaps[0];
    }

    private void Start()
    {
        mapBoardSystem = this;

        gameArea = MasterpieceSingletons.main.gameManager.currentScene;

        if (!MasterpieceSingletons.main.gameManager.playerInScene)
        {
            mapBoardSystem.enabled = false;
        }
        else
        {
            if (mapBoard != null)
            {
                // Because mapBoardClosed starts false, this first call takes the close branch: it
                // hides the board, resumes the game and sets the flag so the next press opens the
                // board.
                MapBoard();
            }
        }
    }

    void MapBoard()
    {
        local_map.sprite = localMaps[gameArea];

        // The board won't open while the game is already paused with the board hidden, but closing
        // still works because the board is active.
        if (MasterpieceSingletons.main.gameManager.gamePaused && !mapBoard.gameObject.activeSelf) return;

        if (!mapBoardClosed)
        {
            // Range with ints excludes the upper bound, so the close sound is 1 or 2, while the
            // open and scroll sounds are 1 to 3.
            MasterpieceSingletons.main.audioManager.Play3D("paper_close" + UnityEngine.Random.Range(1, 3).ToString(), this.transform.position);
            MasterpieceSingletons.main.gameManager.ResumeGame();
        }
        else
        {
            MasterpieceSingletons.main.audioManager.Play3D("paper_open" + UnityEngine.Random.Range(1, 4).ToString(), this.transform.position);
            MasterpieceSingletons.main.gameManager.PauseGame();
        }


        briefText.text = allBrief;

        mapBoard.SetActive(mapBoardClosed);
        mapBoardClosed = !mapBoardClosed;
    }

    /// <summary>
    /// Bound to Pause. It hides the board and brief and sets the flag so the next press opens the
    /// board, but doesn't resume the game.
    /// </summary>
    void TurnOffMapBoard()
    {
        mapBoard.SetActive(false);
        mapBoardClosed = true;
        briefObj.SetActive(false);
    }

    public void SwitchLocalMap()
    {
        if (!localMapOpen)
        {
            localMapOpen = true;
            buttonText.text = "Show Underworld";
        }
        else
        {
            localMapOpen = false;
            buttonText.text = "Show Local Area";
        }

        MasterpieceSingletons.main.audioManager.Play3D("paper_scroll" + UnityEngine.Random.Range(1, 4).ToString(), this.transform.position);

        main_map.enabled = !localMapOpen;
        local_map.enabled = localMapOpen;
    }

    public void OpenBrief()
    {
        if (briefObj.activeSelf)
        {
            briefObj.SetActive(false);
        }
        else
        {
            briefObj.SetActive(true);

            scrollRect.velocity = new Vector2(0f, 1000f);
            scrollRect.verticalNormalizedPosition = 0;
        }

        MasterpieceSingletons.main.audioManager.Play3D("paper_scroll" + UnityEngine.Random.Range(1, 4).ToString(), this.transform.position);
    }

    /// <summary>
    /// Handlers are added and never removed, so each control set must be bound once; a second
    /// binding would toggle the board twice per press and leave it unchanged.
    /// </summary>
    public void RefreshBinds(PlayerControlls c)
    {
        c.UI.MapBoard.started += x => MapBoard();
        c.UI.Pause.started += x => TurnOffMapBoard();
    }

    public void LoadData(GameData data)
    {
        allBrief = data.brief_text;
    }

    public void SaveData(GameData data)
    {
        data.brief_text = allBrief;
    }
}
