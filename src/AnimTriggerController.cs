using UnityEngine;

/// <summary>
/// Receives animation events from one fighter's Animator and relays them to the game controller,
/// camera and opponent. Init must run before any other method, since every field is set there.
/// </summary>
public class AnimTriggerController : MonoBehaviour {

	private GameController controller;
	
	// персонаж к которому принадлежит данный контроллер
	private Character _character;
	
	// получение и установка персонажа
	public Character character {
		get{return _character;}
		private set{_character = value;}
	}

	// скрипт, которому сообщается об окончании анимаций
	private CameraMove cameraMove;

	private Decorator decorator;

	// аниматор клипов
	private Animator _animator;

	// получение и установка аниматора
	public Animator animator{
		get{ return _animator; }
		private set{ _animator = value; }
	}
	// состояния попадания
	[SerializeField]
	private bool isFallen = false;

	public void Init(){
		animator = this.GetComponent<Animator>();
		controller = GameObject.Find ("/Game").GetComponent<GameController> ();
		character = transform.parent.GetComponent<Character>();
		cameraMove = Camera.main.GetComponent<CameraMove>();
		decorator = GameObject.Find("/Canvas").transform.FindChild("Decorator").GetComponent<Decorator>();
	}

	// сброс всех триггеров
	public void ResetAllTriggers(){
		animator.ResetTrigger("right_uppercut");
		animator.ResetTrigger("dovn");
		animator.ResetTrigger("get punched");
		animator.ResetTrigger("falling");
		animator.ResetTrigger("left_jab");
		animator.ResetTrigger("left_punch");
		animator.ResetTrigger("right_jab");
		animator.ResetTrigger("right_punch");
		animator.ResetTrigger ("fx_uppercut");
	}

	// вызов состояния покоя
	public void SetIdle(){
		ResetAllTriggers ();
		animator.SetTrigger ("idle");
	}

	// вызов атаки
	public void Attack(ATTACKTYPE attackType){
		// установка начала атаки для игрока
		character.attackBegin = true;

		// в зависимости от переданного типа атаки - атакуем
		
		// атака комбо 
		if(attackType == ATTACKTYPE.combo){
			// запуск вызова триггера атаки
			animator.SetTrigger("left_jab");	
			
			// запуск звука атаки
			controller.soundController.PlayLeftJab();
		}
		// атака одиночным ударом
		else if(attackType == ATTACKTYPE.single){
			// выбор типа удара перст
			SetRandomAttackTrigger();
		}
		// атака увеличением удара
		else if(attackType == ATTACKTYPE.fxUppercut){
			// запуск вызова триггера атаки
			animator.SetTrigger("fx_uppercut");
		}
	}

	// сброс позиции
	public void ResetPosition(){
		// декорируем фон, если мы не на главном меню (при выигрыше в битве с ИИ и в игре PVP)
		if(controller.state != STATE.mainMenu){
			if(controller.CheckDecorations()){
				decorator.StartDecorationChange(this);
			}
			else{
				DecoratorSequenceCompleted();
			}
		}
		else{
			DecoratorSequenceCompleted();
		}
	}

	public void DecoratorSequenceCompleted(){
		if(controller.gameMode == GAME_MODE.PVP){
			// у соперника вызывается триггер покоя (фаза - FALLING)
			controller.GetOpponent(character).animTriggerContoller.animator.SetTrigger ("idle");
		}
		
		// запуск триггера возврата в исходное положение
		animator.SetTrigger ("dovn");
		this.isFallen = false;
	}

	// перезапуск при возврате в исходное положение
	public void RestartOnPositionReach(){
		// если в боевой фазе
		if(controller.state == STATE.fight){
			if(controller.gameMode == GAME_MODE.PVE){
				// если это бот
				if(controller.aiPlayer == character){
					controller.PlayAgain();
				}
				else{
					controller.RedrawRoundCounterUI();
					controller.StartCounting();
				}
			}
			else if(controller.gameMode == GAME_MODE.PVP){
				controller.RedrawRoundCounterUI();
				controller.StartCounting();
			}
		}
	}

	// запуск прыжка победителя
	public void StartJumping(){
		animator.SetTrigger("victoryjump");
	}
	
	public void StartMainMenuDown(){
		animator.SetTrigger("MAIN_MENU_DOWN");
	}
	
	// случайный выбор быстрого или тяжелого удара
	void SetRandomAttackTrigger(){
		
		// случайное число
		int rndTrig = Random.Range(0,2);
		
		// в зависимости от значения числа
		switch(rndTrig){
		case 0:
			// правый джеб
			animator.SetTrigger("right_jab");
			break;
		case 1:
			// правый апперкот
			animator.SetTrigger("right_uppercut");
			break;
		}
	}
	
	// проигрывание звука UFX удара
	void PlaySoundSecondHit(){
		// при направлении удара справа налево (или наоборот)
		controller.soundController.PlayRightPunchJabUppercut();
	}
	
