/*
 * Shows queued effect messages in the game's notification list. A Harmony prefix on
 * UI_HonkrList.UpdateSimulation takes at most one (name, text) pair from Base.msgs per call,
 * oldest first, writes it into the next ring slot and replays that slot's reveal through
 * reflection helpers on Base. It always returns true, so the game's own update runs afterwards,
 * and each call also sets Base.ingame to 8.
 */
using HarmonyLib;
using MelonLoader;
using RCG;
using RCG.UI;
using RCG.UI.Screens;
using RCG.UI.Screens.Widgets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TestEffectPack;
using Tools.BinaryRollback;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[HarmonyPatch(typeof(UI_HonkrList), "UpdateSimulation")]
internal class PatchB
{
    /// <summary>
    /// The triple-underscore parameters are private fields of the list injected by Harmony; the ref
    /// ones write back into the instance.
    /// </summary>
    public static bool Prefix(UI_HonkrList __instance, SimulationIteration iteration, ref byte ___m_visibleNotifications, UI_HonkrNotification[] ___m_honkrNotifications, ref int ___m_mostRecentNoficationIndex)
    {
        Base.ingame = 8;
        try
        {
            if(Base.msgs.Count > 0)
            {
                (string, string) pair = Base.msgs.First();
                // Removing the pair before any display work means a message that fails further
                // down is dropped, not retried.
                Base.msgs.RemoveAt(0);
                // Counts the new notice but caps the count at one below the slot total, for
                // example 3 with 4 slots.
                ___m_visibleNotifications = (byte)Mathf.Min(___m_visibleNotifications + 1, ___m_honkrNotifications.Length - 1);
                ScreenManager.instance.Find<UI_Game>(false).PlaySFX("honkr_notification");
                // This is the oldest slot, hidden to keep at most Length - 1 visible. For example,
                // with 4 slots and the most recent at 3, oldest is 1; the index then advances to 0,
                // and slot 0 gets the new message.
                int oldest = (___m_mostRecentNoficationIndex + 2) % ___m_honkrNotifications.Length;
                if (___m_honkrNotifications[oldest].gameObject.activeSelf)
                {
                    ___m_honkrNotifications[oldest].Hide();
                }
                ___m_mostRecentNoficationIndex = (___m_mostRecentNoficationIndex + 1) % ___m_honkrNotifications.Length;
                UI_HonkrNotification notification = ___m_honkrNotifications[___m_mostRecentNoficationIndex];
                Base.setProperty(notification, "m_isHiding", false);
                Base.setProperty(notification, "m_honkrNotificationNameHash", 0);
                GameObject startButtonPrompt = (GameObject)Base.getProperty(notification, "m_startButtonPrompt");
                startButtonPrompt.SetActive(false);
                Data_HonkrMessage.IconToShow honkrMessageToShow = Data_HonkrMessage.IconToShow.Ribbon;
                var text = (TextMeshProUGUI)Base.getProperty(notification, "m_text");
                text.SetText(pair.Item2);
                text = (TextMeshProUGUI)Base.getProperty(notification, "m_characterNameText");
                text.SetText(pair.Item1);
                notification.gameObject.SetActive(true);
                RectTransform rectTransform = notification.gameObject.GetComponent<RectTransform>();
                rectTransform.RefreshLayoutFitter();
                // The full height is read first, then the slot is collapsed to zero and rebuilt
                // before ScaleCoroutine receives that height.
                float height = rectTransform.rect.height;
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
                notification.StartCoroutine((IEnumerator)Base.callAndReturnFunc(notification, "ScaleCoroutine", height));
                ___m_honkrNotifications[___m_mostRecentNoficationIndex].transform.SetSiblingIndex(___m_honkrNotifications.Length - 1);
                for (int i = 0; i < ___m_honkrNotifications.Length - 1; i++)
                {
                    // Walks back from the newest slot, adding Length to keep the modulo
                    // non-negative. With 4 slots and newest 0, slots 0, 3 and 2 get opacity 1,
                    // 0.67 and 0.34.
                    int slot = (___m_mostRecentNoficationIndex - i + ___m_honkrNotifications.Length) % ___m_honkrNotifications.Length;
                    ___m_honkrNotifications[slot].SetOpacity(1f - i * 0.33f);
                }
            }
        }
        catch (Exception ex)
        {
            MelonLogger.LogError(ex.ToString());
        }
        return true;
    }
}
