using UnityEngine;

/// <summary>
/// Drives camera moves through Animator triggers and turns the end of shake and victory moves into
/// game flow.
/// </summary>
public class CameraMove : MonoBehaviour {

	// Использования аниматора
	private Animator animator;

	// Маркер совершения рестарта (если тряска в результате окончания игры)
	private bool isRestarting;

	// В ожидании рестарта - триггер соперника (чтобы вызвать рестарт только после тряски камеры)
	private AnimTriggerController cashedAnimTriggerController;

	private AnimTriggerController opponentTriggerController;
	
	private GameController controller;

	private Decorator decorator;

	// Use this for initialization
	void Start () {
		animator = this.GetComponent<Animator>();
		controller = GameObject.Find ("/Game").GetComponent<GameController> ();
		decorator = GameObject.Find("/Canvas").transform.FindChild("Decorator").GetComponent<Decorator>();
	}

	// Public methods
	
	// двигаем камеру вправо
	public void MoveRight(){
		animator.SetTrigger("MOVE_RIGHT");
	}
	
	// двигаем камеру влево
	public void MoveLeft(){
		animator.SetTrigger("MOVE_LEFT");
	}
	
	// двигаем к правому путем победы слева
	public void VictoryLeft(){
		animator.SetTrigger("VICTORY_LEFT");
	}
	
	// двигаем к левому путем победы справа
	public void VictoryRight(){
		animator.SetTrigger("VICTORY_RIGHT");
	}

	// дрожание экрана
	public void Shake(){
		animator.SetTrigger("SHAKE");
	}
	
	// устанавливаем доп анимацию ролла
	public void SetRolling(){
		animator.SetTrigger("ROLLING");
	}
	
	// устанавливаем доп анимацию зума
	public void SetRollingZoomed(){
		animator.SetTrigger("ROLLING_ZOOMED");
	}
	
	// запуск дрожания камеры и вызова рестарта
	public void ShakeAndStartCount(AnimTriggerController trigger){
		// устанавливаем триггер выполнения рестарта при дрожании
		isRestarting = true;
		
		// переопределяем выполнение рестарта теукщего соперника новым переданным соперником
		cashedAnimTriggerController = trigger;
		
		// запускаем дрожание экрана
		Shake ();
	}
	
	// переустанавливаем целевого соперника
	public void SetNewOpponentAnimTrigger(AnimTriggerController trigger){
		opponentTriggerController = trigger;
	}

	public void SetPVPMode(){
		animator.SetTrigger("IDLE_PVP");
	}

	public void SetPVEMode(){
		animator.SetTrigger("IDLE");
	}

	/// <summary>
	/// Must run after SetNewOpponentAnimTrigger; opponentTriggerController is dereferenced without
	/// a null check and cleared here, so a second call in a row fails.
	/// </summary>
	public void DecorationChangeComplete(){
		if(controller.left == opponentTriggerController.character){
			controller.charManager.SetNextLeft();
		}
		else if(controller.right == opponentTriggerController.character){
			controller.charManager.SetNextRight();
		}

		opponentTriggerController = null;
	}

	// Animation events methods
	
	// событие готовности к новой загрузке соперника
	void ReadyForNewOpponentAnimEvent(){
		if(controller.gameMode == GAME_MODE.PVE){
			// если есть триггер
			if(opponentTriggerController != null){
				// если достигнут предел раундов
				if(controller.roundCount >= controller.roundLimitPVE){
					// если игрок победил
					if(controller.winner != controller.aiPlayer){
						// запускаем финал
						controller.soundController.PlayRound_100_Win();
						controller.ShowWinPVE();
					}
					else{
						// Заканчиваем игру, показывая кнопку рестарта и выводим баланс ремонта
						controller.ShowGameOverPVE(true);
					}
				}
				else{
					decorator.StartDecorationChange(controller.winner.animTriggerContoller);
				}
			}
			else{
				controller.ShowGameOverPVE(true);
			}
		}
		else{
			Character opponent = controller.GetOpponent(controller.winner);

			// The star is added before isGameOver is read, so the deciding star is what ends the
			// PVP match.
			controller.AddStarToWinner();

			if(!controller.isGameOver){
				opponent.ResetPosition();
			}
			else{
				controller.StartGameOverPVP();
			}
		}
	}
	
	// вызывается после тряски камеры
	void ShakeCompleteAnimEvent(){
		// если есть рестарт
		if(isRestarting){
			// вызывается рестарт цели (победы бота)
			cashedAnimTriggerController.RestartOnPositionReach();
		}
		
		// рестарт окончен
		isRestarting = false;
	}
		
	// вызывается при перемещении камеры при победе
	void VictoryMoveCompleteAnimEvent(){
		controller.StartWinnerJumping();
	}
}
