/*
 * Shows the current ragdoll's health for each body part, plus the current and record damage. Init
 * caches the child widgets, the dummy part Animators, Game and HealthGUI once, and ties the
 * localized captions to language changes. While Game.state is "play", Update calls UpdateStats
 * every frame. UpdateStats reads each part's current and maximum health from the ragdoll, fills
 * the DamageStat bars, sets a damage level on the matching dummy Animator and writes both damage
 * totals. UpdateStats calls Init itself, so it also works when reached from outside before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageGUI : MonoBehaviour
{
    private DamageStat m_bodyStats;
    private DamageStat m_headStats;
    private DamageStat m_lHand0Stats;
    private DamageStat m_lHand1Stats;
    private DamageStat m_lLeg0Stats;
    private DamageStat m_lLeg1Stats;
    private DamageStat m_rHand0Stats;
    private DamageStat m_rHand1Stats;
    private DamageStat m_rLeg0Stats;
    private DamageStat m_rLeg1Stats;

    private Text m_currDamage;
    private Text m_recordDamage;

    private Text m_caption;
    private Text m_recordText;
    private Text m_currDamageText;
    
    private Ragdoll m_ragdoll;
    private Game m_game;
    private HealthGUI m_healthGUI;

    private Animator m_head;
    private Animator m_chest;
    private Animator m_hand_r_0Anim;
    private Animator m_hand_r_1Anim;
    private Animator m_hand_l_0Anim;
    private Animator m_hand_l_1Anim;
    private Animator m_but;
    private Animator m_leg_l_0Anim;
    private Animator m_leg_l_1Anim;
    private Animator m_leg_r_0Anim;
    private Animator m_leg_r_1Anim;
    
    /// <summary>
    /// This is the number of damage levels above intact; SetAnimVal maps a health fraction onto 0
    /// to 3.
    /// </summary>
    private const float STEPS_COUNT = 3f;

    /// <summary>
    /// This flag makes the lookups in Init run once, whether Init is first reached through Start or
    /// through UpdateStats.
    /// </summary>
    bool m_inited = false;
    /// <summary>
    /// This flag is set by the first UpdateStats call, so InitStats refreshes only while no update
    /// has happened yet.
    /// </summary>
    bool m_statsInited = false;

	// Use this for initialization
	void Start ()
    {
        Init();
    }

    private void Init()
    {
        if (m_inited)
        {
            return;
        }

        m_inited = true;

        m_bodyStats = transform.Find("body_stats").gameObject.GetComponent<DamageStat>();
        m_headStats = transform.Find("head_stats").gameObject.GetComponent<DamageStat>();
        m_lHand0Stats = transform.Find("l_hand_0_stats").gameObject.GetComponent<DamageStat>();
        m_lHand1Stats = transform.Find("l_hand_1_stats").gameObject.GetComponent<DamageStat>();
        m_lLeg0Stats = transform.Find("l_leg_0_stats").gameObject.GetComponent<DamageStat>();
        m_lLeg1Stats = transform.Find("l_leg_1_stats").gameObject.GetComponent<DamageStat>();
        m_rHand0Stats = transform.Find("r_hand_0_stats").gameObject.GetComponent<DamageStat>();
        m_rHand1Stats = transform.Find("r_hand_1_stats").gameObject.GetComponent<DamageStat>();
        m_rLeg0Stats = transform.Find("r_leg_0_stats").gameObject.GetComponent<DamageStat>();
        m_rLeg1Stats = transform.Find("r_leg_1_stats").gameObject.GetComponent<DamageStat>();

        m_game = GameObject.Find("Game").GetComponent<Game>();

        m_currDamage = transform.Find("damage_val").gameObject.GetComponent<Text>();
        m_recordDamage = transform.Find("record_val").gameObject.GetComponent<Text>();
        // This relies on the GUIManager on "Canvas" having already set up its health panel in its
        // own Init.
        m_healthGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetHealthGUI();

        Transform dummy = transform.Find("dummy");
        m_head = dummy.Find("head").GetComponent<Animator>();
        m_chest = dummy.Find("chest").GetComponent<Animator>();
        m_hand_r_0Anim = dummy.Find("hand_r_0").GetComponent<Animator>();
        m_hand_r_1Anim = dummy.Find("hand_r_1").GetComponent<Animator>();
        m_hand_l_0Anim = dummy.Find("hand_l_0").GetComponent<Animator>();
        m_hand_l_1Anim = dummy.Find("hand_l_1").GetComponent<Animator>();
        m_but = dummy.Find("but").GetComponent<Animator>();
        m_leg_l_0Anim = dummy.Find("leg_l_0").GetComponent<Animator>();
        m_leg_l_1Anim = dummy.Find("leg_l_1").GetComponent<Animator>();
        m_leg_r_0Anim = dummy.Find("leg_r_0").GetComponent<Animator>();
        m_leg_r_1Anim = dummy.Find("leg_r_1").GetComponent<Animator>();

        m_caption = transform.Find("caption").gameObject.GetComponent<Text>();
        m_recordText = transform.Find("record_text").gameObject.GetComponent<Text>();
        m_currDamageText = transform.Find("damage_text").gameObject.GetComponent<Text>();

        // The handler is subscribed before the first UpdateText call, so later language switches
        // also rewrite the captions.
        Localization.Instance.OnChangeLang += UpdateText;
        UpdateText();
    }

    public void OnDestroy()
    {
        // Removing the handler stops language changes from calling UpdateText on this destroyed
        // component.
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    void UpdateText()
    {
        m_caption.text = Localization.GetText("damage_stat_caption");
        m_recordText.text = Localization.GetText("damage_record");
        m_currDamageText.text = Localization.GetText("damage_curent");
    }

    void Update()
    {
        // Live refresh happens only during play; at other times the panel keeps the values from
        // the last UpdateStats call.
        if (Game.state == "play")
        {
            UpdateStats();
        }     
    }

    public void InitStats()
    {
        if (!m_statsInited)
        {
            UpdateStats();
        }
    }

    public void UpdateStats()
    {
        m_statsInited = true;

        // GUIManager's UpdateDamageStats and InitDamageStats may reach this method before Start,
        // so Init must run here.
        Init();
        m_ragdoll = m_game.GetRagdoll();
        // When there is no ragdoll, the part bars and the current damage keep their last values;
        // only the record is refreshed.
        if (m_ragdoll)
        {
            m_rLeg0Stats.SetValues(m_ragdoll.GetCurrRLeg0Health(), m_ragdoll.GetRLeg0MaxHealth());
            m_rLeg1Stats.SetValues(m_ragdoll.GetCurrRLeg1Health(), m_ragdoll.GetRLeg1MaxHealth());
            m_lLeg0Stats.SetValues(m_ragdoll.GetCurrLLeg0Health(), m_ragdoll.GetLLeg0MaxHealth());
            m_lLeg1Stats.SetValues(m_ragdoll.GetCurrLLeg1Health(), m_ragdoll.GetLLeg1MaxHealth());
            m_headStats.SetValues(m_ragdoll.GetCurrHeadHealth(), m_ragdoll.GetHeadMaxHealth());
            m_bodyStats.SetValues(m_ragdoll.GetCurrBodyHealth(), m_ragdoll.GetBodyMaxHealth());
            // The left-hand widgets read the ragdoll's right-hand values and the right-hand
            // widgets read the left-hand values; the hand Animators below cross the same way.
            m_lHand0Stats.SetValues(m_ragdoll.GetCurrRHand0Health(), m_ragdoll.GetRHand0MaxHealth());
            m_lHand1Stats.SetValues(m_ragdoll.GetCurrRHand1Health(), m_ragdoll.GetRHand1MaxHealth());
            m_rHand0Stats.SetValues(m_ragdoll.GetCurrLHand0Health(), m_ragdoll.GetLHand0MaxHealth());
            m_rHand1Stats.SetValues(m_ragdoll.GetCurrLHand1Health(), m_ragdoll.GetLHand1MaxHealth());

            SetAnimVal(m_hand_r_0Anim, m_ragdoll.GetCurrLHand0Health() / m_ragdoll.GetLHand0MaxHealth());
            SetAnimVal(m_hand_r_1Anim, m_ragdoll.GetCurrLHand1Health() / m_ragdoll.GetLHand1MaxHealth());
            SetAnimVal(m_hand_l_0Anim, m_ragdoll.GetCurrRHand0Health() / m_ragdoll.GetRHand0MaxHealth());
            SetAnimVal(m_hand_l_1Anim, m_ragdoll.GetCurrRHand1Health() / m_ragdoll.GetRHand1MaxHealth());

            SetAnimVal(m_head, m_ragdoll.GetCurrHeadHealth() / m_ragdoll.GetHeadMaxHealth());
            // The chest and "but" Animators both take the single body health fraction.
            SetAnimVal(m_chest, m_ragdoll.GetCurrBodyHealth() / m_ragdoll.GetBodyMaxHealth());
            SetAnimVal(m_but, m_ragdoll.GetCurrBodyHealth() / m_ragdoll.GetBodyMaxHealth());

            SetAnimVal(m_leg_l_0Anim, m_ragdoll.GetCurrLLeg0Health() / m_ragdoll.GetLLeg0MaxHealth());
            SetAnimVal(m_leg_l_1Anim, m_ragdoll.GetCurrLLeg1Health() / m_ragdoll.GetLLeg1MaxHealth());
            SetAnimVal(m_leg_r_0Anim, m_ragdoll.GetCurrRLeg0Health() / m_ragdoll.GetRLeg0MaxHealth());
            SetAnimVal(m_leg_r_1Anim, m_ragdoll.GetCurrRLeg1Health() / m_ragdoll.GetRLeg1MaxHealth());

            // The total is truncated to an integer, so 1234.8 shows as "1234".
            m_currDamage.text = string.Empty + (int)m_ragdoll.GetTotalDamage();
        }

        // The record comes from HealthGUI, not from the ragdoll, so it updates even when no
        // ragdoll exists.
        float recordStats = m_healthGUI.GetRecordDamage();

        m_recordDamage.text = string.Empty + (int)recordStats;
    }

    private void SetAnimVal(Animator a, float val)
    {
        // The level is 3 × (1 − fraction), truncated: a fraction of 1 gives 0, 0.5 gives 1 (from
        // 1.5), 0.34 gives 1 (from 1.98) and 0 gives 3. A fraction of −0.1 still gives 3 (from
        // 3.3), but anything below about −0.33 gives 4.
        a.SetInteger("dmg_lvl", (int)(STEPS_COUNT * (1f - val)));
    }

    public void Reset()
    {

    }
}
