/*
 * Holds every music and sound-effect source as child AudioSources found by name, and plays them
 * behind two switches, one for music and one for sound effects. Init runs once: it loads both
 * switches from PlayerPrefs, where a missing key counts as on, and looks up each child; the other
 * methods need it done first. Play methods return early when their switch is off, then set looping
 * and start their source, while Stop methods work whatever the switches say. EnableMusic and
 * EnableSFX save the switch and stop what is playing, and turning music on starts the menu theme.
 */
using UnityEngine;
using SA.Common.Pattern;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys for the two switches, stored as 1 for on and 0 for off.
    /// </summary>
    const string _SFX_ = "SFX";
    const string _MUSIC_ = "MUSIC";

    bool _isInitialized;

    public bool isInitialized
    {
        get
        {
            return _isInitialized;
        }
        private set
        {
            _isInitialized = value;
        }
    }

    /// <summary>
    /// Defaults to on until Init overwrites it from PlayerPrefs.
    /// </summary>
    bool _isSFX = true;
    public bool isSFX
    {
        get
        {
            return _isSFX;
        }
        private set
        {
            _isSFX = value;
        }
    }

    bool _isMusic = true;
    public bool isMusic
    {
        get
        {
            return _isMusic;
        }
        private set
        {
            _isMusic = value;
        }
    }

    /// <summary>
    /// Background music sources. Each Play method loops its own source, and only PlayMenuTheme
    /// stops the others.
    /// </summary>
    AudioSource mainMenuTheme;
    AudioSource dayTheme;
    AudioSource nightTheme;
    AudioSource arenaTheme;
    AudioSource colliseumTheme;
    AudioSource desertTheme;
    AudioSource jungleTheme;
    AudioSource mountainTheme;
    AudioSource spaceTheme;
	AudioSource space_2_Theme;

    AudioSource countdownAudio;
    AudioSource koEveryRound;
    AudioSource koTenRounds;

    AudioSource hitLeftJab;
    AudioSource hitRightUpperJabPunch;

    /// <summary>
    /// Generic death sounds taken from the children of DeathSounds; Briggs and Browne have their
    /// own sources.
    /// </summary>
    AudioSource[] deathSounds;
    AudioSource deathBriggs;
    AudioSource deathBrowne;

    AudioSource ufx_fire;
    AudioSource ufx_ice;

    AudioSource falseStartSound;

    AudioSource pveFight;
    AudioSource pveHeartBeat;
    AudioSource pveRandomFight;

    AudioSource pveLose;
    AudioSource epicBattleTension;
    AudioSource round_100_Win;

    AudioSource pvpFight;
    AudioSource pvpTension;

    public void Init()
    {
        if (isInitialized)
            return;

        // Any stored value above 0 counts as on, and a missing key returns the default of 1.
        isSFX = PlayerPrefs.GetInt(_SFX_, 1) > 0;
        isMusic = PlayerPrefs.GetInt(_MUSIC_, 1) > 0;

        // Each name must exactly match a child of this object.
        mainMenuTheme = transform.FindChild("MainThemeLoop").GetComponent<AudioSource>();
        dayTheme = transform.FindChild("Bckg_Day_Noise").GetComponent<AudioSource>();
        nightTheme = transform.FindChild("Bckg_Night_Noise").GetComponent<AudioSource>();
        arenaTheme = transform.FindChild("Bckg_Arena_Noise").GetComponent<AudioSource>();
        colliseumTheme = transform.FindChild("Bckg_Colliseum_Noise").GetComponent<AudioSource>();
        desertTheme = transform.FindChild("Bckg_Desert_Noise").GetComponent<AudioSource>();
        jungleTheme = transform.FindChild("Bckg_Jungle_Noise").GetComponent<AudioSource>();
        mountainTheme = transform.FindChild("Bckg_Mountain_Noise").GetComponent<AudioSource>();
        spaceTheme = transform.FindChild("Bckg_Space_Noise").GetComponent<AudioSource>();
        space_2_Theme = transform.FindChild("Bckg_Space_2_Noise").GetComponent<AudioSource>();

        countdownAudio = transform.FindChild("Countdown_3_2_1").GetComponent<AudioSource>();
        koEveryRound = transform.FindChild("KO_EveryRound").GetComponent<AudioSource>();
        koTenRounds = transform.FindChild("KO_10_20_30_40_50").GetComponent<AudioSource>();

        hitLeftJab = transform.FindChild("PunchLeftJab").GetComponent<AudioSource>();
        hitRightUpperJabPunch = transform.FindChild("Right_punch_jab_uppercut").GetComponent<AudioSource>();

        falseStartSound = transform.FindChild("FalseStart").GetComponent<AudioSource>();

        // The array is sized from the child count, so a child added under DeathSounds joins the
        // random pool without code changes.
        deathSounds = new AudioSource[transform.FindChild("DeathSounds").childCount];

        for (int i = 0; i < transform.FindChild("DeathSounds").childCount; i++)
        {
            deathSounds[i] = transform.FindChild("DeathSounds").GetChild(i).GetComponent<AudioSource>();
        }

        deathBriggs = transform.FindChild("SpecialDeath_Briggs").GetComponent<AudioSource>();
        deathBrowne = transform.FindChild("SpecialDeath_Browne").GetComponent<AudioSource>();

        ufx_fire = transform.FindChild("ufx_fire").GetComponent<AudioSource>();
        ufx_ice = transform.FindChild("ufx_ice").GetComponent<AudioSource>();

        pveFight = transform.FindChild("Fight_v1").GetComponent<AudioSource>();
        pveHeartBeat = transform.FindChild("PVE_HeartBeatBeforeFight").GetComponent<AudioSource>();
        pveRandomFight = transform.FindChild("PVE_RandomFightTension").GetComponent<AudioSource>();

        pveLose = transform.FindChild("PVE_YouLose").GetComponent<AudioSource>();
        epicBattleTension = transform.FindChild("EpicBattleTension").GetComponent<AudioSource>();
        round_100_Win = transform.FindChild("Round_100_win").GetComponent<AudioSource>();

        pvpFight = transform.FindChild("Fight_v2").GetComponent<AudioSource>();
        pvpTension = transform.FindChild("PVP_Tension").GetComponent<AudioSource>();

        isInitialized = true;
    }

    /// <summary>
    /// The choice is saved even if Init has not run, but the stop and play calls below need the
    /// sources Init looked up.
    /// </summary>
    public void EnableMusic(bool enable)
    {
        isMusic = enable;

        PlayerPrefs.SetInt(_MUSIC_, enable ? 1 : 0);

        // Turning music off stops every theme, the menu theme included; turning it on starts only
        // the menu theme.
        if (!enable)
        {
            StopMenuTheme();
            StopDayTheme();
            StopNightTheme();
            StopArenaTheme();
            StopColliseumTheme();
            StopDesertTheme();
            StopJungleTheme();
            StopMountainTheme();
            StopSpaceTheme();
            StopSpace_2_Theme();
        }
        else
            PlayMenuTheme();
    }

    /// <summary>
    /// Only the looping effects, the heartbeat and the PVP tension, are stopped; one-shot effects
    /// already playing run to their end.
    /// </summary>
    public void EnableSFX(bool enable)
    {
        isSFX = enable;

        PlayerPrefs.SetInt(_SFX_, enable ? 1 : 0);

        if (!enable)
        {
            StopHeartPVE();
            StopTensionPVP();
        }
    }
    
    /// <summary>
    /// Starts the menu loop, then stops every other theme so that only it plays. When music is off
    /// the method returns at once, so the other themes are left untouched.
    /// </summary>
    public void PlayMenuTheme()
    {
        if (!isMusic)
            return;

        mainMenuTheme.loop = true;
        mainMenuTheme.Play();

        StopDayTheme();
        StopNightTheme();
        StopArenaTheme();
        StopColliseumTheme();
        StopDesertTheme();
        StopJungleTheme();
        StopMountainTheme();
        StopSpaceTheme();
        StopSpace_2_Theme();
    }

	public void StopMenuTheme()
	{
		mainMenuTheme.Stop();
	}

    /// <summary>
    /// Unlike PlayMenuTheme, this and the other scene themes stop no other source, so two themes
    /// play together unless one of them is stopped.
    /// </summary>
    public void PlayDayTheme()
    {
        if (!isMusic)
            return;

        dayTheme.loop = true;
        dayTheme.Play();
    }
	public void StopDayTheme()
	{
		dayTheme.Stop();
	}
    
    public void PlayNightTheme()
    {
        if (!isMusic)
            return;

        nightTheme.loop = true;
        nightTheme.Play();
    }
	public void StopNightTheme()
	{
		nightTheme.Stop();
	}

    public void PlayArenaTheme()
    {
        if (!isMusic)
            return;

        arenaTheme.loop = true;
        arenaTheme.Play();
    }
	public void StopArenaTheme()
	{
		arenaTheme.Stop();
	}

    public void PlayColliseumTheme()
    {
        if (!isMusic)
            return;

        colliseumTheme.loop = true;
        colliseumTheme.Play();
    }

    public void StopColliseumTheme()
    {
        colliseumTheme.Stop();
    }

    public void PlayDesertTheme()
    {
        if (!isMusic)
            return;

        desertTheme.loop = true;
        desertTheme.Play();
    }

    public void StopDesertTheme()
    {
        desertTheme.Stop();
    }

    public void PlayJungleTheme()
    {
        if (!isMusic)
            return;

        jungleTheme.loop = true;
        jungleTheme.Play();
    }

    public void StopJungleTheme()
    {
        jungleTheme.Stop();
    }

    public void PlayMountainTheme()
    {
        if (!isMusic)
            return;

        mountainTheme.loop = true;
        mountainTheme.Play();
    }

    public void StopMountainTheme()
    {
        mountainTheme.Stop();
    }

    public void PlaySpaceTheme()
    {
        if (!isMusic)
            return;

        spaceTheme.loop = true;
        spaceTheme.Play();
    }

    public void StopSpaceTheme()
    {
        spaceTheme.Stop();
    }

    public void PlaySpace_2_Theme()
    {
        if (!isMusic)
            return;

        space_2_Theme.loop = true;
        space_2_Theme.Play();
    }

    public void StopSpace_2_Theme()
    {
        space_2_Theme.Stop();
    }

    /// <summary>
    /// Chooses by the fighter's GameObject name: Briggs and Browne get their own sounds, and anyone
    /// else gets a random one from deathSounds.
    /// </summary>
    public void PlayDeathSound(Character fighter)
    {
        if (!isSFX)
            return;

        if (fighter.gameObject.name == "Briggs")
        {
            deathBriggs.loop = false;
            deathBriggs.Play();
        }
        else if (fighter.gameObject.name == "Browne")
        {
            deathBrowne.loop = false;
            deathBrowne.Play();
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound: with 3 sources the index
            // is 0, 1 or 2.
            AudioSource audio = deathSounds[Random.Range(0, deathSounds.Length)];
            audio.loop = false;
            audio.Play();
        }
    }

    public void PlayCountdown()
    {
        if (!isSFX)
            return;

        // Sets loop on every call because one AudioSource is reused; Play restarts the clip if it
        // is still playing.
        countdownAudio.loop = false;
        countdownAudio.Play();
    }

    public void PlayKO()
    {
        if (!isSFX)
            return;

        koEveryRound.loop = false;
        koEveryRound.Play();
    }

    public void PlayKOTenRounds()
    {
        if (!isSFX)
            return;

        koTenRounds.loop = false;
        koTenRounds.Play();
    }

    public void PlayLeftJab()
    {
        if (!isSFX)
            return;

        hitLeftJab.loop = false;
        hitLeftJab.Play();
    }

    public void PlayRightPunchJabUppercut()
    {
        if (!isSFX)
            return;

        hitRightUpperJabPunch.loop = false;
        hitRightUpperJabPunch.Play();
    }

    public void PlayFalseStartSound()
    {
        if (!isSFX)
            return;

        falseStartSound.loop = false;
        falseStartSound.Play();
    }



    public void PlayFightPVE()
    {
        if (!isSFX)
            return;

        pveFight.loop = false;
        pveFight.Play();
    }

    public void PlayHeartPVE()
    {
        if (!isSFX)
            return;

        // The heartbeat loops until StopHeartPVE stops it, and EnableSFX(false) calls that too.
        pveHeartBeat.loop = true;
        pveHeartBeat.Play();
    }
    public void StopHeartPVE()
    {
        pveHeartBeat.Stop();
    }

    public void PlayRandomFight()
    {
        if (!isSFX)
            return;

        pveRandomFight.loop = false;
        pveRandomFight.Play();
    }

    public void PlayLose()
    {
        if (!isSFX)
            return;

        pveLose.loop = false;
        pveLose.Play();
    }

    public void PlayEpicBattleTension()
    {
        if (!isSFX)
            return;

        // Plays once, but StopEpicBattleTension can cut it short.
        epicBattleTension.loop = false;
        epicBattleTension.Play();
    }

    public void StopEpicBattleTension()
    {
        epicBattleTension.Stop();
    }

    public void PlayRound_100_Win()
    {
        if (!isSFX)
            return;

        round_100_Win.loop = false;
        round_100_Win.Play();
    }

    public void PlayUFXFire()
    {
        if (!isSFX)
            return;

        ufx_fire.loop = false;
        ufx_fire.Play();
    }

    public void PlayUFXIce()
    {
        if (!isSFX)
            return;

        ufx_ice.loop = false;
        ufx_ice.Play();
    }



    /// <summary>
    /// Uses the same one-shot pattern as the PVE fight cue, on its own source.
    /// </summary>
    public void PlayFightPVP()
    {
        if (!isSFX)
            return;

        pvpFight.loop = false;
        pvpFight.Play();
    }

    public void PlayTensionPVP()
    {
        if (!isSFX)
            return;

        // Loops until StopTensionPVP stops it, and EnableSFX(false) calls that too.
        pvpTension.loop = true;
        pvpTension.Play();
    }
    public void StopTensionPVP()
    {
        pvpTension.Stop();
    }
}
