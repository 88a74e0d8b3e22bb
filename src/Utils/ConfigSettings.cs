using BepInEx;
using BepInEx.Configuration;
using UnityEngine.InputSystem;

namespace DontBlink.Utils
{
    /// <summary>
    /// Binds every setting to the BepInEx config file; all entries are null until GetConfig runs.
    /// </summary>
    class ConfigSettings
    {
        // blink interval

        /// <summary>
        /// Min & Max interval at which the player blinks when calm.<br/>
        /// The value is chose at random.<br/>
        /// Note that all these values gets lerp stuff if insanity goes beyond 0.
        /// </summary>
        public static ConfigEntry<float> blink_interval_calm_min { get; private set; }

        /// <inheritdoc cref="blink_interval_calm_min"/>
        public static ConfigEntry<float> blink_interval_calm_max { get; private set; }

        /// <inheritdoc cref="blink_interval_calm_min"/>
        public static ConfigEntry<float> blink_interval_insane_min { get; private set; }

        /// <inheritdoc cref="blink_interval_calm_min"/>
        public static ConfigEntry<float> blink_interval_insane_max { get; private set; }

        // blink duration

        /// <summary>
        /// Min & Max duration in seconds of a blink when calm.<br/>
        /// The value is chose at random.<br/>
        /// Note that all these values gets lerp stuff if insanity goes beyond 0.
        /// </summary>
        public static ConfigEntry<float> blink_duration_calm_min { get; private set; }

        /// <inheritdoc cref="blink_duration_calm_min"/>
        public static ConfigEntry<float> blink_duration_calm_max { get; private set; }

        /// <inheritdoc cref="blink_duration_calm_min"/>
        public static ConfigEntry<float> blink_duration_insane_min { get; private set; }

        /// <inheritdoc cref="blink_duration_calm_min"/>
        public static ConfigEntry<float> blink_duration_insane_max { get; private set; }

        /// <summary>
        /// Duration ratio for blink IN fade.
        /// </summary>
        public static ConfigEntry<float> blink_duration_fade_ratio_in { get; private set; }

        /// <summary>
        /// Duration ratio for blink OUT fade.
        /// </summary>
        public static ConfigEntry<float> blink_duration_fade_ratio_out { get; private set; }

        // blink forced

        /// <summary>
        /// When you manually blink (C by default) while calm, your next blink will happen after 14 seconds, instead of randomly.<br/>
        /// Note that this is still affected by your insanity level.<br/>
        /// If 0, this doesn't apply.
        /// </summary>
        public static ConfigEntry<float> blink_manual_fixed_duration_calm { get; private set; }

        /// <summary>
        /// When you manually blink (C by dfault) while insane, your next blink will happen after 3,5 seconds.<br/>
        /// Basically, your blink interval CANNOT go below this duration.<br/>
        /// If 0, this doesn't apply.
        /// </summary>
        public static ConfigEntry<float> blink_manual_fixed_duration_insane { get; private set; }

        /// <summary>
        /// Keeping your eyes shut decreases your insanity by this amount each second.<br/>
        /// Do note that insanity goes from 0 (not insane) to 50 (completly insane), so using a value of 2 requires you to keep your eyes shut for 25 seconds.
        /// </summary>
        public static ConfigEntry<float> blink_manual_keep_insanity_decrease { get; private set; }

        // steam

        /// <summary>
        /// Multiplier applied to the blink meter drain while inside gas/steam.
        /// </summary>
        public static ConfigEntry<float> blink_steam_value { get; private set; }

        /// <summary>
        /// To be affected by nearby gas/steam on specific lethal company moons.
        /// </summary>
        public static ConfigEntry<bool> blink_steam_affected { get; private set; }

        // other

        /// <summary>
        /// Default key to forcefully blink. You can use also keep your eyes shut by holding the key.
        /// </summary>
        public static ConfigEntry<Key> blink_manual_key { get; private set; }

        /// <summary>
        /// Should the blinking meter be visible ?
        /// </summary>
        public static ConfigEntry<bool> blink_meter_show { get; private set; }

        /// <summary>
        /// Compatibility with Immersive HUD Reloaded.
        /// </summary>
        public static ConfigEntry<bool> blink_meter_old_parent { get; private set; }

