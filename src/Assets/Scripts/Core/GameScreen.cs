using UnityEngine;

public class GameScreen : MonoBehaviour
{
    public static GameScreen instance;
    public GameObject gameUI;
    public UILabel toolLabel;
    public GameObject deathMenu;
    public UILabel deathLabel;
    public GameObject recieveDrawingPopup;
    public UILabel recieveDrawingLabel;

    private void Awake()
    {
        instance = this;
    }

    public void HideGameUI()
    {
        gameUI.SetActive(false);
    }

    // The game UI with the selected tool, the death menu gone
    public void RefreshGameUI()
    {
        deathMenu.SetActive(false);
        gameUI.SetActive(true);
        toolLabel.text = SaveGameManager.instance.saveData.selectedTool.ToString();
    }

    public void ShowDeathMenu(DamageSource damageSource)
    {
        deathLabel.text = damageSource.ToString();
        deathMenu.SetActive(true);
    }

    // Adds the drawing to the save, a secret one to the collected ones too, and selects it if asked
    public void ShowRecieveDrawing(DrawingData data, bool secret, bool select)
    {
        SaveData saveData = SaveGameManager.instance.saveData;
        saveData.drawings.Add(data);
        if (secret)
        {
            saveData.collectedSecretStickmen.Add(data.name);
        }
        if (select)
        {
            saveData.selectedDrawings[data.type] = data.name;
        }
        SaveGameManager.instance.SaveGameData();

        recieveDrawingLabel.text = data.name;
        recieveDrawingPopup.SetActive(true);
    }
}
