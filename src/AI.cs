using UnityEngine;

/// <summary>
/// Times the bot's strikes: in waiting or tapping state it fires an attack once targetDelay seconds
/// have passed since timestamp, then returns to idle.
/// </summary>
public class AI : MonoBehaviour {

	private float timestamp;

	// Предел ожидания между ударами. Если он превышен, то срабатывает удар.
	private float _targetDelay;

	// Получение и установка предела задержки
	public float targetDelay {
		get{
			return _targetDelay;
		}
		private set{
			_targetDelay = value;
		}
	}

	// Контроллер игры, чтобы вызвать атаку.
	private GameController controller;

	// Состояния ожиданий
	public enum STATE {idle,waiting,tapping};

	// Состояние ожидания
	private STATE _state;

	// Получение и установка состояния ожидания
	public STATE state{
		get{
			return _state;
		}
		set{
			_state = value;
		}
	}

	// Значения границ задержки
	private float delayDefMin = 0.6f;
	private float delayDefMax = 0.8f;
	private float delayMin = 0.3f;
	private float delayMax = 0.8f;

	// Значения границ для удерживаемых ударов
	private float timeFirstRound = 2.0f;
	private float timeLastRound = 0.5f;
	private float delta = 0.2f;

	// Переменные для счёта задержки
	private float r_1_seed = 0.8f;
	private float r_5_seed = 0.6f;
	private float r_10_seed = 0.45f;
	private float r_20_seed = 0.325f;
	private float r_50_seed = 0.2f;
	private float r_100_seed = 0.1f;

	// Вспомогательная переменная для дистанции со щитком удерживаемого удара
	private HitCharger _charger;

	// Чтобы иметь доступ к компоненту подсчёта удерживаемых ударов
	public HitCharger charger{
		get{
			return _charger;
		}
		private set{
			_charger = value;
		}
	}

	// Use this for initialization
	void Start () {
		controller = this.GetComponent<GameController>();
		charger = GameObject.Find("/Canvas").transform.FindChild("Charge").GetComponent<HitCharger>();
	}
	
	// Update is called once per frame
	void Update () {
		// если в ожидании удара
		if(state == STATE.waiting){
			// проверяем таймер, когда дойдём до удара - атакуем
			if (Time.time - timestamp >= targetDelay){
				Attack(ATTACKTYPE.single);
			}
		}
		// если бот копит удар
		else if (state == STATE.tapping){
			// проверяем таймер, когда дойдём до удара - атакуем
			if (Time.time - timestamp >= targetDelay){
				// зануляем щиток накопления удара
				charger.SetEmpty();
				// играем произнесение ударного слова
				if(controller.aiPlayer == controller.left){
					controller.soundController.PlayUFXFire();
				}
				else if (controller.aiPlayer == controller.right){
					controller.soundController.PlayUFXIce();
				}
				// атакуем
				Attack(ATTACKTYPE.fxUppercut);
			}
			else {
				// вычисляем процент заряда
				float t = (Time.time - timestamp)/targetDelay;
				// в зависимости от стороны влада - проводим ту или иную анимацию на щитке
				if(controller.aiPlayer == controller.left){
					charger.Fill(CHARGESIDE.left,t);
				}
				else if (controller.aiPlayer == controller.right){
					charger.Fill(CHARGESIDE.right,t);
				}
			}
		}
	}