        // experimental

        /// <summary>
        /// Allow 'fear events' to make you forcefully blink. When your fear suddenly increases, you will 'stutter' by blinking. <br/>
        /// The blinking is random and based on the induced 'fear level', higher fear means higher probability to blink. <br/>
        /// - 0 = disabled<br/>
        /// - 1 = blink based on induced fear<br/>
        /// - 2 = always blink when fear suddenly is increased
        /// </summary>
        public static ConfigEntry<int> blink_exp_fear_use { get; private set; }

        /// <summary>
        /// Internal cooldown to avoid constant blinking due to some fear events.
        /// </summary>
        public static ConfigEntry<float> blink_exp_fear_internal_cooldown { get; private set; }
        
        /// <summary>
        /// When true, automatic blinking and the meter run only for a time after a coilhead, or the
        /// girl, is seen.
        /// </summary>
        public static ConfigEntry<bool> blink_exp_coilhead_active { get; private set; }
        /// <summary>
        /// Seconds the sighting keeps blinking active; each new sighting resets it to this value.
        /// </summary>
        public static ConfigEntry<float> blink_exp_coilhead_active_duration { get; private set; }
        /// <summary>
        /// Lets a fear-triggered blink also start a coilhead sighting.
        /// </summary>
        public static ConfigEntry<bool> blink_exp_coilhead_active_allow_fear_feature { get; private set; }
        /// <summary>
        /// Read only while coilhead activation is on.
        /// </summary>
        public static ConfigEntry<bool> blink_exp_coilhead_active_allow_girl { get; private set; }

