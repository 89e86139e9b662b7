/*
 * Gives code typed access to I2 Localization strings. Get forwards its arguments unchanged to
 * LocalizationManager.GetTranslation. Each property is a shortcut that passes one fixed term, so
 * the text is looked up again on every read and nothing is cached in this class. A term with no
 * property can still be fetched by calling Get directly.
 */
using UnityEngine;
using I2.Loc;
namespace I2.Loc
{
public static class ScriptLocalization
{
	/// <summary>
	/// An overrideLanguage of null leaves the choice of language to LocalizationManager. An
	/// applyParameters of false returns the text without parameter substitution.
	/// </summary>
	public static string Get ( string Term, bool FixForRTL=true, int maxLineLengthForRTL=0, bool ignoreRTLnumbers=true, bool applyParameters=false, GameObject localParametersRoot=null, string overrideLanguage=null  ) { return LocalizationManager.GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage  ); }
	/// <summary>
	/// Every property uses Get's defaults: RTL fixing on, RTL numbers ignored, no parameters, no
	/// local parameter root and no language override. The quoted term string, not the property
	/// name, is the lookup key, so renaming only a property keeps its text.
	/// </summary>
	public static string add {get{return Get ("add");}}
	public static string addcar {get{return Get ("addcar");}}
	public static string addmycar {get{return Get ("addmycar");}}
	public static string angle {get{return Get ("angle");}}
	public static string audio {get{return Get ("audio");}}
	public static string back {get{return Get ("back");}}
	public static string buycar {get{return Get ("buycar");}}
	public static string buyfor {get{return Get ("buyfor");}}
	public static string campos {get{return Get ("campos");}}
	public static string defcampos {get{return Get ("defcampos");}}
	public static string deletesaves {get{return Get ("deletesaves");}}
	public static string distance {get{return Get ("distance");}}
	public static string enternick {get{return Get ("enternick");}}
	public static string favcar {get{return Get ("favcar");}}
	public static string fight {get{return Get ("fight");}}
	public static string finishname {get{return Get ("finishname");}}
	public static string finishrank {get{return Get ("finishrank");}}
	public static string finishscores {get{return Get ("finishscores");}}
	public static string height {get{return Get ("height");}}
	public static string language {get{return Get ("language");}}
	public static string languagenames {get{return Get ("languagenames");}}
	public static string menu {get{return Get ("menu");}}
	public static string menuarenas {get{return Get ("menuarenas");}}
	public static string menucars {get{return Get ("menucars");}}
	public static string menucontinue {get{return Get ("menucontinue");}}
	public static string menulike {get{return Get ("menulike");}}
	public static string menusettings {get{return Get ("menusettings");}}
	public static string menustart {get{return Get ("menustart");}}
	public static string music {get{return Get ("music");}}
	public static string open {get{return Get ("open");}}
	public static string quality {get{return Get ("quality");}}
	public static string restart {get{return Get ("restart");}}
	/// <summary>
	/// Terms keep their exact mixed case, so rewardAdRewards looks up "rewardAdRewards" and not a
	/// lower-case form.
	/// </summary>
	public static string rewardAdRewards {get{return Get ("rewardAdRewards");}}
	public static string rewardClaim {get{return Get ("rewardClaim");}}
	public static string rewardCongratulations {get{return Get ("rewardCongratulations");}}
	public static string rewardDay {get{return Get ("rewardDay");}}
	public static string rewardEarned {get{return Get ("rewardEarned");}}
	public static string rewardEnableInternetConnection {get{return Get ("rewardEnableInternetConnection");}}
	public static string rewardFailedInternetConnection {get{return Get ("rewardFailedInternetConnection");}}
	public static string rewardLoading {get{return Get ("rewardLoading");}}
	public static string rewardLocked {get{return Get ("rewardLocked");}}
	public static string rewardNewCar {get{return Get ("rewardNewCar");}}
	public static string rewardTimeReward {get{return Get ("rewardTimeReward");}}
	public static string rewardVideoAdRewards {get{return Get ("rewardVideoAdRewards");}}
	public static string savenick {get{return Get ("savenick");}}
	public static string scores {get{return Get ("scores");}}
	public static string selectcar {get{return Get ("selectcar");}}
	public static string skip {get{return Get ("skip");}}
	public static string slowmotion {get{return Get ("slowmotion");}}
	public static string sound {get{return Get ("sound");}}
	public static string spectate {get{return Get ("spectate");}}
	public static string start {get{return Get ("start");}}
}
}
