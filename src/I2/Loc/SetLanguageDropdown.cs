/*
 * Fills a UI Dropdown on the same GameObject with every language LocalizationManager knows, and
 * shows the current one as selected. Picking an entry sets LocalizationManager.CurrentLanguage and
 * passes the same text to Localization.applyAlanguage, so a Localization instance must already
 * exist in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace I2.Loc
{
    [AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
    public class SetLanguageDropdown : MonoBehaviour
    {
        void OnEnable()
        {
            Dropdown dropdown = GetComponent<Dropdown>();
            if (dropdown == null)
                return;
            
            string CurrLanguage = LocalizationManager.CurrentLanguage;
            // Sources are loaded first if none exist yet, so that GetAllLanguages has entries to
            // return.
            if (LocalizationManager.Sources.Count == 0)
                LocalizationManager.UpdateSources();

            List<string> Languages = LocalizationManager.GetAllLanguages(true);
            dropdown.ClearOptions();
            dropdown.AddOptions(Languages);
            // IndexOf returns -1 when the current language is not in the list.
            dropdown.value = Languages.IndexOf(CurrLanguage);
            // The listener is removed before it is added, so re-enabling the component does not
            // register it twice.
            dropdown.onValueChanged.RemoveListener(OnValueChanged);
            dropdown.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(int index)
        {
            Dropdown dropdown = GetComponent<Dropdown>();

            // A negative index is clamped to the first option.
            if (index < 0)
            {
                index = 0;
                dropdown.value = index;
            }
            
            LocalizationManager.CurrentLanguage = dropdown.options[index].text;
            Localization.instance.applyAlanguage(dropdown.options[index].text);
        }
    }
}
