// Stand-in for the game's own classes: only the fields that DontBlink reads and the methods that
// it patches or the example calls, with plain bodies. Each sets itself up in its own Awake.
// Methods called directly are kept from inlining, so that Harmony's patches on them always run.
using System.Runtime.CompilerServices;
using GameNetcodeStuff;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameNetworkManager : MonoBehaviour
{
    public static GameNetworkManager Instance;
    public PlayerControllerB localPlayerController;

    void Awake() => Instance = this;
}

public class QuickMenuManager : MonoBehaviour
{
    public bool isMenuOpen;
}

public class HUDElement
{
    public CanvasGroup canvasGroup;
}

public class HUDManager : MonoBehaviour
{
    public static HUDManager Instance;
    public Image playerScreenTexture;
    public Image PTTIcon;
    public HUDElement PlayerInfo;
    public TextMeshProUGUI[] controlTipLines;

    void Awake()
    {
        Instance = this;
        playerScreenTexture = new GameObject("PlayerScreen").AddComponent<Image>();
        PTTIcon = new GameObject("PTTIcon").AddComponent<Image>();
        PlayerInfo = new HUDElement { canvasGroup = new GameObject("PlayerInfo").AddComponent<CanvasGroup>() };
        controlTipLines = new[] { new GameObject("ControlTip").AddComponent<TextMeshProUGUI>() };
        controlTipLines[0].font = new TMP_FontAsset();
    }

    void Start() { }

    void Update() { }
}

public class RoundManager : MonoBehaviour
{
    /// <summary>
    /// Where a round starts its steam valves; the stand-in keeps no timings.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetSteamValveTimes() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DespawnPropsAtEndOfRound() { }
}

public class SteamValveHazard : MonoBehaviour
{
    public AudioSource valveAudio;
#pragma warning disable CS0414 // read by name
    bool valveHasBurst;
    bool valveHasBeenRepaired;
#pragma warning restore CS0414

    void Awake() => valveAudio = gameObject.AddComponent<AudioSource>();

    public void BurstValve() => valveHasBurst = true;

    public void FixValve() => valveHasBeenRepaired = true;
}

public class SpringManAI : MonoBehaviour
{
    void Update() { }
}

public class DressGirlAI : MonoBehaviour
{
    public SkinnedMeshRenderer[] skinnedMeshRenderers;

    void Awake() => skinnedMeshRenderers = new[] { gameObject.AddComponent<SkinnedMeshRenderer>() };

    void Update() { }
}

namespace GameNetcodeStuff
{
    public class PlayerControllerB : MonoBehaviour
    {
        public bool isPlayerDead;
        public bool inTerminalMenu;
        public bool isTypingChat;
        public float insanityLevel;
        public float maxInsanityLevel = 50f;
        public QuickMenuManager quickMenuManager;

        void Awake() => quickMenuManager = new GameObject("QuickMenu").AddComponent<QuickMenuManager>();

        void Start() { }

        void Update() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillPlayer(Vector3 bodyVelocity) => isPlayerDead = true;

        /// <summary>
        /// True when pos is within range of the player and within width degrees of the way it faces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasLineOfSightToPosition(Vector3 pos, float width = 45f, int range = 60) =>
            Vector3.Distance(transform.position, pos) <= range && Vector3.Angle(transform.forward, pos - transform.position) <= width;

        /// <summary>
        /// The game's fear effects are not part of the stand-in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void JumpToFearLevel(float targetFearLevel, bool onlyGoUp = true) { }
    }
}
