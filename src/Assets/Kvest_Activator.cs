/*
 * Opens a quest panel once per component after the first matching NPC dialogue and reveals one
 * quest button inside a scroll view. Each of the three public handlers checks its own NPC name.
 * All of them share one flag, so the first handler to succeed blocks the other two.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kvest_Activator : MonoBehaviour
{
    public GameObject questPanel; // активация квеста

    public ScrollRect scrollView; // ScrollView с кнопками квестов

    /// <summary>
    /// This flag is shared by all three handlers and is never reset here.
    /// </summary>
    private bool hasTalked; // Флаг наличия диалога с NPC

    public int Kvest_Indecs { get; set; } // Индекс квеста

    /// <summary>
    /// The name must match exactly, with the same case, or nothing happens.
    /// </summary>
    public void OnDialogue_Alisia(string npcName)
    {
        if (npcName == "Alisia" && !hasTalked)
        {
            ActivateQuestPanel();
            hasTalked = true;
        }
    }
    public void OnDialogue_Anita(string npcName)
    {
        if (npcName == "Anita" && !hasTalked)
        {
            ActivateQuestPanel();
            hasTalked = true;
        }
    }
    public void OnDialogue_Goblin_test(string npcName)
    {
        if (npcName == "Goblin_test" && !hasTalked)
        {
            ActivateQuestPanel();
            hasTalked = true;
        }
    }

    private void ActivateQuestPanel()
    {
        if (questPanel != null)
        {
            questPanel.SetActive(true); // Активируем панель квестов
            if (scrollView != null)
            {
                // Passing true includes inactive buttons, which the hidden quest buttons are.
                var buttons = scrollView.content.GetComponentsInChildren<Button>(true);
                if (buttons.Length != 0)
                {
                    // Kvest_Indecs must be below buttons.Length. Buttons are ordered by their
                    // position in the hierarchy under content.
                    buttons[Kvest_Indecs].gameObject.SetActive(true);
                }
            }
        }

    }
}
