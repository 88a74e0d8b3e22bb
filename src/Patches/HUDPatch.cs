/*
 * Builds a ten-cell text meter on the HUD when it starts, then redraws it after each HUD update
 * from PlayerPatch's remaining and full blink times. The colour shifts from green to red as time
 * runs out, and turns yellow inside steam. In coilhead mode the meter fades out when the sight
 * timer runs out and fades back in while it runs. Text and colour change only when the rounded bar
 * count changes.
 */
using DontBlink.Utils;
using HarmonyLib;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

namespace DontBlink.Patches
{
    [HarmonyPatch(typeof(HUDManager))]
    class HUDPatch
    {
        const string blinking_meter_prefix = "[";
        const string blinking_meter_full = "▓";
        const string blinking_meter_empty = "░";
        const string blinking_meter_suffix = "]";

        static readonly Color blink_color_full = new Color(0f, 1f, 0f, 1f);
        static readonly Color blink_color_empty = new Color(1f, 0f, 0f, 1f);
        static readonly Color blink_color_gas = new Color(1f, 1f, 0f, 1f);

        /// <summary>
        /// Ranges from 0 to 10 while the remaining time stays between zero and the full interval.
        /// </summary>
        static int blinking_meter_bars_cur { get; set; } = 0;
        /// <summary>
        /// Starts at -1, a count the meter never shows, so the first update always draws the meter.
        /// </summary>
        static int blinking_meter_bars_old { get; set; } = -1; // something different from current so it's updated at least once
        /// <summary>
        /// Stays null until StartPostPatch creates it, so the update returns early when the meter
        /// is turned off in the settings.
        /// </summary>
        static TextMeshProUGUI blinking_meter_text { get; set; }

        [HarmonyPatch("Start")]
        [HarmonyPostfix]
        static void StartPostPatch(ref HUDManager __instance)
        {
            if (ConfigSettings.blink_meter_show.Value == false) return;

            GameObject blinking_meter_go = new GameObject("HUDManagerBlinkMeter");

            blinking_meter_go.AddComponent<RectTransform>();
            TextMeshProUGUI blinking_meter_txt = blinking_meter_go.AddComponent<TextMeshProUGUI>();
            RectTransform blinking_meter_rtrsfrm = blinking_meter_txt.rectTransform;

            // With the old-parent option the meter sits under the push-to-talk icon, and otherwise
            // under the player info canvas group. Each offset is relative to its parent.
            if (ConfigSettings.blink_meter_old_parent.Value)
            {
                blinking_meter_rtrsfrm.SetParent(__instance.PTTIcon.transform, false);
                blinking_meter_rtrsfrm.anchoredPosition = new Vector2(10, -105);
            }
            else
            {
                blinking_meter_rtrsfrm.SetParent(__instance.PlayerInfo.canvasGroup.transform, false);
                blinking_meter_rtrsfrm.anchoredPosition = new Vector2(-340, 60);
            }

            // Borrows the font of the first control tip line so the meter matches the HUD text.
            blinking_meter_txt.font = __instance.controlTipLines[0].font;
            blinking_meter_txt.fontSize = 12;
            blinking_meter_txt.text = "";
            blinking_meter_txt.alignment = TextAlignmentOptions.Center;
            blinking_meter_txt.color = blink_color_full;
            blinking_meter_txt.overflowMode = TextOverflowModes.Overflow;
            blinking_meter_txt.enabled = ConfigSettings.blink_meter_show.Value;

            blinking_meter_text = blinking_meter_txt;

            // In coilhead mode the meter starts fading out at once and stays hidden until a
            // sighting.
            if(ConfigSettings.blink_exp_coilhead_active.Value) blinking_meter_text.CrossFadeAlpha(0f, 1f, false);
        }

        [HarmonyPatch("Update")]
        [HarmonyPostfix]
        static void UpdatePostPatch()
        {
            if (HUDManager.Instance == null || blinking_meter_text == null) return;
            if (ConfigSettings.blink_meter_show.Value == false) return;

            if (ConfigSettings.blink_exp_coilhead_active.Value)
            {
                if (PlayerPatch.coilhead_sight_time_remaining <= 0f)
                {
                    // A fade starts only at full or zero alpha, so a fade already in progress is
                    // not restarted every frame.
                    if(blinking_meter_text.canvasRenderer.GetAlpha() >= 1f) blinking_meter_text.CrossFadeAlpha(0f, 1.5f, false);
                    return;
                }
                else
                {
                    if(blinking_meter_text.canvasRenderer.GetAlpha() <= 0f) blinking_meter_text.CrossFadeAlpha(1f, 3f, false);
                }
            }

            // Example: 7 seconds left of a 14-second interval gives 0.5, which rounds to 5 bars.
            float meter_progress = PlayerPatch.blink_time_remaining / PlayerPatch.blink_time_next;

            blinking_meter_bars_cur = (int)Mathf.Round(meter_progress * 10);
            // Because of this check, the steam colour appears only once the bar count next
            // changes.
            if (blinking_meter_bars_old == blinking_meter_bars_cur) return;

            blinking_meter_bars_old = blinking_meter_bars_cur;

            // At 0.5 progress the lerp gives (0.5, 0.5, 0), halfway between green and red.
            Color new_color = Color.Lerp(blink_color_full, blink_color_empty, 1f - meter_progress);

            if (ConfigSettings.blink_steam_affected.Value)
            {
                if (PlayerPatch.IsInsideSteam())
                    new_color = blink_color_gas;
            }

            blinking_meter_text.color = new_color;
            // Five bars render as [▓▓▓▓▓░░░░░].
            blinking_meter_text.text = $"{blinking_meter_prefix}{string.Concat(Enumerable.Repeat(blinking_meter_full, blinking_meter_bars_cur))}{string.Concat(Enumerable.Repeat(blinking_meter_empty, 10 - blinking_meter_bars_cur))}{blinking_meter_suffix}";
        }
    }
}
