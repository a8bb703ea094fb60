using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Picks up Aiton items hit by a ray from StartRay, merges them by Title into All_Items, and
/// filters the inventory slots by category.
/// </summary>
public class Lucinventar : MonoBehaviour
{
    [SerializeField]
    private GameObject RayObjectText; // Текстовый обьект с названием предмета под лучом
    [SerializeField]
    private Transform StartRay; // точка отправки Луча
    [SerializeField]
    private Button ProtoInventar; // Префаб и шаблон обьекта в инвентаре
    [SerializeField]
    private GameObject Inventory; // Слот инвентаря обьектов        
    private Button NewItem; // Новый обьект в инвентаре
    /// <summary>
    /// Holds the slot copies, not the world items, which are destroyed on pickup.
    /// </summary>
    public List<Aiton> All_Items = new List<Aiton>(); // Список добавленных обьектов в инвентарь
    public Aiton  RemoverItem; // Удаление обьекта
    
    public string Current_Category { get; set;} // Текущая категория

    /// <summary>
    /// Compares the enum name with Current_Category, for example "Potions". "General" here shows
    /// only General items, unlike SelectAllCategory.
    /// </summary>
    public void SelectCategoru()
    {
        foreach(Aiton item in All_Items)
        {
            item.gameObject.SetActive(item.Category.ToString() == Current_Category);
        }
    }

    public void SelectAllCategory()
    {
        Current_Category = "General";
        foreach(Aiton item in All_Items)
        {
            item.gameObject.SetActive(true); // Отображаемые пунты на всех вкладках
        }
    }
    // Направление луча: (StartRay.forward + Vector3.down) * 3f
    void Update()
    {

        
        // Проверка подбора предмета
        if (Physics.Raycast(StartRay.position, (StartRay.forward + Vector3.down) * 3f, out RaycastHit hit))
        {
            // No maxDistance is passed, so the cast is unbounded; the factor 3 only sets the drawn
            // ray length, about 4.24 units when forward is level. Only an object named exactly
            // "Terrain" clears the label. A miss or a hit on another non-item object leaves the
            // last name shown.
            if (hit.collider.gameObject.name != "Terrain")
            {
                // Получение компонента Aiton с объекта, в который попал луч,
                //где hit.collider.gameObject - это объект, в который попал луч
           
                Aiton NewAiton = hit.collider.gameObject.GetComponent<Aiton>();
                    if (NewAiton != null)
                    {
                        // Получение компонента Text с объекта RayObjectText
                        Text TextInventor = RayObjectText.GetComponent<Text>();
                        if (TextInventor != null)
                        {
                            TextInventor.text = hit.collider.gameObject.name;
                        }
                        // Подбор объекта и помещение его в инвентарь
                        if (Input.GetKeyDown(KeyCode.F))
                        {
                            // Singl counts the entries with the same Title, and each of them gets
                            // the picked-up Quantity: a slot holding 2 plus a pickup of 3 gives 5.
                            // A new slot is made only when none matched.
                            int Singl = 0;
                            foreach (Aiton newquant in All_Items)
                            {
                                if (hit.collider.gameObject.GetComponent<Aiton>().Title == newquant.Title)
                                {
                                    Singl++;
                                    newquant.Quantity += hit.collider.gameObject.GetComponent<Aiton>().Quantity;
                                }
                            }
                            if (Singl == 0)
                            {
                                // Создание нового объекта в инвентаре
                                NewItem = Instantiate(ProtoInventar);
                                // Установка родителя для нового объекта
                                NewItem.transform.SetParent(Inventory.transform, false);
                                // Установка изображения для кнопки
                                Image image = NewItem.GetComponent<Image>();
                                if (image != null)
                                {
                                    image.sprite = NewAiton.Icon;
                                }
                                // Установка характеристик подобранного объекта
                                Aiton item = NewItem.GetComponent<Aiton>();
                                // The fields are copied because the world item is destroyed right
                                // after.
                                if (item != null)
                                {
                                    item.Icon = NewAiton.Icon;
                                    item.Title = NewAiton.Title;
                                    item.Description = NewAiton.Description;
                                    item.Cost = NewAiton.Cost;
                                    item.Category = NewAiton.Category;
                                    item.Quantity = NewAiton.Quantity;
                                    item.Object = NewAiton.Object;
                                }
                                // Добавление объекта в список всех объектов
                                All_Items.Add(item);
                            }
                            // Уничтожение объекта после подбора
                            Destroy(hit.collider.gameObject);
                        }
                    }

            }
            else
            {

                // Элемент ИНТЕРФЕЙС очищение текста при не наличии предмета ИНВЕНТАРЬ
                    Text TextInventor = RayObjectText.GetComponent<Text>();
                    if (TextInventor != null)
                    {
                        TextInventor.text = "";
                    }
            }
        }
        
        // Выход луча от игрока и его направление
        Debug.DrawRay(StartRay.position, (StartRay.forward + Vector3.down) * 3f, Color.green);
    }

    // Метод для выбрасывания предмета
    public void RemoveItem() 
    {
        // Only the list entry is removed; the slot object stays. Removing an item that is not in
        // the list does nothing.
        All_Items.Remove(RemoverItem);
    }
}
