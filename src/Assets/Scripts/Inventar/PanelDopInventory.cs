using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Holds the tooltip object that Aiton.SetItemData fills by child index.
/// </summary>
public class PanelDopInventory : MonoBehaviour
{
    public GameObject ItemViever; // Подсказки при наведении на обьект
}