	// смена анимации спрайтов при первом ударе из комбо у соперника
	void FirstHitOfComboLandedAnimEvent(){
		// у соперника вызывается триггер анимации смены спрайта
		controller.GetOpponent(character).animTriggerContoller.animator.SetTrigger ("double_punched_first");
	}

	// событие по окончании атаки
	void AttackComplete(){
		// восстанавливаем активность аниматора
		this.GetComponent<Animator>().enabled = true;

		// сбрасываем триггер анимации атаки
		animator.ResetTrigger("right_uppercut");
		animator.ResetTrigger("right_punch");
		animator.ResetTrigger("right_jab");

		// проигрывание звука смерти соперника
		controller.soundController.PlayDeathSound(controller.GetOpponent(character));
	}

	// событие при получении удара у персонажа
	void OnOpponentGetPunched(){
		// перемещение камеры
		if(controller.gameMode == GAME_MODE.PVE){
			cameraMove.SetPVEMode();
		}
		else if(controller.gameMode == GAME_MODE.PVP){
			cameraMove.SetPVPMode();
		}

		if(character.placement == PLACEMENT.right){
			cameraMove.MoveLeft();
		}
		else if(character.placement == PLACEMENT.left){
			cameraMove.MoveRight();
		}

		// восстановлению активности аниматора соперника
		controller.GetOpponent(character).animTriggerContoller.animator.enabled = true;

		// у соперника вызывается триггер "получен удар"
		controller.GetOpponent(character).animTriggerContoller.animator.SetTrigger ("get punched");
	}

	// старт движения в состояние падения
	void OnStartFalling(){
		if(controller.gameMode == GAME_MODE.PVP){
			if(controller.GetOpponent(character).placement == PLACEMENT.right){
				// Two stars before this knockout means it is the deciding one, so the special KO
				// sound plays.
				if(controller.roundCounterPVPUI.GetRightStars() == 2){
					controller.soundController.PlayKOTenRounds();
				}
			}
			else if(controller.GetOpponent(character).placement == PLACEMENT.left){
				if(controller.roundCounterPVPUI.GetLeftStars() == 2){
					controller.soundController.PlayKOTenRounds();
				}
			}
		}

		// восстановлению активности аниматора
		this.GetComponent<Animator>().enabled = true;

		// установка анимации "Падения"
		animator.SetTrigger ("falling");

		// переключение состояния на "упал"
		this.isFallen = true;
	}

	// старт метода достижения позиции
	void OnStartPositionReach(){
		// если в боевой фазе
		if(controller.state == STATE.fight){
			// если матч не заканчивается
			if(!controller.isGameOver){
				// тряска
				cameraMove.ShakeAndStartCount(this);
			}
			// если матч завершается
			else{
				// если игра PVE - чтобы победитель успел забрать остатки удара
				if(controller.gameMode == GAME_MODE.PVE){
					controller.ShowGameOverPVE(true);
				}
				// в ином случае - сразу вызываем показ заключительного окна
				else{
					controller.StartGameOverPVP();
				}
			}
		}
	}
	
	// срабатывает в конце анимаации падения
	void OnFallComplete(){
		// делаем действия возвращения в начальное положение в зависимости от цели анимации
		// выигрыш у бота
		if(character == controller.aiPlayer){
			// The games count is raised only from zero, so the first win against the bot always
			// counts as one game.
			if(controller.GetGamesCount() == 0){
				controller.IncreaseGamesCount();
			}

			cameraMove.SetNewOpponentAnimTrigger (this);
		}
		// PVP соревнование и запускается метод 
		else if (controller.gameMode == GAME_MODE.PVP && !controller.isGameOver){
			character.ResetVariablesToDefault();
			controller.GetOpponent(character).ResetVariablesToDefault();
		}
	}

	// скрытие тени
	void HideShadowAnimEvent(){
		// The shadow sprite lives on the grandparent object, two levels up from the Animator.
		transform.parent.parent.GetComponent<SpriteRenderer>().enabled = false;
	}

	// показ тени
	void ShowShadowAnimEvent(){
		transform.parent.parent.GetComponent<SpriteRenderer>().enabled = true;
	}

	// событие при старте спуска игроков на профильный экран
	void MainMenuDownBegin(){
		// Reactivates every child so the fighter is visible while it descends on the profile
		// screen.
		for(int i = 0; i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	// событие при окончании спуска к игрокам на профильный экран
	void MainMenuDownComplete(){
		controller.charManager.ShowUnlockButtons();

		// если игра не запускалась
		if (controller.state == STATE.mainMenu){
			SetIdle();
			controller.charSelectionController.ClickEnded();
		}
		else{
			character.SetIdle();

			if(controller.gameMode == GAME_MODE.PVE){
				controller.PlayAgain();
			}
		}
	}
}