	// получение границ задержки в зависимости от раунда
	private float GetDelaySeed(int round){

		// переменные для округления вычислений
		float delayMinRound = 1f;
		float delayMaxRound = 1f;
		float delayMinLimit = 1f;
		float delayMaxLimit = 1f;

		// результат - базовое значение
		float seed = 0f;

		// Each band ends on the next band's starting seed, so the curve has no jumps: round 5
		// gives 0.6, round 10 gives 0.45, round 100 gives 0.1.
		if(round<=1){
			seed = r_1_seed;
		}
		else if (round<=5){
			delayMinRound = 1f;
			delayMaxRound = 5f;
			delayMinLimit = r_1_seed;
			delayMaxLimit = r_5_seed;
			float d = delayMinLimit - delayMaxLimit;
			// dc runs from 1 at the band's first round to 0 at its last, so seed slides linearly
			// from delayMinLimit to delayMaxLimit; e.g. round 3: dc = 1 - 2/4 = 0.5, d = 0.2, seed
			// = 0.8 - 0.1 = 0.7.
			float dc = 1f - (round - delayMinRound)/(delayMaxRound - delayMinRound);
			seed = delayMinLimit - (d - d*dc);
		}
		else if (round<=10){
			delayMinRound = 6f;
			delayMaxRound = 10f;
			delayMinLimit = r_5_seed;
			delayMaxLimit = r_10_seed;
			float d = delayMinLimit - delayMaxLimit;
			float dc = 1f - (round - delayMinRound)/(delayMaxRound - delayMinRound);
			seed = delayMinLimit - (d - d*dc);
		}
		else if (round<=20){
			delayMinRound = 11f;
			delayMaxRound = 20f;
			delayMinLimit = r_10_seed;
			delayMaxLimit = r_20_seed;
			float d = delayMinLimit - delayMaxLimit;
			float dc = 1f - (round - delayMinRound)/(delayMaxRound - delayMinRound);
			seed = delayMinLimit - (d - d*dc);
		}
		else if (round<=50){
			delayMinRound = 21f;
			delayMaxRound = 50f;
			delayMinLimit = r_20_seed;
			delayMaxLimit = r_50_seed;
			float d = delayMinLimit - delayMaxLimit;
			float dc = 1f - (round - delayMinRound)/(delayMaxRound - delayMinRound);
			seed = delayMinLimit - (d - d*dc);
		}
		else if (round<=100){
			delayMinRound = 51f;
			delayMaxRound = 100f;
			delayMinLimit = r_50_seed;
			delayMaxLimit = r_100_seed;
			float d = delayMinLimit - delayMaxLimit;
			float dc = 1f - (round - delayMinRound)/(delayMaxRound - delayMinRound);
			seed = delayMinLimit - (d - d*dc);
		}
		else{
			// если номер раунда выше 100, то возвращаем минимальное значение задержки
			return r_100_seed;
		}
		return seed;
	}

	// начать ожидание удара
	public void StartWaiting(int roundNumber){
		// если раунд особый (удерживаемый удар)
		if(roundNumber%controller.specialRoundStep == 0 && roundNumber >= controller.specialRoundStartsAt){
			// запускаем удержанный удар
			state = STATE.tapping;

			// узнаём дельту
			float timeDelta = timeFirstRound - timeLastRound;
			// процент раунда от предельного раунда
			float t = (float)roundNumber/controller.roundLimitPVE;
			// получаем предел задержки
			targetDelay = timeFirstRound - t*timeDelta;
			// запускаем таймер ожидания
			timestamp = Time.time;
		}
		// в противном случае запускаем стандартый удар
		else{
			state = STATE.waiting;

			// задержка зависит от номера раунда (чем выше номер - тем меньше задержка)

			// если игра дальше второго раунда
			if(roundNumber > 2){
				// получаем новое базовое значение для ограничений удара в зависимости от номера раунда
				float seed = GetDelaySeed(roundNumber);

				// delta is 0.2, so the window is seed ±20%; e.g. seed 0.6 gives
				// 0.48 to 0.72 seconds.
				delayMin = seed - seed * delta;
				delayMax = seed + seed * delta;
			}
			else{
				// Rounds 1 and 2 use the fixed 0.6 to 0.8 s window instead of the seed curve.
				delayMin = delayDefMin;
				delayMax = delayDefMax;
			}

			// вычисление предела задержки
			targetDelay = Random.Range(delayMin,delayMax);
			// запускаем таймер ожидания
			timestamp = Time.time;
		}
	}

	// остановить ожидание
	public void StopWaiting(){
		state = STATE.idle;
	}

	// вызов атаки
	void Attack(ATTACKTYPE attack){
		// установка состояния без ожиданий
		state = STATE.idle;

		// вызов метода контроллера об атаке ии
		controller.AIAttacking(attack);
	}
}
