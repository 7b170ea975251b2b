// Stand-in for the brawler game's screens and message feed (RCG, RCG.UI, RCG.UI.Screens,
// RCG.UI.Screens.Widgets): the screen manager, the game screen, and the notification list with its slots.
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using Tools.BinaryRollback;
using UnityEngine;

namespace RCG
{
    public class Data_HonkrMessage
    {
        public enum IconToShow { Ribbon }
    }
}

namespace RCG.UI
{
    public class ScreenManager : MonoBehaviour
    {
        public static ScreenManager instance;

        public T Find<T>(bool includeInactive) where T : MonoBehaviour
        {
            return FindObjectsOfType<T>().FirstOrDefault(s => includeInactive || s.gameObject.activeSelf);
        }
    }

    public static class LayoutExtensions
    {
        /// <summary>Refits the layout to its content; the stand-in draws nothing, so there is nothing to refit.</summary>
        public static void RefreshLayoutFitter(this RectTransform rectTransform)
        {
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }
    }
}

namespace RCG.UI.Screens
{
    public class UI_Game : MonoBehaviour
    {
        public void PlaySFX(string sound)
        {
            Console.WriteLine("[brawler] sound " + sound);
        }
    }
}

namespace RCG.UI.Screens.Widgets
{
    /// <summary>The feed: a ring of notification slots, the most recent one, and how many are visible.</summary>
    public class UI_HonkrList : MonoBehaviour
    {
        internal byte m_visibleNotifications;
        internal UI_HonkrNotification[] m_honkrNotifications;
        internal int m_mostRecentNoficationIndex;
        internal SimulationIteration m_lastIteration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSimulation(SimulationIteration iteration)
        {
            m_lastIteration = iteration;
        }
    }

    public class UI_HonkrNotification : MonoBehaviour
    {
        internal bool m_isHiding;
        internal int m_honkrNotificationNameHash;
        internal GameObject m_startButtonPrompt;
        internal TextMeshProUGUI m_text;
        internal TextMeshProUGUI m_characterNameText;

        public void Hide()
        {
            m_isHiding = true;
            gameObject.SetActive(false);
        }

        public void SetOpacity(float opacity)
        {
            m_text.alpha = opacity;
            m_characterNameText.alpha = opacity;
        }

        /// <summary>Grows the slot from its current height to the given one, a quarter per step.</summary>
        IEnumerator ScaleCoroutine(float height)
        {
            Console.WriteLine("[brawler] notification: " + m_characterNameText.text + ": " + m_text.text);
            RectTransform rectTransform = GetComponent<RectTransform>();
            float from = rectTransform.rect.height;
            for (int i = 1; i <= 4; i++)
            {
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, from + (height - from) * i / 4f);
                yield return null;
            }
        }
    }
}
