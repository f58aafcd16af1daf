/// <summary>
/// The game's enumerations, shared by the scripts.
/// </summary>
public enum STATE { idle, mainMenu, prepairing, countingDown, steady, fight, gameOver }

public enum GAME_MODE { PVE, PVP }

public enum ATTACKTYPE { single, combo, fxUppercut }

public enum PLACEMENT { left, right }

public enum CHARGESIDE { left, right }

public enum ARROW { undefined, leftTop, leftBot, rightTop, rightBot }
