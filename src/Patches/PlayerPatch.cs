using DontBlink.Utils;
using GameNetcodeStuff;
using HarmonyLib;
using UnityEngine;
using UnityEngine.InputSystem;

namespace DontBlink.Patches
{
    /// <summary>
    /// Runs the blink cycle for the local player only: countdown, fade to black, hold, then fade
    /// back in.
    /// </summary>
    [HarmonyPatch(typeof(PlayerControllerB))]
    class PlayerPatch
    {
        static PlayerControllerB local_player { get => GameNetworkManager.Instance.localPlayerController; }

        public static float blink_time_next { get; private set; }
        public static float blink_time_remaining { get; private set; }
        /// <summary>
        /// Counts down each frame; while above zero, fear events cannot cause a blink.
        /// </summary>
        static float blink_fear_cooldown { get; set; }

        /// <summary>
        /// Time left in the fade to black; while above zero, updates and line-of-sight checks are
        /// blocked.
        /// </summary>
        static float blink_duration_buffer_in { get; set; }
        /// <summary>
        /// Time left in the fade back in; it starts only after the fade to black has finished.
        /// </summary>
        static float blink_duration_buffer_out { get; set; }
        /// <summary>
        /// Makes sure the fade back in is started once per blink, not every frame.
        /// </summary>
        static bool blink_state_out { get; set; }

        public static float coilhead_sight_time_remaining { get; set; }

        [HarmonyPatch("Awake")]
        [HarmonyPostfix]
        static void AwakePostPatch()
        {
            // The first interval always uses the calm range, since insanity is not read here.
            blink_time_remaining = Random.Range(ConfigSettings.blink_interval_calm_min.Value, ConfigSettings.blink_interval_calm_max.Value);
            blink_time_next = blink_time_remaining; // meter relies on this
        }

        [HarmonyPatch("Start")]
        [HarmonyPostfix]
        static void StartPostPatch(PlayerControllerB __instance)
        {
            if (__instance == null || GameNetworkManager.Instance == null) return;
            // InsanityRemastered uses a 200 scale, so the maximum is raised to keep the insanity
            // fraction from 0 to 1.
            if (DontBlinkBase.has_insanity_remastered)
                __instance.maxInsanityLevel = 200;
        }

        [HarmonyPatch("Update")]
        [HarmonyPostfix]
        static void UpdatePostPatch(PlayerControllerB __instance)
        {
            // Every player controller runs Update; only the local one drives the blink state.
            if (__instance == null || GameNetworkManager.Instance == null || __instance != local_player) return;
            if (local_player == null) return;

            if (local_player.isPlayerDead) return;

            // -1 'fear events' cooldown
            if (blink_fear_cooldown > 0f)
                blink_fear_cooldown -= Time.deltaTime;

            // -1 forced blink
            if ((Keyboard.current[ConfigSettings.blink_manual_key.Value].wasPressedThisFrame || Keyboard.current[ConfigSettings.blink_manual_key.Value].isPressed)
                && !local_player.inTerminalMenu && !local_player.isTypingChat && !local_player.quickMenuManager.isMenuOpen)
            {
                // Holding the key blinks again every frame, which restarts the fade and keeps the
                // eyes shut.
                Blink(true);
                // Returning skips the countdown, so the timer cannot run out while the key is
                // held.
                return;
            }

            // -1 ensure blink duration
            if (blink_duration_buffer_in > 0f)
            {
                // Everything below waits until the screen has fully faded to black.
                blink_duration_buffer_in -= Time.deltaTime;
                return;
            }

            // -1 ensure blink out duration
            if (blink_duration_buffer_out > 0f)
            {
                // The first frame after the fade to black starts one fade back in that lasts the
                // whole out buffer.
                if (blink_state_out == false)
                {
                    blink_state_out = true;

                    // fade eyes back in
                    HUDManager.Instance.playerScreenTexture.CrossFadeAlpha(1f, blink_duration_buffer_out, false);
                }

                blink_duration_buffer_out -= Time.deltaTime;
                return;
            }

            // In coilhead mode the normal countdown runs only while a sighting is active; a blink
            // happens when the sighting ends.
            if (ConfigSettings.blink_exp_coilhead_active.Value)
            {
                if(coilhead_sight_time_remaining > 0f)
                {
                    // This returns without falling through, so the ordinary timer does not also
                    // advance on this frame.
                    coilhead_sight_time_remaining -= Time.deltaTime;
                    if (coilhead_sight_time_remaining <= 0f)
                    {
                        Blink();
                        return;
                    }
                } else
                {
                    // With no active sighting, nothing is timed.
                    return;
                }
            }

            // Only the local countdown is scaled; the fades still run in real time.
            float time_delta = Time.deltaTime;
            if(ConfigSettings.blink_steam_affected.Value == true)
            {
                if(IsInsideSteam())
                {
                    // At the default of 4, one real second in steam uses up four seconds of the
                    // interval.
                    time_delta *= ConfigSettings.blink_steam_value.Value;
                }
            }

            // -1 blinking calculation
            blink_time_remaining -= time_delta;
            // Blink is reached only when the interval has run out.
            if (blink_time_remaining > 0f) return;

            Blink();
        }

