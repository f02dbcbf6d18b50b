using UnityEngine;

/// <summary>
/// Session-only flags. All are off and empty on construction.
/// </summary>
[System.Serializable]
public class TemporaryData
{
    //Tells if player is changing maps
    public bool mapChange;

    //For setting the Main menu on restart
    public bool setMainMenu;

    public string currently_selected_gd;
   
    public TemporaryData()
    {
        // Stays null until a save slot is selected.
        currently_selected_gd = null;
        mapChange = false;
        setMainMenu = false;
    }

}
