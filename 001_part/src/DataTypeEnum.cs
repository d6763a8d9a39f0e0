/*
 * Serializable enums for turret and weapon compatibility, support actions, unit states, widget
 * kinds and button actions. Members take implicit zero-based values, so CompatibleType.midTurret
 * is 8 and appending keeps earlier numbers.
 */
using System;

[System.Serializable]
public enum CompatibleType{
	humanWeapon,
	smallTurret,
	bigTurret,
	hugeTurret,
	robotTurret,
	chassis,
	forUpgrade,
	forSell,
	midTurret
}

[System.Serializable]
public enum SupportActionType{
	callAnimation,
	creatAreaDamage,
	repeatCreatAreaDamage,
	creatAreaRepair,
	dontDoAnyThing,
	creatNuke,
	shakeScreen,
	toPlayerPos,
	creatMine,
	toYZero,
	playSound
}

[System.Serializable]
public enum UnitStat{
	moveToBattleField,
	attackingEnemyBase,
	grounding,
	chasingEnemy,
	canNotDoAnything,
	controledByPlayer,
	waitForExplod
}

[System.Serializable]
public enum WidgetType{
	/// <summary>
	/// These values are explicit, running 0 to 20, so reordering members would not change the
	/// stored integers.
	/// </summary>
	OneButton = 0,
	TwoButtons = 1,
	ThreeButtons = 2,
	FourButtons = 3,
	AutoSlider = 4,
	AssHole = 5,
	LongText = 6,
	ManualSlider = 7,
	OneLineInput = 8,
	SimpleTexture = 9,
	EquipDisplayer = 10,
	EquipDisplayerTwoButtons = 11,
	Iap = 12,
	Webview = 13,
	BuyItem = 14,
	Item = 15,
	UseTwoItem = 16,
	WebviewDeluxe = 17,
	MultiButtons = 18,
	MultiLines = 19,
	UnionInverse = 20
}

[System.Serializable]
public enum ButtonType{
	GrabSlave,
	BlackmailSlave,
	BleedWhiteSlave,
	ReleaseSlave,
	HideOperateBtns
}
