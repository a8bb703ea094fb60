using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;



/// <summary>
/// Binds two sliders to the contrast and the AutoExposure key value of the PostProcessVolume on
/// this object, and stores both in PlayerPrefs.
/// </summary>
public class GrafikaControler : MonoBehaviour
{
    public Slider Brightness_Slider; // Слайдер яркости
    public Slider Contrast_Slider;  // Слайдер контрастности
    public Text BrightnessText;     // Текст для отображения яркости
    public Text ContrastText;       // Текст для отображения контрастности
    public Button SaveButton;       // Кнопка сохранения настроек

    private PostProcessVolume postProcessVolume; // Ссылка на Post Processing Volume
    private ColorGrading colorGrading;      // Эффект управления контрастностью
    private AutoExposure exposure;             // Эффект управления яркостью

    /// <summary>
    /// The effects are looked up before LoadSettings because loading only applies to effects that
    /// were found. Without a volume nothing is loaded and the sliders keep their scene values.
    /// </summary>
    void Start()
    {
        //Ищем Post Process Volume
        postProcessVolume = GetComponent<PostProcessVolume>();

        // Проверяем, что postProcessVolume найден
        if (postProcessVolume != null)
        {
            // Ищем эффекты ColorGrading и AutoExposure в профиле
            postProcessVolume.profile.TryGetSettings(out colorGrading);
            postProcessVolume.profile.TryGetSettings(out exposure);
        }

        // Подписываемся на событие клика по кнопке сохранения
        if (SaveButton != null)
        {
            SaveButton.onClick.AddListener(SaveSettings);
        }

        // Загружаем сохранённые настройки
        LoadSettings();

        // Обновляем текст значений ползунков при запуске
        UpdateTextValues();
    }

    /// <summary>
    /// The sliders are the source of truth: their values go into the effects every frame, so a
    /// value set on an effect elsewhere is overwritten on the next frame. Both sliders must be
    /// assigned once the effects are found.
    /// </summary>
    void Update()
    {
        // Обновляем контрастность в реальном времени
        if (colorGrading != null)
        {
            colorGrading.contrast.value = Contrast_Slider.value; // Управление контрастностью
        }

        // Обновляем яркость в реальном времени
        if (exposure != null)
        {
            // The AutoExposure key value serves as brightness here.
            exposure.keyValue.value = Brightness_Slider.value; // Управление яркостью
        }

        // Обновляем текст значений ползунков
        UpdateTextValues();
    }

    /// <summary>
    /// Values are read from the effects, which match the sliders as of the last Update.
    /// </summary>
    private void SaveSettings()
    {
        // Сохраняем текущие значения ползунков в PlayerPrefs
        if (colorGrading != null)
        {
            PlayerPrefs.SetFloat("Contrast", colorGrading.contrast.value);
        }

        if (exposure != null)
        {
            PlayerPrefs.SetFloat("Brightness", exposure.keyValue.value);
        }

        // Сохраняем изменения в PlayerPrefs
        PlayerPrefs.Save();
        Debug.Log("Settings saved!");
    }

    /// <summary>
    /// The keys must match those used in SaveSettings. The slider is set as well; otherwise the
    /// next Update would write the old slider value back over the loaded one.
    /// </summary>
    private void LoadSettings()
    {
        // Восстанавливаем сохранённые значения ползунков, если они существуют
        if (colorGrading != null && PlayerPrefs.HasKey("Contrast"))
        {
            colorGrading.contrast.value = PlayerPrefs.GetFloat("Contrast");
            Contrast_Slider.value = colorGrading.contrast.value;
        }

        if (exposure != null && PlayerPrefs.HasKey("Brightness"))
        {
            exposure.keyValue.value = PlayerPrefs.GetFloat("Brightness");
            Brightness_Slider.value = exposure.keyValue.value;
        }
    }

    private void UpdateTextValues()
    {
        // Обновляем текст для отображения значений ползунков
        if (BrightnessText != null)
        {
            // F2 keeps two decimals, so 0.456 shows as "Brightness: 0.46".
            BrightnessText.text = $"Brightness: {Brightness_Slider.value:F2}";
        }

        if (ContrastText != null)
        {
            ContrastText.text = $"Contrast: {Contrast_Slider.value:F2}";
        }
    }
}
