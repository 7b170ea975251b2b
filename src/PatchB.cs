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

/// <summary>
/// Runs before the game's own UpdateSimulation and always returns true, so the original still runs
/// every call. At most one queued viewer message is shown per call.
/// </summary>
[HarmonyPatch(typeof(UI_HonkrList), "UpdateSimulation")]
internal class PatchB
{
    public static bool Prefix(UI_HonkrList __instance, SimulationIteration iteration, ref byte ___m_visibleNotifications, UI_HonkrNotification[] ___m_honkrNotifications, ref int ___m_mostRecentNoficationIndex)
    {
        Base.ingame = 8;
        try
        {
            if(Base.msgs.Count > 0)
            {
                (string, string) pair = Base.msgs.First();
                Base.msgs.RemoveAt(0);
                ___m_visibleNotifications = (byte)Mathf.Min((int)(___m_visibleNotifications + 1), ___m_honkrNotifications.Length - 1);
                ScreenManager.instance.Find<UI_Game>(false).PlaySFX("honkr_notification");
                // This is the oldest slot, hidden to keep at most Length - 1 visible. For example,
                // with 4 slots and the most recent at 3, num2 is 1; the index then advances to 0,
                // and slot 0 gets the new message.
                int num2 = (___m_mostRecentNoficationIndex + 2) % ___m_honkrNotifications.Length;
                if (___m_honkrNotifications[num2].gameObject.activeSelf)
                {
                    ___m_honkrNotifications[num2].Hide();
                }
                ___m_mostRecentNoficationIndex = (___m_mostRecentNoficationIndex + 1) % ___m_honkrNotifications.Length;
                UI_HonkrNotification ui_HonkrNotification = ___m_honkrNotifications[___m_mostRecentNoficationIndex];
                Base.setProperty(ui_HonkrNotification, "m_isHiding", false);
                Base.setProperty(ui_HonkrNotification, "m_honkrNotificationNameHash", 0);
                GameObject m_startButtonPrompt = (GameObject)Base.getProperty(ui_HonkrNotification, "m_startButtonPrompt");
                m_startButtonPrompt.SetActive(false);
                Data_HonkrMessage.IconToShow honkrMessageToShow = Data_HonkrMessage.IconToShow.Ribbon;
                var m_text = (TextMeshProUGUI)Base.getProperty(ui_HonkrNotification, "m_text");
                m_text.SetText(pair.Item2);
                m_text = (TextMeshProUGUI)Base.getProperty(ui_HonkrNotification, "m_characterNameText");
                m_text.SetText(pair.Item1);
                ui_HonkrNotification.gameObject.SetActive(true);
                RectTransform component = ui_HonkrNotification.gameObject.GetComponent<RectTransform>();
                component.RefreshLayoutFitter();
                // The height is read before collapsing to 0 so ScaleCoroutine can grow the
                // notification back to its full size.
                float rect = component.rect.height;
                component.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
                LayoutRebuilder.ForceRebuildLayoutImmediate(component);
                ui_HonkrNotification.StartCoroutine((IEnumerator)TestEffectPack.Base.callAndReturnFunc(ui_HonkrNotification, "ScaleCoroutine", rect));
                // Moving it to the last sibling index draws the newest notification above the
                // older ones.
                ___m_honkrNotifications[___m_mostRecentNoficationIndex].transform.SetSiblingIndex(___m_honkrNotifications.Length - 1);
                // Older notifications fade by age. With 4 slots, the opacities are 1, 0.67 and
                // 0.34.
                for (int i = 0; i < ___m_honkrNotifications.Length - 1; i++)
                {
                    int num3 = (___m_mostRecentNoficationIndex - i + ___m_honkrNotifications.Length) % ___m_honkrNotifications.Length;
                    ___m_honkrNotifications[num3].SetOpacity(1f - (float)i * 0.33f);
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