        [HarmonyPatch("KillPlayer")]
        [HarmonyPostfix]
        static void KillPlayerPatch(PlayerControllerB __instance)
        {
            if (__instance == null || GameNetworkManager.Instance == null || __instance != local_player) return;
            if (local_player == null) return;

            // Dying during a blink would otherwise leave the screen black, so it is faded back in
            // at once, and the blink ends so that line-of-sight checks work again.
            if (local_player.isPlayerDead)
            {
                // fade eyes back in
                HUDManager.Instance.playerScreenTexture.CrossFadeAlpha(1f, Time.deltaTime, false);
                blink_duration_buffer_in = blink_duration_buffer_out = 0f;
            }
        }

        /// <summary>
        /// [Vanilla bug] Fixes LOS checks while blinking, do note that this will also impact manual checks (L and J)
        /// </summary>
        [HarmonyPatch("HasLineOfSightToPosition")]
        [HarmonyPrefix]
        static bool HasLineOfSightToPositionPrePatch(PlayerControllerB __instance, ref bool __result)
        {
            // While the eyes are closing or opening, the local player sees nothing; its
            // line-of-sight queries return false without running the game code.
            if (blink_duration_buffer_in + blink_duration_buffer_out > 0 && __instance == local_player)
            {
                __result = false;
                return false;
            }
            return true;
        }

        [HarmonyPatch("JumpToFearLevel")]
        [HarmonyPostfix]
        static void JumpToFearLevelPostPatch(object[] __args)
        {
            // Setting 0 turns off fear blinks.
            if (ConfigSettings.blink_exp_fear_use.Value < 1) return;

            // don't trigger if a blink is currently happening
            if (blink_duration_buffer_out > 0) return;
            // The in buffer is not checked here, so a fear event during the fade to black can
            // restart the blink.
            if (blink_fear_cooldown > 0) return;

            // do a blink check, with the flags it is either a full on blink (2) or a chance based on fear level (1)
            if (ConfigSettings.blink_exp_fear_use.Value > 1 || ((float)__args[0]) >= Random.value)
            {
                if(ConfigSettings.blink_exp_coilhead_active.Value && ConfigSettings.blink_exp_coilhead_active_allow_fear_feature.Value)
                {
                    coilhead_sight_time_remaining = ConfigSettings.blink_exp_coilhead_active_duration.Value;
                }
                // cooldown to avoid consecutive blinking
                blink_fear_cooldown = ConfigSettings.blink_exp_fear_internal_cooldown.Value;
                Blink();
            }
        }

