/*
 * Sets the app language when this component is triggered, provided LocalizationManager has the
 * name in _Language, and then has Localization save it and update the flag display.
 */
using UnityEngine;

namespace I2.Loc
{
    [AddComponentMenu("I2/Localization/SetLanguage Button")]
    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        private void OnClick()
        {
            ApplyLanguage();
        }

        public void ApplyLanguage()
        {
            // An unknown or empty _Language does nothing, so neither the manager nor the saved
            // preference changes.
            if (LocalizationManager.HasLanguage(_Language, true, true, true))
            {
                LocalizationManager.CurrentLanguage = _Language;
                Localization.instance.applyAlanguage(_Language);

            }
        }
    }
}
