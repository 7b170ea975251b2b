// Stand-in scene of the brawler game: builds the objects the pack patches or reads.
using CC;
using Globals;
using RCG.Rollback;
using RCG.UI;
using RCG.UI.Screens;
using RCG.UI.Screens.Widgets;
using TMPro;
using UnityEngine;

namespace Stubs
{
    public static class BrawlerScene
    {
        public static void Load()
        {
            RCGRollback.m_iterator = default;
            new GameObject("RCGRollback").AddComponent<RCGRollback>();
            ScreenManager.instance = new GameObject("ScreenManager").AddComponent<ScreenManager>();
            new GameObject("UI_Game").AddComponent<UI_Game>();

            var slots = new UI_HonkrNotification[4];
            for (int i = 0; i < slots.Length; i++)
            {
                var go = new GameObject("UI_HonkrNotification" + i);
                // In this stub the RectTransform sits beside the object's plain Transform, so
                // go.transform stays the plain one; in Unity the RectTransform replaces it.
                go.AddComponent<RectTransform>().sizeDelta = new Vector2(300f, 60f);
                slots[i] = go.AddComponent<UI_HonkrNotification>();
                slots[i].m_startButtonPrompt = new GameObject("StartButtonPrompt");
                slots[i].m_text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
                slots[i].m_characterNameText = new GameObject("CharacterName").AddComponent<TextMeshProUGUI>();
                go.SetActive(false);
            }
            new GameObject("UI_HonkrList").AddComponent<UI_HonkrList>().m_honkrNotifications = slots;

            PlayerCharacter player = new GameObject("Player").AddComponent<PlayerCharacter>();
            player.money = 100;
            player.special = 50f;
            player.heldItem = ItemType.Bat;
        }
    }
}
