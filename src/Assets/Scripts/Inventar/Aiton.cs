using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Item data used both on world pickups and on inventory slots; Lucinventar copies these fields
/// from one to the other.
/// </summary>
public class Aiton : MonoBehaviour
{
    // Ссылка на PanelDopInventory
    private PanelDopInventory panelDopInventory;

    public string Title; // Название предмета
    public Sprite Icon; // Иконка предмета
    public GameObject Object; // Ссылка на предмет
    public ItemCategory Category; // Категория предмета
    public int Cost; // Цена
    public int Quantity; // Количество

    public string Description; // Описание предмета

    /// <summary>
    /// The first PanelDopInventory found in the scene is used; it must exist before SetItemData is
    /// called.
    /// </summary>
    void Awake()
    {
        // Ищем скрипт PanelDopInventory на сцене
        panelDopInventory = FindObjectOfType<PanelDopInventory>();
    }
    // Подсказка на котрой будет изображён предмет и его характеристики

    public void SetItemData() 
    {
        // Relies on ItemViever's child order: 0 icon Image, 1 title, 2 description, 3 cost, 4
        // quantity. A Cost of 5 shows as "5 монет".
        panelDopInventory.ItemViever.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Icon;
        // Дочерний объект объекта Название
        panelDopInventory.ItemViever.transform.GetChild(1).gameObject.GetComponent<Text>().text = Title;
        // Дочерний объект объекта Описание
        panelDopInventory.ItemViever.transform.GetChild(2).gameObject.GetComponent<Text>().text = Description;
        // Дочерний объект объекта Цена
        panelDopInventory.ItemViever.transform.GetChild(3).gameObject.GetComponent<Text>().text = Cost + " монет";
        // Дочерний объект объекта Количество
        panelDopInventory.ItemViever.transform.GetChild(4).gameObject.GetComponent<Text>().text = Quantity + " шт";
    }

    // Перечисление категорий. Указывается в инспекторе
    public enum ItemCategory
    {
        /// <summary>
        /// Member names are matched as strings against Lucinventar.Current_Category, so renaming
        /// one changes which items its tab shows.
        /// </summary>
        General, // Неважно
        Raw_resources, // Сырые ресурсы
        Ready_resources, // Готовые ресурсы
        Potions, // Зелья
        Weapon_materials, // Оружейные материалы
    }

}
