using UnityEngine;
using UnityEngine.SceneManagement;

public class Setting_Manager_Script : MonoBehaviour
{
    public GameObject Settings_Panel_Geme;
    public GameObject Settings_Seve_Geme;
    public GameObject Settings_Settings_Geme;
    public GameObject PanelDop_Inventory;
    public GameObject inventory;
    public GameObject Quest_Panel;
    // Кнопка назад в меню
    public void Go_Menu()
    {
        SceneManager.LoadScene("New_Menu");
    }
    // Закрываем игру
    public void Exit_Game()
    {
        // The running editor ignores Application.Quit; it takes effect only in a built player.
        Application.Quit();
    }
    // Открытие и закрытие любой панели
    public void TogglePanel(GameObject panel)
    {
        // The toggle reads activeSelf, the object's own flag, not whether a parent hides it.
        panel.SetActive(!panel.activeSelf);
    }
    // Активация панели настроек
    public void SettingActivator()
    {
        // Активация и деактивация панели настроек
        TogglePanel(Settings_Panel_Geme);
    }
    // Скрытие вложенных панелей настроек
    public void SettingSeve_Settings()
    {
        Settings_Seve_Geme.SetActive(false);
        Settings_Settings_Geme.SetActive(false);
    }

    private void Update()
    {
        // Отрисовка панели при нажатии ESC
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SettingActivator();
            // Escape closes both sub-panels every time, so the settings panel reopens on its top
            // level.
            SettingSeve_Settings();
        }
        // открытие/закрытие панели квеста
        if (Input.GetKeyDown(KeyCode.C))
        {
            Quest_Panel.SetActive(!Quest_Panel.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            // Both branches hide PanelDop_Inventory, so the item detail panel starts closed
            // whenever the inventory opens or closes.
            if (inventory.activeSelf)
            {
                inventory.SetActive(false);
                PanelDop_Inventory.SetActive(false);
            }
            else
            {
                inventory.SetActive(true);
                PanelDop_Inventory.SetActive(false);
            }
        }
    }
}