        /// <summary>
        /// Must run before any patch reads a setting; each Bind reads a saved value or writes its
        /// default.
        /// </summary>
        public static void GetConfig(BaseUnityPlugin Instance)
        {
            // Min and max are handed to Random.Range unchecked; if min exceeds max, both bounds
            // are simply swapped in meaning.
            blink_interval_calm_min = Instance.Config.Bind<float>("DontBlink", "Blink Interval Calm Min", 5f, "Minimum interval at which the player blinks when calm.\nNotes:\n1) Values are chosen at random between 'min' and 'max'.\n2) All 'calm' values gradually scale to 'insane' values as the player goes insane.\n3) If you don't want any random, use equal values on both 'min' and 'max' anywhere you please.");
            blink_interval_calm_max = Instance.Config.Bind<float>("DontBlink", "Blink Interval Calm Max", 23f, "Maximum interval at which the player blinks when calm.");
            blink_interval_insane_min = Instance.Config.Bind<float>("DontBlink", "Blink Interval Insanity Min", 1.5f, "Minimum interval at which the player blinks when insane.");
            blink_interval_insane_max = Instance.Config.Bind<float>("DontBlink", "Blink Interval Insanity Max", 7.0f, "Maximum interval at which the player blinks when insane.");

            blink_duration_calm_min = Instance.Config.Bind<float>("DontBlink", "Blink Duration Calm Min", 0.25f, "Minimum duration of a blink when calm.");
            blink_duration_calm_max = Instance.Config.Bind<float>("DontBlink", "Blink Duration Calm Max", 0.35f, "Maximum duration of a blink when calm.");
            blink_duration_insane_min = Instance.Config.Bind<float>("DontBlink", "Blink Duration Insanity Min", 0.22f, "Minimum duration of a blink when insane.");
            blink_duration_insane_max = Instance.Config.Bind<float>("DontBlink", "Blink Duration Insanity Max", 0.28f, "Maximum duration of a blink when insane.");
            // Each ratio multiplies the blink duration; if they do not add up to 1, the blink
            // becomes longer or shorter than the value picked.
            blink_duration_fade_ratio_in = Instance.Config.Bind<float>("DontBlink", "Blink Duration Fade Ratio IN", 0.4f, "Blink fade-in ratio.\nA blink cycle is as follow : eyes open → fade-in → eyes closed → fade-out → eyes open\nValues of fade IN and OUT should sum to 1.");
            blink_duration_fade_ratio_out = Instance.Config.Bind<float>("DontBlink", "Blink Duration Fade Ratio OUT", 0.6f, "Blink fade-out ratio.");

            // The fixed interval is used only when both calm and insane values are above zero.
            blink_manual_fixed_duration_calm = Instance.Config.Bind<float>("DontBlink", "Blink Manual Fixed Duration Calm", 14f, "When you manually blink (C by default) while calm, your next blink will happen after 14 seconds, instead of randomly. Note that this is still affected by your insanity level. If 0 (or below), this is disabled.");
            blink_manual_fixed_duration_insane = Instance.Config.Bind<float>("DontBlink", "Blink Manual Fixed Duration Insane", 3.5f, "When you manually blink (C by dfault) while insane, your next blink will happen after 3,5 seconds. Basically, your blink interval CANNOT go below this duration. If 0 (or below), this is disabled.");
            // Applied per frame using deltaTime, so it is a rate per second: at 2 per second, 50
            // insanity clears in 25 s.
            blink_manual_keep_insanity_decrease = Instance.Config.Bind<float>("DontBlink", "Blink Manual Kept Insanity Decrease", 2f, "Keeping your eyes shut decreases your insanity by this amount each second. Do note that insanity goes from 0 (not insane) to 50 (completly insane), so using a value of 2 requires you to keep your eyes shut for 25 seconds at most (if nothing happens). 0 = doesn't decrease insanity level. If you use InsanityRemastered, you would want to account for 200 max insanity (instead of 50).");

            blink_steam_affected = Instance.Config.Bind<bool>("DontBlink", "Blink Steam Affected", false, "Should your blink be affected by gas/steam leak ?");
            // Multiplies the countdown speed while in steam; a value of 1 leaves it unchanged.
            blink_steam_value = Instance.Config.Bind<float>("DontBlink", "Blink Steam Value", 4f, "When inside gas/steam leak, your blink meter will drain will be multiplied by this value and you will blink this much faster.");

            blink_manual_key = Instance.Config.Bind("DontBlink", "Blink Manual Key", Key.C, "Default key to forcefully blink. You can also keep your eyes shut by holding the key.");
            blink_meter_show = Instance.Config.Bind("DontBlink", "Blink Meter Show", true, "Should the blink meter be displayed ?");
            blink_meter_old_parent = Instance.Config.Bind("DontBlink", "Blink Meter Old Parent", false, "Use the meter component's old parent. Enable this if the meter is misaligned. This might happen for big screens users (>2k).");
            
            // 0 is off, 1 gives a chance based on fear level, and any value above 1 always blinks.
            blink_exp_fear_use = Instance.Config.Bind("DontBlink", "Blink Exp Fear Use", 0, "Allow 'fear events' to make you forcefully blink. When your fear suddenly increases, you will 'stutter' by blinking. The blinking is random and based on the induced 'fear level', higher fear means higher probability to blink.\n• 0 = Disabled;\n• 1 = Blink based on induced fear level;\n• 2 = Always blink when your fear suddenly increased.");
            // Seconds after a fear blink during which fear events cannot blink again.
            blink_exp_fear_internal_cooldown = Instance.Config.Bind("DontBlink", "Blink Exp Fear Internal Cooldown", 1f, "An internal cooldown to avoid constant blinking due to some fear events. Default is 1 second.");

            blink_exp_coilhead_active = Instance.Config.Bind("DontBlink", "Blink Exp Coilhead Activation", false, "Auto blink & meter are only active when you see a coilhead.");
            blink_exp_coilhead_active_duration = Instance.Config.Bind("DontBlink", "Blink Exp Coilhead Activation Duration", 5f, "How long should the Coil-Head blink condition lasts after seeing a Coil.");
            blink_exp_coilhead_active_allow_girl = Instance.Config.Bind("DontBlink", "Blink Exp Coilhead Activation Allow Girl", true, "Also activates when seeing the Ghost Girl.");
            blink_exp_coilhead_active_allow_fear_feature = Instance.Config.Bind("DontBlink", "Blink Exp Coilhead Allow Fear Feature", false, "Allow the 'Blink Exp Fear Use' to also trigger this feature. 'Blink Exp Fear Use' needs to be above 0.");
        }
    }
}