        /// <summary>
        /// Starts a blink and picks the next interval; forced is true only for the manual key.
        /// </summary>
        static void Blink(bool forced = false)
        {
            // Uses InsanityRemastered's level so the scaling follows that mod.
            if (DontBlinkBase.has_insanity_remastered)
                local_player.insanityLevel = Integrations.InsanityRemasteredIntegration.ir_InsanityLevel;

            blink_state_out = false;

            // 0 when calm and 1 at the maximum; e.g. 25 of 50 gives 0.5, the midpoint of every
            // calm/insane range.
            float insanity_progress = local_player.insanityLevel / local_player.maxInsanityLevel;

            // blinking randomness, affected by insanity
            float random_value_duration = Random.Range(
                Mathf.Lerp(ConfigSettings.blink_duration_calm_min.Value, ConfigSettings.blink_duration_insane_min.Value, insanity_progress),
                Mathf.Lerp(ConfigSettings.blink_duration_calm_max.Value, ConfigSettings.blink_duration_insane_max.Value, insanity_progress)
            );

            // The ratios split one duration; 0.3 s with 0.4 and 0.6 gives 0.12 s of fade to black
            // and 0.18 s of fade back in.
            blink_duration_buffer_in = random_value_duration * ConfigSettings.blink_duration_fade_ratio_in.Value;
            blink_duration_buffer_out = random_value_duration * ConfigSettings.blink_duration_fade_ratio_out.Value;

            // blinking interval, also affected by insanity
            blink_time_remaining = Random.Range(
                Mathf.Lerp(ConfigSettings.blink_interval_calm_min.Value, ConfigSettings.blink_interval_insane_min.Value, insanity_progress),
                Mathf.Lerp(ConfigSettings.blink_interval_calm_max.Value, ConfigSettings.blink_interval_insane_max.Value, insanity_progress)
            );

            // disable fixed interval if either are zero
            bool should_fixed_interval = ConfigSettings.blink_manual_fixed_duration_calm.Value > 0f && ConfigSettings.blink_manual_fixed_duration_insane.Value > 0f;

            // on forced blink, the interval is that, and will decrease the player insanity
            if (forced)
            {
                // forced decreases player insanity level when keeping eyes shut
                if (local_player.insanityLevel > 0f && ConfigSettings.blink_manual_keep_insanity_decrease.Value > 0f)
                    local_player.insanityLevel = Mathf.Max(local_player.insanityLevel - (ConfigSettings.blink_manual_keep_insanity_decrease.Value * Time.deltaTime), 0f);

                // At half insanity the fixed interval is halfway between the two values: 14 and
                // 3.5 give 8.75 s.
                if (should_fixed_interval)
                    blink_time_remaining = Mathf.Lerp(ConfigSettings.blink_manual_fixed_duration_calm.Value, ConfigSettings.blink_manual_fixed_duration_insane.Value, insanity_progress);
            }

            // The meter divides by this, so it must match the new interval or the bar shows a
            // wrong fraction.
            blink_time_next = blink_time_remaining; // for meter

            // fade black screen (has a blink effect)
            HUDManager.Instance.playerScreenTexture.CrossFadeAlpha(0f, blink_duration_buffer_in, false);
        }

        /// <summary>
        /// True when the player is within 10 units of a burst valve that has not been repaired.
        /// </summary>
        public static bool IsInsideSteam()
        {
            foreach (SteamValveHazard item in RoundPatch.valves)
            {
                if (item == null) continue;

                // The burst and repaired flags are read by reflection, as they are not exposed.
                bool hasBurst = (bool)AccessTools.Field(typeof(SteamValveHazard), "valveHasBurst").GetValue(item);
                if (!hasBurst) continue;

                bool repaired = (bool)AccessTools.Field(typeof(SteamValveHazard), "valveHasBeenRepaired").GetValue(item);
                if (repaired) continue;

                // Distance is measured from the valve's audio source, not the valve's own
                // transform.
                if (Vector3.Distance(local_player.transform.position, item.valveAudio.transform.position) > 10f)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
