/*
 * String keys passed to Facade.Instance.SendNotification by the menus, dialogs and HUD, sometimes
 * with a body, e.g. PLAY_SOUND with a sound name or SHOW_RATE with the sending GameObject. Every
 * value is distinct, so each key names one message.
 */
using UnityEngine;

/// <summary>
/// Sealed and made only of const strings, so it serves just as a holder for the keys.
/// </summary>
public sealed class Notifications
{
    //音效相关
    public const string SHOW_COUNTDOWN = "countdown";
    public const string SET_SOUND_PITCH = "setSoundPitch";
	public const string PLAY_SOUND = "playSound";
	public const string STOP_SOUND = "stopSound";
	public const string PLAY_SOUND_LOOP = "playSoundLoop";
	public const string PLAY_BGMUSIC = "playBgMusic";

    //主页相关
    public const string SHOW_MAIN = "showMain";
    public const string HIDE_MAIN = "hideMain";
    public const string SHOW_HELP = "showHelp";
    public const string SHOW_OPTION = "showOption";
    public const string HIDE_HELP = "hideHelp";
    public const string SHOW_RANK = "showRank";
    public const string SHOW_RATE = "showRate";
    public const string LOAD_GAME = "loadGame";
    public const string SHOW_SELECT_CAR = "showSelectCar";
    public const string HIDE_SELECT_CAR = "hideSelectCar";
    public const string SHOW_NOT_ENOUGH_GOLD = "showNotEnoughGold";
    public const string SHOW_MOTO_SELECTED_NOT_PURCHASED = "showNotPurchased";
    public const string SHOW_EXIT = "showExit";

    //游戏相关    
    public const string START_GAME = "startGame";
    public const string RESTART_GAME = "restartGame";
    public const string PAUSE_GAME = "pauseGame";
    public const string GAME_OVER = "gameOver";
    public const string RESUME_GAME = "resumeGame";
    public const string SOUND_OFF = "soundOff";

    //广告
    public const string SHOW_WATCH_AD = "showWatchAd";
    public const string WATCH_AD_CONTINUE = "watchAdContinue";

    // option setting
    public const string CHANGE_MUSICVOLUME = "changeMusicVolume";
    public const string CHANGE_SOUNDVOLUME = "changeSoundVolume";

    // guide for animal skill
    public const string SHOW_ANIMAL_SKILL_GUIDE = "showAnimalSkillGuide";
}
