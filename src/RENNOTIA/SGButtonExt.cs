using UnityEngine.Events;
using UnityEngine.UI;

namespace RENNOTIA
{
    public static class SGButtonExt
    {
        /// <summary>
        /// Adds the callback to the button's clicks; a missing or destroyed button is skipped.
        /// </summary>
        public static void SetCallback(this Button btn, UnityAction callback)
        {
            if (btn)
            {
                btn.onClick.AddListener(callback);
            }
        }
    }
}
