/*
 * Plays the game's music and sound effects through one persistent object that holds two
 * AudioSources, one for music and one for effects. Awake keeps the first instance, binds each
 * SoundTags value to a clip taken from the serialized list, and destroys any later copy; the
 * static instance getter instantiates the prefab on first use. Effects requested with Play or
 * PlayDelay are collected in a set and played as one-shots in LateUpdate, so repeated requests
 * within a frame merge into one, while PlayLoop assigns a clip to the effect source and loops it.
 * Start applies the saved on/off preferences as volumes and then sets started.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Speaker : MonoBehaviour
{
	/// <summary>
	/// Minimum gap in seconds between two accepted PlayDelay requests; LateUpdate checks it.
	/// </summary>
	const float DROP_DELAY_TIME = 0.1f;
	/// <summary>
	/// Set at the end of Start, once the music clip and the saved volumes are applied, so callers
	/// can read started to know setup is done.
	/// </summary>
	bool _started = false;
	public bool started { get { return _started; } }
		
	/// <summary>
	/// Both sources are added in Awake of the kept instance only; on a destroyed duplicate they
	/// stay null.
	/// </summary>
	AudioSource _music;
	AudioSource _effect; // 일반 타격
	/// <summary>
	/// Tag-to-clip map that TagClips fills once; each tag may appear only once, since
	/// SortedList.Add throws on a repeated key.
	/// </summary>
	SortedList<SoundTags, AudioClip> _clips = new SortedList<SoundTags, AudioClip>();
	/// <summary>
	/// Pool of clips assigned in the inspector; AddClip removes each clip it matches, so afterwards
	/// the list holds only clips that no tag took.
	/// </summary>
	[SerializeField] private List<AudioClip>	_audioClips = new List<AudioClip>();
	bool	_mute = false;
	
	/// <summary>
	/// The volumes below are static and can be set with or without a live instance; the setters
	/// push the value to the current source when there is one.
	/// </summary>
	static Speaker _instance = null;
	static public float DEFAULT_VOLUME = 0.5f;
	static float _musicVolume = DEFAULT_VOLUME;
	static float _effectVolume = DEFAULT_VOLUME;
    
    static public float musicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
			_musicVolume = value;
			// With no instance yet, only the static field changes.
			if (_instance == null)
				return;
			
			_instance._music.volume = value;
        }
    }

    static public float effectVolume
    {
        set
        {
			_effectVolume = value;
			if (_instance == null)
				return;
			
			_instance._effect.volume = value;
        }
    }

	/// <summary>
	/// Mutes both sources without touching their volume, so unmuting brings back the previous
	/// levels.
	/// </summary>
	public bool Mute {
		get { return _mute; }
		set { 
			Logger.LogWarning("mute = " + value); 
			_mute = value;
			_effect.mute = value;
			_music.mute = value;
		}
	}
		
    static public Speaker instance
    {
        get
        {
			// Instantiating the prefab runs its Speaker's Awake at once, which assigns _instance,
			// so the return below sees the new object; if the prefab has no Speaker component,
			// this returns null.
			if (_instance == null)
            {
                GameObject speakerPref = Resources.Load("Prefabs/Stage/Speaker") as GameObject;
                speakerPref = Instantiate(speakerPref) as GameObject;
                speakerPref.name = "Speaker";
            }
			
			return _instance;
        }
    }

	public void Awake()
    {
		Logger.Log("Awake().");
        // First instance: bind the clips, create both sources and keep the object across scene
        // loads.
        if (_instance == null)
        {
			Logger.Log("_instance == null");
			TagClips();
						
            _music = gameObject.AddComponent<AudioSource>();
            _effect = gameObject.AddComponent<AudioSource>();
            // The sources start enabled only if this component is enabled.
            _music.enabled = _effect.enabled = enabled;
			
            _instance = this;
			
            DontDestroyOnLoad(gameObject);
        }
		else if (_instance != this)
		{
			Destroy(gameObject);
			Logger.LogWarning("speaker object already exist.");
		}
		else
		{
			Logger.Log("already asigned same object instance.");
		}
    }
	
	/// <summary>
	/// Binds every tag to its clip by name through AddClip. Because AddClip removes the clip it
	/// finds, a name used for two tags (LB_FX_SELECTDOOR and IG_FX_LEVEL_CLICK share one) needs two
	/// list entries with that name, or the second call logs an error and leaves its tag unbound.
	/// </summary>
	private void TagClips()
    {   
        // main menu
        AddClip(SoundTags.LobbyMusic, "linepop_2_bgm_lobby");
        AddClip(SoundTags.GameMusic, "TalriRex_BGM01");
		AddClip(SoundTags.BGM_IslandLobby, "Pop2_BGM_Island_Lobby");
        AddClip(SoundTags.BGM_IslandIngame, "Pop2_BGM_Island_InGame");
        
        // ★ InGameFX                
        AddClip(SoundTags.MissSwap, "Pop2_fx_blockreturn");
        AddClip(SoundTags.BlockDown, "Pop2_fx_blockdrop");
		AddClip(SoundTags.InGameGetStar,"Pop2_fx_star");
        
        AddClip(SoundTags.LB_FX_SELECTBUILD, "Pop2_fx_selectbuild");       

        AddClip(SoundTags.LB_FX_SELECTDOOR, "Pop2_fx_selectlevel");

        AddClip(SoundTags.LB_FX_OPEN_LEVELPOPUP, "Pop2_fx_startpopup");

        AddClip(SoundTags.LB_FX_PLAYBUTTON, "Pop2_fx_play");

        AddClip(SoundTags.LB_FX_COMMON_OK, "Pop2_fx_button1");

        AddClip(SoundTags.LB_FX_COMMON_CLOSE, "Pop2_fx_button2");

        AddClip(SoundTags.LB_FX_COMMON_FUNC, "Pop2_fx_button3");
        
        AddClip(SoundTags.LB_FX_BROWN_WORKING, "Pop2_fx_avatamove");
        
        AddClip(SoundTags.LB_FX_ITEM_EQUIP, "Pop2_fx_itemselect");

        AddClip(SoundTags.LB_FX_ITEM_UNEQUIP, "Pop2_fx_itemcancel");

        AddClip(SoundTags.LB_FX_OPEN_LADDER, "Pop2_fx_openladder");

        AddClip(SoundTags.LB_FX_MISSION_FAIL_POPUP, "Pop2_fx_fail" );

        AddClip(SoundTags.LB_FX_MISSION_CLEAR_POPUP, "Pop2_fx_levelclear");

        AddClip(SoundTags.LB_FX_MISSION_CONTINUE_POPUP, "Pang_fx_popup");
        
        // ★ InGameFX                
        AddClip(SoundTags.IG_FX_PARTY_AUTO_BREAK, "Pop2_fx_blockparty");
        
		// 하이퍼 블록 생성
        AddClip(SoundTags.IG_FX_HYPER_GEN_SPRITE, "Pop2_fx_c_stripe");
        AddClip(SoundTags.IG_FX_HYPER_GEN_FLOWER, "Pop2_fx_c_tfs");
        AddClip(SoundTags.IG_FX_HYPER_GEN_RAINBOW, "Pop2_fx_c_rainbow");
		
		// 하이퍼 단일 파괴
        AddClip(SoundTags.IG_FX_HYPER_BREAK_SPRITE, "Pop2_fx_stripe");
        AddClip(SoundTags.IG_FX_HYPER_BREAK_TRIANGLE, "Pop2_fx_triangle");	
        AddClip(SoundTags.IG_FX_HYPER_BREAK_FLOWER, "Pop2_fx_flower");
        AddClip(SoundTags.IG_FX_HYPER_BREAK_SNOWFLOWER, "Pop2_fx_snowflake");
        //스프라이트 단일 파괴 완료
        AddClip(SoundTags.IG_FX_HYPER_BREAK_SPECIAL1_COMPLETE, "Pop2_fx_specialblock1");
        //트라이앵글 or 꽃 단일 파괴 완료
        AddClip(SoundTags.IG_FX_HYPER_BREAK_SPECIAL2_COMPLETE, "Pop2_fx_specialblock2");
        // 레인보우 단일 파괴
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW, "Pop2_fx_rainbow");
        //레인보우 단일 파괴 완료
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_COMPLETE, "Pop2_fx_rainbowblock1");
        //레인보우 and 스프라이트
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STRIPE, "Pop2_fx_stripe2");
        //레인보우 and 꽃
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_FLOWER, "Pop2_fx_flower2");
        //레인보우 and 별눈송이
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STAR, "Pop2_fx_snowflake2");
        //레인보우 and 트라이앵글
        AddClip(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_TRIANGLE, "Pop2_fx_triangle2");
        //레인보우 and 레인보우
        AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_STFS, "Pop2_fx_rainbow_stfs");
        //레인보우 and 레인보우 완료
        AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_COMPLETE, "Pop2_fx_rainbowblock2");
        //레인보우 and 레인보우 파괴 완료
        AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW_COMPLETE, "Pop2_fx_rainbowblock3");
        //레인보우 and 레인보우 보드 전체 파괴
        AddClip(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW, "Pop2_fx_rainbow_rainbow");
        //스프라이트 and 스프라이트
        AddClip(SoundTags.IG_FX_HYPER_COMBI_SPRITE_SPRITE, "Pop2_fx_stripe_stripe");
        //스프라이트 and 꽃
        AddClip(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER, "Pop2_fx_stripe_tfs");
        //꽃 and 꽃
        AddClip(SoundTags.IG_FX_HYPER_COMBI_FLOWER_FLOWER, "Pop2_fx_triangle_tfs");
        //콤비네이션 파괴 완료
        AddClip(SoundTags.IG_FX_HYPER_COMBI_BREAK_COMPLETE, "Pop2_fx_specialblock3");
        
        // ★ InGameFX
        AddClip(SoundTags.IG_FX_CHAIN_BREAK, "Pop2_fx_bar");
        
        // ★ InGameFX
        AddClip(SoundTags.IG_FX_BOMB_WARNING, "Pop2_fx_bomb_alert");
        AddClip(SoundTags.IG_FX_BOMB_EXPLOSION, "Pop2_fx_bomb");

        // ★ InGameFX
        AddClip(SoundTags.IG_FX_STONE_BREAK_A, "Pop2_fx_wafer1_re");
        AddClip(SoundTags.IG_FX_STONE_BREAK_B, "Pop2_fx_wafer3_re");
        AddClip(SoundTags.IG_FX_STONE_BREAK_C, "Pop2_fx_wafer5_re");
        AddClip(SoundTags.IG_FX_FOTURN_BREAK, "Pop2_fx_fortune");
        AddClip(SoundTags.IG_FX_HONEY_INCREASE, "Pop2_fx_honey");
        AddClip(SoundTags.IG_FX_HONEY_BREAK, "Pop2_fx_honeyfill");
        AddClip(SoundTags.IG_FX_JELLY_BREAK, "Pop2_fx_ice");
        AddClip(SoundTags.IG_FX_PAK_BREAK, "Pop2_fx_jelly");
        AddClip(SoundTags.IG_FX_PIN_WHEEL_BREAK, "Pop2_fx_pinwheel_re");
        AddClip(SoundTags.IG_FX_EGG_BREAK_A, "Pop2_fx_egg1");
        AddClip(SoundTags.IG_FX_EGG_BREAK_B, "Pop2_fx_egg2");
        AddClip(SoundTags.IG_FX_EGG_BREAK_C, "Pop2_fx_egg3");
        AddClip(SoundTags.IG_FX_EGG_RELEASE, "Pop2_fx_egg4");
        AddClip(SoundTags.IG_FX_CUPCAKE_COLLECT, "Pop2_fx_cake");
        AddClip(SoundTags.IG_FX_HONEYPOT, "Pop2_fx_jar");

		AddClip(SoundTags.IG_FX_HINT, "Pang_fx_hint");
        
        // ★ InGameFX
        AddClip(SoundTags.IG_FX_COMBOSOUND_3COMBO, "Pop2_vo_nice3_g");
        AddClip(SoundTags.IG_FX_COMBOSOUND_4COMBO, "Pop2_vo_good4_b");
        AddClip(SoundTags.IG_FX_COMBOSOUND_5COMBO, "Pop2_vo_great3_g");
        AddClip(SoundTags.IG_FX_COMBOSOUND_6COMBO, "Pop2_vo_excellent2_b");
        AddClip(SoundTags.IG_FX_COMBOSOUND_7COMBO, "Pop2_vo_awesome3_g");
        AddClip(SoundTags.IG_FX_PARTYTIME, "Pop2_vo_partytime");

        AddClip(SoundTags.IG_FX_LEVEL_CLEAR, "Pop2_fx_in_levelclear");
        AddClip(SoundTags.IG_FX_LEVEL_FAIL, "Pop2_fx_in_fail");

        
        AddClip(SoundTags.IG_FX_REFRESH, "Pop2_fx_refresh");
        AddClip(SoundTags.IG_FX_MOVE_ALERT, "Pop2_fx_movealert_re");
        
        AddClip(SoundTags.IG_FX_ITEM_HAMMER, "Pop2_fx_hammer");
        AddClip(SoundTags.IG_FX_ITEM_MAGICSTICK, "Pop2_fx_magicstick");
        AddClip(SoundTags.IG_FX_ITEM_MOVEPLUS, "Pop2_fx_item_move");

        AddClip(SoundTags.IG_FX_SHOW_MISSION_POPUP, "Pop2_fx_mission");  	//비지니스 회식 미션 팝업
        AddClip(SoundTags.IG_FX_SHOW_FREE_EQUIP_POPUP, "Pop2_fx_friends_appear");	//비지니스 회식 무료 아이템 사용시 말풍선
        
        // ★ Cahinlet Motion
        AddClip(SoundTags.Combo1, "Pop2_fx_combo1");
		AddClip(SoundTags.Combo2, "Pop2_fx_combo2");
		AddClip(SoundTags.Combo3, "Pop2_fx_combo3");
		AddClip(SoundTags.Combo4, "Pop2_fx_combo4");
		AddClip(SoundTags.Combo5, "Pop2_fx_combo5");
		AddClip(SoundTags.Combo6, "Pop2_fx_combo6");
		AddClip(SoundTags.Combo7, "Pop2_fx_combo7");
		AddClip(SoundTags.Combo8, "Pop2_fx_combo8");
		AddClip(SoundTags.Combo9, "Pop2_fx_combo9");
		AddClip(SoundTags.Combo10, "Pop2_fx_combo10");
		AddClip(SoundTags.Combo11, "Pop2_fx_combo11");


		//	★ 레벨 진입 시 사운드
		AddClip(SoundTags.IG_FX_LEVEL_CLICK, "Pop2_fx_selectlevel");
		AddClip(SoundTags.IG_FX_RANKUP, "Pop2_fx_result_rank");
		AddClip(SoundTags.IG_FX_LEVELOVER, "Pop2_fx_levelover");
		AddClip(SoundTags.IG_FX_RIFFLE, "Pop2_fx_riffle");
		AddClip(SoundTags.IG_FX_MEDAL, "Pop2_fx_lvcmedal");
		AddClip(SoundTags.IG_FX_OVEN, "Pop2_fx_oven");
		AddClip(SoundTags.IG_FX_OVENOPEN, "Pop2_fx_ovenopen");
		AddClip(SoundTags.IG_FX_WIN_GIFT, "Pop2_fx_presentwin");
		AddClip(SoundTags.IG_FX_OPEN_GATE, "Pop2_fx_openbuild");
		AddClip(SoundTags.IG_FX_OPEN_PHOTO, "Pang_fx_btn");

		//	★ 보너스스테이지
		AddClip(SoundTags.IG_FX_BONUS_MEDAL, "Pop2_fx_bonusmedal");
		AddClip(SoundTags.IG_FX_BONUS_OPEN, "Pop2_fx_bonusopen");
		AddClip(SoundTags.IG_FX_BOUNS_FIFTEEN, "Pop2_fx_bonusstage2");
		AddClip(SoundTags.IG_FX_BOUNS_TWENTY, "Pop2_fx_bonusstage1");
		AddClip(SoundTags.IG_FX_HEARTCHARGE, "Pop2_fx_heartcharge");
		AddClip(SoundTags.IG_FX_CART, "Pop2_fx_cart");
		AddClip(SoundTags.IG_FX_CHAMELEON, "Pop2_fx_chameleon");

		//	★ 신규장비
		AddClip(SoundTags.IG_FX_BIGCHAIN_BREAK, "Pop2_fx_chain1");
		AddClip(SoundTags.IG_FX_CHAINLOCK_BREAK, "Pop2_fx_chain2");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_A, "Pop2_fx_bombswitch1");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_B, "Pop2_fx_bombswitch2");
		AddClip(SoundTags.IG_FX_BOMBTRIGGER_C, "Pop2_fx_bombswitch3");
		AddClip(SoundTags.IG_FX_BUJANG_A, "Pop2_fx_chief1");
		AddClip(SoundTags.IG_FX_BUJANG_B, "Pop2_fx_chief2");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_A, "Pop2_fx_iceflower1");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_B, "Pop2_fx_iceflower2");
		AddClip(SoundTags.IG_FX_ICEFLAKE_BREAK_C, "Pop2_fx_iceflower3");
		AddClip(SoundTags.IG_FX_BIGHAMMER1, "Pop2_fx_hammer_1");
		AddClip(SoundTags.IG_FX_BIGHAMMER2, "Pop2_fx_hammer_2");
		AddClip(SoundTags.IG_FX_BIGHAMMER3, "Pop2_fx_hammer_3_v2");
		AddClip(SoundTags.IG_FX_BIGHAMMER4, "Pop2_fx_hammer_4");
		AddClip(SoundTags.IG_FX_CLOUD, "Pop2_fx_cloud");
		AddClip(SoundTags.IG_FX_RAIN, "Pop2_fx_rain");
		AddClip(SoundTags.IG_FX_LIGHTNING, "Pop2_fx_lightning");
		AddClip(SoundTags.IG_FX_SUN_A, "Pop2_fx_sun1");
		AddClip(SoundTags.IG_FX_SUN_B, "Pop2_fx_sun2");
		AddClip(SoundTags.IG_FX_SNOOPY, "Pop2_fx_snoopy");

		//	★ 미니몬
		AddClip(SoundTags.IG_FX_MINIMON_OPEN, "Pop2_fx_Appear");
		AddClip(SoundTags.IG_FX_MINIMON_CHANGE, "Pop2_fx_Change");
		AddClip(SoundTags.IG_FX_MINIMON_COLLECT_COIN, "Pop2_fx_Collect_Coin");
		AddClip(SoundTags.IG_FX_MINIMON_COLLECT_HEART, "Pop2_fx_Collect_Heart");
		AddClip(SoundTags.IG_FX_MINIMON_GACHA2_START, "Pop2_fx_Gacha_1");
		AddClip(SoundTags.IG_FX_MINIMON_GACHA2_RESULT, "Pop2_fx_Gacha_2");
		AddClip(SoundTags.IG_FX_MINIMON_GACHA3_START, "Pop2_fx_Gacha_3");
		AddClip(SoundTags.IG_FX_MINIMON_GACHA3_RESULT, "Pop2_fx_Gacha_5");
		AddClip(SoundTags.IG_FX_MINIMON_GACHA6_START, "Pop2_fx_Gacha_4");
		AddClip(SoundTags.IG_FX_MINIMON_PLUS_MOVE, "Pop2_fx_Skill_1");
		AddClip(SoundTags.IG_FX_MINIMON_EQUIP_ITEM, "Pop2_fx_Skill_2");
		AddClip(SoundTags.IG_FX_MINIMON_NEW, "Pop2_fx_Gacha_New");
		AddClip(SoundTags.IG_FX_MAGICPOT_A, "Pop2_fx_MagicPot_1");
		AddClip(SoundTags.IG_FX_MAGICPOT_B, "Pop2_fx_MagicPot_2");

		AddClip(SoundTags.IG_FX_BLOCKSKILL_BREAK,	"Pop2_fx_BlockEffect_5");
		AddClip(SoundTags.IG_FX_BLOCKSKILL_APPLY,	"Pop2_fx_BlockEffect_4");
		AddClip(SoundTags.IG_FX_BLOCKSKILL_CHANGE,	"Pop2_fx_BlockEffect_3");
		AddClip(SoundTags.IG_FX_BLOCKSKILL_APPLYIDLE,"Pop2_fx_BlockEffect_2");
		AddClip(SoundTags.IG_FX_BLOCKSKILL_MULTIBREAK, "Pop2_fx_BlockEffect_1");	


		AddClip(SoundTags.IG_FX_MINIMON_SKILL_FULL, "Pop2_fx_M_Skill_1");
		AddClip(SoundTags.IG_FX_MINIMON_SKILL_EXECUTE_BEGIN, "Pop2_fx_M_Skill_2");
		AddClip(SoundTags.IG_FX_MINIMON_SKILL_EXECUTE_END, "Pop2_fx_M_Skill_3");
		AddClip(SoundTags.IG_FX_MINIMON_SKILL_EXECUTE,"Pop2_fx_M_Skill_3_1");
		AddClip(SoundTags.IG_FX_MINIMON_EQUIP_ITEM_SPECIAL, "Pop2_fx_M_Skill_4");
		AddClip(SoundTags.IG_FX_EVOLUTION_BEGIN, "Pop2_fx_Evolution_2");
		AddClip(SoundTags.IG_FX_EVOLUTION_PROGRESS, "Pop2_fx_Evolution_1");
		AddClip(SoundTags.IG_FX_EVOLUTION_RESULT, "Pop2_fx_Evolution_3");

		//	★ 뽑기기계
		AddClip(SoundTags.IG_FX_ROULETTE_SPIN, "Pop2_fx_Roulette_1");
		AddClip(SoundTags.IG_FX_ROULETTE_STOPPING, "Pop2_fx_Roulette_2");
		AddClip(SoundTags.IG_FX_ROULETTE_RESULT, "Pop2_fx_Roulette_3");

		AddClip(SoundTags.IG_FX_OPEN_TREASUREBOX, "Pop2_fx_TBox");
		AddClip(SoundTags.IG_FX_OPEN_TREASUREBOX2, "Pop2_fx_TBox1");
		AddClip(SoundTags.IG_FX_CHAINMAN_CREATE, "Pop2_fx_CMan_Create");
		AddClip(SoundTags.IG_FX_CHAINMAN_HP, "Pop2_fx_CMan_Hp");
		AddClip(SoundTags.IG_FX_CHAINMAN_REMOVE, "Pop2_fx_CMan_Remove");
		AddClip(SoundTags.IG_FX_TREASURE_COIN, "Pop2_fx_Treasure_Coin");
		AddClip(SoundTags.IG_FX_TREASURE_DELETE, "Pop2_fx_Treasure_Delete");
		AddClip(SoundTags.IG_FX_TREASURE_OPEN, "Pop2_fx_Treasure_Open");
		AddClip(SoundTags.IG_FX_SLINE_A, "Pop2_fx_Sline_1");
		AddClip(SoundTags.IG_FX_SLINE_B, "Pop2_fx_Sline_2");
		AddClip(SoundTags.IG_FX_SLINE_C, "Pop2_fx_Sline_3");
    }

    /// <summary>
    /// Linear search of the pool by clip name; the first match is moved into _clips. A name that is
    /// not found logs an error and leaves the tag unbound, so GetClip returns null for it later.
    /// </summary>
    void AddClip(SoundTags tag, string name)
    {
        try
        {

            AudioClip outClip = null;

            for (int i = 0; i < _audioClips.Count; i++)
            {
                if (_audioClips[i].name == name)
                {
                    outClip = _audioClips[i];
                    _audioClips.RemoveAt(i);
                    break;
                }
            }

            if (outClip != null)
            {
                _clips.Add(tag, outClip);
            }
            else
            {
                Logger.LogError("unable to find the audio clip. : " + tag);
            }
        }
        catch (Exception e)
        {
			Logger.LogWarning(e);
			Logger.LogWarning("tag : " + tag + ", clip : " + name);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only assigns the lobby music; nothing plays until PlayMusic or ResumeMusic.
        _music.clip = GetClip(SoundTags.LobbyMusic);
        _music.loop = true;
        _music.playOnAwake = false;

        // Looping affects only PlayLoop; the one-shots played in LateUpdate do not loop.
        _effect.loop = true;
        _effect.playOnAwake = false;
		
        // Saved flags: 1, the default when the key is unset, maps to DEFAULT_VOLUME 0.5, and any
        // other value gives volume 0. These writes go through the instance properties, so the
        // static volume fields are left unchanged.
        int volume = PlayerPrefs.GetInt("soundEff", 1);
		EffectVolume = (volume == 1 ? DEFAULT_VOLUME : 0);
		
        volume = PlayerPrefs.GetInt("soundBGM", 1);
		MusicVolume = (volume == 1 ? DEFAULT_VOLUME : 0); 

		_started = true;
    }

    /// <summary>
    /// Logs and returns null for a tag that TagClips did not bind; callers receive that null.
    /// </summary>
    private AudioClip GetClip(SoundTags tag)
    {
        AudioClip outClip = null;
        if (_clips.TryGetValue(tag, out outClip))
        {
            return outClip;
        }

        Logger.LogError("unable to find sound : " + tag);
        return null;
    }

    /// <summary>
    /// Unlike the static effectVolume, these read and write the live source only.
    /// </summary>
    public float EffectVolume
    {
        get { return _effect.volume; }
        set { _effect.volume = value; }
    }

    public float MusicVolume
    {
        get { return _music.volume; }
        set { _music.volume = value; }
    }
	
	/// <summary>
	/// While true, Play and PlayDelay drop their requests; PlayLoop and PlayMusic are unaffected.
	/// </summary>
	public bool StopAdd { get; set; }
	
    public void PlayMusic(SoundTags tag)
    {
        // A disabled Speaker ignores music requests.
        if (!enabled)
            return;

        // Restarts from the start of the clip even when the same tag is already playing.
        if (_music.isPlaying)
            _music.Stop();
    
        _music.clip = GetClip(tag);
        _music.Play();
    }
    
    public void StopMusic()
    {
        _music.Stop();
    }
    
    /// <summary>
    /// Pause keeps the playback position so ResumeMusic continues from it; ResumeMusic also starts
    /// a stopped track from its beginning.
    /// </summary>
    public void PauseMusic()
    {
        if (_music.isPlaying)
            _music.Pause();
    }
    
    public void ResumeMusic()
    {
        if (!_music.isPlaying)
            _music.Play();
    }
  
    public void StopEffect()
    {
        _effect.Stop();
    }
    

    public void Stop()
    {
        _effect.Stop();
        _music.Stop();
    }
	
	/// <summary>
	/// Tags to play this frame; being a set, several Play calls for one tag in a frame give a
	/// single one-shot.
	/// </summary>
	HashSet<SoundTags> _reservations = new HashSet<SoundTags>();
	public void Play(SoundTags tag)
	{
		if (StopAdd)
			return;
		_reservations.Add(tag);
	}
	
	/// <summary>
	/// Time.time of the last accepted PlayDelay.
	/// </summary>
	private float _accumulated = 0;
	/// <summary>
	/// False from an accepted PlayDelay until LateUpdate sees more than DROP_DELAY_TIME pass.
	/// </summary>
	private bool _canDelaySound = true;
	HashSet<SoundTags> _dropDelay = new HashSet<SoundTags>();
	
	/// <summary>
	/// Throttled Play that accepts at most one request per window, whatever the tag. Example:
	/// accepted at t = 2.00 s, a call at 2.05 is dropped; LateUpdate at 2.11 sees 0.11 &gt; 0.1 and
	/// reopens, so the next call is accepted.
	/// </summary>
	public void PlayDelay(SoundTags tag)
	{
		if (StopAdd)
			return;
		if (_canDelaySound)
		{
			_reservations.Add(tag);
			_canDelaySound = false;
			_accumulated = Time.time;
		}
	}
	
	/// <summary>
	/// Runs after every Update, so all requests made this frame are already in the set when it
	/// plays them.
	/// </summary>
	public void LateUpdate()
	{
		if (!_canDelaySound)
		{
			if (Time.time - _accumulated > DROP_DELAY_TIME)
			{
				_canDelaySound = true;	
			}
		}
		
		// Every reserved tag goes through the single effect source as overlapping one-shots, which
		// do not change _effect.clip.
		foreach (var tag in _reservations)
		{
			var clip = GetClip(tag);
            
			// On a tag with no clip the loop stops; the tags not yet reached are cleared below
			// with the rest, so none of them plays this frame.
			if (clip == null)
			{
				Logger.LogError("unable to find audio clip : " + tag.ToString());
				break;
			}
            
			_effect.PlayOneShot(clip);
		}
		// Cleared every frame, so a reservation never carries over to the next one.
		_reservations.Clear();
	}
    
    /// <summary>
    /// True only while the effect source plays with this tag's clip assigned, as PlayLoop does;
    /// one-shots do not assign the clip.
    /// </summary>
    public bool IsLooping(SoundTags tag)
    {
		var clip = GetClip(tag);
        return _effect.isPlaying && _effect.clip == clip;
    }
 
    /// <summary>
    /// Starts a looping clip on the effect source. The same clip already playing is left running,
    /// and a different one is stopped first, so only one loop runs at a time.
    /// </summary>
    public void PlayLoop(SoundTags tag)
    {
        if ( !enabled )
            return;
        
		var clip = GetClip(tag);
		
        if (_effect.isPlaying)
        {
            if (_effect.clip != clip)
            {
                // _effect.clip can be null here if a one-shot alone is playing.
                Logger.LogWarning("forced to stop playing audio clip : " + (_effect.clip != null ? _effect.clip.name : "null"));
                _effect.Stop();
            }
            else
            {
                return;
            }
        }

        _effect.clip = clip;
        _effect.loop = true;
        _effect.Play();
    }

    public bool isPlaying(SoundTags tag) {
        if ( !_effect.isPlaying )
            return false;
        var clip = GetClip(tag);
        return _effect.clip == clip;
    }
    
    /// <summary>
    /// With the default MAX, stops whatever the effect source is playing; with a tag, stops only if
    /// that tag's clip is assigned. Returns true only when it called Stop.
    /// </summary>
    public bool StopLoop(SoundTags tag = SoundTags.MAX)
    {
        if (!_effect.isPlaying)
            return false;
        
        if (tag == SoundTags.MAX)
        {
			var isPlaying = _effect.isPlaying;
            if (isPlaying)
				_effect.Stop();
			
			return isPlaying;
        }

        var clip = GetClip(tag);
        
        if (_effect.clip != clip)
        {
            Logger.LogWarning("playing different audio clip. : " + (_effect.clip != null ? _effect.clip.name : "null"));
            return false;
        }

        _effect.Stop();
		
        return true;
    }

    void OnDestroy()
    {
        Destroy(_effect);
        Destroy(_music);
    }

    /// <summary>
    /// Replays a tag loopCount times, one period apart, where the period is the clip length times
    /// repeatInterval. Example: a 0.8 s clip, repeatInterval 1.5 and loopCount 3 give a 1.2 s
    /// period and requests at 0, 1.2 and 2.4 s. A period of zero, from a missing clip or
    /// repeatInterval ≤ 0, plays nothing. Each request goes through Play, so it sounds at the next
    /// LateUpdate and is dropped while StopAdd is set.
    /// </summary>
    IEnumerator	_playSpecificLoop(SoundTags tag, int loopCount, float repeatInterval )
    {
        float	loopRepeatTimeSec = Mathf.Max(instance.GetClipLength(tag) * repeatInterval, 0.0f);
        if (loopRepeatTimeSec > 0.0f)
        {
            while (loopCount-- > 0)
            {
                instance.Play(tag);
                yield return new WaitForSeconds(loopRepeatTimeSec);
            }
        }
    }

    /// <summary>
    /// Runs the coroutine on this component, so the repeats stop if its GameObject is deactivated
    /// or destroyed.
    /// </summary>
    public void PlayLoop(SoundTags tag, int loopCount, float repeatInterval = 1.0f )
    {
        StartCoroutine(_playSpecificLoop(tag, loopCount, repeatInterval));
    }

    /// <summary>
    /// Returns 0 for a tag without a clip, which _playSpecificLoop treats as nothing to play.
    /// </summary>
    public float GetClipLength(SoundTags tag)
    {
        AudioClip clip = GetClip(tag);

        if(clip)
            return clip.length;

        return 0f;
    }
}
